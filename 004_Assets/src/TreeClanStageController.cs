/*
 * Keeps at most one tree stage object under this transform. A successful stage load destroys the
 * previous instance and instantiates the new prefab as a child. It then unloads every bundle name
 * recorded in _loadedStageBundles and clears that list. The common-load handlers only log an error
 * or do nothing.
 */
using System.Collections.Generic;
using DG.Tweening;
using JaltaBex.Client;
using JaltaBex.Shared.Bl;
using UnityEngine;
using TMPro;

public class TreeClanStageController : MonoBehaviour
{
    private GameObject _stageInstance;
    
    private BundleRequirer _bundleRequirer;
    private LocalAssetBundleManager _bundleManager;

    /// <summary>
    /// Bundle names to unload once the next stage is shown; the list is emptied after each
    /// successful stage load.
    /// </summary>
    private List<string> _loadedStageBundles = new List<string>();
    
    void Awake()
    {
    }

    void Start()
    {
        
    }

    private void updateLevelStage()
    {
        
    }

    private void CommonErrorHandler()
    {
        Debug.LogError("CommonErrorHandler");
    }

    private void CommonSuccessHandler()
    {
    }

    private void LevelStageErrorHandler(GameObject stagePrefab = null)
    {
        Debug.LogError("LevelStageErrorHandler");
    }

    private void LevelStageSuccessHandler(GameObject stagePrefab)
    {
        if (_stageInstance != null)
        {
            Destroy(_stageInstance);
        }
        // worldPositionStays is false, so the prefab keeps its local transform under this object.
        _stageInstance = Instantiate(stagePrefab, transform, false);
        Debug.Log("LevelStageSuccessHandler: " + _stageInstance);

        // Unloading comes only after the new instance exists, so the recorded bundles are released
        // once the new stage is already in place.
        foreach (var bundleName in _loadedStageBundles)
        {
            _bundleManager.UnloadAssetBundleFromMemory(bundleName);
        }
        _loadedStageBundles.Clear();
    }
    
    void OnDestroy()
    {
    }
}
