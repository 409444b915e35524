// Stand-in for Unity IAP (UnityEngine.Purchasing), written from the calls in UnityIAPManager and
// BuyScript. There is no store: Initialize answers at once with a controller holding the products
// the builder added, the app store is Google Play, and every purchase is answered unpaid
// (OnPurchaseFailed with PaymentDeclined) unless a test has set StoreTestHook.ApproveNextPurchase.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum AppStore { GooglePlay, AmazonAppStore }

    public enum ProductType { Consumable }

    public enum InitializationFailureReason { PurchasingUnavailable }

    public enum PurchaseFailureReason { PaymentDeclined }

    public enum PurchaseProcessingResult { Complete }

    public interface IExtensionProvider
    {
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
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
    }

    public class Product
    {
        public ProductDefinition definition;
        /// <summary>
        /// Always true in this stub; in Unity IAP the store sets it for each product once it has
        /// fetched the catalogue.
        /// </summary>
        public bool availableToPurchase = true;
    }

    public class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();

        public Product WithID(string id)
        {
            return all.Find(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;
    }

    public class StandardPurchasingModule
    {
        static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

        public AppStore appStore = AppStore.GooglePlay;

        public static StandardPurchasingModule Instance()
        {
            return instance;
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly ProductCollection products = new ProductCollection();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            // The module is ignored here; Unity IAP builds the configuration from the modules it
            // is given.
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            ProductDefinition definition = new ProductDefinition { id = id, storeSpecificId = id };
            products.all.Add(new Product { definition = definition });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            // OnInitialized runs before Initialize returns, and OnInitializeFailed is never
            // called; Unity IAP answers later, after reaching the store.
            listener.OnInitialized(new StoreController(listener, builder.products), new Extensions());
        }

        class Extensions : IExtensionProvider
        {
        }

        class StoreController : IStoreController
        {
            readonly IStoreListener listener;

            public ProductCollection products { get; }

            public StoreController(IStoreListener listener, ProductCollection products)
            {
                this.listener = listener;
                this.products = products;
            }

            public void InitiatePurchase(Product product)
            {
                if (StoreTestHook.ApproveNextPurchase)
                {
                    StoreTestHook.ApproveNextPurchase = false;
                    listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
                    return;
                }
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }
        }
    }
}
