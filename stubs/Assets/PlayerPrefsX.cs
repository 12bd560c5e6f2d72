// Small working replacement for the PlayerPrefsX script: vectors and booleans kept on top of
// PlayerPrefs.
using System.Globalization;
using UnityEngine;

public static class PlayerPrefsX
{
    /// <summary>
    /// Saved as three numbers joined by a bar, unlike PlayerPrefsX, which saves an encoded float
    /// array.
    /// </summary>
    public static void SetVector3(string key, Vector3 value)
    {
        PlayerPrefs.SetString(key, string.Join("|", Format(value.x), Format(value.y), Format(value.z)));
    }

    public static Vector3 GetVector3(string key)
    {
        string[] parts = PlayerPrefs.GetString(key).Split('|');
        if (parts.Length != 3)
            return Vector3.zero;
        return new Vector3(Parse(parts[0]), Parse(parts[1]), Parse(parts[2]));
    }

    public static void SetBool(string key, bool value) { PlayerPrefs.SetInt(key, value ? 1 : 0); }
    public static bool GetBool(string key) { return PlayerPrefs.GetInt(key) == 1; }

    static string Format(float f) { return f.ToString("R", CultureInfo.InvariantCulture); }
    static float Parse(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
}
