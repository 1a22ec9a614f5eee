/*
 * Tracks the player's subscription state on top of the store layer. Once the store is initialized,
 * it derives a status from the first active purchased subscription product. On every products
 * update it compares that status with the last recorded one and, on a change, raises cancel,
 * renew, create and status-changed events and sets a telemetry user property. Most queries rebuild
 * the purchased list from the store on each call, through one shared static list.
 * IsSubscriptionActive caches its answer, except where a main menu view or a disabled caching flag
 * forces a fresh check. Product-id helpers map digits in an id to subscription and trial lengths.
 */
using System;
using System.Collections.Generic;
using TelraTia.Extensions;
using TelraTia.UnityIAP;
using TelraTia.UnityIAP.Products;
using TelraTia.UnityIAP.Services.AppleAppStore;
using TelraTia.Utilities;
using UnityEngine;

namespace GardeTro
{
    public class SubscriptionManager : SingletonComponent<SubscriptionManager>
    {
        private const string DATA_SERVER_CLIENT_CONFIG_KEY = "Configurations";

        /// <summary>
        /// Seconds of Time.time that must pass before a cached false IsSubscriptionActive result is
        /// recomputed.
        /// </summary>
        private const float SUBSCRIPTION_ATIVE_CHECK_INTERVAL = 1.0f;

        /// <summary>
        /// Marks that no check has run yet. Time.time is never negative, so -1 cannot collide with
        /// a real timestamp, and it always counts as elapsed.
        /// </summary>
        private const float DEFAULT_TIME_VALUE = -1.0f;

        /// <summary>
        /// Status recorded by the last UpdateStatus. It starts at the enum's default value, which
        /// the first update compares against.
        /// </summary>
        private eSubscriptionStatus m_Status;

        private bool m_IsInitialized;

        /// <summary>
        /// StoreSpecificID of the current subscription at the last UpdateStatus, reported as the
        /// old id in event data.
        /// </summary>
        private string m_ProductID;

        /// <summary>
        /// Built in Initialize from the configuration key. GetStatus and UpdateStatus read it
        /// through the instance, so they rely on Initialize having run.
        /// </summary>
        private SubscriptionGracePeriod m_GracePeriod;

        /// <summary>
        /// Shared buffer reused by GetPurchasedProducts, which clears and refills it on every call.
        /// </summary>
        private static IList<SubscriptionStoreProduct> purchasedProducts;

        /// <summary>
        /// Last IsSubscriptionActive answer, paired with the Time.time at which it was computed.
        /// </summary>
        private bool m_CachedSubscriptionActive;

        private float m_LastUpdatedSubscriptionActiveTime = DEFAULT_TIME_VALUE;

        private event System.Action m_Initialized;

        private event System.Action<SubscriptionUpdateEventData> m_SubscriptionCancelled;

        private event System.Action<SubscriptionUpdateEventData> m_SubscriptionCreated;

        private event System.Action<SubscriptionUpdateEventData> m_SubscriptionRenewed;

        private event System.Action<SubscriptionUpdateEventData> m_SubscriptionStatusChanged;

        public System.DateTime CurrentTime
        {
            // Validated clock, used for the offline expiry check in UpdateStatus; DeviceTime is
            // the raw local clock.
            get { return ValidatedTimeHelper.CurrentTime; }
        }

        public System.DateTime DeviceTime
        {
            get { return System.DateTime.Now; }
        }

        public System.DateTime ExpirationDate
        {
            // Default DateTime (DateTime.MinValue) when no purchased product is active.
            get { return GetExpirationDate(); }
        }

        public bool CanPurchaseTrial
        {
            // True when any store subscription product offers a positive trial duration and no
            // purchased subscription product has one.
            get { return TrialProductsExist() && !HasPurchasedTrial(); }
        }

        public bool HasDebugSubscription
        {
            get { return DebugSubscription.IsActive; }
            set { DebugSubscription.IsActive = value; }
        }

