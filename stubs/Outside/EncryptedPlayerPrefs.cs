// Stand-in for EncryptedPlayerPrefs (the PlayerPrefs wrapper that encrypts saved values, not available here).
// Values are stored in UnityEngine.PlayerPrefs under a key name hashed with `keys`, AES-GCM encrypted with a key
// derived from `keys`; a value that does not decrypt reads as the default.
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class EncryptedPlayerPrefs
{
	public static string[] keys = new string[0];

	static byte[] Secret() { return SHA256.HashData(Encoding.UTF8.GetBytes(string.Join("\n", keys ?? new string[0]))); }

	static string StoredName(string key) { return Convert.ToHexString(HMACSHA256.HashData(Secret(), Encoding.UTF8.GetBytes(key))); }

	public static bool HasKey(string key) { return PlayerPrefs.HasKey(StoredName(key)); }

	public static void DeleteKey(string key) { PlayerPrefs.DeleteKey(StoredName(key)); }

	public static void SetInt(string key, int value) { SetString(key, value.ToString(CultureInfo.InvariantCulture)); }

	public static void SetFloat(string key, float value) { SetString(key, value.ToString(CultureInfo.InvariantCulture)); }

	// Stored as base64 of nonce (12 bytes), tag (16) and ciphertext; the key name is the associated data.
	public static void SetString(string key, string value)
	{
		byte[] plain = Encoding.UTF8.GetBytes(value ?? string.Empty), box = new byte[28 + plain.Length];
		RandomNumberGenerator.Fill(box.AsSpan(0, 12));
		using (var gcm = new AesGcm(Secret(), 16))
			gcm.Encrypt(box.AsSpan(0, 12), plain, box.AsSpan(28), box.AsSpan(12, 16), Encoding.UTF8.GetBytes(key));
		PlayerPrefs.SetString(StoredName(key), Convert.ToBase64String(box));
	}

	public static int GetInt(string key, int defaultValue = 0)
	{
		int v;
		return int.TryParse(Decrypt(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
	}

	public static float GetFloat(string key, float defaultValue = 0f)
	{
		float v;
		return float.TryParse(Decrypt(key), NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
	}

	public static string GetString(string key, string defaultValue = "") { return Decrypt(key) ?? defaultValue; }

	// The plain value, or null when the key is missing or its value does not decrypt.
	static string Decrypt(string key)
	{
		string name = StoredName(key);
		if (!PlayerPrefs.HasKey(name)) return null;
		try
		{
			byte[] box = Convert.FromBase64String(PlayerPrefs.GetString(name, string.Empty));
			if (box.Length < 28) return null;
			byte[] plain = new byte[box.Length - 28];
			using (var gcm = new AesGcm(Secret(), 16))
				gcm.Decrypt(box.AsSpan(0, 12), box.AsSpan(28), box.AsSpan(12, 16), plain, Encoding.UTF8.GetBytes(key));
			return Encoding.UTF8.GetString(plain);
		}
		catch (FormatException) { return null; }
		catch (CryptographicException) { return null; }
	}
}
