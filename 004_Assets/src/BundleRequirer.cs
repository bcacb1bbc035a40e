/*
 * Gathers the bundle assets to preload, including those of linked requirers, and collapses
 * duplicates per bundle. A request for a whole bundle, with no asset name, absorbs every named
 * asset from that same bundle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public class BundleRequirer : MonoBehaviour
{
    [SerializeField]
    protected List<AssetInBundle> _preloadAssets = new List<AssetInBundle>();
    [SerializeField]
    private List<BundleRequirer> _preloadBundleRequirers = new List<BundleRequirer>();

    /// <summary>
    /// Null entries are dropped; needToUnload keeps its default of true for entries built by the
    /// overload below.
    /// </summary>
    public void AddPreloadAsset(AssetInBundle assetInBundle)
    {
        if (assetInBundle == null)
            return;
        _preloadAssets.Add(assetInBundle);
    }

    public void AddPreloadAsset(string bundleName, string assetName)
    {
        AssetInBundle assetInBundle = new AssetInBundle()
        {
            bundle = bundleName,
            asset = assetName
        };
        AddPreloadAsset(assetInBundle);
    }

    public void AddPreloadAssets(IEnumerable<AssetInBundle> assetInBundles)
    {
        foreach (var assetInBundle in assetInBundles)
        {
            AddPreloadAsset(assetInBundle);
        }
    }

    /// <summary>
    /// Each call appends the linked requirers' assets, found recursively, to this list and then
    /// collapses it, so calling it again adds those entries anew before deduplication.
    /// </summary>
    public IEnumerable<AssetInBundle> GetPreloadAssets()
    {
        foreach (var bundleSubscriber in _preloadBundleRequirers)
        {
            if (bundleSubscriber != null)
            {
                AddPreloadAssets(bundleSubscriber.GetPreloadAssets());
            }
        }

        ClearEquals();

        return _preloadAssets;
    }

    private void ClearEquals()
    {
        List<AssetInBundle> newAssets = new List<AssetInBundle>();
        // Example: (ui, null, true), (ui, icon) and (ui, null, false) collapse to one entry (ui,
        // null, needToUnload false).
        IEnumerable<IGrouping<string, AssetInBundle>> assetsByBundle = _preloadAssets.GroupBy(x => x.bundle);
        foreach (IGrouping<string, AssetInBundle> group in assetsByBundle)
        {
            // A null, empty or whitespace-only asset name marks a request for the whole bundle.
            IEnumerable<AssetInBundle> assetsFromBundle = group.Where(x => x.asset == null || x.asset.Trim() == String.Empty);
            AssetInBundle assetsFromBundleToLoad = null;
            bool needToUnload = true;
            if (assetsFromBundle != null)
            {
                // Becomes false if any whole-bundle entry has needToUnload false, and true when
                // all request unloading.
                needToUnload = assetsFromBundle.FirstOrDefault(x => !x.needToUnload) == null;
                if (assetsFromBundle.Any())
                {
                    assetsFromBundleToLoad = assetsFromBundle.ElementAt(0);
                }
            }

            if (assetsFromBundleToLoad != null)
            {
                newAssets.Add(new AssetInBundle()
                {
                    bundle = assetsFromBundleToLoad.bundle,
                    asset = null,
                    needToUnload = needToUnload
                });
            }
            else
            {
                // Without a whole-bundle entry, Distinct keeps the first of each bundle and asset
                // pair, so a later duplicate's needToUnload is lost.
                newAssets.AddRange(group.Distinct());   
            }
        }

        _preloadAssets = newAssets;
    }
}
