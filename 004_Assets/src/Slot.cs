/*
 * Scene view of one game slot bound to a shared-logic Slot. Initialize stores the logic object,
 * colours available slots and adds a character UI from Resources. For new slots it also plays
 * build effects: shrinking clouds followed by a sprite shine, a drop of each sprite into place,
 * and the unique animations. Clicks reach the character UI and feed a hungry slot.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using JaltaBex.Shared.Bl;
using DG.Tweening;
using UnityEngine.EventSystems;

public class Slot : MonoBehaviour, IPointerClickHandler
{
    [SerializeField] private List<SpriteColorController> _sprites;
    [SerializeField] private List<Animator> _uniqueAnimators;
    [SerializeField] private List<Transform> _cloudsContainers;
    [SerializeField] private Transform _slotUiContainer;

    private JaltaBex.Shared.Bl.Slot _blSlot;
    /// <summary>
    /// Snapshot taken in Initialize; it does not follow later changes on the logic slot.
    /// </summary>
    private string _currentOption;
    private CharacterSlotUi _characterSlotUi;

    public int Number
    {
        get
        {
            return _blSlot.Number;
        }
    }

    public string CurrentOption
    {
        get
        {
            return _currentOption;
        }
    }

    public Transform GetCloudTransform => _cloudsContainers.FirstOrDefault();

	public virtual void Initialize(JaltaBex.Shared.Bl.Slot blSlot, bool isNew = true)
	{
		this._blSlot = blSlot;
	    this._currentOption = this._blSlot.CurrentOption;

	    RedrawColor();

	    if (_blSlot.IsCharachterSlot && _slotUiContainer != null)
	    {
	        InstantiateSlotUi();
	    }

	    // Passing false skips the clouds, the drop and the unique animations.
	    if (!isNew)
	    {
	        return;
	    }

	    InstantiateClouds();
        PunchSprites();
	    PlayUniqueAnimations();
	}

    private void InstantiateSlotUi()
    {
        var uiPrefab = Resources.Load<CharacterSlotUi>("Hills/CharacterSlotUi");
        if (uiPrefab == null)
        {
            return;
        }

        _characterSlotUi = Instantiate(uiPrefab, _slotUiContainer, false);
        _characterSlotUi.Initialize(_blSlot);
    }

    private void ShineSprites()
    {
        foreach (var sprite in _sprites)
        {
            sprite.Shine();
        }
    }

	public void RedrawColor()
	{
	    // Unavailable slots keep their current shader state; ForceColorize applies the same
	    // parameters without this check.
	    if (_blSlot == null || !_blSlot.IsAvailable)
	    {
	        return;
	    }

		foreach (var sprite in this._sprites) {
            sprite.SetShaderParams(0f, 0f);
		}
	}

    public void ForceColorize()
    {
        foreach (var sprite in _sprites)
        {
            sprite.SetShaderParams(0f, 0f);
        }
    }

	public void PlayUniqueAnimations()
	{
		foreach (var anim in this._uniqueAnimators) {
			anim.Play ("Unique");
		}
	}

    public void SetShaderColors(Color baseColor, Color tintColor)
    {
        foreach (var sprite in _sprites)
        {
            sprite.SetShaderColors(baseColor, tintColor);
        }
    }

    private void PunchSprites()
    {
        if (_sprites.Count < 1)
        {
            return;
        }

        foreach (var sprite in _sprites)
        {
            var t = sprite.transform;
            var tPos = t.localPosition.y;
            // Lifts the sprite 0.5 up and tweens it back: a sprite at y = 2 jumps to 2.5, then
            // drops to 2 over 0.3 seconds.
            t.localPosition = new Vector3(t.localPosition.x, tPos + 0.5f, t.localPosition.z);
            t.DOLocalMoveY(tPos, 0.3f);
        }
    }

    private void InstantiateClouds()
    {
        if (_cloudsContainers.Count <= 0)
        {
            // Without containers there is no cloud delay, so the sprites shine at once.
            ShineSprites();
            return;
        }

        var cloudPrefab = Resources.Load<GameObject>("Hills/BuildingClouds");
        if (cloudPrefab == null)
        {
            // With no prefab the method returns before any shine, so the sprites do not shine.
            return;
        }

        foreach (var cloud in _cloudsContainers)
        {
            var clouds = Instantiate(cloudPrefab, cloud, false);
            // Each cloud waits 1.5 seconds, shrinks over 0.3 seconds, then is destroyed and
            // triggers a shine, so the sprites shine once per container.
            clouds.transform.DOScale(Vector3.zero, 0.3f).SetDelay(1.5f).SetEase(Ease.OutQuad).OnComplete(() =>
            {
                Destroy(clouds);
                ShineSprites();
            });
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (_characterSlotUi != null)
        {
            _characterSlotUi.Click();
        }
        // Only hungry slots send the analytics event and are fed; Initialize must have set _blSlot
        // before any click.
        if (!_blSlot.IsHungry)
        {
            return;
        }

        GlobalsController.Instance.AnalyticService.SendEvent("CharacterFeed", _blSlot.CurrentOption);
        _blSlot.Feed();
    }
}
