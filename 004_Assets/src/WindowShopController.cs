/*
 * Shop window listing in-app purchases. Init takes the player's Shop and rebuilds the list with
 * one slot for each static Inapp that the store offers.
 */
using UnityEngine;
using UnityEngine.UI;

using JaltaBex.Shared.Bl;
using JaltaBex.Shared.StaticData;
using JaltaBex.Client;
using UnityEngine.Purchasing;



public class WindowShopController : AnimWindowController
{
    [SerializeField]
    private GameObject _itemInappPrefab;
    [SerializeField]
    private RectTransform _content;

    private Shop _shop;

    public void Init()
    {
        _shop = GameManager.Instance.playerBl.Shop;
        CreateInapps();
    }

    private void CreateInapps()
    {
        // Clearing the children first keeps repeated Init calls from adding duplicate slots.
        _content.transform.ClearChildren();
        var inapps = GameManager.Instance.staticStorage.StaticData.Inapps;
        foreach (var inapp in inapps)
        {
            var product = IAPTree.MStoreController.products.WithID(inapp.Id);
            // Entries with no store product of the same Id, or whose product is not available to
            // purchase, get no slot. The store controller must already be set at this point.
            if (product == null || !product.availableToPurchase)
                continue;


            var go = Instantiate<GameObject>(_itemInappPrefab);
            go.transform.SetParent(_content, false);
            var controller = go.GetComponent<ShopInappSlotController>();
            controller.Init(inapp, product);

        }
    }

    public override void Dispose()
    {
        base.Dispose();


        _shop = null;
    }
}
