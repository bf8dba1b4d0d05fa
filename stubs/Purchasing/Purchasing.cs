// Stand-in for Unity IAP (UnityEngine.Purchasing and its Extension and Security namespaces). It
// answers unpaid: there is no store, so UnityPurchasing.Initialize reports to the listener that
// purchasing is unavailable, and nothing can be bought. The catalog holds no products.
using System;
using System.Collections.Generic;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum InitializationFailureReason { PurchasingUnavailable }
    public enum PurchaseFailureReason { Unknown }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IExtensionProvider { T GetExtension<T>(); }

    public interface IAppleExtensions { void RestoreTransactions(Action<bool> callback); }

    public class ProductDefinition
    {
        public readonly string id;
        public ProductDefinition(string id) { this.id = id; }
    }

    public class ProductMetadata
    {
        public readonly string localizedPriceString;
        public ProductMetadata(string localizedPriceString) { this.localizedPriceString = localizedPriceString; }
    }

    public class Product
    {
        public readonly ProductDefinition definition;
        public readonly ProductMetadata metadata;
        public readonly bool availableToPurchase;
        public Product(ProductDefinition definition, ProductMetadata metadata, bool availableToPurchase)
        {
            this.definition = definition; this.metadata = metadata; this.availableToPurchase = availableToPurchase;
        }
    }

    public class ProductCollection
    {
        public readonly Product[] all;
        public ProductCollection(Product[] all) { this.all = all; }
        public Product WithID(string id) { return Array.Find(all, p => p.definition.id == id); }
    }

    public class PurchaseEventArgs { }

    public class IDs
    {
        /// <summary>
        /// Ignores the ID and the store names, whereas Unity IAP's IDs keeps each store-specific ID
        /// for the product.
        /// </summary>
        public void Add(string id, params string[] stores) { }
    }

    public class StoreID
    {
        public string store;
        public string id;
    }

    public class ProductCatalogItem
    {
        public string id;
        public ProductType type;
        public readonly List<StoreID> allStoreIDs = new List<StoreID>();
    }

    public class ProductCatalog
    {
        public readonly List<ProductCatalogItem> allProducts = new List<ProductCatalogItem>();
        public static ProductCatalog LoadDefaultCatalog() { return new ProductCatalog(); }
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        public static ConfigurationBuilder Instance(IPurchasingModule module) { return new ConfigurationBuilder(); }
        /// <summary>
        /// Both overloads ignore their arguments and add nothing, whereas in Unity IAP they record
        /// the product and its store IDs for initialization.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type) { return this; }
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs) { return this; }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            // Called at once, before Initialize returns, whereas Unity IAP reports the result to
            // the listener later, asynchronously.
            listener.OnInitializeFailed(InitializationFailureReason.PurchasingUnavailable);
        }
    }
}

namespace UnityEngine.Purchasing.Extension
{
    public interface IPurchasingModule { }
}

namespace UnityEngine.Purchasing.Security { internal static class NamespaceMarker { } }
