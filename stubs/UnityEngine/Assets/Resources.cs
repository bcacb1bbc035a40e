// Stand-in for UnityEngine's Resources (outside code, not rebuilt): data files (TextAsset) are read
// from the client's Resources folder; anything else with no data file is a blank placeholder, which
// holds what PrefabTable lists for its path.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        // Stand-in setting: what a prefab that has no asset holds, made on its blank placeholder when it is loaded.
        public static readonly Dictionary<string, Action<GameObject>> PrefabTable = new Dictionary<string, Action<GameObject>>();

        static string root;
        static readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();
        static readonly string[] DataExtensions = { ".json", ".txt", ".bytes", ".xml" };

        // Stand-in setting: the folder of data resources. Default: the first "004_Assets/Resources"
        // found walking up from the program's folder.
        public static string Root
        {
            get
            {
                if (root == null)
                {
                    for (var d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
                    {
                        var p = Path.Combine(d.FullName, "004_Assets", "Resources");
                        if (Directory.Exists(p)) { root = p; break; }
                    }
                }
                return root;
            }
            set => root = value;
        }

        static string DataFile(string path)
        {
            if (Root == null || string.IsNullOrEmpty(path)) return null;
            foreach (var ext in DataExtensions)
            {
                var f = Path.Combine(Root, path + ext);
                if (File.Exists(f)) return f;
            }
            return null;
        }

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path) => Load(path, typeof(Object));

        static Object Load(string path, Type systemTypeInstance)
        {
            var file = DataFile(path);
            if (file == null && systemTypeInstance == typeof(Object)) systemTypeInstance = typeof(GameObject);
            var key = (path, systemTypeInstance);
            if (loaded.TryGetValue(key, out var o) && o != null) return o;
            if (file != null && (systemTypeInstance == typeof(Object) || typeof(TextAsset).IsAssignableFrom(systemTypeInstance)))
                o = new TextAsset(File.ReadAllBytes(file), Path.GetFileName(path));
            else if (typeof(TextAsset).IsAssignableFrom(systemTypeInstance))
                o = null;
            else if (typeof(Component).IsAssignableFrom(systemTypeInstance))
                o = ((GameObject)Load(path, typeof(GameObject))).FindOrMake(systemTypeInstance);
            else
                o = Blank.Asset(systemTypeInstance, Path.GetFileName(path));
            if (o is GameObject go && PrefabTable.TryGetValue(path, out var content)) content(go);
            if (o != null) loaded[key] = o;
            return o;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            var op = new AsyncOperation();
            EngineLoop.Track(op);
            return op;
        }

        internal static void ResetState()
        {
            loaded.Clear();
        }
    }
}
