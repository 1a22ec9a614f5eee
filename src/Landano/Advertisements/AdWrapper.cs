/*
 * Keeps a static registry with one wrapper per module key. RegisterService creates and initializes
 * each wrapper. Initialize loads the configuration once and re-runs when the server updates it. A
 * wrapper is ready only when that configuration is enabled and its subclass has called
 * SetInitComplete. ShowAd picks the configured entries for a location, sorts them by Priority and
 * passes them to HandleAd; the base version only logs. Handlers for all services live on one
 * shared object that survives scene loads. SdkLessAdWrapper is ready as soon as it is configured
 * and reports every ad as not shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Landano.Advertisements.Configuration;
using TelraTia.Configurations;
using UnityEngine;

namespace Landano.Advertisements
{
    /// <summary>
    /// Joins one ad service to the advertisement helper. A service is asked for ads only once its
    /// configuration is enabled and its SDK has started.
    /// </summary>
    public abstract class AdWrapper
    {
        /// <summary>
        /// Registering a key a second time keeps the first wrapper and does not initialize it
        /// again.
        /// </summary>
        private static readonly Dictionary<string, AdWrapper> s_Services = new Dictionary<string, AdWrapper>();
        /// <summary>
        /// Created lazily by GetHandlerInstance and kept across scene loads. Each handler type gets
        /// at most one component on it.
        /// </summary>
        private static GameObject s_HandlerHost;

        protected AdServiceConfiguration m_Configuration;
        protected bool m_IsAdFeaturesIntialized;
        protected bool m_IsUpdatedFromServer;
        /// <summary>
        /// Set only by SetInitComplete; until then IsReady stays false even with an enabled
        /// configuration.
        /// </summary>
        private bool m_IsInitComplete;

        public static IEnumerable<AdWrapper> Services
        {
            get { return s_Services.Values; }
        }

        public bool IsEnabled
        {
            get { return m_Configuration != null && m_Configuration.Enabled; }
        }

        public bool IsReady
        {
            get { return IsEnabled && m_IsInitComplete; }
        }

        public static void RegisterService<T>(string moduleKey) where T : AdWrapper, new()
        {
            if (!s_Services.ContainsKey(moduleKey))
            {
                T wrapper = new T();
                s_Services[moduleKey] = wrapper;
                wrapper.Initialize();
            }
        }

        public virtual void Initialize()
        {
            // The configuration is fetched and subscribed to only once, so the re-run from
            // OnUpdatedFromServer does not add the handler again.
            if (m_Configuration == null)
            {
                m_Configuration = GetWrapperConfiguration() as AdServiceConfiguration;
                m_Configuration.UpdatedFromServer += OnUpdatedFromServer;
            }
        }

        public virtual bool IsRewardAdLoaded(string adUnit)
        {
            return false;
        }

        /// <summary>Asks this service for one of the ads of a location; the callback tells whether one played.</summary>
        public void ShowAd(string location, Action<bool> callback)
        {
            HandleAd(GetAdsForLocation(location), callback);
        }

        protected abstract DynamicConfiguration GetWrapperConfiguration();

        protected virtual void HandleAd(IOrderedEnumerable<AdConfig.AdEntry> sortedAds, Action<bool> callback)
        {
            Debug.Log("[Ads] " + GetType().Name + " asked for " + sortedAds.Count() + " ads");
        }

        protected virtual void HandlePreLoadRewardVideos(IOrderedEnumerable<AdConfig.AdEntry> sortedAds, Action<bool> callback = null)
        {
        }

        protected virtual void StartCacheStatusCheck(IOrderedEnumerable<AdConfig.AdEntry> sortedAds, Action<bool> callback)
        {
        }

        protected T GetHandlerInstance<T>() where T : AdHandler
        {
            if (s_HandlerHost == null)
            {
                s_HandlerHost = new GameObject("AdHandlers");
                UnityEngine.Object.DontDestroyOnLoad(s_HandlerHost);
            }
            T handler = s_HandlerHost.GetComponent<T>();
            // Reuses an existing component of type T rather than adding a second one.
            return handler != null ? handler : s_HandlerHost.AddComponent<T>();
        }

        protected void SetInitComplete()
        {
            m_IsInitComplete = true;
        }

        private IOrderedEnumerable<AdConfig.AdEntry> GetAdsForLocation(string location)
        {
            // Matches the location string exactly. OrderBy is stable, so priorities 2, 0, 1 come
            // out as 0, 1, 2, and entries with equal Priority keep their configured order.
            return m_Configuration.Locations.Where(entry => entry.Location == location).OrderBy(entry => entry.Priority);
        }

        private void OnUpdatedFromServer()
        {
            // Once the configuration is set, the base Initialize does nothing more. Overrides run
            // with m_IsUpdatedFromServer already true.
            m_IsUpdatedFromServer = true;
            Initialize();
        }
    }

    /// <summary>
    /// An ad service whose SDK this build doesn't hold: it is registered and configured like the
    /// others, and fills no ad.
    /// </summary>
    public abstract class SdkLessAdWrapper<TConfiguration> : AdWrapper where TConfiguration : DynamicConfiguration
    {
        public override void Initialize()
        {
            base.Initialize();
            // No SDK needs to start, so the wrapper is ready as soon as it is configured.
            SetInitComplete();
        }

        protected override DynamicConfiguration GetWrapperConfiguration()
        {
            return DynamicConfiguration.Create<TConfiguration>();
        }

        protected override void HandleAd(IOrderedEnumerable<AdConfig.AdEntry> sortedAds, Action<bool> callback)
        {
            base.HandleAd(sortedAds, callback);
            // Answers false at once, so AdvertisementHelper moves on to the next service within
            // the same call.
            callback(false);
        }
    }
}
