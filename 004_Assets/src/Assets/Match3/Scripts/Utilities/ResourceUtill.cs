/*
 * Loads text from Resources and keeps AssetBundles in a static dictionary by name so their assets
 * can be read later. loadAsset is a coroutine that reads a bundle file asynchronously from the
 * persistent data folder. It stores the result under its name, even when that result is null, and
 * then calls the completion handler. getResourceNames and getResource see only bundles stored this
 * way and return null for names never loaded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using System.Linq;
using UnityEngine.Networking;
using AssetBundles;
using System.IO;

namespace Assets.Match3.Scripts.Utilities {
	public class ResourceUtill {

		static private Dictionary<string, AssetBundle> _assets = new Dictionary<string, AssetBundle>();
		public const string POPUPS_ASSET = "match3/popups";
		public const string LEVELS_ASSET = "match3/levels";
		public const string LEVELS_HEADER = "Match3Levels";
		public const string TUTORIAL_HEADER = "Match3Tutorial";
		public static List<string> STATIC_ASSETS = new List<string> { POPUPS_ASSET, LEVELS_ASSET };

		public static string loadText(string path) {
			// The path is relative to Resources/Match3; a missing asset makes Resources.Load
			// return null, so reading text throws.
			TextAsset text = Resources.Load<TextAsset>("Match3/" + path);
			return text.text;
		}

		public static List<string> getResourceNames(string assetName) {
			AssetBundle asset;
			List<string> result = null;
			if (_assets.ContainsKey(assetName)) {
				asset = _assets[assetName];
				// A name whose load produced a null bundle throws here, unlike a name that was
				// never loaded.
				if (asset == null) {
					throw new Exception("AssetBundle error: Uncnown AssetBundle \"" + assetName + "\".");
				}
				result = asset.GetAllAssetNames().ToList();
			}
			return result;
		}

		public static T getResource<T>(string assetName, string resourceName) where T : UnityEngine.Object {
			AssetBundle asset;
			T result = null;
			if (_assets.ContainsKey(assetName)) {
				asset = _assets[assetName];
				if (asset == null) {
					Debug.Log("AssetError");
				}
				result = asset.LoadAsset<T>(resourceName);
			}
			return result;
		}

		public static IEnumerator loadAsset(string name, AssetLoadEvent comleteHandler) {
			string separator = Path.AltDirectorySeparatorChar.ToString();
			string pathPrefix = Application.persistentDataPath + separator;
			// Bundles are read from persistentDataPath/AssetBundles/<folder from
			// Utility.GetPlatformName()>/ followed by the bundle name.
			string path = pathPrefix + "AssetBundles" + separator + Utility.GetPlatformName() + separator;

			AssetBundleCreateRequest www = AssetBundle.LoadFromFileAsync(path + name);
			yield return www;
			AssetBundle asset = www.assetBundle;
			_assets[name] = asset;
			comleteHandler.Invoke(name, asset);
		}
	}
}
