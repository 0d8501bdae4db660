using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

// The game's saved progress: each value is kept in PlayerPrefs with a keyed hash beside it,
// and a value changed there by anything but ProtectedPrefs reads as 0.
public static class ProtectedPrefs
{
	static readonly byte[] secret = Encoding.UTF8.GetBytes("ShopMenu.ProtectedPrefs");

	static string Hash(string key, int value)
	{
		return Convert.ToHexString(HMACSHA256.HashData(secret, Encoding.UTF8.GetBytes(key + "=" + value)));
	}

	public static bool HasKey(string key)
	{
		return PlayerPrefs.HasKey(key);
	}

	public static int GetInt(string key)
	{
		int value = PlayerPrefs.GetInt(key);
		return PlayerPrefs.GetString(key + ".hash") == Hash(key, value) ? value : 0;
	}

	public static void SetInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
		PlayerPrefs.SetString(key + ".hash", Hash(key, value));
	}
}
