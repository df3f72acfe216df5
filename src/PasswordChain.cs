/// <summary>
/// A single code string that is public and writable, so any code can replace it at runtime.
/// </summary>
public static class PasswordChain
{
	/// <summary>
	/// The local code.
	/// </summary>
	public static string LocalCode = "123456";
}
