using UnityEngine;

/// <summary>
/// Keeps string values in PlayerPrefs under the given key.
/// </summary>
public static class SaveLoad
{
    public static void Save(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
        PlayerPrefs.Save();
    }

    public static string Load(string key)
    {
        return PlayerPrefs.GetString(key);
    }

    public static bool HasKey(string key)
    {
        return PlayerPrefs.HasKey(key);
    }
}
