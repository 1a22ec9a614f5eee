using System;

using TelraTia.UnityIAP.Security;

using UnityEngine;
using UnityEngine.Purchasing;

namespace TelraTia.UnityIAP.Services.AppleAppStore {
    /// <summary>
    /// A development-only utility that generates a fake Apple App Receipt.
    /// </summary>
    [CreateAssetMenu(fileName = FILE_NAME, menuName = "ScriptableObjects/UnityIAP/Receipts/Apple App Receipt")]
    public class AppleDebugAppReceipt : DebugAppReceipt<ApplePurchaseReceipt> {
        private const string DISPLAY_NAME = "Apple App Receipt";
        private const string FILE_NAME = "AppleDebugAppReceipt";
        private new class Keys : DebugAppReceipt<ApplePurchaseReceipt>.Keys {
        }
        private new class Defaults : DebugAppReceipt<ApplePurchaseReceipt>.Defaults {
        }
        /// <summary>
        /// Five minutes past the purchase date, so a test subscription can be seen expiring within
        /// one session; e.g. bought 10:00, expires 10:05.
        /// </summary>
        private static readonly TimeSpan DEBUG_SUBSCRIPTION_DURATION = new TimeSpan(hours: 0, minutes: 5, seconds: 0);

        /// <summary>
        /// Creates a purchase receipt for a Product.
        /// </summary>
        /// <param name="product">
        /// The <see cref="Product"/> for which to create a receipt.
        /// </param>
        /// <param name="purchaseDate">
        /// The date of the purchase.
        /// </param>
        protected override ApplePurchaseReceipt CreatePurchaseReceipt(Product product, DateTime purchaseDate) {
            // The base may return null, in which case the null passes straight through to the
            // caller.
            ApplePurchaseReceipt purchase = base.CreatePurchaseReceipt(product, purchaseDate);
            if (purchase != null) {
                // The debug receipt treats the original purchase as this one, so both dates match.
                purchase.originalPurchaseDate = purchaseDate;
                // Only products whose definition is found and typed Subscription get an expiration
                // date; other products leave it unset.
                ProductDefinition definition = GetProductDefinition(product);
                if (definition != null && definition.type == ProductType.Subscription) {
                    // Subscriptions expire immediately in the development environment,
                    //  so use a date in the future.
                    purchase.subscriptionExpirationDate = purchaseDate + DEBUG_SUBSCRIPTION_DURATION;
                }
            }
            return purchase;
        }

        protected override string GetJsonConfigurationFilePath() {
            // The configuration path is built from this asset's Key.
            return GetAbsoluteFilePath(Key);
        }
    }
}