        public bool IsSubscriptionActive
        {
            get
            {
                // Example: last check at Time.time 10.2; a read at 10.9 returns a cached false
                // unchanged, while a read at 11.2 recomputes.
                bool timeElapsed = m_LastUpdatedSubscriptionActiveTime == DEFAULT_TIME_VALUE ||
                                   Time.time - m_LastUpdatedSubscriptionActiveTime >= SUBSCRIPTION_ATIVE_CHECK_INTERVAL;
                // Only a false cached value is refreshed on the timer. Once true is cached, it is
                // recomputed only when ShouldForceCheckSubscriptionActive returns true or
                // ForceCheckSubscriptionActive is called.
                if (ShouldForceCheckSubscriptionActive() || !m_CachedSubscriptionActive && timeElapsed)
                {
                    m_LastUpdatedSubscriptionActiveTime = Time.time;
                    m_CachedSubscriptionActive = HasActiveSubscription();
                }

                return m_CachedSubscriptionActive;
            }
        }

        public bool IsSubscriptionCancelled
        {
            get { return HasCancelledSubscription(); }
        }

        public bool IsSubscriptionExpired
        {
            get { return HasExpiredSubscription(); }
        }

        public bool IsSubscriptionRenewed
        {
            get { return GetIsSubscriptionRenewed(); }
        }

        public bool IsValidationRequired
        {
            // True only when an active purchased product exists and is not IsTrusted.
            get { return GetIsValidatationRequired(); }
        }

        public bool IsInitialized
        {
            get { return m_IsInitialized; }
        }

        public bool WasSubscriptionActive
        {
            // True if any subscription product is purchased, whether it is active or not.
            get { return HasUserEverSubscribed(); }
        }

        public string StatusString
        {
            get { return GetStatusString(); }
        }

        public eSubscriptionStatus Status
        {
            get { return GetStatus(); }
        }

        public TimeSpan GracePeriod
        {
            get { return m_GracePeriod.OfflineGracePeriod; }
        }

        public event System.Action Initialized
        {
            add { m_Initialized += value; }
            remove { m_Initialized -= value; }
        }

        public event System.Action<SubscriptionUpdateEventData> SubscriptionCancelled
        {
            add { m_SubscriptionCancelled += value; }
            remove { m_SubscriptionCancelled -= value; }
        }

        public event System.Action<SubscriptionUpdateEventData> SubscriptionCreated
        {
            add { m_SubscriptionCreated += value; }
            remove { m_SubscriptionCreated -= value; }
        }

        public event System.Action<SubscriptionUpdateEventData> SubscriptionRenewed
        {
            add { m_SubscriptionRenewed += value; }
            remove { m_SubscriptionRenewed -= value; }
        }

        public event System.Action<SubscriptionUpdateEventData> SubscriptionStatusChanged
        {
            add { m_SubscriptionStatusChanged += value; }
            remove { m_SubscriptionStatusChanged -= value; }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // Guarded by IsInstanceNull so teardown does not go through Store.Instance when no
            // store exists; this unhooks the restore handler added in OnInitialized.
            if (!Store.IsInstanceNull)
            {
                Store.PurchaseRestoreSucceeded -= OnStoreRestoreSucceeded;
            }
        }

        private void OnDisable()
        {
            // Mirrors OnEnable, so UpdateStatus runs on products updates only while this component
            // is enabled.
            StoreEvents.ProductsUpdated -= UpdateStatus;
            StoreEvents.UnregisterDelegates();
        }

        private void OnEnable()
        {
            StoreEvents.ProductsUpdated += UpdateStatus;
            StoreEvents.RegisterDelegates();
        }

        protected override void Initialize()
        {
            base.Initialize();

            // Prewarms the validated clock before any status check reads CurrentTime.
            ValidatedTime.PrewarmInstance();

            m_GracePeriod = new SubscriptionGracePeriod(DATA_SERVER_CLIENT_CONFIG_KEY);

            // If the store is already up, status is computed now; otherwise OnStoreInitialized
            // defers it until the store's Initialized event.
            if (Store.Instance.IsInitialized)
            {
                OnInitialized();
            }
            else
            {
                Store.Initialized += OnStoreInitialized;
            }
        }

