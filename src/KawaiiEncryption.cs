using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Encrypts the account credentials kept in PlayerPrefs. AES with the key below; each result is
/// Base64 of a fresh IV followed by the cipher text, so the same text encrypts differently each
/// time but always decrypts back.
/// </summary>
public class KawaiiEncryption
{
	public static KawaiiEncryption Instance = new KawaiiEncryption();

	private readonly byte[] key = Encoding.UTF8.GetBytes("Kawaii-Credentials-Local-Key-32b");

	public string Encrypt(string plain)
	{
		using (Aes aes = Aes.Create())
		{
			aes.Key = key;
			aes.GenerateIV();
			using (MemoryStream stream = new MemoryStream())
			{
				stream.Write(aes.IV, 0, aes.IV.Length);
				using (CryptoStream crypto = new CryptoStream(stream, aes.CreateEncryptor(), CryptoStreamMode.Write))
				{
					byte[] bytes = Encoding.UTF8.GetBytes(plain);
					crypto.Write(bytes, 0, bytes.Length);
				}
				return Convert.ToBase64String(stream.ToArray());
			}
		}
	}

	public string Decrypt(string cipher)
	{
		byte[] data = Convert.FromBase64String(cipher);
		using (Aes aes = Aes.Create())
		{
			aes.Key = key;
			byte[] iv = new byte[aes.BlockSize / 8];
			Array.Copy(data, iv, iv.Length);
			aes.IV = iv;
			using (ICryptoTransform decryptor = aes.CreateDecryptor())
			{
				byte[] plain = decryptor.TransformFinalBlock(data, iv.Length, data.Length - iv.Length);
				return Encoding.UTF8.GetString(plain);
			}
		}
	}
}
