// Stand-in for Unity IAP's generated tangle classes (GooglePlayTangle, AppleTangle): the keys the receipt validator checks signatures with, here the stand-in store's public keys.
namespace UnityEngine.Purchasing.Security
{
    public class GooglePlayTangle
    {
        public static byte[] Data()
        {
            return StoreStandIn.PublicKey(false);
        }
    }

    public class AppleTangle
    {
        public static byte[] Data()
        {
            return StoreStandIn.PublicKey(true);
        }
    }
}