        public void LogCurrentSubscriptionStatus()
        {
            string status = GetStatusString();
            SubscriptionStoreProduct current = GetCurrentSubscription();
            // Logs at error level, with placeholder text when no product or receipt exists.
            string productsString = current != null ? current.ToString() : "Null Product";
            string receiptString = current != null && current.ActiveReceipt != null
                ? current.ActiveReceipt.ToString()
                : "Null Receipt";
            Debug.LogErrorFormat(
                "[Subscription] Current subscription status: {0} \n\n\nCurrent subscription product: {1} \n\n\n Active Receipt: {2}",
                status,
                productsString,
                receiptString);
        }

        public void LogEverySubscriptionProducts()
        {
            var products = GetPurchasedProducts();
            string msg = "[Subscription] All Purchased Subscription Products: \n\n";
            if (products != null)
            {
                for (int i = 0; i < products.Count; i++)
                {
                    var product = products[i];

                    if (product != null)
                    {
                        string receiptString = product.ActiveReceipt != null ? product.ActiveReceipt.ToString() : "Null Receipt";
                        // Null entries are skipped but keep their index in the numbering.
                        msg = msg + "[" + i + "] product status:" + product.ToString() + "\n\n Active Receipt: " + receiptString + "\n\n\n\n\n";
                    }
                }
            }
            Debug.LogError(msg);
        }

        public TimeSpan GetTrialDuration(string productID)
        {
            // Stays zero when the id does not resolve to a subscription product.
            var trialDuration = new TimeSpan();
            var subscriptionProduct = Store.Instance.GetProduct<SubscriptionStoreProduct>(productID);
            if (subscriptionProduct != null)
            {
                trialDuration = subscriptionProduct.TrialDuration;
            }

            return trialDuration;
        }

        public void OpenSubscriptionManagement()
        {
            Store.Instance.OpenSubscriptionManagement();
        }

        public void SetPromotedPurchasesEnabled(bool isEnabled)
        {
            // Only takes effect when the store has an Apple App Store service; otherwise the call
            // does nothing.
            var appleAppStoreService = Store.Instance.GetService<AppleAppStoreService>();
            if (appleAppStoreService != null)
            {
                appleAppStoreService.IsPromotedPurchasingEnabled = isEnabled;
            }
        }

        public void Purchase(string productID)
        {
            StoreProduct product = Store.Instance.GetProduct(productID);
            // Unknown ids are ignored without feedback.
            if (product != null)
            {
                Store.Instance.Purchase(product);
            }
        }

        public void RestorePurchases()
        {
            Store.Instance.RestorePurchases();
        }

        public static string GetStatusString()
        {
            eSubscriptionStatus status = GetStatus();
            return SubscriptionLocalization.GetStatusString(status);
        }

        public bool ForceCheckSubscriptionActive()
        {
            // Bypasses the interval and force rules and restarts the one-second window from now.
            m_CachedSubscriptionActive = HasActiveSubscription();
            m_LastUpdatedSubscriptionActiveTime = Time.time;
            return m_CachedSubscriptionActive;
        }

        /// <summary>
        /// Only a move from Subscribed to Cancelled counts; Trial to Cancelled does not.
        /// </summary>
        private static bool DidUserCancel(eSubscriptionStatus oldStatus, eSubscriptionStatus newStatus)
        {
            return oldStatus == eSubscriptionStatus.Subscribed && newStatus == eSubscriptionStatus.Cancelled;
        }

