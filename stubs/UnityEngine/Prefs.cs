// Stand-in for UnityEngine.PlayerPrefs: typed key/value pairs kept in a JSON file under persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public class PlayerPrefsException : Exception { public PlayerPrefsException(string m) : base(m) { } }

    public static class PlayerPrefs
    {
        // each value is stored as "i:<int>", "f:<float>" or "s:<string>"
        static Dictionary<string, string> data;
        static string loadedFrom;
        static readonly object gate = new object();

        internal static void ClearCache() { lock (gate) { data = null; loadedFrom = null; } }
        /// <summary>The file that holds the prefs (under Application.persistentDataPath).</summary>
        public static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, string> Data()
        {
            string path = FilePath;
            if (data == null || loadedFrom != path)
            {
                data = new Dictionary<string, string>();
                loadedFrom = path;
                if (File.Exists(path))
                {
                    try { data = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) ?? new Dictionary<string, string>(); }
                    catch (Exception ex) { Debug.LogWarning("PlayerPrefs file unreadable: " + ex.Message); }
                }
            }
            return data;
        }
        static void Write()
        {
            File.WriteAllText(loadedFrom, JsonSerializer.Serialize(data, new JsonSerializerOptions { WriteIndented = true }));
        }
        /// <summary>
        /// Each change is written to the file at once in this stub, unlike Unity, which keeps
        /// changes in memory until Save or quit.
        /// </summary>
        static void Set(string key, string v) { lock (gate) { Data()[key] = v; Write(); } }
        static string Get(string key, char kind)
        {
            lock (gate)
            {
                string v;
                if (key != null && Data().TryGetValue(key, out v) && v.Length >= 2 && v[0] == kind) return v.Substring(2);
                return null;
            }
        }

        public static void SetInt(string key, int value) { Set(key, "i:" + value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, "f:" + value.ToString("R", CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, "s:" + (value ?? "")); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            string v = Get(key, 'i');
            return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture);
        }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue)
        {
            string v = Get(key, 'f');
            return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture);
        }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key, 's') ?? defaultValue; }
        public static bool HasKey(string key) { lock (gate) { return key != null && Data().ContainsKey(key); } }
        public static void DeleteKey(string key) { lock (gate) { if (key != null && Data().Remove(key)) Write(); } }
        public static void DeleteAll() { lock (gate) { Data().Clear(); Write(); } }
        public static void Save() { lock (gate) { Data(); Write(); } }
    }
}
