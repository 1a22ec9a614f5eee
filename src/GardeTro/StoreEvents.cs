/*
 * Forwards the Store's purchase, restore and product-update events as parameterless static events,
 * dropping the product and failure-reason arguments. RegisterDelegates must run before Store
 * events can reach subscribers here, and UnregisterDelegates detaches them. Each private handler
 * re-raises its own backing delegate only when it has listeners, so an event with no subscribers
 * does nothing.
 */
using TelraTia.UnityIAP;
using TelraTia.UnityIAP.Products;
using System;

namespace GardeTro
{
    public static class StoreEvents
    {
        /// <summary>
        /// Backing delegate for ProductsUpdated. The explicit add and remove accessors combine into
        /// it so the private handlers below can invoke it.
        /// </summary>
        private static Action m_ProductsUpdated;
        public static event Action ProductsUpdated
        {
            add { m_ProductsUpdated += value; }
            remove { m_ProductsUpdated -= value; }
        }

        private static Action m_PurchaseFailed;
        public static event Action PurchaseFailed
        {
            add { m_PurchaseFailed += value; }
            remove { m_PurchaseFailed -= value; }
        }

        private static Action m_PurchaseSucceeded;
        public static event Action PurchaseSucceeded
        {
            add { m_PurchaseSucceeded += value; }
            remove { m_PurchaseSucceeded -= value; }
        }

        private static Action m_RestoreFailed;
        public static event Action RestoreFailed
        {
            add { m_RestoreFailed += value; }
            remove { m_RestoreFailed -= value; }
        }

        private static Action m_RestoreSucceeded;
        public static event Action RestoreSucceeded
        {
            add { m_RestoreSucceeded += value; }
            remove { m_RestoreSucceeded -= value; }
        }

        /// <summary>
        /// Each call adds the handlers again, so registering twice makes every Store event raise
        /// its forwarded event twice.
        /// </summary>
        internal static void RegisterDelegates()
        {
            Store.ProductsUpdated += OnProductsUpdated;
            Store.PurchaseFailed += OnPurchaseFailed;
            Store.PurchaseRestoreFailed += OnPurchaseRestoreFailed;
            Store.PurchaseRestoreSucceeded += OnPurchaseRestoreSucceeded;
            Store.PurchaseSucceeded += OnPurchaseSucceeded;
        }

        internal static void UnregisterDelegates()
        {
            // Skips detaching when the Store singleton instance is null.
            if (!SingletonComponent<Store>.IsInstanceNull)
            {
                Store.ProductsUpdated -= OnProductsUpdated;
                Store.PurchaseFailed -= OnPurchaseFailed;
                Store.PurchaseRestoreFailed -= OnPurchaseRestoreFailed;
                Store.PurchaseRestoreSucceeded -= OnPurchaseRestoreSucceeded;
                Store.PurchaseSucceeded -= OnPurchaseSucceeded;
            }
        }

        /// <summary>
        /// Invoked by Store.ProductsUpdated; the null check covers the case of no subscribers.
        /// </summary>
        private static void OnProductsUpdated()
        {
            if (m_ProductsUpdated != null)
            {
                m_ProductsUpdated();
            }
        }

        /// <summary>
        /// The product and reason are not passed on, so subscribers only learn that a purchase
        /// failed.
        /// </summary>
        private static void OnPurchaseFailed(StoreProduct product, ePurchaseFailureReason reason)
        {
            if (m_PurchaseFailed != null)
            {
                m_PurchaseFailed();
            }
        }

        private static void OnPurchaseRestoreFailed()
        {
            if (m_RestoreFailed != null)
            {
                m_RestoreFailed();
            }
        }

        private static void OnPurchaseRestoreSucceeded()
        {
            if (m_RestoreSucceeded != null)
            {
                m_RestoreSucceeded();
            }
        }

        /// <summary>
        /// The purchased product is discarded; PurchaseSucceeded subscribers receive no arguments.
        /// </summary>
        private static void OnPurchaseSucceeded(StoreProduct product)
        {
            if (m_PurchaseSucceeded != null)
            {
                m_PurchaseSucceeded();
            }
        }
    }
}