        /// <summary>
        /// A renewal needs a current product that is not its initial purchase, plus a move into
        /// Subscribed from Cancelled, Expired or Subscribed. Example: Expired to Subscribed with
        /// IsInitialPurchase false is a renewal. Trial to Subscribed with the same product is
        /// neither a renewal nor a new subscription.
        /// </summary>
        private static bool DidUserRenew(eSubscriptionStatus oldStatus, eSubscriptionStatus newStatus)
        {
            bool didRenew = GetIsSubscriptionRenewed();
            didRenew &= newStatus == eSubscriptionStatus.Subscribed;
            didRenew &= oldStatus == eSubscriptionStatus.Cancelled || oldStatus == eSubscriptionStatus.Expired ||
                        oldStatus == eSubscriptionStatus.Subscribed;

            return didRenew;
        }

        /// <summary>
        /// Uses the opposite initial-purchase test to DidUserRenew, so at most one of the two
        /// holds. Example: NonSubscribed to Subscribed with IsInitialPurchase true.
        /// </summary>
        private static bool DidUserSubscribe(eSubscriptionStatus oldStatus, eSubscriptionStatus newStatus)
        {
            bool didSubscribe = !GetIsSubscriptionRenewed();
            didSubscribe &= oldStatus != eSubscriptionStatus.Subscribed;
            didSubscribe &= newStatus == eSubscriptionStatus.Subscribed;
            return didSubscribe;
        }

        /// <summary>
        /// Returns the first purchased product, in the store's order, whose IsActive is true.
        /// Returns null when none is active, including when the store instance is missing.
        /// </summary>
        public static SubscriptionStoreProduct GetCurrentSubscription()
        {
            SubscriptionStoreProduct current = null;
            var products = GetPurchasedProducts();

            if (products != null)
            {
                for (int i = 0; i < products.Count; i++)
                {
                    current = products[i];

                    if (current != null && current.IsActive)
                    {
                        return current;
                    }
                }
            }

            return null;
        }

        private static DateTime GetExpirationDate()
        {
            var expirationDate = new DateTime();
            var currentSubscription = GetCurrentSubscription();
            if (currentSubscription != null)
            {
                expirationDate = currentSubscription.ExpirationDate;
            }

            return expirationDate;
        }

        private static string GetProductID()
        {
            string productID = string.Empty;
            // Empty string when no product is active.
            SubscriptionStoreProduct currentSubscription = GetCurrentSubscription();
            if (currentSubscription != null)
            {
                productID = currentSubscription.StoreSpecificID;
            }

            return productID;
        }

        private static bool GetIsSubscriptionRenewed()
        {
            bool isRenew = false;
            SubscriptionStoreProduct currentSubscription = GetCurrentSubscription();
            if (currentSubscription != null)
            {
                // A current product that is not its initial purchase counts as renewed; no active
                // product gives false.
                isRenew = !currentSubscription.IsInitialPurchase;
            }

            return isRenew;
        }

        private static bool GetIsValidatationRequired()
        {
            bool isValidatationRequired = false;
            SubscriptionStoreProduct currentSubscription = GetCurrentSubscription();
            if (currentSubscription != null)
            {
                isValidatationRequired = !currentSubscription.IsTrusted;
            }

            return isValidatationRequired;
        }

        private static IList<SubscriptionStoreProduct> GetPurchasedProducts()
        {
            // The same list object is returned on every call, so a list obtained earlier is
            // emptied and refilled by the next call. Finish iterating before calling again.
            if (purchasedProducts == null)
            {
                purchasedProducts = new List<SubscriptionStoreProduct>();
            }

            purchasedProducts.Clear();

            IList<SubscriptionStoreProduct> subscriptions = null;

            // With no store instance the result is an empty list, not null.
            if (!Store.IsInstanceNull)
            {
                subscriptions = Store.Instance.GetProductsOfType<SubscriptionStoreProduct>();

                if (subscriptions != null)
                {
                    for (int i = 0; i < subscriptions.Count; i++)
                    {
                        SubscriptionStoreProduct subscription = subscriptions[i];

                        if (subscription != null && subscription.IsPurchased)
                        {
                            purchasedProducts.Add(subscription);
                        }
                    }
                }
            }

            return purchasedProducts;
        }

