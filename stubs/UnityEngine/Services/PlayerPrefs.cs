// Stand-in for UnityEngine's PlayerPrefs (outside code, not rebuilt): kept in memory and in
// PlayerPrefs.json under Application.persistentDataPath (written by Save).
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static Store store;
        static readonly object gate = new object();

        /// <summary>
        /// Unlike Unity, which keeps prefs in a platform store such as the Windows registry or
        /// Android's shared preferences, the values here live in this one JSON file.
        /// </summary>
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Store Data
        {
            get
            {
                if (store == null)
                {
                    store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
                }
                return store;
            }
        }

        static void Remove(string key)
        {
            Data.ints.Remove(key);
            Data.strings.Remove(key);
        }

        public static void SetInt(string key, int value) { lock (gate) { Remove(key); Data.ints[key] = value; } }
        public static void SetString(string key, string value) { lock (gate) { Remove(key); Data.strings[key] = value; } }

        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) { lock (gate) return Data.ints.TryGetValue(key, out var v) ? v : defaultValue; }
        public static string GetString(string key) { lock (gate) return Data.strings.TryGetValue(key, out var v) ? v : ""; }

        public static bool HasKey(string key)
        {
            lock (gate) return Data.ints.ContainsKey(key) || Data.strings.ContainsKey(key);
        }

        public static void Save()
        {
            lock (gate) File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));
        }

        // Forgets what is in memory; the next read loads what Save wrote.
        internal static void ResetState() { lock (gate) store = null; }
    }
}
