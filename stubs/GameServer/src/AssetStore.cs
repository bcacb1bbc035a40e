// Stand-in for the game's asset storage (part of the game's server, which is not rebuilt): builds
// the asset bundles the client loads (ZIP files whose entries are the asset names) per platform,
// and packs each platform folder into one part with the Bl Bundler.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using JaltaBex.Shared.Bl;
using JaltaBex.Shared.Bl.Tools;
using JaltaBex.Shared.Dto.Entity;
using JaltaBex.Shared.Dto.Request;

namespace GameServer
{
    public class AssetStore
    {
        // Folder names as the client maps them to Platform (NetBundleManager.GetPlatform).
        public static readonly Dictionary<Platform, string> PlatformNames = new Dictionary<Platform, string>
        {
            { Platform.android, "Android" }, { Platform.ios, "iOS" }, { Platform.windows, "Windows" }
        };

        public readonly string Root;
        private readonly DateTime _uploadTime = DateTime.UtcNow;

        /// <param name="arCharacters">The static data's AR character ids: each gets its creature bundle "ar/&lt;id&gt;" and photo icon.</param>
        public AssetStore(string levelsDirectory, string[] arCharacters)
        {
            Root = Path.Combine(Path.GetTempPath(), "jaltabex-server-" + Guid.NewGuid().ToString("N"));
            foreach (var platform in PlatformNames.Values)
            {
                var dir = Path.Combine(Root, "files", platform);
                var bundles = new Dictionary<string, Dictionary<string, byte[]>>
                {
                    { "match3/levels", ReadLevels(levelsDirectory) },
                    { "match3/popups", new Dictionary<string, byte[]>() },
                    // Blank art: every match-3 item definition and background uses these.
                    { "match3/items", new[] { "GameObject", "Icon", "TargetIcon" }.ToDictionary(n => n, n => new byte[0]) },
                    { "match3/backgrounds", new Dictionary<string, byte[]> { { "Background", new byte[0] } } },
                    { "city/tree_stages/common", new Dictionary<string, byte[]>() },
                    { "common/icons/arphotoicons", arCharacters.ToDictionary(c => c, c => new byte[0]) },
                };
                // An AR creature prefab: its ArRewardController's Type is the character id.
                foreach (var character in arCharacters)
                    bundles["ar/" + character.ToLowerInvariant()] = new Dictionary<string, byte[]>
                        { { character, System.Text.Encoding.UTF8.GetBytes("{\"ArRewardController\":{\"Type\":\"" + character + "\"}}") } };
                // The platform bundle holds the manifest that names every other bundle.
                bundles[platform] = new Dictionary<string, byte[]>
                {
                    { "AssetBundleManifest", System.Text.Encoding.UTF8.GetBytes(string.Join("\n", bundles.Keys)) }
                };
                foreach (var bundle in bundles)
                {
                    var path = Path.Combine(dir, bundle.Key.Replace('/', Path.DirectorySeparatorChar));
                    WriteBundle(path, bundle.Value);
                    File.WriteAllText(path + ".manifest", "Assets:\n" + string.Concat(bundle.Value.Keys.Select(k => "- " + k + "\n")));
                }
                Bundler.Pack(dir, Path.Combine(Root, "parts", platform + "_1.part"));
            }
        }

        private static Dictionary<string, byte[]> ReadLevels(string levelsDirectory)
        {
            var result = new Dictionary<string, byte[]>();
            if (levelsDirectory == null || !Directory.Exists(levelsDirectory)) return result;
            foreach (var file in Directory.GetFiles(levelsDirectory).Where(f => !f.EndsWith(".meta")))
                result[Path.GetFileNameWithoutExtension(file)] = File.ReadAllBytes(file);
            return result;
        }

        private static void WriteBundle(string path, Dictionary<string, byte[]> assets)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (var zip = ZipFile.Open(path, ZipArchiveMode.Create))
            {
                foreach (var asset in assets)
                {
                    using (var stream = zip.CreateEntry(asset.Key).Open())
                        stream.Write(asset.Value, 0, asset.Value.Length);
                }
            }
        }

        /// <summary>The bundle files of a platform, named as the client stores them, and its parts.</summary>
        public void List(Platform platform, string baseUrl, out Asset[] assets, out Asset[] parts)
        {
            var name = PlatformNames[platform];
            var dir = Path.Combine(Root, "files", name);
            assets = Directory.GetFiles(dir, "*", SearchOption.AllDirectories)
                .Where(f => !f.EndsWith(".manifest"))
                .Select(f =>
                {
                    var fileName = AssetFileNameConverter.Encode(dir, f);
                    var bundle = Describe(f, baseUrl + "files/" + name + "/" + Uri.EscapeDataString(fileName));
                    var manifest = Describe(f + ".manifest", bundle.Url + ".manifest");
                    bundle.Name = fileName;
                    bundle.ManifestUrl = manifest.Url;
                    bundle.ManifestSize = manifest.Size;
                    bundle.ManifestMd5 = manifest.Md5;
                    return bundle;
                }).ToArray();
            parts = Directory.GetFiles(Path.Combine(Root, "parts"), name + "_*")
                .Select(f => { var part = Describe(f, baseUrl + "parts/" + Path.GetFileName(f)); part.Name = Path.GetFileName(f); return part; })
                .ToArray();
        }

        private Asset Describe(string path, string url)
        {
            var bytes = File.ReadAllBytes(path);
            return new Asset { Url = url, Size = bytes.Length, UploadTime = _uploadTime, Md5 = Md5(bytes) };
        }

        internal static string Md5(byte[] bytes)
        {
            using (var md5 = MD5.Create())
                return BitConverter.ToString(md5.ComputeHash(bytes)).Replace("-", "").ToLowerInvariant();
        }

        /// <summary>Maps a GET path under files/ or parts/ to the file; null when there is none.</summary>
        public string Find(string relativePath)
        {
            var parts = relativePath.Split('/').Select(Uri.UnescapeDataString).ToArray();
            if (parts.Length < 2 || parts.Any(p => p == ".." || p.Length == 0)) return null;
            var path = parts[0] == "files" && parts.Length == 3
                ? Path.Combine(Root, "files", parts[1], AssetFileNameConverter.Decode(parts[2]))
                : parts[0] == "parts" && parts.Length == 2 ? Path.Combine(Root, "parts", parts[1]) : null;
            return path != null && Path.GetFullPath(path).StartsWith(Root) && File.Exists(path) ? path : null;
        }

        public void Delete()
        {
            try { Directory.Delete(Root, true); } catch (IOException) { }
        }
    }
}