        private static eSubscriptionStatus GetStatus()
        {
            // NonSubscribed when no purchased product is active, or when an active one matches
            // none of the checks below.
            eSubscriptionStatus status = eSubscriptionStatus.NonSubscribed;
            SubscriptionStoreProduct currentSubscription = GetCurrentSubscription();

            if (currentSubscription != null)
            {
                // The checks run in this order, so a product flagged both cancelled and expired
                // reports Cancelled, and Trial wins over Subscribed.
                if (currentSubscription.IsCancelled)
                {
                    status = eSubscriptionStatus.Cancelled;
                }
                else if (currentSubscription.IsExpired)
                {
                    status = eSubscriptionStatus.Expired;
                }
                else if (currentSubscription.IsTrialActive)
                {
                    status = eSubscriptionStatus.Trial;
                }
                else if (currentSubscription.IsActive)
                {
                    status = eSubscriptionStatus.Subscribed;
                }

                // With the grace period enabled, an untrusted product overrides any of the above
                // with Unknown.
                if (SubscriptionManager.Instance.m_GracePeriod.Enabled)
                {
                    if (!currentSubscription.IsTrusted)
                    {
                        status = eSubscriptionStatus.Unknown;
                    }
                }
            }

            return status;
        }

        private bool HasActiveSubscription()
        {
            SubscriptionStoreProduct currentSubscription = GetCurrentSubscription();
            // Equivalent to GetCurrentSubscription returning non-null, since it only returns
            // active products.
            bool hasActiveSubscription = currentSubscription != null && currentSubscription.IsActive;
            return hasActiveSubscription;
        }

        private static bool HasCancelledSubscription()
        {
            SubscriptionStoreProduct currentSubscription = GetCurrentSubscription();
            // Cancelled and expired here apply only to the active product; purchased products that
            // are no longer active are not considered.
            return currentSubscription != null && currentSubscription.IsCancelled;
        }

        private static bool HasExpiredSubscription()
        {
            SubscriptionStoreProduct currentSubscription = GetCurrentSubscription();
            return currentSubscription != null && currentSubscription.IsExpired;
        }

        private static bool HasPurchasedTrial()
        {
            bool isTrial = false;
            // A purchased product counts as a trial here whenever its TrialDuration is positive.
            IList<SubscriptionStoreProduct> subscriptions = GetPurchasedProducts();

            if (subscriptions != null)
            {
                for (int i = 0; i < subscriptions.Count; i++)
                {
                    SubscriptionStoreProduct subscriptionProduct = subscriptions[i];

                    if (subscriptionProduct != null)
                    {
                        isTrial |= HasTrialPeriod(subscriptionProduct);
                    }
                }
            }

            return isTrial;
        }

        private static bool HasTrialPeriod(SubscriptionStoreProduct subscription)
        {
            bool trialPeriod = false;

            if (subscription != null)
            {
                // Zero or negative durations, and a null product, give false.
                trialPeriod |= subscription.TrialDuration.TotalSeconds > 0;
            }

            return trialPeriod;
        }

        private static bool HasUserEverSubscribed()
        {
            bool userSubscribed = false;
            IList<SubscriptionStoreProduct> subscriptions = GetPurchasedProducts();

            if (subscriptions != null)
            {
                userSubscribed = subscriptions.Count > 0;
            }

            return userSubscribed;
        }

        /// <summary>
        /// UpdateStatus runs before m_IsInitialized is set and before Initialized fires, so
        /// handlers already see the first computed status and IsInitialized true.
        /// </summary>
        private void OnInitialized()
        {
            UpdateStatus();

            if (!Store.IsInstanceNull)
            {
                Store.PurchaseRestoreSucceeded += OnStoreRestoreSucceeded;
            }

            m_IsInitialized = true;

            if (m_Initialized != null)
            {
                m_Initialized();
            }
        }

        private void OnStoreInitialized()
        {
            // Unsubscribes first, so a later store Initialized event does not run OnInitialized
            // again.
            Store.Initialized -= OnStoreInitialized;
            OnInitialized();
        }

