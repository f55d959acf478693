// Replacement for the CryptoPlayerPrefs plug-in: PlayerPrefs with each key hashed and each value encrypted with the salt.
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class CryptoPlayerPrefs
{
	static int salt;

	public static void setSalt(int newSalt)
	{
		salt = newSalt;
	}

	public static bool HasKey(string key)
	{
		return PlayerPrefs.HasKey(Hash(key));
	}

	public static void DeleteAll()
	{
		PlayerPrefs.DeleteAll();
	}

	public static int GetInt(string key, int defaultValue = 0)
	{
		return HasKey(key) ? int.Parse(Decrypt(key)) : defaultValue;
	}

	public static void SetInt(string key, int value)
	{
		Encrypt(key, value.ToString());
	}

	public static float GetFloat(string key, float defaultValue = 0)
	{
		return HasKey(key) ? float.Parse(Decrypt(key), CultureInfo.InvariantCulture) : defaultValue;
	}

	public static void SetFloat(string key, float value)
	{
		Encrypt(key, value.ToString(CultureInfo.InvariantCulture));
	}

	static string Hash(string key)
	{
		return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(salt + ":" + key)));
	}

	// AES with a key made of the pref's key and the salt
	static Aes Cipher(string key)
	{
		Aes aes = Aes.Create();
		aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(key + ":" + salt));
		return aes;
	}

	static void Encrypt(string key, string value)
	{
		PlayerPrefs.SetString(Hash(key), Convert.ToBase64String(Cipher(key).EncryptCbc(Encoding.UTF8.GetBytes(value), new byte[16])));
	}

	static string Decrypt(string key)
	{
		return Encoding.UTF8.GetString(Cipher(key).DecryptCbc(Convert.FromBase64String(PlayerPrefs.GetString(Hash(key))), new byte[16]));
	}
}
