/*
 * Draws one garden slot from its business-logic slot and passes clicks on unlocked slots to a
 * callback. Initialize must run first: it clears old graphics, stores the slot and callback,
 * remembers the phase and builds the visuals for that phase. Redraw rebuilds only when the phase
 * differs from the one last drawn, and Watering plays the can animation and then calls Redraw.
 */
using System;
using JaltaBex.Client;
using JaltaBex.Shared.Bl;
using JaltaBex.Shared.Dto.Entity;
using UnityEngine;
using UnityEngine.EventSystems;
using GardenSlot = JaltaBex.Shared.Bl.GardenSlot;

[RequireComponent(typeof(RectTransform))]
public class GardenSlotController : MonoBehaviour, IPointerClickHandler
{
    [SerializeField] private GameObject _canPlantIcon;
    [SerializeField] private GameObject _needWateringIcon;
    [SerializeField] private GardenWateringCan _wateringCan;
    [SerializeField] private Transform _flowerContainer;

    private GardenSlot _blSlot;
    private Action<GardenSlotController> _onClick;
    private GameObject _flowerGo;

    /// <summary>
    /// Phase the current graphics were built for; Redraw compares against it to skip a rebuild when
    /// nothing changed.
    /// </summary>
    private GardenSlotPhases _lastPhase;

    public int Number => _blSlot.Number;

    public GardenSlot BlSlot => _blSlot;

    /// <summary>
    /// Reports Empty while no slot has been assigned.
    /// </summary>
    public GardenSlotPhases Phase => _blSlot?.Phase ?? GardenSlotPhases.Empty;

    public void Initialize(GardenSlot blSlot, Action<GardenSlotController> onClick)
    {
        ClearGraphics();
        _blSlot = blSlot;
        _onClick = onClick;

        _lastPhase = blSlot.Phase;
        InternalInitialize();
        // Runs after InternalInitialize, so for a Planted slot it replaces the icon that
        // InternalInitialize turned on with the slot's actual watering need.
        SetNeedWatering(_blSlot.NeedWatering);
    }

    public void WaterIconClick()
    {
        // Goes through the same null and lock checks as a pointer click; the event data is never
        // read.
        OnPointerClick(null);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (_blSlot == null)
            return;

        if (_blSlot.IsLock)
            return;

        if (_onClick != null)
        {
            _onClick(this);
        }
    }

    public void Redraw()
    {
        if (_lastPhase == _blSlot.Phase)
            return;

        ClearGraphics();
        InternalInitialize();

        _lastPhase = _blSlot.Phase;
    }

    public void SetCanPlant(bool value)
    {
        if (_blSlot == null)
            return;

        _canPlantIcon.SetActive(_blSlot.Phase == GardenSlotPhases.Empty && value);
    }

    public void SetNeedWatering(bool value)
    {
        if (_blSlot == null)
            return;

        _needWateringIcon.SetActive(_blSlot.Phase != GardenSlotPhases.Empty && value);
    }

    public void Watering()
    {
        if (_blSlot == null || _blSlot.Phase == GardenSlotPhases.Empty)
            return;

        _needWateringIcon.SetActive(false);
        // Redraw is the animation's completion callback, so the new visuals appear only after the
        // can finishes.
        _wateringCan.Play(Redraw);
    }

    private void InternalInitialize()
    {
        if (_blSlot == null)
            return;
        switch (_blSlot.Phase)
        {
            case GardenSlotPhases.Empty:
                if (!_blSlot.IsLock)
                {
                    _canPlantIcon.SetActive(true);
                }
                    
                break;
            case GardenSlotPhases.Planted:
                _flowerGo = InstantiatePrefab("Garden/Plotlet");
                SetNeedWatering(true);
                break;
            case GardenSlotPhases.Growed:
                _flowerGo = InstantiatePrefab("Garden/" + _blSlot.PlotId);
                break;
            default:
                // Any phase other than Empty, Planted or Growed throws.
                throw new ArgumentOutOfRangeException();
        }
    }

    private void ClearGraphics()
    {
        _canPlantIcon.SetActive(false);
        _needWateringIcon.SetActive(false);
        _wateringCan.Reset();

        if (_flowerGo != null)
            Destroy(_flowerGo);
    }

    private GameObject InstantiatePrefab(string prefabPath)
    {
        // A missing prefab yields null, which ClearGraphics handles. Otherwise the prefab is
        // parented under the flower container and keeps its own local transform.
        var prefab = Resources.Load<GameObject>(prefabPath);

        if (prefab == null)
            return null;

        return Instantiate(prefab, _flowerContainer, false);
    }
}
