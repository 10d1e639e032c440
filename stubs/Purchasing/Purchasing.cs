// Stand-in for Unity IAP (UnityEngine.Purchasing): a local store that lists the configured products
// and answers every purchase unpaid. Only a test's own call to StandardPurchasingModule.TestPay or
// TestRestore delivers a paid or restored product.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine.Events;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing.Extension
{
    public interface IPurchasingModule
    {
    }
}

namespace UnityEngine.Purchasing.Security
{
    public class IAPSecurityException : Exception
    {
    }
}

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }

    public enum PurchaseProcessingResult { Complete, Pending }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid,
        UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown
    }

    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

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

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public class ProductDefinition
    {
        public string id { get; }
        public string storeSpecificId { get; }
        public ProductType type { get; }

        public ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            storeSpecificId = id;
            this.type = type;
        }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; }

        public ProductMetadata(string localizedPriceString)
        {
            this.localizedPriceString = localizedPriceString;
        }
    }

    public class Product
    {
        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; }
        public bool availableToPurchase { get; }
        public string receipt { get; internal set; }

        internal Product(ProductDefinition definition, ProductMetadata metadata)
        {
            this.definition = definition;
            this.metadata = metadata;
            // Always true here; the real flag is false for products the store did not return.
            availableToPurchase = true;
        }
    }

    public class ProductCollection
    {
        readonly List<Product> all = new List<Product>();

        internal void Add(Product p)
        {
            all.Add(p);
        }

        public Product WithID(string id)
        {
            return all.Find(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; }

        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        ConfigurationBuilder()
        {
        }

        public static ConfigurationBuilder Instance(IPurchasingModule module)
        {
            // The module is ignored and every builder leads to the one local store, while in Unity
            // IAP the module picks the platform's store.
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        static readonly StandardPurchasingModule instance = new StandardPurchasingModule();
        internal static Store store;

        StandardPurchasingModule()
        {
        }

        public static StandardPurchasingModule Instance()
        {
            return instance;
        }

        // For tests only (nothing in the game or at start-up calls it): the store takes payment for the
        // product at its next purchase and delivers it to the listener.
        public static void TestPay(string productId)
        {
            store.paying.Add(productId);
        }

        // For tests only (nothing in the game or at start-up calls it): the store restores an earlier
        // purchase of the product and reports it to every live IAPListener.
        public static void TestRestore(string productId)
        {
            Product p = store.products.WithID(productId);
            p.receipt = Receipt(p);
            foreach (IAPListener l in IAPListener.live.ToArray()) l.onPurchaseComplete.Invoke(p);
        }

        internal static string Receipt(Product p)
        {
            return "{\"Store\":\"StandIn\",\"TransactionID\":\"" + Guid.NewGuid().ToString("N") + "\",\"ProductId\":\"" + p.definition.id + "\"}";
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            StandardPurchasingModule.store = new Store(listener, builder.products);
            // Answers at once, inside Initialize, and never with OnInitializeFailed; the real call
            // answers later, once the store replies.
            listener.OnInitialized(StandardPurchasingModule.store, StandardPurchasingModule.store);
        }
    }

    // The store: lists the products (each available, priced by its position), declines every payment
    // (unless a test made it pay) and owns nothing to restore.
    internal class Store : IStoreController, IExtensionProvider, IAppleExtensions
    {
        internal readonly IStoreListener listener;
        internal readonly HashSet<string> paying = new HashSet<string>();
        public ProductCollection products { get; } = new ProductCollection();

        internal Store(IStoreListener listener, List<ProductDefinition> definitions)
        {
            this.listener = listener;
            for (int i = 0; i < definitions.Count; i++)
            {
                // Prices follow position only: the first product gets $0.99 and the third $2.99,
                // where real prices come from the store.
                string price = "$" + (i + 0.99).ToString("0.00", CultureInfo.InvariantCulture);
                products.Add(new Product(definitions[i], new ProductMetadata(price)));
            }
        }

        // The store answers once its dialog is done, at the end of the frame.
        public void InitiatePurchase(Product product)
        {
            EngineLoop.frameEnd += Answer;
            void Answer()
            {
                EngineLoop.frameEnd -= Answer;
                if (paying.Remove(product.definition.id))
                {
                    product.receipt = StandardPurchasingModule.Receipt(product);
                    // The returned result is not used, so Pending ends the purchase here just as
                    // Complete does, where Unity IAP keeps a pending purchase open until it is
                    // confirmed.
                    listener.ProcessPurchase(new PurchaseEventArgs(product));
                    return;
                }
                Debug.Log("[iap] purchase of " + product.definition.id + " not paid");
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                foreach (IAPListener l in IAPListener.live.ToArray()) l.onPurchaseFailed.Invoke(product, PurchaseFailureReason.PaymentDeclined);
            }
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            return this is T t ? t : default;
        }

        public void RestoreTransactions(Action<bool> callback)
        {
            // Reports success at once with nothing restored; the real call answers only after the
            // store does.
            callback(true);
        }
    }

    // Codeless IAP listener: while enabled it receives the store's restored products and failed purchases.
    public class IAPListener : MonoBehaviour
    {
        public class OnPurchaseCompletedEvent : UnityEvent<Product>
        {
        }

        public class OnPurchaseFailedEvent : UnityEvent<Product, PurchaseFailureReason>
        {
        }

        internal static readonly List<IAPListener> live = new List<IAPListener>();

        public OnPurchaseCompletedEvent onPurchaseComplete = new OnPurchaseCompletedEvent();
        public OnPurchaseFailedEvent onPurchaseFailed = new OnPurchaseFailedEvent();

        void OnEnable()
        {
            live.Add(this);
        }

        void OnDisable()
        {
            live.Remove(this);
        }
    }
}
