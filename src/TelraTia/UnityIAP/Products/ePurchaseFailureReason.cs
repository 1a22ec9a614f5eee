namespace TelraTia.UnityIAP.Products
{
    /// <summary>Why a purchase ended unpaid; the billing service's reasons by the same names.</summary>
    public enum ePurchaseFailureReason
    {
        PurchasingUnavailable,
        ExistingPurchasePending,
        ProductUnavailable,
        SignatureInvalid,
        UserCancelled,
        PaymentDeclined,
        DuplicateTransaction,
        Unknown
    }
}