        private void UpdateCustomUserProperties(eSubscriptionStatus currentStatus)
        {
            string userTypeString = string.Empty;

            // A non-subscriber whose save has no FTUX_MAIN_MENU_PLAYED flag (loaded with a default
            // of false) is reported as FirstTimerUser. Every other case reports the status name,
            // and an unmatched enum value sends an empty string.
            if (currentStatus == eSubscriptionStatus.NonSubscribed &&
                !SaveManager.Instance.Load("FTUX_MAIN_MENU_PLAYED", false))
            {
                userTypeString = "FirstTimerUser";
            }
            else
            {

                switch (currentStatus)
                {
                    case eSubscriptionStatus.Cancelled:
                        userTypeString = "Cancelled";
                        break;
                    case eSubscriptionStatus.Expired:
                        userTypeString = "Expired";
                        break;
                    case eSubscriptionStatus.NonSubscribed:
                        userTypeString = "NonSubscribed";
                        break;
                    case eSubscriptionStatus.Subscribed:
                        userTypeString = "Subscribed";
                        break;
                    case eSubscriptionStatus.Trial:
                        userTypeString = "Trial";
                        break;
                    case eSubscriptionStatus.Unknown:
                        userTypeString = "Unknown";
                        break;
                }
            }

            // Sets the subscription_type user property, then pushes the user properties.
            TelraTia.Telemetry.LandanoTelemetry.SetUserProperty(
                "subscription_type", userTypeString);
            TelraTia.Telemetry.LandanoTelemetry.UpdateUserProperties();
        }

        private static bool TrialProductsExist()
        {
            bool trialProductsExist = false;
            // Looks at every store subscription product, purchased or not.
            IList<SubscriptionStoreProduct> subscriptions = Store.Instance.GetProductsOfType<SubscriptionStoreProduct>();

            if (subscriptions != null)
            {
                for (int i = 0; i < subscriptions.Count; i++)
                {
                    trialProductsExist |= HasTrialPeriod(subscriptions[i]);
                }
            }

            return trialProductsExist;
        }

        /// <summary>
        /// This method determines if we should always return an accurate value for IsSubscriptionActive or not based on certain situations in the gameplay.
        ///
        /// Returns TRUE - if we are currently on the Main Menu of the game (so we can update the Vip packs shown data), or if the AppLauncher.EnableSubscriptionManagerCachingStatus flags is set to FALSE
        /// Returns FALSE - if the Enablement of AppLauncher.EnableSubscriptionManagerCachingStatus is set to TRUE
        /// </summary>
        private bool ShouldForceCheckSubscriptionActive()
        {
            if (!FlowManager.IsInstanceNull && FlowManager.Instance.CurrentView != null &&
                FlowManager.Instance.CurrentView is MainMenuView)
            {
                return true;
            }

            if (!AppLauncher.EnableSubscriptionManagerCachingStatus)
            {
                return true;
            }

            return false;
        }

        private void OnStoreRestoreSucceeded()
        {
            // Clearing the timestamp makes the timer count as elapsed, so a cached false is
            // recomputed. A cached true is returned as is unless a force condition holds. Pack
            // availability is revalidated only when the result is true.
            if (ForceUpdateSubscriptionActiveStatus())
            {
                BDHPackAvailability.ForceValidateCurrentConfiguration();
            }
        }

        private bool ForceUpdateSubscriptionActiveStatus()
        {
            m_LastUpdatedSubscriptionActiveTime = DEFAULT_TIME_VALUE;
            return IsSubscriptionActive;
        }

