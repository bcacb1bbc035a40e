/*
 * Drives a header panel's buttons and keeps an AR button visible only while augmented reality can
 * be tried. Start subscribes to the game timer and runs the tick handler once. Each tick re-checks
 * availability until it becomes true, and after that ticks stop checking. Pressing the AR button
 * shows a preloader and forces pending commands through the server. It then either requests a new
 * try or reuses a stored reward, and both paths switch to the augment scene. The shop, match-3
 * lives and one more button open their windows, and OnDestroy removes the timer subscription.
 */
using System;
using JaltaBex.Client;
using JaltaBex.Shared.Bl.Extensions;
using JaltaBex.Shared.Dto.Entity;
using JaltaBex.Shared.Dto.Response;
using static NetManager;
using UnityEngine;
using Object = UnityEngine.Object;

public class HeaderPanelController : MonoBehaviour
{
    public AlleyController AlleyController;
    
    public GameObject ArButton;

    /// <summary>
    /// Result of the last availability check; once it is true, tick handling stops re-evaluating it
    /// and the button stays shown.
    /// </summary>
    private bool _isArAvailable;

    public void ShopClick()
    {
        var windowShop = WindowsStorage.ShowWindow<WindowShopController>();
        windowShop.Init();
    }

    public void WffClick()
    {
        WindowsStorage.ShowWindow<WindowDortevanController>();
    }

    public void ArClick()
    {
        WindowsStorage.ShowWindow<WindowPreloaderController>();
        // The preloader opened above is closed later by BulkCommandForceSuccess or by the try
        // handlers it calls.
        GameManager.Instance.commandManager.BulkCommandForce(BulkCommandForceSuccess);
    }

    public void Match3BuyLivesClick()
    {
        var match3Controller = GlobalsController.Instance.Match3Controller;
        var player = GameManager.Instance.playerBl;
        // The no-lives window opens only when lives are at zero or below and no unlimited-lives
        // booster is held; otherwise the click does nothing.
        if (match3Controller.Match3.Lives <= 0 && !player.BoosterKeeper.HasUnlimitedMatch3LifeBooster)
        {
            var windowNoLivesMatch3Controller = WindowsStorage.ShowWindow<WindowNoLivesMatch3Controller>();
            windowNoLivesMatch3Controller.Init(match3Controller, false);
        }
    }

    private void Start()
    {
        // Unsubscribing before subscribing keeps the handler attached at most once.
        GameManager.Instance.gameTimer.OnPreTick -= OnTickHandler;
        GameManager.Instance.gameTimer.OnPreTick += OnTickHandler;
        
        // Runs the check right away so the button state is correct before the first tick arrives.
        OnTickHandler(GameManager.Instance.gameTimer.currentDateTime);
        
        CheckArAvailbale();
    }

    private void CheckArAvailbale()
    {
        AgumentReality agumentReality = GameManager.Instance.playerBl.AugmentedReality;
        // This writes to the shared player AR state: AR is enabled once the player's match-3 level
        // reaches the configured level, so a required level of 10 is met at level 10 or higher.
        agumentReality.IsEnabled = GameManager.Instance.staticStorage.StaticData.AgumentReality.Match3Level <= GameManager.Instance.playerBl.Match3.Level;

        // A null last-try time means no free try has been used yet, so no cooldown applies.
        var firstTime = agumentReality.LastFreeTryTime == null;

        var isCooldownOver = false;
        if (!firstTime)
        {
            int delayInSeconds = GameManager.Instance.staticStorage.StaticData.AgumentReality.Cooldown;
            var nextTime = agumentReality.LastFreeTryTime.Value.AddSeconds(delayInSeconds);
            // isCooldownOver is true once the last free try plus the configured delay has passed.
            isCooldownOver = nextTime < GameManager.Instance.gameTimer.currentDateTime;
        }
        
        
        // Available when enabled and any one of these holds: no try made yet, the cooldown has
        // elapsed, or a stored reward is still waiting. For example, with a 3600-second cooldown
        // and a reward still stored, the button shows even before the hour is up.
        _isArAvailable = agumentReality.IsEnabled && (firstTime || isCooldownOver || !agumentReality.Reward.IsNullOrEmpty());



        ArButton.SetActive(_isArAvailable);
    }

    private void OnTickHandler(DateTime currentTime)
    {
        // Once available, the button stays shown without further checks.
        if (_isArAvailable) return;

        CheckArAvailbale();
    }

    private void OnCompleteFeedHandler(int progress)
    {
        AlleyController.FeedAllOnHill(progress);
    }

    #region Ar

    private void BulkCommandForceSuccess(BulkCommandNetResponse bulkCommandNetResponse)
    {
        // With no stored reward, a new try is requested from the server, and its handlers take
        // over closing the preloader and changing the scene.
        if (GameManager.Instance.playerBl.AugmentedReality.Reward.IsNullOrEmpty())
        {
            GameManager.Instance.AugmentManager.TryAugmentReality(TryAugmentRealitySuccessHandler,
                TryAugmentRealityErrorHandler);
            return;
        }

        WindowsStorage.Close<WindowPreloaderController>();
        var agumentReality = GameManager.Instance.playerBl.AugmentedReality;
        // A stored reward is reused, so the augment manager is filled from the player's saved AR
        // data instead of a server reply.
        GameManager.Instance.AugmentManager.Reward = agumentReality.Reward;
        GameManager.Instance.AugmentManager.ArCharacterId = agumentReality.Character;
        var delayInSeconds = GameManager.Instance.staticStorage.StaticData.AgumentReality.Cooldown;
        // LastFreeTryTime must be set whenever a reward is stored, because Value throws on an
        // empty nullable. The next free try is that time plus the cooldown.
        GameManager.Instance.AugmentManager.AugumentFreeTryTime = agumentReality.LastFreeTryTime.Value.AddSeconds(delayInSeconds);
        GlobalsController.Instance.sceneChangerController.AlleyToAugment();
    }

    private void TryAugmentRealityErrorHandler(TryAugmentRealityNetResponse response)
    {
        Debug.LogError("TryAugmentRealityErrorHandler");
        // On failure the preloader is closed and the scene stays as it is.
        WindowsStorage.Close<WindowPreloaderController>();
    }

    private void TryAugmentRealitySuccessHandler(TryAugmentRealityNetResponse response)
    {
        WindowsStorage.Close<WindowPreloaderController>();
        // The reply is copied into the player's AR state first, so later availability checks see
        // the new try time and reward.
        SaveAugmentedReality(response.ResponseData);
        GameManager.Instance.AugmentManager.Reward = response.ResponseData.Reward;
        GameManager.Instance.AugmentManager.ArCharacterId = response.ResponseData.Character;
        // On this path the next free-try time comes from the server's reply rather than being
        // computed from the cooldown.
        GameManager.Instance.AugmentManager.AugumentFreeTryTime = response.ResponseData.TimeToFreeTry;
        GlobalsController.Instance.sceneChangerController.AlleyToAugment();
    }
    
    private void SaveAugmentedReality(AgumentRealityTryResponse newAugmentedRealityResponse)
    {
        AgumentReality agumentReality = GameManager.Instance.playerBl.AugmentedReality;
        agumentReality.LastFreeTryTime = newAugmentedRealityResponse.LastFreeTryTime;
        agumentReality.Character = newAugmentedRealityResponse.Character;
        agumentReality.Reward = newAugmentedRealityResponse.Reward;
    }
    
    #endregion

    private void OnDestroy()
    {
        // Unsubscribing stops the shared timer from calling into a destroyed component.
        GameManager.Instance.gameTimer.OnPreTick -= OnTickHandler;
    }
}
