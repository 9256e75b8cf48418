// Stand-in for Unity IAP's receipt validation (UnityEngine.Purchasing.Security) and the game's hidden store keys
// (GooglePlayTangle, AppleTangle): the keys hold no data and nothing is decoded.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing.Security
{
    public interface IPurchaseReceipt
    {
        string productID { get; }
    }

    public class IAPSecurityException : Exception
    {
        public IAPSecurityException(string message) : base(message) { }
    }

    public class CrossPlatformValidator
    {
        class Receipt : IPurchaseReceipt
        {
            public string productID { get; set; }
        }

        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId) { }

        /// <summary>Accepts only a receipt that the stand-in store issued, and lists the product it was issued for.</summary>
        public IPurchaseReceipt[] Validate(string receipt)
        {
            if (receipt == null || !StandInStore.Issued.Contains(receipt))
                throw new IAPSecurityException("The receipt was not issued by the store");
            return new IPurchaseReceipt[] { new Receipt { productID = (string)StandInStore.PayloadOf(receipt)["productId"] } };
        }
    }

    public static class GooglePlayTangle
    {
        public static byte[] Data() => new byte[0];
    }

    public static class AppleTangle
    {
        public static byte[] Data() => new byte[0];
    }
}
