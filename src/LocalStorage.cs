using UnityEngine;

/// <summary>
/// Key-value storage over PlayerPrefs; a bool is kept as the int 1 or 0.
/// </summary>
public class LocalStorage {

	private static LocalStorage instance = null;

	public static LocalStorage Instance
	{
		get
		{
			if (instance == null)
				instance = new LocalStorage();
			return instance;
		}
	}

	public bool HasKey(string key)
	{
		return PlayerPrefs.HasKey(key);
	}

	public bool GetBool(string key)
	{
		return GetBool(key, false);
	}

	public bool GetBool(string key, bool defaultValue)
	{
		// Any stored int other than 0 reads as true, and a missing key reads as the default.
		return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
	}

	public void SetBool(string key, bool value)
	{
		PlayerPrefs.SetInt(key, value ? 1 : 0);
	}

	public int GetInt(string key)
	{
		return PlayerPrefs.GetInt(key, 0);
	}

	public int GetInt(string key, int defaultValue)
	{
		return PlayerPrefs.GetInt(key, defaultValue);
	}

	public void SetInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
	}

	public string GetString(string key)
	{
		// A missing key gives an empty string rather than null.
		return PlayerPrefs.GetString(key, "");
	}

	public void SetString(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
	}
}
