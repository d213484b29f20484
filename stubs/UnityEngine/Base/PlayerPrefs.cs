// Stand-in for the Unity engine (UnityEngine): PlayerPrefs (persisted to <persistentDataPath>/playerprefs.json on every change).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    public class PlayerPrefsException : Exception
    {
        public PlayerPrefsException(string error) : base(error) { }
    }

    public static class PlayerPrefs
    {
        static readonly object s_Lock = new object();
        static Dictionary<string, object> s_Cache; // int, float or string per key
        static string s_CachePath;

        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");

        // The file is re-read after the cache was dropped or when persistentDataPath changed.
        static Dictionary<string, object> Prefs
        {
            get
            {
                string path = FilePath;
                if (s_Cache == null || s_CachePath != path)
                {
                    s_Cache = Load(path);
                    s_CachePath = path;
                }
                return s_Cache;
            }
        }

        static Dictionary<string, object> Load(string path)
        {
            var prefs = new Dictionary<string, object>();
            if (!File.Exists(path)) return prefs;
            try
            {
                using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path));
                foreach (JsonProperty p in doc.RootElement.EnumerateObject())
                {
                    if (p.Value.ValueKind != JsonValueKind.Object) continue;
                    if (p.Value.TryGetProperty("int", out JsonElement i) && i.TryGetInt32(out int iv)) prefs[p.Name] = iv;
                    else if (p.Value.TryGetProperty("float", out JsonElement f) && f.ValueKind == JsonValueKind.Number) prefs[p.Name] = f.GetSingle();
                    else if (p.Value.TryGetProperty("string", out JsonElement s) && s.ValueKind == JsonValueKind.String) prefs[p.Name] = s.GetString();
                }
            }
            catch (Exception e) when (e is JsonException || e is IOException || e is InvalidOperationException)
            {
                Debug.LogWarning("PlayerPrefs: could not read " + path + ": " + e.Message);
            }
            return prefs;
        }

        static void Write()
        {
            string path = FilePath;
            Dictionary<string, object> prefs = Prefs;
            using (var stream = new MemoryStream())
            {
                var options = new JsonWriterOptions { Indented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
                using (var w = new Utf8JsonWriter(stream, options))
                {
                    w.WriteStartObject();
                    foreach (KeyValuePair<string, object> kv in prefs)
                    {
                        w.WriteStartObject(kv.Key);
                        if (kv.Value is int i) w.WriteNumber("int", i);
                        else if (kv.Value is float f) w.WriteNumber("float", f);
                        else w.WriteString("string", (string)kv.Value);
                        w.WriteEndObject();
                    }
                    w.WriteEndObject();
                }
                string tmp = path + ".tmp";
                File.WriteAllBytes(tmp, stream.ToArray());
                File.Move(tmp, path, true);
            }
        }

        static void Set(string key, object value)
        {
            if (key == null) throw new ArgumentNullException(nameof(key));
            if (value is float f && !float.IsFinite(f)) throw new PlayerPrefsException("Cannot store a non-finite float for '" + key + "'");
            lock (s_Lock)
            {
                Prefs[key] = value;
                // Each Set rewrites the whole file at once, while Unity keeps changes in memory
                // until Save is called or the application quits normally.
                Write();
            }
        }

        static T Get<T>(string key, T defaultValue)
        {
            lock (s_Lock)
            {
                return key != null && Prefs.TryGetValue(key, out object v) && v is T t ? t : defaultValue;
            }
        }

        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static int GetInt(string key, int defaultValue) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue) => Get(key, defaultValue);
        public static float GetFloat(string key) => Get(key, 0f);
        public static string GetString(string key, string defaultValue) => Get(key, defaultValue);

        public static bool HasKey(string key)
        {
            lock (s_Lock) return key != null && Prefs.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            lock (s_Lock)
            {
                if (key != null && Prefs.Remove(key)) Write();
            }
        }

        // Every change is already on disk.
        public static void Save()
        {
            lock (s_Lock) Write();
        }

        internal static void DropCache()
        {
            lock (s_Lock)
            {
                s_Cache = null;
                s_CachePath = null;
            }
        }
    }
}
