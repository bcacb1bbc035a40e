/*
 * Drives the garden screen. It loads a garden prefab from Resources by garden id, binds each slot
 * view to its business slot, and turns slot taps into gardener actions according to the slot's
 * phase. Start takes the player's gardener and initializes it with its current garden. Initialize
 * can be called again to switch gardens: it detaches from the old garden, replaces the view, and
 * subscribes to the new garden only when that garden is available. Garden events mark slot views
 * as needing water or as plantable.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using JaltaBex.Client;
using JaltaBex.Shared.Bl;
using JaltaBex.Shared.Bl.Extensions;
using JaltaBex.Shared.Dto.Entity;
using Garden = JaltaBex.Shared.Bl.Garden;
using GardenSlot = JaltaBex.Shared.Bl.GardenSlot;

public class GardenController : MonoBehaviour
{
    [SerializeField] private GardenUiController _uiController = null;
    [SerializeField] private Transform _gardenContainer = null;
    [SerializeField] private ScrollRect _gardenScrollRect = null;

    private Gardener _blGardener;
    private Garden _blGarden;
    private GardenSlots _gardenSlots;

    public void Initialize(Garden garden)
    {
        // Unsubscribe must run before _blGarden is replaced, so that the handlers come off the old
        // garden and not the new one.
        Unsubscribe();

        _blGarden = garden;
        
        _uiController.Initialize(_blGardener, _blGarden);
        ClearGarden();
        InstantiateGarden();

        // An unavailable garden still gets its view, but its slots are not bound and its events
        // are not subscribed.
        if (!_blGarden.IsAvailable)
        {
            return;
        }

        DrawSlots();
        Subscribe();
    }
    
    private void Start()
    {
        _blGardener = GameManager.Instance.playerBl.Gardener;
        Initialize(_blGardener.CurrentGarden);
    }
    
    private void ClearGarden()
    {
        if (_gardenSlots != null)
        {
            // Removes the whole previous prefab instance, together with every slot view under it.
            Destroy(_gardenSlots.gameObject);
        }
    }

    private void InstantiateGarden()
    {
        // Prefabs are looked up under Resources/Garden by garden id. If none is found, nothing is
        // instantiated and the container gets no new garden view.
        GameObject garden = Resources.Load<GameObject>("Garden/" + _blGarden.Id);
        if (garden == null)
        {
            return;
        }
        
        var gardenView = Instantiate(garden, _gardenContainer, false);
        _gardenSlots = gardenView.GetComponent<GardenSlots>();

        // The scroll rect's content is pointed at the new garden's RectTransform, so scrolling
        // moves this garden.
        _gardenScrollRect.content = _gardenSlots.GetComponent<RectTransform>();
    }

    private void DrawSlots()
    {
        if (_gardenSlots == null)
        {
            return;
        }
        foreach (var slot in _blGarden.Slots)
        {
            // A business slot whose number lies past the view list is skipped. For example, slot 5
            // is skipped when there are five views, indexes 0 to 4. Views that no business slot
            // matches stay uninitialized.
            if (slot.Number >= _gardenSlots.Slots.Count)
            {
                continue;
            }

            var ui = _gardenSlots[slot.Number];
            // Unity's bool conversion treats unassigned or destroyed entries as false, so those
            // are skipped as well.
            if (!ui)
            {
                continue;
            }
            
            ui.Initialize(slot, OnSlotClick);
        }
    }

    private void OnNeedsWateringPlantsEvent(object sender, EventArgs eventArgs)
    {
        if (_gardenSlots == null)
        {
            return;
        }
        // The event names no slot, so every slot view is marked as needing water.
        foreach (var slot in _gardenSlots.Slots)
        {
            slot.SetNeedWatering(true);
        }
    }

    private void OnSlotClick(GardenSlotController gardenSlot)
    {
        switch (gardenSlot.Phase)
        {
            // The analytics event and the scroll pause happen even when Plant returns early
            // because the player cannot afford it.
            case GardenSlotPhases.Empty:
                Plant(gardenSlot);
                GlobalsController.Instance.AnalyticService.SendEvent("GardenPlant");
                StartCoroutine(PauseScroll());
                    break;
            case GardenSlotPhases.Planted:
                // The slot is grown, then the reward window is initialized with the slot's reward,
                // and only after that is TakeReward called.
                _blGardener.Grow(_blGarden, gardenSlot.Number);
                GlobalsController.Instance.AnalyticService.SendEvent("GardenGrow");
                    
                    var gardenGatherInfo = WindowsStorage.ShowWindow<WindowGardenGatherInfo>();
                    gardenGatherInfo.Init(gardenSlot.BlSlot.Reward);
                    _blGardener.TakeReward(_blGarden.Id, gardenSlot.Number);
                    gardenSlot.Watering();
                    break;
            case GardenSlotPhases.Growed:
                // A grown slot reacts to a tap only when it needs water; watering shows a reward
                // and takes it as well.
                if (gardenSlot.BlSlot.NeedWatering)
                {
                    _blGardener.Watering(_blGarden.Id, gardenSlot.Number);
                    GlobalsController.Instance.AnalyticService.SendEvent("GardenWatering");
                    var window = WindowsStorage.ShowWindow<WindowGardenGatherInfo>();
                    window.Init(gardenSlot.BlSlot.Reward);
                    _blGardener.TakeReward(_blGarden.Id, gardenSlot.Number);
                    gardenSlot.Watering();
                }
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// Turns off horizontal scrolling for one second after a planting tap, then turns it back on.
    /// </summary>
    private IEnumerator PauseScroll()
    {
        _gardenScrollRect.horizontal = false;
        yield return new WaitForSeconds(1);
        _gardenScrollRect.horizontal = true;
    }

    private void OnPlanted(object sender, EventArgs eventArgs)
    {
        // Marks the view of the garden's current slot as plantable, using the slot number as an
        // index into the view list.
        GardenSlot slot = _blGarden.CurrentSlot;
        GardenSlotController ui = _gardenSlots[slot.Number];
        ui.SetCanPlant(true);
    }

    private void Plant(GardenSlotController gardenSlot)
    {
        // The grow price from static data is checked against the player's funds. If the player is
        // short, nothing is planted and no seed effect plays.
        var price = GameManager.Instance.staticStorage.StaticData.Gardener.GrowPrice.ToDto();
        if (!GameManager.Instance.playerBl.Steward.EnoughtTo(price))
        {
            return;
        }

        _blGardener.Plant(_blGarden, gardenSlot.Number);

        // The seed effect is given the slot's Redraw as its callback, so the slot view can refresh
        // from that effect.
        _uiController.InstantiateSeedFx(gardenSlot.transform, gardenSlot.Redraw);
    }

    private void Subscribe()
    {
        if (_blGarden == null)
        {
            return;
        }

        _blGarden.OnNeedsWateringPlant += OnNeedsWateringPlantsEvent;
        _blGarden.OnPlanted += OnPlanted;
    }

    private void Unsubscribe()
    {
        // Before the first Initialize _blGarden is null, so there is no garden to detach from.
        if (_blGarden == null)
        {
            return;
        }
        
        _blGarden.OnNeedsWateringPlant -= OnNeedsWateringPlantsEvent;
        _blGarden.OnPlanted -= OnPlanted;
    }
    
    private void OnDestroy()
    {
        // Detaches from the garden's events so that the garden no longer calls handlers on a
        // destroyed controller.
        Unsubscribe();
    }
}
