using System;
using System.Text;
using UnityEngine;

/// <summary>
/// Bools and arrays over PlayerPrefs. A bool is an int 0/1; an array is one string, each entry
/// written as '|' and its Base64, so entries may hold any text. A missing array reads as empty.
/// </summary>
public static class PlayerPrefsX
{
    public static bool GetBool(string name, bool defaultValue = false)
    {
        return PlayerPrefs.GetInt(name, defaultValue ? 1 : 0) == 1;
    }

    public static void SetBool(string name, bool value)
    {
        PlayerPrefs.SetInt(name, value ? 1 : 0);
    }

    public static int[] GetIntArray(string key)
    {
        return Array.ConvertAll(GetStringArray(key), int.Parse);
    }

    public static void SetIntArray(string key, int[] intArray)
    {
        SetStringArray(key, Array.ConvertAll(intArray, i => i.ToString()));
    }

    public static string[] GetStringArray(string key)
    {
        string[] parts = PlayerPrefs.GetString(key, "").Split('|');
        string[] values = new string[parts.Length - 1];
        for (int i = 0; i < values.Length; i++)
        {
            values[i] = Encoding.UTF8.GetString(Convert.FromBase64String(parts[i + 1]));
        }
        return values;
    }

    public static void SetStringArray(string key, string[] stringArray)
    {
        var sb = new StringBuilder();
        foreach (string s in stringArray)
        {
            sb.Append('|').Append(Convert.ToBase64String(Encoding.UTF8.GetBytes(s)));
        }
        PlayerPrefs.SetString(key, sb.ToString());
    }
}
