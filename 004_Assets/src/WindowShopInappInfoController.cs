/*
 * Runs a real-money purchase for one Inapp. Init fills the window and puts its own handlers on the
 * IAP tree's buy events. BuyComplete forces a bulk command, and the success callback of that
 * command starts the store purchase. A successful store purchase is sent to the server as a
 * payment, and only the server's success adds the product to the wallet, sends an analytics event
 * and closes the window.
 */
using UnityEngine;
using UnityEngine.UI;
using JaltaBex.Shared.StaticData;
using JaltaBex.Client;
using TMPro;
using JaltaBex.Shared.Dto.Entity;
using UnityEngine.Purchasing;
using JaltaBex.Shared.Dto;
using JaltaBex.Shared.Bl.Extensions;
using Math3Bridge.Utilities;

public class WindowShopInappInfoController: AnimWindowController
{
    [SerializeField]
    private TextMeshProUGUI _price;
    [SerializeField]
    private Image _image;
    [SerializeField]
    private TextMeshProUGUI _desc;
    [SerializeField]
    private TextMeshProUGUI _amountText;

    private Inapp _inapp;
    private Product _product;

    public void Init(Inapp inapp, Product product)
    {
        _inapp = inapp;
        _product = product;
       
        SetTitleWindowText = LocaleManager.InstanceGetString(inapp.Id + ".title");

        _desc.text = LocaleManager.InstanceGetString(inapp.Id + ".desc");
        _amountText.text = StringUtils.GetAmountString(inapp.Product.Amount);

        SpriteLoader.SetSprite(inapp.Id, _image, "common/icons/objectsicons");
        _price.text = product.metadata.localizedPrice + " " + product.metadata.isoCurrencyCode;
        // RemoveAllListeners first drops the handlers added by previously opened windows, so a
        // purchase reports only to this one.
        GlobalsController.Instance.IapTree.OnBuy.RemoveAllListeners();
        GlobalsController.Instance.IapTree.OnBuy.AddListener(OnBuy);

        GlobalsController.Instance.IapTree.OnBuyFailed.RemoveAllListeners();
        GlobalsController.Instance.IapTree.OnBuyFailed.AddListener(OnBuyFailed);

    }
    public void BuyComplete()
    {
        Debug.Log("CLICKBUY");
        GameManager.Instance.commandManager.BulkCommandForce(BulkCommnadForceSuccess);
    }

    private void BulkCommnadForceSuccess(NetManager.BulkCommandNetResponse bulkCommandNetResponse)
    {
        Debug.Log("BulkCommnadForceSuccess");
        // The store purchase starts only from this callback, after BulkCommandForce succeeds.
        IAPTree.MStoreController.InitiatePurchase(_inapp.Id);
        
    }

    private void OnBuyFailed()
    {
        Debug.Log("PlayMarket or AppStore faild buy operation");
    }

    
    /// <summary>
    /// Raised by the IAP tree after a store purchase; it builds PaymentData from the purchased
    /// product's currency, receipt and price.
    /// </summary>
    private void OnBuy(PurchaseEventArgs arg0)
    {

        Debug.Log("OnBuy complete");
        // localizedPrice is a decimal and is narrowed to float here, so 0.99 becomes 0.99f.
        PaymentData paymentData = new PaymentData()
        {
            Currency = arg0.purchasedProduct.metadata.isoCurrencyCode,
            Receipt = arg0.purchasedProduct.receipt,
            Price = (float)arg0.purchasedProduct.metadata.localizedPrice
        };

        // Platforms other than Android and iPhone leave MarketType at its default value.
        if (Application.platform == RuntimePlatform.Android) 
            paymentData.MarketType =  MarketType.ANDROID;
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
            paymentData.MarketType =  MarketType.IOS;
        
        GameManager.Instance.netManager.SetPayment(paymentData, SetPaymentSuccessHandler, SetPaymentErrorHandler);
    }

    private void ShowWindowCanNotBuy()
    {
    }

    private void SetPaymentErrorHandler(NetManager.SetPaymentNetResponse setPaymentNetResponse)
    {
        Debug.Log("SetPayment send error");
        ShowWindowCanNotBuy();
    }

    private void SetPaymentSuccessHandler(NetManager.SetPaymentNetResponse setPaymentNetResponse)
    {
        Debug.Log("SetPaymentSuccessHandler complete");
        CallbackBuyComplete();
    }

    private void CallbackBuyComplete()
    {
        Debug.Log("Wallet complete");
        // The product is credited only here, after the server accepts the payment, and not when
        // the store reports the purchase.
        GameManager.Instance.playerBl.Wallet.Add(_inapp.Product.ToDto());

        AnalyticService.SendEvent("IAPBuy", _inapp.Id);
        Close(false);
    }

    

        
    
}
