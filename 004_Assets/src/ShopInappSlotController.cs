/*
 * Shows one in-app purchase in the shop list by pairing a static Inapp entry with the store
 * Product of the same Id. A click opens the purchase info window and passes it both objects.
 */
using JaltaBex.Client;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using JaltaBex.Shared.StaticData;
using JaltaBex.Shared.Bl.Extensions;
using TMPro;
using Math3Bridge.Utilities;

public class ShopInappSlotController : MonoBehaviour, IPointerClickHandler
{
    [SerializeField]
    private Image _image;
    [SerializeField]
    private TextMeshProUGUI _name;
    [SerializeField]
    private TextMeshProUGUI _price;
    [SerializeField]
    private TextMeshProUGUI _amount;

    private Inapp _inapp;
    private Product _product;

    public void Init(Inapp inapp, Product product)
    {
        _inapp = inapp;
        _product = product; 

        // The title and the icon are both looked up by the Inapp Id, the title under the key Id +
        // ".title".
        _name.text = LocaleManager.InstanceGetString(_inapp.Id + ".title");

        SpriteLoader.SetSprite(inapp.Id, _image, "common/icons/objectsicons");

        // The price comes from the store's localized metadata, so a price of 0.99 with code USD
        // shows "0.99 USD".
        _price.text = product.metadata.localizedPrice + " " + product.metadata.isoCurrencyCode;
        _amount.text = StringUtils.GetAmountString(_inapp.Product.Amount);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        var window = WindowsStorage.ShowWindow<WindowShopInappInfoController>();
        window.Init(_inapp, _product);
    }

    void OnDestroy()
    {
        _inapp = null;
    }

}
