/*
 * Shows one match-3 bonus pack as a selectable toggle with an amount. Init finds the shop pack for
 * the bonus id and unlocks it when the player's next level reaches the pack's Match3Level. Locked
 * packs and packs with no amount disable the toggle and hide the count. Clicking a locked pack
 * shows a hint. Clicking an empty unlocked pack opens the shop info window, whose callback then
 * selects the pack.
 */
using System;
using JaltaBex.Client;
using JaltaBex.Shared.Dto.Entity;
using JaltaBex.Shared.StaticData;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using AmountObject = JaltaBex.Shared.Dto.Entity.AmountObject;

public class BonusPackAmountController : MonoBehaviour, IPointerClickHandler
{
    public TextMeshProUGUI AmountTextField;
    public Image BonusImage;
    public Image AddBonusesIcon;
    public Image BlockImage;
    public Image AmountBonusImage;

    private Toggle _toggleButton;
    private AmountObject _bonusPack;
    private ShopPack _shopPack;
    private JaltaBex.Shared.Bl.Shop _shop;
    private bool _isUnlocked;

    private void Awake()
    {
        _toggleButton = gameObject.GetComponent<Toggle>();
    }

    public string ObjectId => _bonusPack.ObjectId;

    public void Init(AmountObject bonusPack)
    {
        _bonusPack = bonusPack;
        _shop = GameManager.Instance.playerBl.Shop;
        _shopPack = _shop.GetMatch3PackById(_bonusPack.ObjectId);
        var m3Level = GameManager.Instance.playerBl.Match3.GameLevel + 1;
        // GameLevel 4 gives m3Level 5, so a pack needing level 5 is unlocked and a pack needing
        // level 6 stays locked.
        _isUnlocked = m3Level>=_shopPack.Match3Level;

        // Truncate drops the fraction, so an amount of 2.7 shows as "2".
        AmountTextField.text = Math.Truncate(_bonusPack.Amount).ToString();
        AddBonusesIcon.gameObject.SetActive(false);

        SpriteLoader.SetSprite(_bonusPack.ObjectId, BonusImage, "common/icons/objectsicons");

        if (_isUnlocked)
            BlockImage.gameObject.SetActive(false);
        else
        {
            _toggleButton.enabled = false;
            AmountBonusImage.gameObject.SetActive(false);
            AmountTextField.gameObject.SetActive(false);
            // Locked packs return here, so the empty-amount branch below, including the add icon,
            // applies only to unlocked packs.
            return;
        }

        if (_bonusPack.Amount <= 0)
        {
            _toggleButton.enabled = false;
            AmountBonusImage.gameObject.SetActive(false);
            AmountTextField.gameObject.SetActive(false);
            AddBonusesIcon.gameObject.SetActive(true);
        }
    }

    public AmountObject GetBonusPack()
    {
        return _bonusPack;
    }

    public bool Selected()
    {
        return _toggleButton.isOn;
    }

    public void SetSelected(bool value)
    {
        _toggleButton.isOn = value;
        SelectedValueChange();
    }

    public void SelectedValueChange()
    {
        // The count and its background are visible only while the toggle is off; selecting the
        // pack hides them.
        AmountTextField.gameObject.SetActive(false);
        AmountBonusImage.gameObject.SetActive(false);
        Debug.Log("object: selected");
        if (!Selected())
        {
            AmountBonusImage.gameObject.SetActive(true);
            AmountTextField.gameObject.SetActive(true);
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (!_isUnlocked)
        {
            ToolTipSystem.Show("play_m3_window_locked_bonus.hint"
                ,gameObject.transform);
            return;
        }
        // Init disables the toggle of an unlocked pack only when its amount is zero or less, so
        // the shop window opens for empty packs.
        if (_toggleButton.enabled) return;

        var window = WindowsStorage.ShowWindow<WindowShopItemInfoController>(false);
        window.Init(_shopPack, _shop, () => SetSelected(true));
    }
}
