// Stand-in for the Unity engine: UnityEngine.Resources (files under Resources/ in the program's folder; .prefab JSON and text files).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity, which loads assets built from the project's Resources folders, this reads
    /// files under a Resources folder beside the program. It indexes them once, on first use, until
    /// ClearCache. Only prefabs and .csv, .txt or .json text load. Any other requested type gives
    /// null, where Unity could also load textures or sprites.
    /// </summary>
    public static class Resources
    {
        private static readonly string[] s_TextExtensions = { ".csv", ".txt", ".json" };
        // "path/without/extension" (lower case) -> files
        private static Dictionary<string, List<string>> s_Files;
        private static readonly Dictionary<string, GameObject> s_Prefabs = new Dictionary<string, GameObject>();

        public static Object Load(string _path)
        {
            return Load(_path, typeof(Object));
        }

        public static T Load<T>(string _path) where T : Object
        {
            return Load(_path, typeof(T)) as T;
        }

        private static Object Load(string _path, Type _type)
        {
            string key = _path.Replace('\\', '/').Trim('/').ToLowerInvariant();
            if (_type == typeof(Object) || _type == typeof(GameObject))
            {
                GameObject prefab = LoadPrefab(key);
                if (prefab != null)
                {
                    return prefab;
                }
            }
            if (_type == typeof(Object) || _type == typeof(TextAsset))
            {
                string file = FindFile(key, s_TextExtensions);
                if (file != null)
                {
                    return new TextAsset(File.ReadAllBytes(file), Path.GetFileNameWithoutExtension(file));
                }
            }
            return null;
        }

        private static GameObject LoadPrefab(string _key)
        {
            GameObject prefab;
            if (s_Prefabs.TryGetValue(_key, out prefab) && prefab != null)
            {
                return prefab;
            }
            string file = FindFile(_key, new[] { ".prefab" });
            if (file == null)
            {
                return null;
            }
            prefab = PrefabLoader.Load(file);
            s_Prefabs[_key] = prefab;
            return prefab;
        }

        private static string FindFile(string _key, string[] _extensions)
        {
            if (s_Files == null)
            {
                s_Files = new Dictionary<string, List<string>>();
                string dir = Path.Combine(AppContext.BaseDirectory, "Resources");
                if (Directory.Exists(dir))
                {
                    foreach (string f in Directory.GetFiles(dir, "*", SearchOption.AllDirectories))
                    {
                        string rel = Path.GetRelativePath(dir, f).Replace('\\', '/');
                        string k = Path.ChangeExtension(rel, null).ToLowerInvariant();
                        List<string> list;
                        if (!s_Files.TryGetValue(k, out list))
                        {
                            s_Files[k] = list = new List<string>();
                        }
                        list.Add(f);
                    }
                }
            }
            List<string> files;
            if (s_Files.TryGetValue(_key, out files))
            {
                foreach (string f in files)
                {
                    if (Array.IndexOf(_extensions, Path.GetExtension(f).ToLowerInvariant()) >= 0)
                    {
                        return f;
                    }
                }
            }
            return null;
        }

        internal static void ClearCache()
        {
            s_Files = null;
            s_Prefabs.Clear();
        }
    }
}
