// Stands in for Unity IAP (UnityEngine.Purchasing): a store that answers unpaid unless a test calls TestStore.PayPurchases(true).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }

    public enum PurchaseProcessingResult { Complete, Pending }

    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public interface IExtensionProvider
    {
    }

    public interface IPurchasingModule
    {
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public class ProductDefinition
    {
        public string id { get; internal set; }
        public ProductType type { get; internal set; }
    }

    public class ProductMetadata
    {
        /// <summary>
        /// The price is fixed at 0.99 USD in this stub, whereas Unity IAP fills the metadata from
        /// the store's answer.
        /// </summary>
        public string isoCurrencyCode { get; internal set; } = "USD";
        public decimal localizedPrice { get; internal set; } = 0.99m;
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
        public ProductMetadata metadata { get; } = new ProductMetadata();
        public string receipt { get; internal set; }
        /// <summary>
        /// Every product reports itself purchasable here, whereas in Unity IAP this depends on what
        /// the store returned.
        /// </summary>
        public bool availableToPurchase => true;
    }

    public class ProductCollection
    {
        public Product[] all { get; internal set; }

        public Product WithID(string id)
        {
            return all.FirstOrDefault(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; }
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
        internal readonly List<Product> products = new List<Product>();

        /// <summary>
        /// Both module arguments are ignored in this stub, and the builder only collects products.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new Product { definition = new ProductDefinition { id = id, type = type } });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Debug.Log("Store: initialize " + string.Join(", ", builder.products.Select(p => p.definition.id)));
            TestStore store = new TestStore(listener, builder.products.ToArray());
            EngineHost.Later(() => listener.OnInitialized(store, store));
        }
    }

    // The local store. Unpaid unless a test's own call PayPurchases(true) makes it pay (EngineHost.Reset turns it off).
    public class TestStore : IStoreController, IExtensionProvider
    {
        static int purchases;
        static readonly JsonSerializerOptions json = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        readonly IStoreListener listener;

        public static bool Pays { get; private set; }

        public static void PayPurchases(bool pay)
        {
            Pays = pay;
        }

        internal TestStore(IStoreListener listener, Product[] products)
        {
            this.listener = listener;
            this.products = new ProductCollection { all = products };
        }

        public ProductCollection products { get; }

        public void InitiatePurchase(Product product)
        {
            Debug.Log("Store: purchase " + product?.definition.id + (Pays ? " (paid)" : " (unpaid)"));
            if (product == null || !Pays)
            {
                EngineHost.Later(() => listener.OnPurchaseFailed(product, product == null ? PurchaseFailureReason.ProductUnavailable : PurchaseFailureReason.PaymentDeclined));
                return;
            }
            purchases++;
            string token = "local-token-" + purchases;
            string google = JsonSerializer.Serialize(new Dictionary<string, object>
            {
                ["orderId"] = "GPA.local-" + purchases,
                ["packageName"] = "local.app",
                ["productId"] = product.definition.id,
                ["purchaseTime"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
                ["purchaseState"] = 0,
                ["purchaseToken"] = token
            }, json);
            // The signature is a fixed string here, whereas a Google Play receipt carries the
            // store's own signature of the json.
            string payload = JsonSerializer.Serialize(new Dictionary<string, string> { ["json"] = google, ["signature"] = "local-signature" }, json);
            product.receipt = JsonSerializer.Serialize(new Dictionary<string, string> { ["Store"] = "GooglePlay", ["TransactionID"] = token, ["Payload"] = payload }, json);
            EngineHost.Later(() => listener.ProcessPurchase(new PurchaseEventArgs(product)));
        }
    }
}
