using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace Webman
{
	/// <summary>
	/// Binary stream of the save files, enciphered under a key.
	/// Layout: the enciphered values (little-endian short/int/float, byte, string as an int byte
	/// count and UTF-8), then 8 bytes of HMAC-SHA256 of the plain values under the key.
	/// Byte i is XORed with a key stream byte taken from SHA-256 of the first (i mod n)+1 key
	/// characters, so the first bytes decode alike under keys that start alike (GameData reads
	/// the version with the short key before it reads the file with the long one).
	/// EndRead() is false for another key, a changed byte, a cut file or a read past the end;
	/// no read throws: a failed read leaves its value alone.
	/// </summary>
	public class LocalStream
	{
		private const int MACSIZE = 8;
		
		private List<byte> m_Data;
		private byte[] m_Bytes = new byte[0];
		private byte[][] m_KeyStream;
		private byte[] m_Key;
		private int m_Pos;
		private bool m_Valid;
		
		public LocalStream() : this(1024)
		{
		}
		
		public LocalStream(int capacity)
		{
			m_Data = new List<byte>(capacity);
		}
		
		/// <summary>
		/// The finished file (after EndWrite).
		/// </summary>
		public byte[] BYTES
		{
			get { return m_Bytes; }
		}
		
		public void BeginWrite(string key)
		{
			SetKey(key);
			m_Data.Clear();
			m_Bytes = new byte[0];
		}
		
		public void WriteShort(short value)
		{
			m_Data.Add((byte)value);
			m_Data.Add((byte)(value >> 8));
		}
		
		public void WriteInt(int value)
		{
			for(int i = 0; i < 4; i++)
				m_Data.Add((byte)(value >> (8*i)));
		}
		
		public void WriteFloat(float value)
		{
			WriteInt(System.BitConverter.SingleToInt32Bits(value));
		}
		
		public void WriteByte(byte value)
		{
			m_Data.Add(value);
		}
		
		public void WriteString(string value)
		{
			byte[] bytes = Encoding.UTF8.GetBytes(value == null ? string.Empty : value);
			WriteInt(bytes.Length);
			m_Data.AddRange(bytes);
		}
		
		public void EndWrite()
		{
			byte[] plain = m_Data.ToArray();
			byte[] mac = Mac(plain);
			m_Bytes = new byte[plain.Length + MACSIZE];
			for(int i = 0; i < plain.Length; i++)
				m_Bytes[i] = (byte)(plain[i] ^ KeyByte(i));
			System.Array.Copy(mac, 0, m_Bytes, plain.Length, MACSIZE);
		}
		
		public void BeginRead(byte[] bytes, string key)
		{
			SetKey(key);
			if(bytes == null) bytes = new byte[0];
			int length = bytes.Length >= MACSIZE ? bytes.Length - MACSIZE : bytes.Length;
			byte[] plain = new byte[length];
			for(int i = 0; i < length; i++)
				plain[i] = (byte)(bytes[i] ^ KeyByte(i));
			m_Data.Clear();
			m_Data.AddRange(plain);
			m_Pos = 0;
			m_Valid = bytes.Length >= MACSIZE;
			if(m_Valid)
			{
				byte[] mac = Mac(plain);
				for(int i = 0; i < MACSIZE; i++)
					if(mac[i] != bytes[length + i]) m_Valid = false;
			}
		}
		
		public void ReadShort(ref short value)
		{
			if(!Has(2)) return;
			value = (short)(m_Data[m_Pos] | (m_Data[m_Pos+1] << 8));
			m_Pos += 2;
		}
		
		public void ReadInt(ref int value)
		{
			if(!Has(4)) return;
			value = m_Data[m_Pos] | (m_Data[m_Pos+1] << 8) | (m_Data[m_Pos+2] << 16) | (m_Data[m_Pos+3] << 24);
			m_Pos += 4;
		}
		
		public void ReadFloat(ref float value)
		{
			int bits = 0;
			if(!Has(4)) return;
			ReadInt(ref bits);
			value = System.BitConverter.Int32BitsToSingle(bits);
		}
		
		public void ReadByte(ref byte value)
		{
			if(!Has(1)) return;
			value = m_Data[m_Pos++];
		}
		
		public void ReadString(ref string value)
		{
			int start = m_Pos;
			int length = -1;
			ReadInt(ref length);
			if(length < 0 || !Has(length))
			{
				m_Pos = start;
				m_Valid = false;
				return;
			}
			value = Encoding.UTF8.GetString(m_Data.GetRange(m_Pos, length).ToArray());
			m_Pos += length;
		}
		
		/// <summary>
		/// True when the file was written under this key, unchanged and whole, and every read
		/// found its bytes.
		/// </summary>
		public bool EndRead()
		{
			return m_Valid;
		}
		
		private bool Has(int count)
		{
			if(count <= m_Data.Count - m_Pos)
				return true;
			m_Valid = false;
			return false;
		}
		
		private void SetKey(string key)
		{
			if(key == null) key = string.Empty;
			m_Key = Encoding.UTF8.GetBytes(key);
			// One block per key prefix: block j is SHA-256 of the first j+1 characters.
			int n = key.Length > 0 ? key.Length : 1;
			m_KeyStream = new byte[n][];
			using(SHA256 sha = SHA256.Create())
			{
				for(int j = 0; j < n; j++)
					m_KeyStream[j] = sha.ComputeHash(Encoding.UTF8.GetBytes(key.Substring(0, System.Math.Min(j + 1, key.Length))));
			}
		}
		
		private byte KeyByte(int i)
		{
			int n = m_KeyStream.Length;
			byte[] block = m_KeyStream[i % n];
			int round = i / n;
			return (byte)(block[round % block.Length] + round / block.Length * 131);
		}
		
		private byte[] Mac(byte[] plain)
		{
			using(HMACSHA256 hmac = new HMACSHA256(m_Key))
				return hmac.ComputeHash(plain);
		}
	}
}

// ArcadeData.cs imports these two namespaces; nothing in them is used.
namespace Webman.Input
{
}

namespace Webman.Characters
{
}
