using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Encrypts the form fields the game posts, and decrypts what the server sends back: AES-256-CBC with
/// a fresh IV in front of the ciphertext, as Base64 text.
/// </summary>
public class AES {

	static readonly byte[] key = Encoding.UTF8.GetBytes("inLogin-AES-256-key-for-form-fld");

	public static string encrypt(string plainText) {
		using (Aes aes = Aes.Create()) {
			aes.Key = key;
			byte[] data = Encoding.UTF8.GetBytes(plainText ?? string.Empty);
			byte[] cipher = aes.EncryptCbc(data, aes.IV);
			byte[] result = new byte[aes.IV.Length + cipher.Length];
			aes.IV.CopyTo(result, 0);
			cipher.CopyTo(result, aes.IV.Length);
			return Convert.ToBase64String(result);
		}
	}

	/// <summary>Gives null for text that is not something encrypt made.</summary>
	public static string decrypt(string cipherText) {
		try {
			byte[] data = Convert.FromBase64String(cipherText);
			using (Aes aes = Aes.Create()) {
				aes.Key = key;
				return Encoding.UTF8.GetString(aes.DecryptCbc(data.AsSpan(16), data.AsSpan(0, 16)));
			}
		} catch (Exception) {
			return null;
		}
	}
}
