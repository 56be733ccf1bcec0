// Stand-in for the app store behind Unity IAP (stand-in only, no Unity type): answers purchases, issues signed receipts, restores; host hooks let a test make a purchase pay.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace UnityEngine.Purchasing
{
    public sealed class StoreStandIn : IStoreController, IExtensionProvider, IAppleExtensions
    {
        // ---- host hooks (a test's own calls) ----

        // When true, the next purchase is paid: the store issues a signed receipt and calls
        // ProcessPurchase. Cleared once used.
        public static bool PayNext;

        // When set, the next paid answer carries this receipt instead of the one the store issues
        // (a test's way to hand the validator a receipt to refuse). Cleared once used.
        public static string NextPaidReceipt;

        // The results the listener returned from ProcessPurchase, in order (product id, result).
        public static readonly List<KeyValuePair<string, PurchaseProcessingResult>> Processed =
            new List<KeyValuePair<string, PurchaseProcessingResult>>();

        // Issues a receipt signed by this store for productId and the application id appId
        // (Application.identifier when null), as the store would for a paid purchase.
        public static string IssueReceipt(string productId, string appId = null)
        {
            return Issue(productId, appId ?? Application.identifier);
        }

        // ---- store state ----

        static readonly HashSet<string> owned = new HashSet<string>();
        static ECDsa googleKey;
        static ECDsa appleKey;
        static int nextOrder;

        static StoreStandIn()
        {
            Engine.Resetting += () =>
            {
                PayNext = false;
                NextPaidReceipt = null;
                Processed.Clear();
                owned.Clear();
            };
        }

        readonly IStoreListener listener;
        readonly ProductCollection collection;

        internal StoreStandIn(IStoreListener listener, List<ProductDefinition> definitions)
        {
            this.listener = listener;
            List<Product> list = new List<Product>();
            foreach (ProductDefinition d in definitions)
                list.Add(new Product(d) { availableToPurchase = true });
            collection = new ProductCollection(list);
        }

        public ProductCollection products { get { return collection; } }

        public void InitiatePurchase(string productId)
        {
            Product p = collection.WithID(productId);
            if (p == null)
            {
                Debug.Log("UnityIAP: unknown product " + productId);
                listener.OnPurchaseFailed(new Product(new ProductDefinition(productId ?? "", ProductType.Consumable)),
                    PurchaseFailureReason.ProductUnavailable);
                return;
            }
            InitiatePurchase(p);
        }

        public void InitiatePurchase(Product product)
        {
            if (product == null || collection.WithID(product.definition.id) != product || !product.availableToPurchase)
            {
                Debug.Log("UnityIAP: product unavailable");
                listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
                return;
            }
            if (!PayNext)
            {
                Debug.Log("UnityIAP: purchase of " + product.definition.id + " was not paid");
                listener.OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled);
                return;
            }
            PayNext = false;
            string receipt = NextPaidReceipt ?? Issue(product.definition.id, Application.identifier);
            NextPaidReceipt = null;
            Debug.Log("UnityIAP: purchase of " + product.definition.id + " was paid");
            if (product.definition.type == ProductType.NonConsumable) owned.Add(product.definition.id);
            Deliver(product, receipt);
        }

        // Apple's restore: every non-consumable paid in this run comes back through ProcessPurchase.
        public void RestoreTransactions(Action<bool> callback)
        {
            foreach (Product p in collection.all)
                if (owned.Contains(p.definition.id))
                    Deliver(p, Issue(p.definition.id, Application.identifier));
            if (callback != null) callback(true);
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            if (this is T) return (T)(object)this;
            return default(T);
        }

        void Deliver(Product product, string receipt)
        {
            product.receipt = receipt;
            product.transactionID = TransactionOf(receipt);
            PurchaseProcessingResult result = listener.ProcessPurchase(new PurchaseEventArgs(product));
            Processed.Add(new KeyValuePair<string, PurchaseProcessingResult>(product.definition.id, result));
        }

        static string TransactionOf(string receipt)
        {
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(receipt))
                {
                    JsonElement t;
                    if (doc.RootElement.ValueKind == JsonValueKind.Object &&
                        doc.RootElement.TryGetProperty("TransactionID", out t) && t.ValueKind == JsonValueKind.String)
                        return t.GetString();
                }
            }
            catch (JsonException)
            {
            }
            return null;
        }

        // ---- receipts ----

        internal static bool IsAppleStore
        {
            get
            {
                return Application.platform == RuntimePlatform.IPhonePlayer ||
                       Application.platform == RuntimePlatform.OSXPlayer;
            }
        }

        internal static byte[] PublicKey(bool apple)
        {
            return Key(apple).ExportSubjectPublicKeyInfo();
        }

        static ECDsa Key(bool apple)
        {
            lock (owned)
            {
                if (apple)
                {
                    if (appleKey == null) appleKey = ECDsa.Create(ECCurve.NamedCurves.nistP256);
                    return appleKey;
                }
                if (googleKey == null) googleKey = ECDsa.Create(ECCurve.NamedCurves.nistP256);
                return googleKey;
            }
        }

        // Unity's unified receipt: {"Store", "TransactionID", "Payload"}; the payload holds the
        // purchase data ("json") and the store's signature of it ("signature", base64).
        static string Issue(string productId, string appId)
        {
            bool apple = IsAppleStore;
            nextOrder++;
            string orderId = (apple ? "1000000" : "GPA.") + DateTime.UtcNow.Ticks.ToString() + "-" + nextOrder;
            string json = JsonSerializer.Serialize(new Dictionary<string, object>
            {
                { "orderId", orderId },
                { "packageName", appId },
                { "productId", productId },
                { "purchaseTime", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() },
                { "purchaseState", 0 },
                { "purchaseToken", Guid.NewGuid().ToString("N") }
            });
            byte[] signature = Key(apple).SignData(Encoding.UTF8.GetBytes(json), HashAlgorithmName.SHA256);
            string payload = JsonSerializer.Serialize(new Dictionary<string, string>
            {
                { "json", json },
                { "signature", Convert.ToBase64String(signature) }
            });
            return JsonSerializer.Serialize(new Dictionary<string, string>
            {
                { "Store", apple ? "AppleAppStore" : "GooglePlay" },
                { "TransactionID", orderId },
                { "Payload", payload }
            });
        }
    }
}
