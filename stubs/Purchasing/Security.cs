// Stand-in for Unity IAP's receipt validation (UnityEngine.Purchasing.Security): checks a receipt's store signature against the tangle keys, and its application id.
using System;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace UnityEngine.Purchasing.Security
{
    public class IAPSecurityException : Exception
    {
        public IAPSecurityException()
        {
        }

        public IAPSecurityException(string message) : base(message)
        {
        }
    }

    public interface IPurchaseReceipt
    {
        string transactionID { get; }
        string productID { get; }
        DateTime purchaseDate { get; }
    }

    public class GooglePlayReceipt : IPurchaseReceipt
    {
        public string transactionID { get; private set; }
        public string productID { get; private set; }
        public DateTime purchaseDate { get; private set; }
        public string packageName { get; private set; }
        public string purchaseToken { get; private set; }

        internal GooglePlayReceipt(string productId, string orderId, string packageName, string token, DateTime date)
        {
            productID = productId;
            transactionID = orderId;
            this.packageName = packageName;
            purchaseToken = token;
            purchaseDate = date;
        }
    }

    public class AppleInAppPurchaseReceipt : IPurchaseReceipt
    {
        public string transactionID { get; private set; }
        public string productID { get; private set; }
        public DateTime purchaseDate { get; private set; }

        internal AppleInAppPurchaseReceipt(string productId, string transactionId, DateTime date)
        {
            productID = productId;
            transactionID = transactionId;
            purchaseDate = date;
        }
    }

    public class CrossPlatformValidator
    {
        readonly byte[] googlePublicKey;
        readonly byte[] appleRootCert;
        readonly string appBundleId;

        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId)
        {
            this.googlePublicKey = googlePublicKey;
            this.appleRootCert = appleRootCert;
            this.appBundleId = appBundleId;
        }

        // Throws IAPSecurityException unless the receipt is well formed, signed by the store it
        // names (checked with that store's tangle key), and issued for this application id.
        public IPurchaseReceipt[] Validate(string unityIAPReceipt)
        {
            if (string.IsNullOrEmpty(unityIAPReceipt)) throw new IAPSecurityException("Empty receipt.");
            try
            {
                string store, transactionId, payload;
                using (JsonDocument outer = JsonDocument.Parse(unityIAPReceipt))
                {
                    store = Text(outer.RootElement, "Store");
                    transactionId = Text(outer.RootElement, "TransactionID");
                    payload = Text(outer.RootElement, "Payload");
                }
                bool apple;
                if (store == "GooglePlay") apple = false;
                else if (store == "AppleAppStore") apple = true;
                else throw new IAPSecurityException("Store not supported: " + store);

                byte[] key = apple ? appleRootCert : googlePublicKey;
                if (key == null || key.Length == 0) throw new IAPSecurityException("No key for store " + store + ".");

                string json, signature;
                using (JsonDocument inner = JsonDocument.Parse(payload))
                {
                    json = Text(inner.RootElement, "json");
                    signature = Text(inner.RootElement, "signature");
                }
                byte[] sig = Convert.FromBase64String(signature);
                bool valid;
                using (ECDsa ecdsa = ECDsa.Create())
                {
                    int read;
                    ecdsa.ImportSubjectPublicKeyInfo(key, out read);
                    valid = ecdsa.VerifyData(Encoding.UTF8.GetBytes(json), sig, HashAlgorithmName.SHA256);
                }
                if (!valid) throw new IAPSecurityException("Invalid signature.");

                using (JsonDocument data = JsonDocument.Parse(json))
                {
                    JsonElement root = data.RootElement;
                    string orderId = Text(root, "orderId");
                    string packageName = Text(root, "packageName");
                    string productId = Text(root, "productId");
                    string token = Text(root, "purchaseToken");
                    JsonElement timeElement;
                    if (!root.TryGetProperty("purchaseTime", out timeElement) || timeElement.ValueKind != JsonValueKind.Number)
                        throw new IAPSecurityException("Receipt has no purchase time.");
                    DateTime date = DateTimeOffset.FromUnixTimeMilliseconds(timeElement.GetInt64()).UtcDateTime;
                    if (productId.Length == 0) throw new IAPSecurityException("Receipt has no product id.");
                    if (orderId != transactionId) throw new IAPSecurityException("Transaction id does not match the signed data.");
                    if (packageName != appBundleId)
                        throw new IAPSecurityException("Receipt is for application '" + packageName + "', not '" + appBundleId + "'.");
                    IPurchaseReceipt receipt = apple
                        ? (IPurchaseReceipt)new AppleInAppPurchaseReceipt(productId, orderId, date)
                        : new GooglePlayReceipt(productId, orderId, packageName, token, date);
                    return new[] { receipt };
                }
            }
            catch (JsonException e)
            {
                throw new IAPSecurityException("Malformed receipt: " + e.Message);
            }
            catch (FormatException e)
            {
                throw new IAPSecurityException("Malformed receipt: " + e.Message);
            }
            catch (CryptographicException e)
            {
                throw new IAPSecurityException("Bad key or signature: " + e.Message);
            }
            catch (InvalidOperationException e)
            {
                throw new IAPSecurityException("Malformed receipt: " + e.Message);
            }
        }

        static string Text(JsonElement element, string name)
        {
            JsonElement value;
            if (element.ValueKind != JsonValueKind.Object || !element.TryGetProperty(name, out value) ||
                value.ValueKind != JsonValueKind.String)
                throw new IAPSecurityException("Receipt field '" + name + "' is missing.");
            return value.GetString();
        }
    }
}
