/*
 * Loads asset bundles from a local directory through AssetBundleManager and reports each outcome
 * through caller callbacks. InitAssetBundleManager has to complete first: it points the manager at
 * the directory as a file URL and waits for the initialization request to finish. GetAsset and
 * GetAssetBundle then start load operations and wait for them as nested coroutines. They choose
 * the success or error handler from what the operation returned.
 */
using System;
using System.Collections;
using AssetBundles;
using UnityEngine;

public class LocalController : MonoBehaviour
{
    /// <summary>
    /// Base API address, exposed read-only through Url; nothing in this class changes it.
    /// </summary>
    private string _url = "http://dev.jaltabex-api.example/api/";
    public string Url
    {
        get{ return _url;}
    }
    
    private void Awake()
    {
    }

    public Coroutine InitAssetBundleManager(string directoryPath, System.Action successHandler, System.Action errorHandler)
    {
        return StartCoroutine(InitAssetBundleManagerEnumerator(directoryPath, successHandler, errorHandler));
    }

    public IEnumerator InitAssetBundleManagerEnumerator(string directoryPath, System.Action successHandler, System.Action errorHandler)
    {
        if (directoryPath.StartsWith("/"))
        {
            AssetBundleManager.SetSourceAssetBundleURL("file://" + directoryPath);
        }
        else
        {
            AssetBundleManager.SetSourceAssetBundleURL("file:///" + directoryPath);
        }

        // A null request means initialization could not start, so the error handler runs and
        // nothing is awaited.
        var request = AssetBundleManager.Initialize();
        if (request != null)
        {
            // Running the operation as a nested coroutine suspends this one until the operation
            // finishes.
            yield return StartCoroutine(request);

            // Success is judged by whether the operation's inner request is set. A null inner
            // request goes to the error handler.
            if (request.request != null)
            {
                if (successHandler != null)
                {
                    successHandler();
                }
            }
            else
            {
                if (errorHandler != null)
                {
                    errorHandler();
                } 
            }
        }
        else
        {
            if (errorHandler != null)
            {
                errorHandler();
            }
            yield return null;
        }
    }

    public Coroutine GetAsset<TAsset>(string assetBundleName, string assetName, HandlerContainer<TAsset> handlers) where TAsset : UnityEngine.Object
    {
        return StartCoroutine(GetAssetEnumerator(assetBundleName, assetName, handlers));
    }

    private IEnumerator GetAssetEnumerator<TAsset>(string assetBundleName, string assetName, HandlerContainer<TAsset> handlers) where TAsset : UnityEngine.Object
    {
        var request = AssetBundleManager.LoadAssetAsync(assetBundleName, assetName, typeof(TAsset));
        if (request != null)
        {
            yield return StartCoroutine(request);
            var asset = request.GetAsset<TAsset>();
            // Both delegates in handlers are called without a null check, so both must be set. The
            // error handler always receives null.
            if (asset != null)
            {
                handlers.SuccessHandler(asset);
            }
            else
            {
                Debug.LogError("GetAssetEnumerator | " + assetBundleName + " " + assetName + " asset = null");
                handlers.ErrorHandler(null);
            }
        }
        else
        {
            Debug.LogError("GetAssetEnumerator | " + assetBundleName + " " + assetName + " request = null");
            handlers.ErrorHandler(null);
        }
    }

    public Coroutine GetAssetBundle(string assetBundleName, HandlerContainer handlers)
    {
        return StartCoroutine(GetAssetBundleEnumerator(assetBundleName, handlers));
    }

    private IEnumerator GetAssetBundleEnumerator(string assetBundleName, HandlerContainer handlers)
    {
        var request = AssetBundleManager.LoadBundleAsync(assetBundleName);
        if (request != null)
        {
            yield return StartCoroutine(request);
            // Success only needs GetAllAssets to return non-null. The success handler must be set,
            // while the error handler is optional here.
            var assetBundles = request.GetAllAssets();
            Debug.Log("assetBundles: " + assetBundles);
            if (assetBundles != null)
            {
                handlers.SuccessHandler();
            }
            else
            {
                Debug.LogError("GetAssetBundleEnumerator | " + assetBundleName + " assetBundle = null");
                if (handlers.ErrorHandler != null)
                {
                    handlers.ErrorHandler();
                }
            }
        }
        else
        {
            Debug.LogError("GetAssetBundleEnumerator | " + assetBundleName + " request = null");
            if (handlers.ErrorHandler != null)
            {
                handlers.ErrorHandler();
            }
        }
    }
}
