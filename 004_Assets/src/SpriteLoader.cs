/*
 * Puts icon sprites onto UI images, first from Resources and otherwise from local asset bundles,
 * showing a placeholder while a bundle load is pending. Both entry points run Init lazily, and
 * Init needs GameManager's local bundle manager to exist.
 */
using System;
using JaltaBex.Client;
using UnityEngine;
using UnityEngine.UI;

public class SpriteLoader
{
	public const string DefaultIcons = "common/icons/objectsicons";
	public const string SubTypesIcons = "common/icons/subtypesicons";
	public const string TechnologiesIcons = "common/icons/technologiesicons";
	public const string WorkerIconsBig = "common/icons/workericonsbig";
	public const string WorkerIconsSmall = "common/icons/workericonssmall";
	public const string BuildingIconsBig = "common/icons/building_icons_big";
	public const string ArPhotoIcons = "common/icons/arphotoicons";
	public const string AlleyIcons = "AlleyIcons";

	static LocalAssetBundleManager _bundleManager = null;
	static bool _inited = false;
	static Sprite _defaultSprite;

	public static void Init()
	{
		_bundleManager = GameManager.Instance.localManager.localBundleManager;

		_defaultSprite = Resources.Load<Sprite>("preloader_image");
		_inited = true;
	}

	public static void GetSprite(string objectId, Action<Sprite> successHandler, string bundleName = SpriteLoader.DefaultIcons, Action<Sprite> errorHandler = null)
	{
		if (!_inited)
		{
			SpriteLoader.Init();
		}

		_bundleManager.LoadAssetToMemory<Sprite>(bundleName, objectId, successHandler, errorHandler);
	}

	public static void SetSprite(string objectId, Image image, string bundleName = DefaultIcons)
	{
		if (!_inited)
		{
			Init();
		}

		// The Resources path is the bundle folder plus the id, e.g. "common/icons/objectsicons"
		// and "oak" give "common/icons/objectsicons/oak". A hit is set at once and no bundle load
		// starts.
		Sprite asset = Resources.Load<Sprite>(bundleName + "/" + objectId);
		if (asset != null)
		{
			image.sprite = asset;
			return;
		}

		image.sprite = _defaultSprite;

		var localImage = image;

		// Bundle and asset names are lower-cased here but not in GetSprite. The callback skips
		// images destroyed in the meantime, and a failure keeps the placeholder.
		_bundleManager.LoadAssetToMemory<Sprite>(
			assetBundleName: bundleName.ToLower(),
			assetName: objectId.ToLower(),
			successHandler: sprite =>
			{
				if (!localImage.IsDestroyed())
				{
					localImage.sprite = sprite;
				}
			},
			errorHandler: sprite => { });
	}
}
