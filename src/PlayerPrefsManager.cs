/*
 * Stores a string in PlayerPrefs, taking the value before the key.
 */
using UnityEngine;

public static class PlayerPrefsManager
{
	public static void SetPlayerPrefsData(string value, string key)
	{
		PlayerPrefs.SetString(key, value);
	}
}
