// Stands in for Unity's UnityEngine.PlayerPrefs: a key/value store kept in PlayerPrefs.json under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public sealed class PlayerPrefs
    {
        sealed class Store
        {
            /// <summary>
            /// Only int and string values are kept; this stub has no float values, unlike Unity's
            /// GetFloat and SetFloat.
            /// </summary>
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static readonly object gate = new object();
        static Dictionary<string, object> values;
        static string loadedFrom;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, object> Values
        {
            get
            {
                string file = FilePath;
                if (values != null && loadedFrom == file)
                {
                    return values;
                }
                values = new Dictionary<string, object>();
                loadedFrom = file;
                if (File.Exists(file))
                {
                    Store s = JsonSerializer.Deserialize<Store>(File.ReadAllText(file));
                    foreach (var kv in s.ints) values[kv.Key] = kv.Value;
                    foreach (var kv in s.strings) values[kv.Key] = kv.Value;
                }
                return values;
            }
        }

        static T Get<T>(string key, T defaultValue)
        {
            lock (gate)
            {
                return Values.TryGetValue(key, out object v) && v is T t ? t : defaultValue;
            }
        }

        static void Set(string key, object value)
        {
            lock (gate)
            {
                Values[key] = value;
                // Each Set writes the whole store to disk at once here, where Unity writes changes
                // only on Save or when the application quits.
                Write();
            }
        }

        static void Write()
        {
            Store s = new Store();
            foreach (var kv in Values)
            {
                if (kv.Value is int i) s.ints[kv.Key] = i;
                else s.strings[kv.Key] = (string)kv.Value;
            }
            Directory.CreateDirectory(Path.GetDirectoryName(loadedFrom));
            File.WriteAllText(loadedFrom, JsonSerializer.Serialize(s));
        }

        public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
        public static int GetInt(string key) { return Get(key, 0); }
        public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
        public static string GetString(string key) { return Get(key, ""); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }

        public static bool HasKey(string key)
        {
            lock (gate)
            {
                return Values.ContainsKey(key);
            }
        }

        public static void Save()
        {
            lock (gate)
            {
                Write();
            }
        }
    }
}
