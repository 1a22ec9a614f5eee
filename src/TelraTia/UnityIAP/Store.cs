/*
 * Loads the catalog JSON into StoreProduct objects, links bundles to the products they hold,
 * registers them with Unity Purchasing and handles its callbacks. When OnInitialized supplies the
 * controller, each product is bound to its billing product and its receipt is validated. Purchases
 * and restores bind and validate again before the static events fire. The events are static, so
 * listeners can subscribe before the singleton exists. Until initialisation succeeds, purchase and
 * restore requests fail at once through the failure events.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using TelraTia.UnityIAP.Products;
using TelraTia.UnityIAP.Services.AppleAppStore;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

namespace TelraTia.UnityIAP
{
    /// <summary>
    /// The in-app store: builds its products from the catalog in Resources, hands them to the
    /// billing service and raises the store events. A product is owned only when the billing
    /// service holds a receipt for it (or for a bundle holding it).
    /// </summary>
    public class Store : SingletonComponent<Store>, IStoreListener
    {
        private const string CATALOG_PATH = "UnityIAP/StoreCatalog";
        private const string SUBSCRIPTION_MANAGEMENT_URL = "https://apps.apple.com/account/subscriptions";

        /// <summary>
        /// One catalog entry. Type "Subscription" makes a subscription with the day counts as its
        /// durations; any other type makes a plain product. Children lists the ids of the products
        /// the entry holds.
        /// </summary>
        private class CatalogEntry
        {
            public string ID = string.Empty;
            public string Type = string.Empty;
            public int DurationDays = 0;
            public int TrialDays = 0;
            public List<string> Children = new List<string>();
        }

        /// <summary>
        /// Backing delegates of the public static events below, whose accessors only add and remove
        /// handlers here.
        /// </summary>
        private static event Action s_Initialized;
        private static event Action s_ProductsUpdated;
        private static event Action s_ProductRetrievalSuccess;
        private static event Action<StoreProduct> s_PurchaseSucceeded;
        private static event Action<StoreProduct, ePurchaseFailureReason> s_PurchaseFailed;
        private static event Action s_PurchaseRestoreSucceeded;
        private static event Action s_PurchaseRestoreFailed;
        private static event Action<StoreProduct> s_PurchaseValidationCompleted;

        private readonly List<StoreProduct> m_Products = new List<StoreProduct>();
        private readonly Dictionary<string, StoreProduct> m_ProductsByID = new Dictionary<string, StoreProduct>();
        private IStoreController m_Controller;
        private IExtensionProvider m_Extensions;

        public static event Action Initialized { add { s_Initialized += value; } remove { s_Initialized -= value; } }
        public static event Action ProductsUpdated { add { s_ProductsUpdated += value; } remove { s_ProductsUpdated -= value; } }
        public static event Action ProductRetrievalSuccess { add { s_ProductRetrievalSuccess += value; } remove { s_ProductRetrievalSuccess -= value; } }
        public static event Action<StoreProduct> PurchaseSucceeded { add { s_PurchaseSucceeded += value; } remove { s_PurchaseSucceeded -= value; } }
        public static event Action<StoreProduct, ePurchaseFailureReason> PurchaseFailed { add { s_PurchaseFailed += value; } remove { s_PurchaseFailed -= value; } }
        public static event Action PurchaseRestoreSucceeded { add { s_PurchaseRestoreSucceeded += value; } remove { s_PurchaseRestoreSucceeded -= value; } }
        public static event Action PurchaseRestoreFailed { add { s_PurchaseRestoreFailed += value; } remove { s_PurchaseRestoreFailed -= value; } }
        public static event Action<StoreProduct> PurchaseValidationCompleted { add { s_PurchaseValidationCompleted += value; } remove { s_PurchaseValidationCompleted -= value; } }

        public bool IsInitialized
        {
            // The controller is set only in OnInitialized, so this stays false until billing
            // initialisation succeeds and remains false after a failure.
            get { return m_Controller != null; }
        }

        public IList<StoreProduct> Products
        {
            get { return m_Products; }
        }

        protected override void Initialize()
        {
            base.Initialize();
            // The catalog has to be loaded before the builder loop, since only loaded products are
            // registered with billing.
            LoadCatalog();

            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                gameObject.AddComponent<AppleAppStoreService>();
            }

            ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            for (int i = 0; i < m_Products.Count; i++)
            {
                // Subscriptions register as subscriptions and every other product as
                // non-consumable, so ownership comes from held receipts.
                builder.AddProduct(m_Products[i].ID, m_Products[i] is SubscriptionStoreProduct ? ProductType.Subscription : ProductType.NonConsumable);
            }
            UnityPurchasing.Initialize(this, builder);
        }

        public StoreProduct GetProduct(string productID)
        {
            StoreProduct product;
            // A null id returns null instead of reaching the dictionary, which would throw on a
            // null key.
            return productID != null && m_ProductsByID.TryGetValue(productID, out product) ? product : null;
        }

        public T GetProduct<T>(string productID) where T : StoreProduct
        {
            // Returns null both for an unknown id and for a product of another type.
            return GetProduct(productID) as T;
        }

        public IList<T> GetProductsOfType<T>() where T : StoreProduct
        {
            List<T> products = new List<T>();
            for (int i = 0; i < m_Products.Count; i++)
            {
                if (m_Products[i] is T product)
                {
                    products.Add(product);
                }
            }
            return products;
        }

        public T GetService<T>() where T : Component
        {
            // Services are components on the store's GameObject, such as the App Store service
            // added only on iOS, so elsewhere this returns null for that service.
            return GetComponent<T>();
        }

        public void Purchase(StoreProduct product)
        {
            // With no product, no initialised controller or no bound billing product, the request
            // fails at once with PurchasingUnavailable and shows the failure notification.
            if (product == null || !IsInitialized || product.Product == null)
            {
                OnPurchaseFailed(product, ePurchaseFailureReason.PurchasingUnavailable);
                return;
            }
            // The result arrives later through ProcessPurchase or OnPurchaseFailed.
            m_Controller.InitiatePurchase(product.Product);
        }

        public void RestorePurchases()
        {
            if (!IsInitialized)
            {
                s_PurchaseRestoreFailed?.Invoke();
                return;
            }
            // Uses the Apple extension to restore; the result arrives in OnTransactionsRestored.
            m_Extensions.GetExtension<IAppleExtensions>().RestoreTransactions(OnTransactionsRestored);
        }

        public void OpenSubscriptionManagement()
        {
            Application.OpenURL(SUBSCRIPTION_MANAGEMENT_URL);
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            m_Controller = controller;
            m_Extensions = extensions;
            // Products are bound and validated before any event fires, so handlers see current
            // receipts; retrieval success, initialised and products updated then fire in that
            // order.
            RefreshProducts();
            s_ProductRetrievalSuccess?.Invoke();
            s_Initialized?.Invoke();
            s_ProductsUpdated?.Invoke();
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            // The failure is only logged. The controller stays null, so IsInitialized stays false
            // and later purchases fail as unavailable.
            Debug.LogWarning("[Store] Billing unavailable: " + error);
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            // A purchase whose id is not in the catalog raises no event but is still completed.
            StoreProduct product = GetProduct(e.purchasedProduct.definition.id);
            if (product != null)
            {
                product.Product = e.purchasedProduct;
                // Validation runs before the events so listeners read the new trust state. Success
                // depends only on a held receipt, not on whether validation passed.
                Validate(product);
                if (product.HasReceipt)
                {
                    s_PurchaseSucceeded?.Invoke(product);
                    // The cross-promo notification is shown when one is set, otherwise the plain
                    // success notification.
                    ShowNotification(StoreEventNotifications.PurchaseSucceededWithCrossPromo ?? StoreEventNotifications.PurchaseSucceeded);
                }
                else
                {
                    OnPurchaseFailed(product, ePurchaseFailureReason.Unknown);
                }
                s_ProductsUpdated?.Invoke();
            }
            // Complete is returned in every case, so the billing service treats each transaction
            // as finished.
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
        {
            ePurchaseFailureReason failure;
            // Billing reasons map to the enum by name, and any name the enum lacks becomes
            // Unknown.
            if (!Enum.TryParse(reason.ToString(), out failure))
            {
                failure = ePurchaseFailureReason.Unknown;
            }
            // The billing product is matched to the catalog by id; a null or unknown product is
            // reported as a null product.
            OnPurchaseFailed(product != null ? GetProduct(product.definition.id) : null, failure);
        }

        private void OnPurchaseFailed(StoreProduct product, ePurchaseFailureReason reason)
        {
            s_PurchaseFailed?.Invoke(product, reason);
            ShowNotification(StoreEventNotifications.PurchaseFailed);
        }

        private void OnTransactionsRestored(bool success)
        {
            if (success)
            {
                // After a successful restore, products are bound and validated again before
                // listeners run.
                RefreshProducts();
                s_PurchaseRestoreSucceeded?.Invoke();
                s_ProductsUpdated?.Invoke();
            }
            else
            {
                s_PurchaseRestoreFailed?.Invoke();
            }
        }

        private void RefreshProducts()
        {
            for (int i = 0; i < m_Products.Count; i++)
            {
                // A catalog id the controller does not know leaves Product null, so HasReceipt is
                // false and the product counts as unowned unless a parent bundle is owned.
                m_Products[i].Product = m_Controller.products.WithID(m_Products[i].ID);
                Validate(m_Products[i]);
            }
        }

        /// <summary>
        /// A held receipt is trusted only when it passes the receipt validator against the App
        /// Store root certificate of the configuration.
        /// </summary>
        private void Validate(StoreProduct product)
        {
            // Trust and the subscription receipt are cleared first, so a product whose receipt is
            // gone or fails validation ends up untrusted with no active receipt.
            product.IsTrusted = false;
            SetActiveReceipt(product as SubscriptionStoreProduct, null);
            if (product.HasReceipt)
            {
                try
                {
                    AppleAppStoreConfiguration configuration = ScriptableObject.CreateInstance<AppleAppStoreConfiguration>();
                    byte[] rootCertificate = configuration.RootCertificate != null ? configuration.RootCertificate.Data : null;
                    // Any exception during validation, such as an unreadable receipt, goes to the
                    // catch and leaves the product untrusted.
                    IPurchaseReceipt[] receipts = new CrossPlatformValidator(null, rootCertificate, Application.identifier).Validate(product.Product.receipt);
                    product.IsTrusted = true;
                    SetActiveReceipt(product as SubscriptionStoreProduct, receipts);
                }
                catch (Exception e)
                {
                    Debug.LogWarning("[Store] Receipt of " + product.ID + " not validated: " + e.Message);
                }
            }
            // Fires for every product passed in, whether or not it had a receipt or passed
            // validation.
            s_PurchaseValidationCompleted?.Invoke(product);
        }

        /// <summary>Keeps the validated receipt of a subscription that expires last.</summary>
        private static void SetActiveReceipt(SubscriptionStoreProduct subscription, IPurchaseReceipt[] receipts)
        {
            if (subscription == null)
            {
                return;
            }
            subscription.ActiveReceipt = null;
            if (receipts != null)
            {
                foreach (IPurchaseReceipt receipt in receipts)
                {
                    // Only Apple receipts whose product id equals the store-specific id count, and
                    // among them the latest expiration wins, e.g. receipts expiring after 30 and
                    // 60 days leave the 60-day one active.
                    if (receipt is ApplePurchaseReceipt apple && apple.productID == subscription.StoreSpecificID &&
                        (subscription.ActiveReceipt == null || apple.subscriptionExpirationDate > subscription.ActiveReceipt.subscriptionExpirationDate))
                    {
                        subscription.ActiveReceipt = apple;
                    }
                }
            }
        }

        private static void ShowNotification(IStoreEventNotification notification)
        {
            // Nothing shows when notifications are switched off, when the notification is null or
            // when it declines to display.
            if (StoreEventNotifications.CanShowNotifications && notification != null && notification.ShouldBeDisplayed)
            {
                notification.Show();
            }
        }

        private void LoadCatalog()
        {
            m_Products.Clear();
            m_ProductsByID.Clear();
            TextAsset catalog = Resources.Load<TextAsset>(CATALOG_PATH);
            // A missing catalog asset gives an empty product list instead of an error.
            List<CatalogEntry> entries = catalog != null ? JsonConvert.DeserializeObject<List<CatalogEntry>>(catalog.text) : new List<CatalogEntry>();
            foreach (CatalogEntry entry in entries)
            {
                // The first pass creates every product so the second pass can link children
                // whatever their order in the file.
                StoreProduct product = entry.Type == "Subscription"
                    ? new SubscriptionStoreProduct(entry.ID, TimeSpan.FromDays(entry.DurationDays), TimeSpan.FromDays(entry.TrialDays))
                    : new StoreProduct(entry.ID);
                m_Products.Add(product);
                // With a repeated id, both products stay in the list but the lookup keeps the
                // later one.
                m_ProductsByID[product.ID] = product;
            }
            foreach (CatalogEntry entry in entries)
            {
                foreach (string childID in entry.Children)
                {
                    // Child ids missing from the catalog are skipped. Links are made both ways, so
                    // IsPurchased can climb from a child to its bundles and purchase events can
                    // walk down to the children.
                    StoreProduct child = GetProduct(childID);
                    if (child != null)
                    {
                        // Looked up by id, so with a repeated id the links go to the later
                        // product.
                        m_ProductsByID[entry.ID].ChildProducts.Add(child);
                        child.ParentProducts.Add(m_ProductsByID[entry.ID]);
                    }
                }
            }
        }
    }
}
