/*
 * Static helpers for hashing and for reversible encryption. HashKey returns an MD5 hash as
 * uppercase hex. EncryptValue and DecryptValue wrap DESEncryption with a fixed key string, so
 * values only decrypt with this same class.
 */
using UnityEngine.SocialPlatforms.Impl;
using System;
using System.Text;
using System.Security.Cryptography;
using System.Linq;
using System.IO;

public class Secure {

	public Secure ()
	{
	}

	/// <summary>
	/// Hash key in MD5
	/// </summary>
	/// <param name="key">Key</param>
	/// <returns>Hashed key</returns>
	public static string HashKey(string key){
	
		return GenerateMD5(key);
	}

	public static string EncryptValue(string value){
		
		string securedKey = "ENCRYPTION_KEY_PLACEHOLDER";
		
		DESEncryption EcnryptionEngine = new DESEncryption();
		
		// The password is the Base64 of the key's UTF-8 bytes; DecryptValue must build it in
		// exactly the same way.
		return EcnryptionEngine.Encrypt(value,Convert.ToBase64String(Encoding.UTF8.GetBytes(securedKey)));
	}
	
	public static string DecryptValue(string value){
		DESEncryption EncryptionEngine = new DESEncryption();
		
		string securedKey = "ENCRYPTION_KEY_PLACEHOLDER";
		
		string decryptedValue;
		
		// The success flag is ignored; on failure TryDecrypt sets decryptedValue to empty, so the
		// method returns "" rather than null.
		EncryptionEngine.TryDecrypt(value,Convert.ToBase64String(Encoding.UTF8.GetBytes(securedKey)),out decryptedValue);
		
		return decryptedValue;
	}

	/// <summary>
	/// Private generate MD5 by text
	/// </summary>
	/// <param name="text">Text</param>
	/// <returns>MD5 text</returns>
	private static string GenerateMD5(string text)
	{
		MD5 md5 = System.Security.Cryptography.MD5.Create();
		byte[] inputBytes = System.Text.Encoding.UTF8.GetBytes(text);
		byte[] hash = md5.ComputeHash(inputBytes);
		
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < hash.Length; i++)
		{
			// Each of the 16 hash bytes becomes two uppercase hex digits, giving a 32-character
			// string.
			sb.Append(hash[i].ToString("X2"));
		}
		
		return sb.ToString();
	}
}
