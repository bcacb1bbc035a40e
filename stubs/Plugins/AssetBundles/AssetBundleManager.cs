// Stand-in for Unity's AssetBundleManager sample as this project uses it (AssetBundles namespace). Outside code, not rebuilt.
// A bundle is the file named after it under <source URL>/<platform>/ (file:// URL), read by the engine's AssetBundle.LoadFromFile.
// Operations are IEnumerators a coroutine can wait on: each finishes on the frame after it was first stepped.
// The platform manifest bundle is optional here: this stand-in follows no bundle dependencies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using UnityEngine;
using Object = UnityEngine.Object;

namespace AssetBundles
{
    public static class Utility
    {
        /// <summary>
        /// Gives "Windows" on every platform other than Android and iPhone, whereas Unity's
        /// AssetBundleManager sample maps other platforms, such as macOS and WebGL, to names of
        /// their own.
        /// </summary>
        public static string GetPlatformName()
        {
            switch (Application.platform)
            {
                case RuntimePlatform.Android: return "Android";
                case RuntimePlatform.IPhonePlayer: return "iOS";
                default: return "Windows";
            }
        }
    }

    public abstract class AssetBundleLoadOperation : IEnumerator
    {
        private bool _begun;

        public object Current { get { return null; } }

        public bool MoveNext()
        {
            if (!_begun)
            {
                _begun = true;
                Begin();
                return true;
            }
            return !IsDone();
        }

        public void Reset()
        {
        }

        protected abstract void Begin();

        public abstract bool IsDone();
    }

    public abstract class AssetBundleLoadAssetOperation : AssetBundleLoadOperation
    {
        public abstract T GetAsset<T>() where T : Object;
    }

    public class AssetBundleLoadAssetOperationFull : AssetBundleLoadAssetOperation
    {
        protected string m_AssetBundleName;
        protected string m_AssetName;
        protected Type m_Type;
        public AssetBundleRequest request = null;

        public AssetBundleLoadAssetOperationFull(string bundleName, string assetName, Type type)
        {
            m_AssetBundleName = bundleName;
            m_AssetName = assetName;
            m_Type = type;
        }

        protected override void Begin()
        {
            var bundle = AssetBundleManager.GetLoadedAssetBundle(m_AssetBundleName);
            if (bundle != null) request = bundle.LoadAssetAsync(m_AssetName, m_Type);
        }

        public override bool IsDone()
        {
            return request == null || request.isDone;
        }

        public override T GetAsset<T>()
        {
            return request != null && request.isDone ? request.asset as T : null;
        }
    }

    public class AssetBundleLoadManifestOperation : AssetBundleLoadAssetOperationFull
    {
        public AssetBundleLoadManifestOperation(string bundleName, string assetName, Type type) : base(bundleName, assetName, type)
        {
        }

        // The manifest bundle is read if present; without one an empty manifest stands in, so this succeeds once the source URL is set.
        protected override void Begin()
        {
            if (File.Exists(AssetBundleManager.LocalPath(m_AssetBundleName))) base.Begin();
            if (request == null && AssetBundleManager.BaseDownloadingURL != "") request = EmptyManifest().LoadAssetAsync(m_AssetName, m_Type);
        }

        private static AssetBundle EmptyManifest()
        {
            var ms = new MemoryStream();
            using (new ZipArchive(ms, ZipArchiveMode.Create, true)) { }
            return AssetBundle.LoadFromMemory(ms.ToArray());
        }
    }

    public class AssetBundleLoadBundleOperation : AssetBundleLoadOperation
    {
        private readonly string m_AssetBundleName;
        private AssetBundle m_Bundle;

        public AssetBundleLoadBundleOperation(string bundleName)
        {
            m_AssetBundleName = bundleName;
        }

        protected override void Begin()
        {
            m_Bundle = AssetBundleManager.GetLoadedAssetBundle(m_AssetBundleName);
        }

        public override bool IsDone()
        {
            return true;
        }

        // Null when the bundle could not be loaded.
        public Object[] GetAllAssets()
        {
            return m_Bundle != null ? Array.ConvertAll(m_Bundle.GetAllAssetNames(), n => m_Bundle.LoadAsset<Object>(n)) : null;
        }
    }

    public static class AssetBundleManager
    {
        private static string s_BaseDownloadingURL = "";
        private static readonly Dictionary<string, AssetBundle> s_LoadedAssetBundles = new Dictionary<string, AssetBundle>();

        static AssetBundleManager()
        {
            EngineLoop.Resetting += () => { s_LoadedAssetBundles.Clear(); s_BaseDownloadingURL = ""; };
        }

        public static string BaseDownloadingURL { get { return s_BaseDownloadingURL; } set { s_BaseDownloadingURL = value; } }

        public static void SetSourceAssetBundleURL(string absolutePath)
        {
            if (!absolutePath.EndsWith("/")) absolutePath += "/";
            BaseDownloadingURL = absolutePath + Utility.GetPlatformName() + "/";
        }

        internal static string LocalPath(string assetBundleName)
        {
            string url = BaseDownloadingURL + assetBundleName;
            return url.StartsWith("file://") ? new Uri(url).LocalPath : url;
        }

        // Loads the bundle file on first use and keeps it until UnloadAssetBundle.
        internal static AssetBundle GetLoadedAssetBundle(string assetBundleName)
        {
            AssetBundle bundle;
            if (s_LoadedAssetBundles.TryGetValue(assetBundleName, out bundle) && bundle != null) return bundle;
            // In Unity's sample this lookup only returns bundles that a finished download has
            // already loaded; this stub reads a bundle that is not yet loaded straight from disk,
            // synchronously, with AssetBundle.LoadFromFile.
            string path = LocalPath(assetBundleName);
            bundle = File.Exists(path) ? AssetBundle.LoadFromFile(path) : null;
            if (bundle != null) s_LoadedAssetBundles[assetBundleName] = bundle;
            else Debug.LogError("AssetBundleManager | cannot load bundle " + assetBundleName + " from " + path);
            return bundle;
        }

        public static AssetBundleLoadManifestOperation Initialize()
        {
            return new AssetBundleLoadManifestOperation(Utility.GetPlatformName(), "AssetBundleManifest", typeof(Object));
        }

        public static AssetBundleLoadAssetOperation LoadAssetAsync(string assetBundleName, string assetName, Type type)
        {
            return new AssetBundleLoadAssetOperationFull(assetBundleName, assetName, type);
        }

        public static AssetBundleLoadBundleOperation LoadBundleAsync(string assetBundleName)
        {
            return new AssetBundleLoadBundleOperation(assetBundleName);
        }

        /// <summary>
        /// One call unloads the bundle at once. Unity's sample counts references and also unloads
        /// the bundle's dependencies.
        /// </summary>
        public static void UnloadAssetBundle(string assetBundleName)
        {
            AssetBundle bundle;
            if (!s_LoadedAssetBundles.TryGetValue(assetBundleName, out bundle)) return;
            s_LoadedAssetBundles.Remove(assetBundleName);
            if (bundle != null) bundle.Unload(false);
        }
    }
}
