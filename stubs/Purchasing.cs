// Stand-in for Unity IAP (UnityEngine.Purchasing), the app store: it is not reached from here.
// Initialize reports the products it was given; it knows no prices; every purchase answers unpaid
// (OnPurchaseFailed) unless a test's own call has set PayNextPurchase.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable }
    public enum PurchaseProcessingResult { Complete }
    public enum InitializationFailureReason { }
    public enum PurchaseFailureReason { PaymentDeclined }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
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

    public class ProductDefinition
    {
        public string id { get; internal set; }
        public string storeSpecificId { get; internal set; }
    }

    public class ProductMetadata
    {
        public decimal localizedPrice
        {
            // Throws here; Unity IAP returns the product's price in the store's local currency.
            get { throw new InvalidOperationException("The store stand-in knows no prices."); }
        }
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
        public ProductMetadata metadata { get; } = new ProductMetadata();
        /// <summary>
        /// Always true here; Unity IAP sets it from the store's product list.
        /// </summary>
        public bool availableToPurchase { get { return true; } }
    }

    public class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();

        public Product WithID(string id)
        {
            return all.FirstOrDefault(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; internal set; }
    }

    public interface IPurchasingModule
    {
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly ProductCollection products = new ProductCollection();

        public static ConfigurationBuilder Instance(IPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.all.Add(new Product { definition = new ProductDefinition { id = id, storeSpecificId = id } });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new StandInStore(listener, builder.products);
            // Called at once here; Unity IAP initializes asynchronously and may call
            // OnInitializeFailed instead.
            listener.OnInitialized(store, store);
        }
    }

    internal class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        /// <summary>Set only by a test's own call: the next purchase is paid.</summary>
        internal static bool PayNextPurchase;

        private readonly IStoreListener listener;

        public StandInStore(IStoreListener listener, ProductCollection products)
        {
            this.listener = listener;
            this.products = products;
        }

        public ProductCollection products { get; }

        public void InitiatePurchase(Product product)
        {
            if (PayNextPurchase)
            {
                PayNextPurchase = false;
                listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
                return;
            }
            listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            return (T)(object)this;
        }

        public void RestoreTransactions(Action<bool> callback)
        {
            // Always reports failure here; Unity IAP reports the restore's outcome and replays
            // restored products through ProcessPurchase.
            callback(false);
        }
    }
}

namespace UnityEngine.Purchasing.Security
{
    internal static class NamespaceMarker
    {
    }
}
