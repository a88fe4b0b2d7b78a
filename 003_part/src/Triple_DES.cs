using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// The encoding of the server protocol: Triple DES (CBC, PKCS7 padding) over the UTF-8 bytes of
/// the text, carried as Base64. Requests put it after "str=" unescaped, so the server must read
/// the raw query. The server stand-in (stubs/GameServer) compiles this same file.
/// </summary>
public class Triple_DES
{
	// The key and IV of this build: one constant pair, shared with the server.
	private static readonly byte[] key = new byte[24] {
		0x3A, 0x91, 0x5C, 0x07, 0xE4, 0x28, 0xB6, 0x6D,
		0x12, 0xCF, 0x84, 0x59, 0xA0, 0x3E, 0xD7, 0x61,
		0x9B, 0x05, 0x76, 0xF2, 0x48, 0xBD, 0x2A, 0xC3 };
	private static readonly byte[] iv = new byte[8] { 0x5E, 0x17, 0xA9, 0x60, 0xC4, 0x3B, 0x8D, 0xF1 };

	/// <summary>
	/// Null is encoded as the empty text.
	/// </summary>
	public static string EncodeFunction(string text)
	{
		byte[] plain = Encoding.UTF8.GetBytes(text == null ? string.Empty : text);
		using(TripleDES des = TripleDES.Create())
		{
			des.Key = key;
			return Convert.ToBase64String(des.EncryptCbc(plain, iv, PaddingMode.PKCS7));
		}
	}

	/// <summary>
	/// Surrounding whitespace (a trailing newline of a reply) is ignored. Text that is not this
	/// encoding, such as null, an empty reply or an error code like "A1", gives "": the callers
	/// decode raw replies and then parse the result as records, and "" parses as none.
	/// </summary>
	public static string DecodeFunction(string text)
	{
		if(string.IsNullOrEmpty(text))
			return string.Empty;
		try
		{
			byte[] data = Convert.FromBase64String(text.Trim());
			using(TripleDES des = TripleDES.Create())
			{
				des.Key = key;
				return Encoding.UTF8.GetString(des.DecryptCbc(data, iv, PaddingMode.PKCS7));
			}
		}
		catch(FormatException)
		{
			return string.Empty;
		}
		catch(CryptographicException)
		{
			return string.Empty;
		}
	}
}
