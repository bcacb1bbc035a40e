/*
 * Runs the AR entry window. Init asks the augment manager for the AR state. A pending reward sends
 * the player straight to the AR scene. Otherwise the window shows either a free-try button or a
 * countdown to the next free try, driven by the game timer's pre-tick event. Every start button
 * first flushes commands with BulkCommandForce and only then requests a try; a successful try
 * stores the reward and character and changes scene.
 */
using System;
using JaltaBex.Client;
using JaltaBex.Shared.Bl;
using JaltaBex.Shared.Dto.Entity;
using JaltaBex.Shared.Dto.Response;
using Newtonsoft.Json;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class WindowARController : AnimWindowController
{

    public PriceAmountObjectController PriceFree;
    public GameObject ArPanel;
    public GameObject FreeButton;
    public GameObject TimerPanel;
    public TextMeshProUGUI Timertext;
    
    private PricePack _pricePack;

    private AugmentManager _augmentManager;

    /// <summary>
    /// Moment the next free try opens; it stays null when a free try is already available.
    /// </summary>
    private DateTime? _timeToFreeTry;

    public void Init()
    {
        _augmentManager = GameManager.Instance.AugmentManager;

        _augmentManager.GetAugmentReality(AugmentRealitySuccessHandler,
            AugmentRealityErrorHandler);
    }

    private void AugmentRealitySuccessHandler(NetManager.GetAugmentRealityNetResponse response)
    {
        // A reward in the response means a try is already waiting, so the panel is skipped and the
        // AR scene opens directly.
        if (response.ResponseData.Reward != null)
        {
            GameManager.Instance.AugmentManager.Reward = response.ResponseData.Reward;
            GameManager.Instance.AugmentManager.ArCharacterId = response.ResponseData.Character;
            GoToArScene();
            return;
        }

        _augmentManager.AugumentFreeTryTime = response.ResponseData.TimeToFreeTry;

        Debug.Log("TimeToFreeTry=" + response.ResponseData.TimeToFreeTry);
        Debug.Log("currentDateTime=" +  GameManager.Instance.gameTimer.currentDateTime);

        ArPanel.SetActive(true);
        
        // A null time means a free try is open now, so the free button replaces the price and the
        // timer.
        if (response.ResponseData.TimeToFreeTry == null)
        {
            FreeButton.SetActive(true);
            PriceFree.gameObject.SetActive(false);
            TimerPanel.SetActive(false);
        }
        else
        {
            _timeToFreeTry = response.ResponseData.TimeToFreeTry;
            GameManager.Instance.gameTimer.OnPreTick -= OnTickHandler;
            GameManager.Instance.gameTimer.OnPreTick += OnTickHandler;
            // Render once at once so the timer text is correct before the first tick.
            OnTickHandler(GameManager.Instance.gameTimer.currentDateTime);
            PriceFree.gameObject.SetActive(true);
            FreeButton.SetActive(false);
            TimerPanel.SetActive(true);
        }
    }

    private void AugmentRealityErrorHandler(NetManager.GetAugmentRealityNetResponse response)
    {
        Debug.LogError("AugmentRealityErrorHandler");
        WindowsStorage.OpenWindowErrorInternetUnavailable();
        Close(false);
    }
    
    private void OnTickHandler(DateTime currentTime)
    {
        // While the free-try moment is still ahead, show the remaining time as mm:ss. Once it is
        // reached, switch to the free button; this keeps running on each tick until Dispose
        // unsubscribes.
        if (_timeToFreeTry != null && _timeToFreeTry.Value >= currentTime)
        {
            var ts = _timeToFreeTry.Value - currentTime;
            Timertext.text  = new DateTime(ts.Ticks).ToString("mm\\:ss");
        }
        else
        {
            FreeButton.SetActive(true);
            PriceFree.gameObject.SetActive(false);
            TimerPanel.SetActive(false);
        }
    }

    private void TryAugmentRealityErrorHandler(NetManager.TryAugmentRealityNetResponse response)
    {
        Debug.LogError("TryAugmentRealityErrorHandler");
        Close(false);
    }

    private void TryAugmentRealitySuccessHandler(NetManager.TryAugmentRealityNetResponse response)
    {
        // Spend is charged only once the server has accepted the try, and only when a price pack
        // is set.
        if (_pricePack != null)
        {
            GameManager.Instance.playerBl.Steward.Spend(_pricePack);
        }

        GameManager.Instance.AugmentManager.Reward = response.ResponseData.Reward;
        GameManager.Instance.AugmentManager.ArCharacterId = response.ResponseData.Character;
        _augmentManager.AugumentFreeTryTime = response.ResponseData.TimeToFreeTry;

        GoToArScene();
    }

    private void GoToArScene()
    {
        GlobalsController.Instance.sceneChangerController.AlleyToAugment();
    }

    public void GoToArGold()
    {
        // This, GoToArCrystal and GoToArExtraTryPrice all make the same call: pending commands are
        // flushed, and the try request follows in BulkCommandForceSuccess.
        GameManager.Instance.commandManager.BulkCommandForce(BulkCommandForceSuccess);
    }

    public void GoToArCrystal()
    {
        GameManager.Instance.commandManager.BulkCommandForce(BulkCommandForceSuccess);
    }

    public void GoToArExtraTryPrice()
    {
        GameManager.Instance.commandManager.BulkCommandForce(BulkCommandForceSuccess);
    }

    public void GoToAr()
    {
        _pricePack = null;
        GameManager.Instance.commandManager.BulkCommandForce(BulkCommandForceSuccess);
    }

    private void BulkCommandForceSuccess(NetManager.BulkCommandNetResponse bulkCommandNetResponse)
    {
        // The try is requested only after the bulk flush succeeds, so the server has the latest
        // state when it handles the try.
        _augmentManager.TryAugmentReality(
            TryAugmentRealitySuccessHandler,
            TryAugmentRealityErrorHandler);
    }

    public override void Dispose()
    {
        base.Dispose();
        // Unsubscribes the countdown started in AugmentRealitySuccessHandler; removing a handler
        // that was never added is harmless.
        GameManager.Instance.gameTimer.OnPreTick -= OnTickHandler;
    }
}
