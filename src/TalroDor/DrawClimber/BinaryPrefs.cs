/*
 * Keeps string pairs in one file as a count followed by key and value strings; each call reads the
 * whole file into a dictionary, and SetString writes all of it back.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// String values kept in one binary file under persistentDataPath, so they survive a restart.
/// </summary>
public static class BinaryPrefs
{
    private static string FilePath => Path.Combine(Application.persistentDataPath, "BinaryPrefs.bin");

    public static string GetString(string key, string defaultValue)
    {
        return Read().TryGetValue(key, out string value) ? value : defaultValue;
    }

    public static void SetString(string key, string value)
    {
        var values = Read();
        values[key] = value;
        // File.Create empties the file, so every pair read above is written again, not only the
        // changed one.
        using (var writer = new BinaryWriter(File.Create(FilePath)))
        {
            // Read loops this many times, taking a key and then its value on each pass.
            writer.Write(values.Count);
            foreach (var pair in values)
            {
                writer.Write(pair.Key);
                writer.Write(pair.Value);
            }
        }
    }

    private static Dictionary<string, string> Read()
    {
        var values = new Dictionary<string, string>();
        // With no file yet, GetString returns its default.
        if (!File.Exists(FilePath))
        {
            return values;
        }
        using (var reader = new BinaryReader(File.OpenRead(FilePath)))
        {
            for (int n = reader.ReadInt32(); n > 0; n--)
            {
                values[reader.ReadString()] = reader.ReadString();
            }
        }
        return values;
    }
}
