// Stand-in for the Unity engine: UnityEngine.PlayerPrefs (in memory, written to the JSON file named by the setting PLAYERPREFS).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        private static Store s_Store;

        private static string FilePath
        {
            get { return Environment.GetEnvironmentVariable("PLAYERPREFS"); }
        }

        private static Store Data
        {
            get
            {
                if (s_Store == null)
                {
                    string path = FilePath;
                    s_Store = !string.IsNullOrEmpty(path) && File.Exists(path)
                        ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path))
                        : new Store();
                }
                return s_Store;
            }
        }

        // the file is read again on next use
        internal static void ResetMemory()
        {
            s_Store = null;
        }

        public static void Save()
        {
            string path = FilePath;
            if (!string.IsNullOrEmpty(path))
            {
                File.WriteAllText(path, JsonSerializer.Serialize(Data));
            }
        }

        public static bool HasKey(string _key)
        {
            return Data.ints.ContainsKey(_key) || Data.strings.ContainsKey(_key);
        }

        public static void DeleteAll()
        {
            s_Store = new Store();
            string path = FilePath;
            if (!string.IsNullOrEmpty(path) && File.Exists(path))
            {
                File.Delete(path);
            }
        }

        public static void SetInt(string _key, int _value)
        {
            DeleteKeyQuiet(_key);
            Data.ints[_key] = _value;
            Save();
        }

        public static void SetString(string _key, string _value)
        {
            DeleteKeyQuiet(_key);
            Data.strings[_key] = _value;
            Save();
        }

        private static void DeleteKeyQuiet(string _key)
        {
            Data.ints.Remove(_key);
            Data.strings.Remove(_key);
        }

        public static int GetInt(string _key)
        {
            return GetInt(_key, 0);
        }

        public static int GetInt(string _key, int _defaultValue)
        {
            int v;
            return Data.ints.TryGetValue(_key, out v) ? v : _defaultValue;
        }

        public static string GetString(string _key)
        {
            return GetString(_key, "");
        }

        public static string GetString(string _key, string _defaultValue)
        {
            string v;
            return Data.strings.TryGetValue(_key, out v) ? v : _defaultValue;
        }
    }
}
