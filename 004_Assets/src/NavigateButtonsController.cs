/*
 * Drives the main-screen navigation buttons and hint icons. While enabled, it refreshes the feed
 * and watering icons on every game timer pre-tick. The garden button, alley button and seed icon
 * are set only when the object is enabled. Click methods open windows or hand off to the match-3
 * or city scene controllers.
 */
using System;
using System.Linq;
using JaltaBex.Client;
using JaltaBex.Shared.Bl;
using JaltaBex.Shared.Bl.Extensions;
using JaltaBex.Shared.Dto.Entity;
using JaltaBex.Shared.StaticData;
using JaltaBex.Shared.StaticData.Types;
using UnityEngine;
using UnityEngine.UI;
using Gardener = JaltaBex.Shared.Bl.Gardener;
using Player = JaltaBex.Shared.Bl.Player;

public class NavigateButtonsController : MonoBehaviour
{

    public ScrollTweenController ScrollTween;

    public GameObject FeedIcon;
    public GameObject WateringIcon;
    public GameObject SeedIcon;

    [SerializeField]
    private GameObject _gardenButton;
    [SerializeField]
    private GameObject _alleyButton;
    [SerializeField]
    private CitySceneController _citySceneController;

    private bool _isAnybodyHangry;
    private bool _isNeedWatering;

    private void OnEnable()
    {
        // Removing before adding avoids a double subscription on re-enable, and the direct call
        // fills the icons at once.
        GameManager.Instance.gameTimer.OnPreTick -= OnTickHandler;
        GameManager.Instance.gameTimer.OnPreTick += OnTickHandler;
        OnTickHandler(GameManager.Instance.gameTimer.currentDateTime);

        SetActiveButtons();
        // The seed icon is refreshed only here, not on ticks.
        CheckSeedAvailbale();
    }

    private void SetActiveButtons()
    {
        var park = GameManager.Instance.playerBl.ParkManager.Parks.FirstOrDefault();
        bool alleyIsUnlocked = false;

        if (park != null)
        {
            // Only the first park counts: the alley button shows if any of its alleys is
            // completed, and stays hidden when there is no park.
            alleyIsUnlocked = park.Alleys.Any(x => x.IsCompleted);
        }

        _gardenButton.SetActive(NeedToShowGardenButton());
        _alleyButton.SetActive(alleyIsUnlocked);
    }

    private bool NeedToShowGardenButton()
    {
        bool isGardenActive = false;

        Player player = GameManager.Instance.playerBl;

        var garden = player.Gardener.Gardens.FirstOrDefault();
        if (garden != null)
        {
            // A slot that is planted or grown in the first garden, or any seeds in the wallet,
            // makes the garden button visible.
            isGardenActive = garden.Slots.Any(x => x.Phase == GardenSlotPhases.Growed || x.Phase == GardenSlotPhases.Planted);
        }

        if (player.Wallet.Seeds > 0)
        {
            isGardenActive = true;
        }

        return isGardenActive;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Match3Click()
    {
        // false tells the match-3 windows that they are opened outside the match-3 scene.
        GlobalsController.Instance.Match3Controller.OpenStartMatch3Window(false);
    }

    public void GoToTreeClick()
    {
        WindowParksController windowParks = WindowsStorage.ShowWindow<WindowParksController>(false);
        windowParks.Initialize();
    }

    public void ARClick()
    {
        var window = WindowsStorage.ShowWindow<WindowARController>(false);
        window.Init();
    }

    public void GardenClick()
    {
        GlobalsController.Instance.AnalyticService.SendEvent("GardenEnter");
        _citySceneController.TreeToGarden();
    }

    private void OnDisable()
    {
        // Unsubscribing here stops the per-tick checks while the bar is hidden.
        GameManager.Instance.gameTimer.OnPreTick -= OnTickHandler;
    }

    private void OnTickHandler(DateTime currentTime)
    {
        CheckFeedAvailbale();
        CheckWateringAvailbale();
    }

    private void CheckSeedAvailbale()
    {
        SeedIcon.SetActive(GameManager.Instance.playerBl.Wallet.Seeds > 0);
    }

    private void CheckWateringAvailbale()
    {
        Gardener gardener = GameManager.Instance.playerBl.Gardener;
        _isNeedWatering = gardener.Gardens.Any(x => x.IsNeedsWatering);
        WateringIcon.SetActive(_isNeedWatering);
    }

    private void CheckFeedAvailbale()
    {
        var parks = GameManager.Instance.playerBl.ParkManager.Parks;

        // Flattens the alleys of every park and shows the feed icon if any hill reports a hungry
        // occupant.
        _isAnybodyHangry = parks.SelectMany(park => park.Alleys).Any(alley => alley.Hills.Any(x => x.IsAnybodyHangry));

        FeedIcon.SetActive(_isAnybodyHangry);
    }
}
