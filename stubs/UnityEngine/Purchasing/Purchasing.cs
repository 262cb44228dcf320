// Stand-in for Unity IAP (UnityEngine.Purchasing): billing that initialises with the configured products, each at the price
// that the store lists for it (the server content, StubHost.ServerSeed), and answers every
// purchase unpaid (OnPurchaseFailed, PaymentDeclined) on a later frame; only a test's own call may make one paid.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;
using StubHost;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

    public class ProductDefinition
    {
        public ProductDefinition(string id, ProductType type) { this.id = id; this.type = type; }
        public string id { get; private set; }
        public ProductType type { get; private set; }
    }

    public class ProductMetadata
    {
        public ProductMetadata(string priceString, string title, string description, string currencyCode, decimal localizedPrice)
        {
            localizedPriceString = priceString; localizedTitle = title; localizedDescription = description;
            isoCurrencyCode = currencyCode; this.localizedPrice = localizedPrice;
        }
        public string localizedPriceString { get; private set; }
        public string localizedTitle { get; private set; }
        public string localizedDescription { get; private set; }
        public string isoCurrencyCode { get; private set; }
        public decimal localizedPrice { get; private set; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition, ProductMetadata metadata, bool available)
        {
            this.definition = definition; this.metadata = metadata; availableToPurchase = available;
        }
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        public bool availableToPurchase { get; private set; }
    }

    public class ProductCollection
    {
        readonly List<Product> list;
        internal ProductCollection(List<Product> list) { this.list = list; }
        public Product[] all { get { return list.ToArray(); } }
        public Product WithID(string id) { return list.FirstOrDefault(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
        public Product purchasedProduct { get; private set; }
    }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension { }
    public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }
    public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }
    public interface IGooglePlayStoreExtensions : IStoreExtension { }

    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        static readonly StandardPurchasingModule instance = new StandardPurchasingModule();
        public static StandardPurchasingModule Instance() { return instance; }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> definitions = new List<ProductDefinition>();
        /// <summary>
        /// The modules are ignored here; Unity chooses the store from them.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            definitions.RemoveAll(d => d.id == id);
            definitions.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        // Answers OnInitialized on a later frame with one product per configured definition.
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var controller = new PurchasingStandIn.Controller(listener, builder.definitions);
            PurchasingStandIn.Later(() =>
            {
                if (controller.products.all.Length == 0) listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                else listener.OnInitialized(controller, controller);
            });
        }
    }

    // The billing stand-in's own part: the store, and the one hook that a test may call.
    public static class PurchasingStandIn
    {
        static readonly HashSet<string> paidNext = new HashSet<string>();

        // For a test only: the next purchase of productId (null: of any product) is paid and goes to ProcessPurchase.
        public static void CompleteNextPurchaseForTest(string productId = null) { paidNext.Add(productId ?? ""); }

        internal static void Later(Action action)
        {
            var go = new GameObject("PurchasingStandIn");
            Object.DontDestroyOnLoad(go);
            go.AddComponent<Deferred>().action = action;
        }

        class Deferred : MonoBehaviour
        {
            internal Action action;
            void Update() { Action a = action; action = null; Destroy(gameObject); if (a != null) a(); }
        }

        internal class Controller : IStoreController, IExtensionProvider, IAppleExtensions, IGooglePlayStoreExtensions
        {
            readonly IStoreListener listener;
            public ProductCollection products { get; private set; }

            internal Controller(IStoreListener listener, List<ProductDefinition> definitions)
            {
                this.listener = listener;
                JObject prices;
                lock (ServerData.Lock) prices = ServerData.Section("store", "products");
                // Each product at the price that the store lists for it (the server content, StubHost.ServerSeed); an unlisted one is unavailable.
                products = new ProductCollection(definitions.Select(d =>
                {
                    decimal? price = (decimal?)prices[d.id];
                    // The title is the product id, the description is empty and the currency is
                    // always USD here, where Unity reports what the store lists.
                    return new Product(d, new ProductMetadata(price != null ? "$" + price.Value.ToString("0.00", CultureInfo.InvariantCulture) : "",
                        d.id, "", "USD", price ?? 0m), price != null);
                }).ToList());
            }

            public void InitiatePurchase(Product product)
            {
                string productId = product != null ? product.definition.id : null;
                product = products.WithID(productId);
                // Whatever ProcessPurchase returns is dropped, so a Pending result is never
                // delivered again; Unity keeps a pending purchase and hands it to ProcessPurchase
                // again later.
                Later(() =>
                {
                    if (product == null)
                        listener.OnPurchaseFailed(new Product(new ProductDefinition(productId, ProductType.Consumable), null, false), PurchaseFailureReason.ProductUnavailable);
                    else if (paidNext.Remove(productId) || paidNext.Remove(""))
                        listener.ProcessPurchase(new PurchaseEventArgs(product));
                    else listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                });
            }

            public T GetExtension<T>() where T : IStoreExtension { return (T)(object)this; }

            // Nothing was ever paid, so there is nothing to restore; the restore itself succeeds.
            public void RestoreTransactions(Action<bool> callback) { Later(() => { if (callback != null) callback(true); }); }
        }
    }
}
