// Stand-in for Unity In-App Purchasing: a plain store that answers unpaid. Only the members that
// Purchaser uses. A purchase fails unless a test's own call to MarkPaidForTest marked the product.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown
    }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        PaymentDeclined,
        Unknown
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IStoreExtension
    {
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public class ProductDefinition
    {
        public string id;
        public string storeSpecificId;
        public ProductType type;
    }

    public class Product
    {
        public ProductDefinition definition;
        public bool availableToPurchase = true;
        public string receipt;
        public bool hasReceipt => receipt != null;
    }

    public class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();

        public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;
    }

    public interface IPurchasingModule
    {
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule module) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition { id = id, storeSpecificId = id, type = type });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        static readonly HashSet<string> paid = new HashSet<string>();

        /// <summary>Tests only: the store will take payment for this product.</summary>
        public static void MarkPaidForTest(string productId) => paid.Add(productId);

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store { listener = listener };
            store.products.all.AddRange(builder.products.Select(d => new Product { definition = d }));
            // Calls back before Initialize returns. Unity IAP initializes asynchronously.
            listener.OnInitialized(store, store);
        }

        class Store : IStoreController, IExtensionProvider
        {
            internal IStoreListener listener;
            public ProductCollection products { get; } = new ProductCollection();

            public void InitiatePurchase(Product product)
            {
                if (!paid.Contains(product.definition.id))
                {
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                    return;
                }
                product.receipt = "receipt:" + product.definition.id;
                // The returned Pending is ignored, so a purchase never stays pending here. Unity
                // holds a pending purchase until it is confirmed.
                listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
            }

            public T GetExtension<T>() where T : IStoreExtension => default;
        }
    }
}
