// Stand-in for UnityEngine's AssetBundle (outside code, not rebuilt): a bundle file is a ZIP archive
// whose entries are the asset names; text assets come from the entry's bytes, others are blank
// (a prefab's entry may give its components' field values).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    public sealed class AssetBundle : Object
    {
        readonly Dictionary<string, byte[]> entries = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<string, Object> assets = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

        AssetBundle() { }

        static AssetBundle Open(Stream s, string name)
        {
            try
            {
                var b = new AssetBundle { name = name };
                using (var zip = new ZipArchive(s, ZipArchiveMode.Read))
                    foreach (var e in zip.Entries)
                    {
                        if (e.FullName.EndsWith("/")) continue;
                        using var es = e.Open();
                        using var ms = new MemoryStream();
                        es.CopyTo(ms);
                        b.entries[e.FullName] = ms.ToArray();
                    }
                return b;
            }
            catch (Exception e) when (e is InvalidDataException || e is IOException)
            {
                Debug.LogError("Failed to read data for the AssetBundle '" + name + "'.");
                return null;
            }
        }

        public static AssetBundle LoadFromFile(string path)
        {
            if (!File.Exists(path))
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            using var fs = File.OpenRead(path);
            return Open(fs, Path.GetFileName(path));
        }

        public static AssetBundle LoadFromMemory(byte[] binary) => binary == null ? null : Open(new MemoryStream(binary), "");

        public static AssetBundleCreateRequest LoadFromFileAsync(string path)
        {
            var r = new AssetBundleCreateRequest { load = () => LoadFromFile(path) };
            EngineLoop.Track(r);
            return r;
        }

        string EntryFor(string assetName)
        {
            if (assetName == null) return null;
            // Where Unity would give the real asset, an untyped load of an entry that is not a
            // data file gives a blank GameObject here, whatever the bundle actually holds.
            if (entries.ContainsKey(assetName)) return entries.Keys.First(k => string.Equals(k, assetName, StringComparison.OrdinalIgnoreCase));
            return entries.Keys.FirstOrDefault(k => string.Equals(Path.GetFileNameWithoutExtension(k), assetName, StringComparison.OrdinalIgnoreCase)
                                                 || string.Equals(Path.GetFileName(k), assetName, StringComparison.OrdinalIgnoreCase));
        }

        public string[] GetAllAssetNames() => entries.Keys.Select(k => k.ToLowerInvariant()).ToArray();

        public T LoadAsset<T>(string name) where T : Object => LoadAsset(name, typeof(T)) as T;

        Object LoadAsset(string name, Type type)
        {
            var entry = EntryFor(name);
            if (entry == null || destroyed) return null;
            var shortName = Path.GetFileNameWithoutExtension(entry);
            bool text = typeof(TextAsset).IsAssignableFrom(type) || type == typeof(Object) && IsData(entry);
            var key = entry + "|" + (text ? "text" : type.FullName);
            if (assets.TryGetValue(key, out var o) && o != null) return o;
            if (text) o = new TextAsset(entries[entry], shortName);
            else if (typeof(TextAsset).IsAssignableFrom(type)) o = null;
            else o = Blank.Asset(type == typeof(Object) ? typeof(GameObject) : type, shortName);
            if (o is GameObject prefab) SetPrefabFields(prefab, entries[entry]);
            if (o != null) assets[key] = o;
            return o;
        }

        // A prefab entry may hold its components' serialized values as JSON: {"Component": {"field": value}}.
        static void SetPrefabFields(GameObject prefab, byte[] data)
        {
            if (data.Length == 0 || data[0] != (byte)'{') return;
            using var doc = System.Text.Json.JsonDocument.Parse(data);
            foreach (var c in doc.RootElement.EnumerateObject())
            {
                var type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(c.Name)).First(t => t != null);
                var component = prefab.FindOrMake(type);
                foreach (var v in c.Value.EnumerateObject())
                {
                    var field = type.GetField(v.Name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
                    field.SetValue(component, field.FieldType.IsEnum ? Enum.Parse(field.FieldType, v.Value.GetString())
                        : System.Text.Json.JsonSerializer.Deserialize(v.Value.GetRawText(), field.FieldType));
                }
            }
        }


        static bool IsData(string entry)
        {
            var ext = Path.GetExtension(entry).ToLowerInvariant();
            return ext == ".json" || ext == ".txt" || ext == ".bytes" || ext == ".xml" || ext == ".csv";
        }

        public AssetBundleRequest LoadAssetAsync(string name, Type type)
        {
            var r = new AssetBundleRequest { load = () => LoadAsset(name, type) };
            EngineLoop.Track(r);
            return r;
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects)
                foreach (var a in assets.Values) a.destroyed = true;
            destroyed = true;
        }
    }

    public sealed class AssetBundleCreateRequest : AsyncOperation
    {
        internal Func<AssetBundle> load;
        AssetBundle bundle;
        public AssetBundle assetBundle => bundle;

        internal override bool Poll()
        {
            // The whole bundle is read inside this one call, not in the background as Unity does.
            bundle = load();
            return true;
        }
    }

    public sealed class AssetBundleRequest : AsyncOperation
    {
        internal Func<Object> load;
        Object assetValue;

        public Object asset => assetValue;

        internal override bool Poll()
        {
            // The asset is loaded entirely inside this call, not in the background as in Unity.
            assetValue = load();
            return true;
        }
    }

    // Stand-in for UnityEngine's Caching: no bundle cache is kept here.
    public static class Caching
    {
        public static bool ClearCache() => true;
    }
}
