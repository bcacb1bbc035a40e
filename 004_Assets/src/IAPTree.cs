using JaltaBex.Client;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;

/// <summary>
/// Store listener over Unity IAP. It registers the static data's inapps as consumables and
/// reports each purchase as bought (OnBuy) or failed (OnBuyFailed).
/// </summary>
public class IAPTree : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Null until the store has initialised.
    /// </summary>
    public static IStoreController MStoreController;

    public UnityEventOnBuy OnBuy = new UnityEventOnBuy();
    public UnityEvent OnBuyFailed = new UnityEvent();

    /// <summary>
    /// Needs the static data, so it runs after sign-in; a store already initialised is kept.
    /// </summary>
    public void Init()
    {
        if (MStoreController != null)
            return;

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        foreach (var inapp in GameManager.Instance.staticStorage.StaticData.Inapps)
        {
            builder.AddProduct(inapp.Id, ProductType.Consumable);
        }
        UnityPurchasing.Initialize(this, builder);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        MStoreController = controller;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.LogError("IAPTree | OnInitializeFailed: " + error);
    }

    /// <summary>
    /// The purchase is completed at once; the server checks the receipt when OnBuy's listener
    /// reports the payment.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        OnBuy.Invoke(args);
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log("IAPTree | OnPurchaseFailed: " + failureReason);
        OnBuyFailed.Invoke();
    }
}
