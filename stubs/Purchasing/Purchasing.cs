// Stand-in for Unity IAP (UnityEngine.Purchasing, MiniJson): a store that knows the products registered with
// it and answers every purchase unpaid, unless a test's own call pays it; a paid purchase gets a plain JSON receipt.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { PaymentDeclined }
    public enum InitializationFailureReason { }
    public enum AppleStorePromotionVisibility { Default, Show }
    public enum Result { True, False }

    public static class AppleAppStore { public const string Name = "AppleAppStore"; }
    public static class GooglePlay { public const string Name = "GooglePlay"; }
    public static class AmazonApps { public const string Name = "AmazonAppStore"; }
    public static class MacAppStore { public const string Name = "MacAppStore"; }

    /// <summary>
    /// The stand-in store's state and the hooks a test sets (nothing in the game, the host or a setting sets them).
    /// It stands in for the App Store, the store the game maps its ids to: its receipts name that store.
    /// </summary>
    public static class StandInStore
    {
        /// <summary>Set by a test's own call: the next purchase is paid; every other purchase is declined.</summary>
        public static bool PayNextPurchase;

        /// <summary>Prices by product id, set by a test; a product not listed costs DefaultPrice.</summary>
        public static readonly Dictionary<string, decimal> Prices = new Dictionary<string, decimal>();
        public const decimal DefaultPrice = 0.99m;

        // Every receipt the store issued: the validator accepts no other.
        internal static readonly HashSet<string> Issued = new HashSet<string>();
        // Receipts of the non-consumables and subscriptions bought, by store id: restored and shown at initialisation.
        internal static readonly Dictionary<string, string> Owned = new Dictionary<string, string>();

        static readonly JsonSerializerOptions plain = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        internal static string IssueReceipt(Product product)
        {
            string payload = JsonSerializer.Serialize(new Dictionary<string, string>
            {
                { "productId", product.definition.storeSpecificId },
                { "purchaseDate", DateTime.UtcNow.ToString("o", CultureInfo.InvariantCulture) }
            }, plain);
            string receipt = JsonSerializer.Serialize(new Dictionary<string, string>
            {
                { "Store", AppleAppStore.Name }, { "TransactionID", (Issued.Count + 1).ToString() }, { "Payload", payload }
            }, plain);
            Issued.Add(receipt);
            if (product.definition.type != ProductType.Consumable) Owned[product.definition.storeSpecificId] = receipt;
            return receipt;
        }

        /// <summary>The payload of a receipt this store issued: productId and purchaseDate.</summary>
        internal static Dictionary<string, object> PayloadOf(string receipt)
        {
            var wrapper = (Dictionary<string, object>)MiniJson.JsonDecode(receipt);
            return (Dictionary<string, object>)MiniJson.JsonDecode((string)wrapper["Payload"]);
        }
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class IDs : IEnumerable
    {
        readonly Dictionary<string, string> idByStore = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (string store in stores) idByStore[store] = id;
        }

        internal string For(string store) => idByStore.TryGetValue(store, out string id) ? id : null;

        public IEnumerator GetEnumerator() => idByStore.GetEnumerator();
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type) => AddProduct(id, type, null);

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            products.Add(new ProductDefinition(id, storeIDs?.For(AppleAppStore.Name) ?? id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>On the next frame, reports the registered products to the listener's OnInitialized.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var controller = new StandInStoreController(listener, builder.products.Select(d =>
            {
                decimal price = StandInStore.Prices.TryGetValue(d.id, out decimal p) ? p : StandInStore.DefaultPrice;
                StandInStore.Owned.TryGetValue(d.storeSpecificId, out string receipt);
                return new Product(d, new ProductMetadata(price, "$" + price.ToString("0.00", CultureInfo.InvariantCulture)), receipt);
            }).ToArray());
            NextFrame.Run(() => listener.OnInitialized(controller, controller));
        }
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IStoreExtension { }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
        void RegisterPurchaseDeferredListener(Action<Product> callback);
        void SetStorePromotionVisibility(Product product, AppleStorePromotionVisibility visible);
        Dictionary<string, string> GetIntroductoryPriceDictionary();
    }

    class StandInStoreController : IStoreController, IExtensionProvider, IAppleExtensions
    {
        readonly IStoreListener listener;

        public ProductCollection products { get; }

        internal StandInStoreController(IStoreListener listener, Product[] products)
        {
            this.listener = listener;
            this.products = new ProductCollection(products);
        }

        /// <summary>Answers on the next frame: declined (OnPurchaseFailed), or paid with a receipt if a test asked.</summary>
        public void InitiatePurchase(Product product)
        {
            bool paid = StandInStore.PayNextPurchase;
            StandInStore.PayNextPurchase = false;
            NextFrame.Run(() =>
            {
                if (!paid)
                {
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                    return;
                }
                product.receipt = StandInStore.IssueReceipt(product);
                listener.ProcessPurchase(new PurchaseEventArgs(product));
            });
        }

        public T GetExtension<T>() where T : IStoreExtension => this is T extension ? extension : default;

        /// <summary>Delivers each owned non-consumable and subscription to ProcessPurchase again, then reports success.</summary>
        public void RestoreTransactions(Action<bool> callback)
        {
            NextFrame.Run(() =>
            {
                foreach (Product product in products.all.Where(p => StandInStore.Owned.ContainsKey(p.definition.storeSpecificId)))
                {
                    product.receipt = StandInStore.Owned[product.definition.storeSpecificId];
                    listener.ProcessPurchase(new PurchaseEventArgs(product));
                }
                callback(true);
            });
        }

        // The stand-in store never defers a purchase (no "ask to buy"), so the listener is never called.
        public void RegisterPurchaseDeferredListener(Action<Product> callback) { }

        // The store's own product page promotion: nothing to show here.
        public void SetStorePromotionVisibility(Product product, AppleStorePromotionVisibility visible) { }

        // No product has an introductory price.
        public Dictionary<string, string> GetIntroductoryPriceDictionary() => new Dictionary<string, string>();
    }

    public class ProductCollection
    {
        public Product[] all { get; }

        internal ProductCollection(Product[] all)
        {
            this.all = all;
        }

        /// <summary>The product with this id (or store id); null if none was registered.</summary>
        public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id) ?? all.FirstOrDefault(p => p.definition.storeSpecificId == id);
    }

    public class ProductDefinition
    {
        public string id { get; }
        public string storeSpecificId { get; }
        public ProductType type { get; }

        internal ProductDefinition(string id, string storeSpecificId, ProductType type)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
            this.type = type;
        }
    }

    public class ProductMetadata
    {
        public decimal localizedPrice { get; }
        public string localizedPriceString { get; }

        internal ProductMetadata(decimal localizedPrice, string localizedPriceString)
        {
            this.localizedPrice = localizedPrice;
            this.localizedPriceString = localizedPriceString;
        }
    }

    public class Product
    {
        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; }
        /// <summary>Null until the product is paid (or owned from before).</summary>
        public string receipt { get; internal set; }
        public bool availableToPurchase => true;

        internal Product(ProductDefinition definition, ProductMetadata metadata, string receipt)
        {
            this.definition = definition;
            this.metadata = metadata;
            this.receipt = receipt;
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

    /// <summary>A subscription as read from the stand-in store's receipt (constructed only when the receipt is readable).</summary>
    public class SubscriptionManager
    {
        readonly Product product;

        public SubscriptionManager(Product product, string introJson)
        {
            this.product = product;
        }

        public SubscriptionInfo getSubscriptionInfo() => new SubscriptionInfo(product);
    }

    /// <summary>
    /// One stand-in subscription: bought at the receipt's date for one week (the game sells it weekly), not renewed,
    /// no free trial, no introductory price. Not subscribed without a receipt.
    /// </summary>
    public class SubscriptionInfo
    {
        public static readonly TimeSpan Period = TimeSpan.FromDays(7);

        readonly string productId;
        readonly DateTime purchaseDate;
        readonly bool hasReceipt;

        internal SubscriptionInfo(Product product)
        {
            productId = product.definition.storeSpecificId;
            hasReceipt = product.receipt != null;
            if (hasReceipt)
                purchaseDate = DateTime.Parse((string)StandInStore.PayloadOf(product.receipt)["purchaseDate"], CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
        }

        public string getProductId() => productId;
        public DateTime getPurchaseDate() => purchaseDate;
        public DateTime getExpireDate() => purchaseDate + Period;
        public Result isSubscribed() => hasReceipt && DateTime.UtcNow < getExpireDate() ? Result.True : Result.False;
        public Result isExpired() => hasReceipt && DateTime.UtcNow >= getExpireDate() ? Result.True : Result.False;
        public Result isCancelled() => Result.False;
        public Result isFreeTrial() => Result.False;
        public Result isAutoRenewing() => Result.False;
        public TimeSpan getRemainingTime() => isSubscribed() == Result.True ? getExpireDate() - DateTime.UtcNow : TimeSpan.Zero;
        public Result isIntroductoryPricePeriod() => Result.False;
        public string getIntroductoryPrice() => "";
        public TimeSpan getIntroductoryPricePeriod() => TimeSpan.Zero;
        public long getIntroductoryPricePeriodCycles() => 0;
    }

    public static class MiniJson
    {
        /// <summary>JSON text as Dictionary&lt;string, object&gt;, List&lt;object&gt;, string, long, double, bool or null; null if it is not JSON.</summary>
        public static object JsonDecode(string json)
        {
            if (json == null) return null;
            try
            {
                using (JsonDocument document = JsonDocument.Parse(json)) return ToObject(document.RootElement);
            }
            catch (JsonException)
            {
                return null;
            }
        }

        static object ToObject(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var members = new Dictionary<string, object>();
                    foreach (JsonProperty p in e.EnumerateObject()) members[p.Name] = ToObject(p.Value);
                    return members;
                case JsonValueKind.Array: return e.EnumerateArray().Select(ToObject).ToList();
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number: return e.TryGetInt64(out long l) ? l : (object)e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }
    }
}
