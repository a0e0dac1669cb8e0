/*
 * Encrypts and decrypts strings with DES under a password. The key comes from PBKDF2
 * (Rfc2898DeriveBytes, 1000 iterations), using the random IV as the salt. The result is Base64 of
 * the IV followed by the ciphertext, so TryDecrypt can recover the salt and IV from the data
 * itself.
 */
using System;
using System.IO;
using System.Security.Cryptography;

public class DESEncryption : IEncryption {
	#region Constants

	const int Iterations = 1000;

	#endregion

	#region Implementation of IEncryption

	public string Encrypt(string plainText, string password) {
		if(null == plainText) {
			throw new ArgumentNullException("plainText");
		}

		if(string.IsNullOrEmpty(password)) {

			throw new ArgumentNullException("password");
		}

		var algorithm = new DESCryptoServiceProvider();
		// A new random IV per call means the same text and password give a different output each
		// time.
		algorithm.GenerateIV();

		var rfc2898 = new Rfc2898DeriveBytes(password, algorithm.IV, Iterations);
		// DES takes an 8-byte key, so exactly 8 derived bytes are used.
		var key = rfc2898.GetBytes(8);

		using(var memoryStream = new MemoryStream()) {
			using(var cryptoStream = new CryptoStream(memoryStream, algorithm.CreateEncryptor(key, algorithm.IV), CryptoStreamMode.Write)) {
				// The IV is written to the underlying stream before any ciphertext, giving the
				// layout [8-byte IV][ciphertext].
				memoryStream.Write(algorithm.IV, 0, algorithm.IV.Length);

				var bytes = System.Text.Encoding.UTF8.GetBytes(plainText);
				cryptoStream.Write(bytes, 0, bytes.Length);
				// Writes the final padded block; without this the last block would be missing from
				// ToArray.
				cryptoStream.FlushFinalBlock();

				return Convert.ToBase64String(memoryStream.ToArray());
			}
		}
	}

	public bool TryDecrypt(string cipherText, string password, out string plainText) {
		// Null or empty input returns false with an empty plainText rather than throwing.
		if(string.IsNullOrEmpty(cipherText) || string.IsNullOrEmpty(password)) {
			plainText = string.Empty;
			return false;
		}

		try {
			var bytes = Convert.FromBase64String(cipherText);

			using(var memoryStream = new MemoryStream(bytes)) {
				var algorithm = new DESCryptoServiceProvider();

				var ivBytes = new byte[8];
				// Reads back the 8-byte IV that Encrypt placed first; the stream then sits at the
				// start of the ciphertext.
				memoryStream.Read(ivBytes, 0, ivBytes.Length);

				var rfc2898 = new Rfc2898DeriveBytes(password, ivBytes, Iterations);
				var key = rfc2898.GetBytes(8);

				using(var cryptoStream = new CryptoStream(memoryStream, algorithm.CreateDecryptor(key, ivBytes), CryptoStreamMode.Read)) {
					using(var streamReader = new StreamReader(cryptoStream)) {
						plainText = streamReader.ReadToEnd();
						return true;
					}
				}
			}
		}
		catch(Exception exception) {
			Console.WriteLine(exception);

			plainText = string.Empty;
			return false;
		}
	}

	#endregion
}
