// Stands in for Unity IAP's receipt validation (UnityEngine.Purchasing.Security). There is no
// store here to have signed a receipt, so no receipt validates.
using System;

namespace UnityEngine.Purchasing.Security
{
    public class IAPSecurityException : Exception
    {
        public IAPSecurityException(string message) : base(message)
        {
        }
    }

    /// <summary>One validated purchase; a store's receipt classes (ApplePurchaseReceipt) are ones.</summary>
    public interface IPurchaseReceipt
    {
    }

    public class CrossPlatformValidator
    {
        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId)
        {
        }

        public IPurchaseReceipt[] Validate(string unityIAPReceipt)
        {
            throw new IAPSecurityException("The receipt was not signed by a store.");
        }
    }
}
