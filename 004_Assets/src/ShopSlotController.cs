/*
 * Shows one shop pack with its cost, title and icon. A click opens the item info window for that
 * pack and shop.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using JaltaBex.Shared.StaticData;
using JaltaBex.Client;
using TMPro;
using JaltaBex.Shared.Dto;
using JaltaBex.Shared.Bl.Extensions;
using JaltaBex.Shared.Bl;
using Math3Bridge.Utilities;

public class ShopSlotController : MonoBehaviour, IPointerClickHandler
{
    [SerializeField]
    private Image _image;
    [SerializeField]
    private TextMeshProUGUI _name;
    [SerializeField]
    private PriceAmountObjectController _price;
    [SerializeField]
    private TextMeshProUGUI _unlockText;
    [SerializeField]
    private GameObject _unlockPanel;

    private ShopPack _shopPack;
    private Shop _shop;
    /// <summary>
    /// Read by both Init and OnPointerClick: while it is false, the lock panel is shown and clicks
    /// return early.
    /// </summary>
    private bool _isUnlocked;

    public void Init(ShopPack shopPack, Shop shop)
    {
        _shop = shop;
        _shopPack = shopPack;

        // The price widget gets no handler here; the buy and cancel callbacks are given only by
        // the item info window.
        _price.Init(_shopPack.Purchase.Cost.ToDto(), null);
        _name.text = LocaleManager.InstanceGetString(_shopPack.Id + ".title");

        SpriteLoader.SetSprite(shopPack.Id, _image, "common/icons/objectsicons");

        // This is set on every Init call, so the panel follows whatever the flag holds at that
        // moment.
        _unlockPanel.SetActive(!_isUnlocked);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (!_isUnlocked)
            return;

        var window = WindowsStorage.ShowWindow<WindowShopItemInfoController>();
        window.Init(_shopPack, _shop);
    }

  
    void OnDestroy()
    {
        _shopPack = null;
    }


}
