// Stand-in for Unity IAP (UnityEngine.Purchasing). Outside code, not rebuilt. The store answers UNPAID:
// it initialises and lists the configured products with metadata, but every purchase is reported as
// failed, unless a test itself sets the stand-in-only switch StandInStore.PayNextPurchase.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }

    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

    public enum PurchaseProcessingResult { Complete, Pending }

    public interface IPurchasingModule
    {
    }

    public interface IExtensionProvider
    {
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(string productId);
    }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id, ProductType type) { this.id = id; this.type = type; }
        public string id { get; private set; }
        public ProductType type { get; private set; }
    }

    public class ProductMetadata
    {
        public ProductMetadata(decimal localizedPrice, string isoCurrencyCode) { this.localizedPrice = localizedPrice; this.isoCurrencyCode = isoCurrencyCode; }
        public decimal localizedPrice { get; private set; }
        public string isoCurrencyCode { get; private set; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition, ProductMetadata metadata) { this.definition = definition; this.metadata = metadata; }
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        /// <summary>
        /// Always true in this stub; Unity IAP reports whether the store actually offers the
        /// product.
        /// </summary>
        public bool availableToPurchase { get { return true; } }
        public string receipt { get; internal set; }
    }

    public class ProductCollection
    {
        private readonly List<Product> m_Products;
        internal ProductCollection(List<Product> products) { m_Products = products; }
        public Product WithID(string id) { return m_Products.FirstOrDefault(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
        public Product purchasedProduct { get; private set; }
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        private static readonly StandardPurchasingModule s_Instance = new StandardPurchasingModule();
        public static StandardPurchasingModule Instance() { return s_Instance; }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
        private ConfigurationBuilder() { }
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        // Calls back at once: OnInitialized with every configured product, or OnInitializeFailed when there are none.
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var list = builder.products.Select(d => new Product(d, new ProductMetadata(StandInStore.Price, StandInStore.Currency))).ToList();
            if (list.Count == 0)
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            // The listener is called before Initialize returns in this stub; Unity IAP answers
            // asynchronously, after the call.
            listener.OnInitialized(new StandInStore(listener, new ProductCollection(list)), new StandInStore.Extensions());
        }
    }

    /// <summary>Stand-in-only store. Nothing in the client or its start may set PayNextPurchase.</summary>
    public class StandInStore : IStoreController
    {
        /// <summary>Stand-in only: a test sets this to let the next purchase pay; it resets after that purchase.</summary>
        public static bool PayNextPurchase;
        /// <summary>Stand-in only: the price and currency every product is listed with.</summary>
        public const decimal Price = 0.99m;
        public const string Currency = "USD";

        static StandInStore()
        {
            EngineLoop.Resetting += () => { PayNextPurchase = false; };
        }

        internal class Extensions : IExtensionProvider
        {
        }

        private readonly IStoreListener m_Listener;
        private readonly ProductCollection m_Products;

        internal StandInStore(IStoreListener listener, ProductCollection products) { m_Listener = listener; m_Products = products; }

        public ProductCollection products { get { return m_Products; } }

        public void InitiatePurchase(string productId)
        {
            var product = m_Products.WithID(productId);
            if (product == null)
            {
                m_Listener.OnPurchaseFailed(null, PurchaseFailureReason.ProductUnavailable);
                return;
            }
            if (!PayNextPurchase)
            {
                m_Listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }
            PayNextPurchase = false;
            product.receipt = "{\"Store\":\"StandInStore\",\"TransactionID\":\"" + Guid.NewGuid().ToString("N") + "\",\"Payload\":\"\"}";
            // The returned result is ignored here; in Unity IAP a Pending result keeps the
            // transaction open, and it is delivered again until it is confirmed.
            m_Listener.ProcessPurchase(new PurchaseEventArgs(product));
        }
    }
}
