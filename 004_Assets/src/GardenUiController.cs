/*
 * Drives the garden screen's header: the garden name, the seed count and a progress bar of grown
 * slots. It also provides buttons that leave for the alley, open the shop or open the list of
 * gardens. Initialize takes the gardener and garden, fetches the player's wallet from the game
 * manager, fills the texts and bar, and subscribes to wallet seed changes and garden watering so
 * the count and bar stay current. Choosing another garden from the list hands it to the garden
 * controller rather than to this class.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using DG.Tweening;
using JaltaBex.Client;
using JaltaBex.Shared.Bl;
using JaltaBex.Shared.Dto.Entity;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Action = System.Action;
using Garden = JaltaBex.Shared.Bl.Garden;

public class GardenUiController : MonoBehaviour
{
    [SerializeField] private GardenController _gardenController;
    [SerializeField] private Image _progressFill;
    [SerializeField] private TextMeshProUGUI _name;
    [SerializeField] private Image _seedIcon;
    [SerializeField] private AnimResController _seedAnimateController;
    [SerializeField] private TextMeshProUGUI _seedAmount;
    [SerializeField] private float _seedFxDuration;

    private Gardener _blGardener;
    private Garden _blGarden;
    private Wallet _blWallet;

    public void Initialize(Gardener blGardener, Garden blGarden)
    {
        // Detaches the handlers from the previous wallet and garden before the fields are
        // replaced, so repeated initialization leaves no handlers on old objects.
        Unsubscribe();

        _blGardener = blGardener;
        _blGarden = blGarden;

        _blWallet = GameManager.Instance.playerBl.Wallet;

        _name.text = blGarden.Id;
        _seedAmount.text = _blWallet.Seeds.ToString(CultureInfo.InvariantCulture);

        RecalculateProgress();

        Subscribe();
    }

    public void ExitToAlley()
    {
        GlobalsController.Instance.sceneChangerController.GardenToAlley();
    }

    public void ShopClick()
    {
        var wnd = WindowsStorage.ShowWindow<WindowShopController>(false);
        wnd.Init();
    }

    public void ShowGardensListWindow()
    {
        var wnd = WindowsStorage.ShowWindow<WindowGardensMenuController>(false);
        // The window gets a copy of the gardener's list, not the list itself.
        wnd.Init(new List<Garden>(_blGardener.Gardens), OnWindowGardensListItemClick);
    }

    public void InstantiateSeedFx(Transform destinationPoint, Action onComplete = null)
    {
        _seedAnimateController.PlayCollectAnimation(destinationPoint, onComplete, false);
    }

    public void SetSeedCount(int value)
    {
        _seedAmount.text = value.ToString();
    }

    private void RecalculateProgress()
    {
        var progress = 0f;
        // Progress is the share of slots in Growed phase. For example, 3 of 12 gives a fill of
        // 0.25, tweened over one second. The count check also avoids dividing by zero when there
        // are no slots.
        var found = _blGarden.Slots.FindAll(slot => { return slot.Phase == GardenSlotPhases.Growed; });
        if (found.Count > 0)
        {
            progress = (float) found.Count / _blGarden.Slots.Count;
        }

        _progressFill.DOFillAmount(progress, 1f);
    }

    private void OnWindowGardensListItemClick(Garden blGarden)
    {
        _gardenController.Initialize(blGarden);
    }

    private void OnSeedCountChange(Wallet wallet, float f)
    {
        // Reads the stored wallet's current seed total; the event's arguments are not used.
        _seedAmount.text = _blWallet.Seeds.ToString(CultureInfo.InvariantCulture);
    }

    private void OnGardenWatering(object sender, EventArgs eventArgs)
    {
        // Each garden watering event recomputes the grown share and tweens the bar again.
        RecalculateProgress();
    }

    private void Subscribe()
    {
        if (_blWallet != null)
        {
            _blWallet.OnSeedsChange += OnSeedCountChange;
        }

        if (_blGarden != null)
        {
            _blGarden.OnWatering += OnGardenWatering;
        }
    }

    private void Unsubscribe()
    {
        if (_blWallet != null)
        {
            _blWallet.OnSeedsChange -= OnSeedCountChange;
        }

        if (_blGarden != null)
        {
            _blGarden.OnWatering -= OnGardenWatering;
        }
    }

    private void OnDestroy()
    {
        // Removes the handlers so the wallet and garden no longer call into this destroyed
        // component.
        Unsubscribe();
    }
}
