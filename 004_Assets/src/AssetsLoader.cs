/*
 * Loads a prefab by bundle name and object id, first from Resources and otherwise through the
 * local asset bundle manager, and hands it to initHandler either way.
 */
using System;
using UnityEngine;

public class AssetsLoader
{
    public const string HillsPath = "Hills/";
    public const string BackPath = "BackGrounds/";
    
    private static LocalAssetBundleManager _bundleManager = null;
    private static bool _inited = false;

    private static void Init()
    {
        _bundleManager = JaltaBex.Client.GameManager.Instance.localManager.localBundleManager;
        _inited = true;
    }

    public static void LoadAsset(
        string bundleName,
        string objectId,
        Action<GameObject> initHandler,
        BundleRequirer bundleRequirer = null
    )
    {
        // The bundle manager is fetched from the game manager on first use, so that manager must
        // exist before the first load.
        if (!_inited)
        {
            Init();
        }

        // Resources uses the names as given, but the bundle path below lower-cases them, so
        // "Hills" and "Tree_A" become "hills" and "tree_a" there.
        var res = Resources.Load<GameObject>(bundleName + "/" + objectId);

        if (res == null)
        {
            if (bundleRequirer != null)
            {
                bundleRequirer.AddPreloadAsset(
                    bundleName.ToLower(),
                    objectId.ToLower()
                );
            }

            _bundleManager.LoadAssetToMemory<GameObject>(
                bundleName.ToLower(),
                objectId.ToLower(),
                initHandler,
                (go) => { Debug.LogError("Can't load asset staticData.id = " + objectId); }
            );
        }
        else
        {
            // A Resources hit calls the handler synchronously, before LoadAsset returns.
            initHandler.Invoke(res);
        }
    }
}