        public void UpdateStatus()
        {
            // Status comes from the store first; the offline override below may then change it.
            eSubscriptionStatus newStatus = GetStatus();
            eSubscriptionStatus oldStatus = m_Status;
            string productId = GetProductID();
            string oldproductId = m_ProductID;

            SubscriptionStoreProduct currentSubscription = GetCurrentSubscription();
            // Offline, a Subscribed status is downgraded to Expired when the validated time falls
            // outside the purchase-to-expiration window, widened by the offline grace period
            // through IsContainedIn.
            if (!LandanoInternetReachability.Instance.IsInternetReachable && newStatus == eSubscriptionStatus.Subscribed &&
                currentSubscription != null &&
                !CurrentTime.IsContainedIn(currentSubscription.PurchaseDate, currentSubscription.ExpirationDate,
                    m_GracePeriod.OfflineGracePeriod))
            {
                newStatus = eSubscriptionStatus.Expired;
            }

            // Events fire only on a change. The three specific checks are mutually exclusive
            // (Cancelled target, renewed Subscribed target, initial Subscribed target), so a
            // missing handler only skips its own event. Telemetry and StatusChanged follow for
            // every change.
            if (newStatus != oldStatus)
            {
                SubscriptionUpdateEventData eventData =
                    new SubscriptionUpdateEventData(newStatus, oldStatus, productId, oldproductId);

                if (m_SubscriptionCancelled != null && DidUserCancel(oldStatus, newStatus))
                {
                    m_SubscriptionCancelled(eventData);
                }
                else if (m_SubscriptionRenewed != null && DidUserRenew(oldStatus, newStatus))
                {
                    m_SubscriptionRenewed(eventData);
                }
                else if (m_SubscriptionCreated != null && DidUserSubscribe(oldStatus, newStatus))
                {
                    m_SubscriptionCreated(eventData);
                }

                UpdateCustomUserProperties(newStatus);

                if (m_SubscriptionStatusChanged != null)
                {
                    m_SubscriptionStatusChanged(eventData);
                }
            }

            // Recorded even when unchanged, so the next call compares against this result,
            // including any offline override.
            m_ProductID = productId;
            m_Status = newStatus;
        }

        public static bool TryProductIdToSubscriptionLength(string productId, out int subscriptionLength)
        {
            eSubscriptionLength length;
            var result = TryProductIdToSubscriptionLength(productId, out length);
            // Set even on failure, when it holds the numeric value of Subscription1Month.
            subscriptionLength = (int) length;
            return result;
        }

        public static bool TryProductIdToTrialLength(string productId, out int trialLength)
        {
            // productId must not be null. 30 is checked before 7, so an id containing both gives
            // 30; an id containing neither returns false and 0.
            if (productId.Contains("30"))
            {
                trialLength = 30;
                return true;
            }
            if (productId.Contains("7"))
            {
                trialLength = 7;
                return true;
            }

            trialLength = 0;
            return false;
        }

        public static bool TryProductIdToSubscriptionLength(string productId, out eSubscriptionLength subscriptionLength)
        {
            // Longest prefixes come first: an id starting with 12 also starts with 1, so checking
            // 1 earlier would map 12-month ids to one month. Example: 12 gives
            // Subscription12Months, while 1 gives Subscription1Month.
            if (productId.StartsWith("12"))
            {
                subscriptionLength = eSubscriptionLength.Subscription12Months;
                return true;
            }
            if (productId.StartsWith("9"))
            {
                subscriptionLength = eSubscriptionLength.Subscription9Months;
                return true;
            }
            if (productId.StartsWith("6"))
            {
                subscriptionLength = eSubscriptionLength.Subscription6Months;
                return true;
            }
            if (productId.StartsWith("3"))
            {
                subscriptionLength = eSubscriptionLength.Subscription3Months;
                return true;
            }
            if (productId.StartsWith("2"))
            {
                subscriptionLength = eSubscriptionLength.Subscription2Months;
                return true;
            }
            if (productId.StartsWith("1"))
            {
                subscriptionLength = eSubscriptionLength.Subscription1Month;
                return true;
            }

            // Unmatched ids are logged and fall back to Subscription1Month, returning false.
            Debudge.LogError($"Couldn't parse product id: {productId}");
            subscriptionLength = eSubscriptionLength.Subscription1Month;
            return false;
        }
    }
}
