/*
 * Shows the plant model for a garden slot phase, loading it through the local bundle manager.
 * SetPhaseFlower picks an asset name for the phase and keeps the previous name. With no asset it
 * unloads the old bundle at once. Otherwise it starts a load whose success handler replaces the
 * child objects and then unloads the old bundle. OnDestroy unloads any current or previous bundle
 * name that remains.
 */
using System;
using JaltaBex.Client;
using JaltaBex.Shared.Dto.Entity;
using UnityEngine;

public class FlowerController : MonoBehaviour
{
    public string NameSeed;
    public string CurrentAssetName { get; private set; }

    private string PrevAssetName { get; set; }
    
    private bool _isInit;
    private GardenSlotPhases _currentPlantPhase;

    private LocalAssetBundleManager _bundleManager;
    private BundleRequirer _bundleRequirer;

    private string _assetBaseName = "garden/stages/";
    
    private string _phase0Name = "phase_0";
    private string _phase1Name = "phase_1";
    private string _phase2Name = "_phase_2";
    private string _phase3Name = "_phase_3";

    void Awake()
    {
        _bundleManager = GameManager.Instance.localManager.localBundleManager;
    }

    public void SetPhaseFlower(GardenSlotPhases gardenSlotPhases)
    {
        // Calls with the phase already set do nothing. _currentPlantPhase starts at the enum's
        // zero value, so a first call with that value is ignored as well.
        if (_currentPlantPhase == gardenSlotPhases)
        {
            return;
        }

        _currentPlantPhase = gardenSlotPhases;

        PrevAssetName = CurrentAssetName;
        
        _isInit = true;

        // Only Empty is mapped, and it maps to no asset. Any other phase throws
        // ArgumentOutOfRangeException, after the phase and the previous name have already been
        // stored.
        switch (gardenSlotPhases)
        {
            case GardenSlotPhases.Empty:
                CurrentAssetName = null; 
                break;
            default:
                throw new ArgumentOutOfRangeException(nameof(gardenSlotPhases), gardenSlotPhases, null);
        }
        
        // With no current asset, the previous bundle is unloaded at once. With one, the previous
        // bundle stays loaded until SuccessHandler has placed the new model.
        if (string.IsNullOrEmpty(CurrentAssetName))
        {
            if (!string.IsNullOrEmpty(PrevAssetName))
            {
                _bundleManager.UnloadAssetBundleFromMemory(PrevAssetName);
            }
        }
        else
        {
            _bundleManager.LoadAssetToMemory<GameObject>(CurrentAssetName, "plant", SuccessHandler, ErrorHandler);
        }

    }

    private void ErrorHandler(GameObject gameObject)
    {
    }

    private void SuccessHandler(GameObject gameObject )
    {
        // Old children are removed before the new model is instantiated, so the object holds only
        // the newly loaded model.
        transform.ClearChildren();
        Instantiate(gameObject, transform, false);
        
        if (!string.IsNullOrEmpty(PrevAssetName))
        {
            _bundleManager.UnloadAssetBundleFromMemory(PrevAssetName);
        }
    }

    
    void OnDestroy()
    {
        // Both names are checked because a load may still be pending, in which case the previous
        // bundle has not been unloaded yet.
        if (!string.IsNullOrEmpty(CurrentAssetName))
        {
            _bundleManager.UnloadAssetBundleFromMemory(CurrentAssetName);
        }
        
        if (!string.IsNullOrEmpty(PrevAssetName))
        {
            _bundleManager.UnloadAssetBundleFromMemory(PrevAssetName);
        }
    }
}
