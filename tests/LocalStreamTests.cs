using Webman;
using Xunit;

/// <summary>The save stream's rules the save files rest on.</summary>
public class LocalStreamTests
{
	static byte[] File(string key)
	{
		LocalStream s = new LocalStream();
		s.BeginWrite(key);
		s.WriteShort(5); s.WriteString("ann"); s.WriteInt(77); s.WriteFloat(1.5f); s.WriteByte(9);
		s.EndWrite();
		return s.BYTES;
	}

	static bool Read(byte[] bytes, string key)
	{
		LocalStream s = new LocalStream();
		s.BeginRead(bytes, key);
		short v = 0; string n = ""; int i = 0; float f = 0; byte b = 0;
		s.ReadShort(ref v); s.ReadString(ref n); s.ReadInt(ref i); s.ReadFloat(ref f); s.ReadByte(ref b);
		return s.EndRead() && v == 5 && n == "ann" && i == 77 && f == 1.5f && b == 9;
	}

	[Fact]
	public void OnlyTheWholeUnchangedFileUnderItsKeyReadsTrue()
	{
		byte[] file = File("123456");
		Assert.True(Read(file, "123456"));
		Assert.False(Read(file, "123457"));
		// Flipping the top bit of any single byte, or cutting the file short at any length, must
		// make the read report false.
		for (int i = 0; i < file.Length; i++)
		{
			byte[] changed = (byte[])file.Clone();
			changed[i] ^= 0x80;
			Assert.False(Read(changed, "123456"));
			Assert.False(Read(file[..i], "123456"));
		}
	}

	[Fact]
	public void TheVersionReadsAlikeUnderTheShortAndTheLongKey()
	{
		LocalStream s = new LocalStream();
		// A file written under the key followed by the device id still gives its first short when
		// read under the bare key.
		s.BeginRead(File("123456" + UnityEngine.SystemInfo.deviceUniqueIdentifier), "123456");
		short version = 0;
		s.ReadShort(ref version);
		Assert.Equal(5, version);
	}
}
