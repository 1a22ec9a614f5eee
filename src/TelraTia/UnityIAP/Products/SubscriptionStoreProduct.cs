using System;
using UnityEngine.Purchasing;

namespace TelraTia.UnityIAP.Products
{
    /// <summary>
    /// A subscription product. Length and trial come from the catalog; its state comes only from
    /// the validated receipt, read against the validated time, so with none nothing is active.
    /// </summary>
    public class SubscriptionStoreProduct : StoreProduct
    {
        public SubscriptionStoreProduct(string id, TimeSpan duration, TimeSpan trialDuration) : base(id)
        {
            Duration = duration;
            TrialDuration = trialDuration;
        }

        public TimeSpan Duration { get; }

        public TimeSpan TrialDuration { get; }

        /// <summary>The latest validated receipt of this subscription; null when there is none.</summary>
        public ApplePurchaseReceipt ActiveReceipt { get; internal set; }

        public override bool IsPurchased
        {
            get { return HasReceipt; }
        }

        public DateTime PurchaseDate
        {
            get { return ActiveReceipt != null ? ActiveReceipt.purchaseDate : default(DateTime); }
        }

        public DateTime ExpirationDate
        {
            get { return ActiveReceipt != null ? ActiveReceipt.subscriptionExpirationDate : default(DateTime); }
        }

        public bool IsExpired
        {
            get { return ActiveReceipt != null && ValidatedTimeHelper.CurrentTime >= ExpirationDate; }
        }

        public bool IsCancelled
        {
            get { return ActiveReceipt != null && ActiveReceipt.cancellationDate != default(DateTime); }
        }

        public bool IsActive
        {
            get { return ActiveReceipt != null && !IsExpired && !IsCancelled; }
        }

        public bool IsTrialActive
        {
            get { return IsActive && ValidatedTimeHelper.CurrentTime < ActiveReceipt.originalPurchaseDate + TrialDuration; }
        }

        /// <summary>True while the subscription has not renewed since it was first bought.</summary>
        public bool IsInitialPurchase
        {
            get { return ActiveReceipt == null || ActiveReceipt.transactionID == ActiveReceipt.originalTransactionIdentifier; }
        }

        public override string ToString()
        {
            return string.Format("{0} (active: {1}, purchased: {2:u}, expires: {3:u}, trusted: {4})", ID, IsActive, PurchaseDate, ExpirationDate, IsTrusted);
        }
    }
}
