/*
 * Relays the store's purchase and restore events as a single PurchaseStatusUpdated event,
 * subscribing when the singleton initializes. Ownership checks are forwarded to StoreUtility.
 */
using System;
using TelraTia.UnityIAP;
using TelraTia.UnityIAP.Products;

namespace TelraTia.PackDefinitionModule
{
    /// <summary>Tells listeners when what the player owns may have changed.</summary>
    public class PackStoreUtility : Singleton<PackStoreUtility>
    {
        public event Action PurchaseStatusUpdated;

        protected override void Initialize()
        {
            base.Initialize();
            // The lambda drops the purchased product, since listeners only learn that ownership
            // may have changed.
            Store.PurchaseSucceeded += product => OnPurchaseStatusUpdated();
            Store.PurchaseRestoreSucceeded += OnPurchaseStatusUpdated;
        }

        public static bool IsProductPurchased(string productID)
        {
            return StoreUtility.IsProductPurchased(productID);
        }

        private void OnPurchaseStatusUpdated()
        {
            PurchaseStatusUpdated?.Invoke();
        }
    }
}
