/*
 * Info window for buying one shop pack. Init shows the cost, title, description, amount and icon,
 * and hands BuyComplete and BuyCancel to the price widget. The four-argument Init adds match-3
 * handlers that run after a purchase or a cancel.
 */
using UnityEngine;
using UnityEngine.UI;
using JaltaBex.Shared.StaticData;
using JaltaBex.Client;
using JaltaBex.Shared.Dto.Entity;
using JaltaBex.Shared.Bl.Extensions;
using TMPro;
using System;
using static Math3Bridge.Utilities.Helper;
using JaltaBex.Shared.Bl;
using Math3Bridge.Utilities;
using Action = System.Action;

public class WindowShopItemInfoController : AnimWindowController
{
    [SerializeField]
    private PriceAmountObjectController _price;
    [SerializeField]
    private Image _image;
    [SerializeField]
    private TextMeshProUGUI _desc;
    [SerializeField]
    private TextMeshProUGUI _amountText;


    private ShopPack _shopPack;
    private Shop _shop;

    private Match3Handler _buyShovelComplete;
    private Match3Handler _buyShovelCancel;
    private Action _completeHandler;
    public void Init(ShopPack shopPack, Shop shop, Action completeHandler = null)
    {
        _completeHandler = completeHandler;
        _shop = shop;
        _shopPack = shopPack;

        _price.Init(_shopPack.Purchase.Cost.ToDto(), BuyComplete, BuyCancel);
        SetTitleWindowText = LocaleManager.InstanceGetString(shopPack.Id + ".title");

        _desc.text = LocaleManager.InstanceGetString(shopPack.Id + ".desc");
        _amountText.text = StringUtils.GetAmountString(shopPack.Purchase.Product.Amount);

        SpriteLoader.SetSprite(shopPack.Id, _image, "common/icons/objectsicons");
    }

    public void Init(ShopPack shopPack, Shop shop, Match3Handler buyShovelComplete, Match3Handler buyShovelCancel)
    {
        // The three-argument Init runs first and sets _completeHandler to null, so this overload
        // carries only the match-3 handlers.
        Init(shopPack, shop);
        _buyShovelComplete = buyShovelComplete;
        _buyShovelCancel = buyShovelCancel;
    }

    void BuyComplete()
    {
        SoundManager.PlaySound("cash_register");
        // _completeHandler runs before _shop.Buy applies the purchase, while _buyShovelComplete
        // runs after the purchase and after the analytics event.
        if (_completeHandler != null)
        {
            _completeHandler.Invoke();
        }
        _shop.Buy(_shopPack.Id);

        AnalyticService.SendEvent("M3BuyBonus", _shopPack.Id);

        if (_buyShovelComplete != null)
        {
            _buyShovelComplete();
        }

        Close(false);
    }

    void BuyCancel()
    {
        // Cancelling only notifies the match-3 handler, if one is set, and then closes; nothing is
        // bought.
        if (_buyShovelCancel != null)
        {
            _buyShovelCancel();
        }
        Close(false);
    }
}
