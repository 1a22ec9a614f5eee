using System;
using System.Collections.Generic;
using Landano.Advertisements;
using UnityEngine;

namespace TelraTia.AppsFlyerServices
{
    /// <summary>
    /// App Flyers behavioural analytics setup to measure adwork effectiveness, virality, etc
    /// </summary>
    public class AppsFlyerWrapper : SingletonComponent<AppsFlyerWrapper>
    {

        /// <summary>
        /// If the country list in the dashboard includes this, analytics are enabled globally
        /// </summary>
        private const string ALL_COUNTRIES_SUPPORTED = "all";

        private const string MIXED_GATE_TELEMETRY_SENT = "MixedGateTelemetrySent";

        private AppsFlyerConfiguration m_Configuration;

        /// <summary>
        /// A wrapper around App Flyers callbacks, matching their style to ours
        /// </summary>
        private AppsFlyerTrackerCallbacks m_AppsFlyerCallbackHandler;

        private bool m_IsFeatureInitialized;

        /// <summary>
        /// This needs Initialize to have created the configuration first.
        /// </summary>
        public bool PurchaseTrackingEnabled { get => m_Configuration.PurchaseTrackingEnabled; }

        /// <summary>
        /// Provides a default funnel when making an IAP purchase
        /// Automatically Provides purchase events to App Flyer
        /// </summary>
        public void LogPurchaseEvent(string productId, double price, string currency, string receipt, string transactionId)
        {
            // Underage players never produce purchase events.
            if(AdvertisementHelper.IsUnderage())
            {
                return;
            }

            Dictionary<string, string> additionalParameters = new Dictionary<string, string>();
            additionalParameters.Add(AFInAppEvents.REVENUE, price.ToString());
            additionalParameters.Add(AFInAppEvents.CURRENCY, currency);
            additionalParameters.Add(AFInAppEvents.CONTENT_ID, productId);
            // Each call reports exactly one unit of the product.
            additionalParameters.Add(AFInAppEvents.QUANTITY, "1");
            additionalParameters.Add("af_receipt_id", receipt);
            additionalParameters.Add("af_order_id", transactionId);

            AppsFlyer.trackRichEvent("Purchase", additionalParameters);
        }

        public void LogMixedGateEvent(bool isUnderage)
        {
            if(!SaveManager.Instance.ContainsKey(MIXED_GATE_TELEMETRY_SENT))
            {
                // The flag is saved before the event is sent, so the age-gate result is reported
                // once per save data. Every later call, even in a new session, does nothing.
                SaveManager.Instance.Save(MIXED_GATE_TELEMETRY_SENT, true);

                Dictionary<string, string> additionalParameters = new Dictionary<string, string>();
                // bool.ToString gives "True" or "False", unlike the lowercase "true" or "false"
                // sent as san_gate.
                additionalParameters.Add(TelemetryStrings.IS_UNDERAGE, isUnderage.ToString());

                AppsFlyer.trackRichEvent(TelemetryStrings.MIXED_GATE, additionalParameters);
            }
        }

        protected override void Initialize()
        {
            base.Initialize();

            //To prevent Initialization from being run multiple times, we add in a check to make sure our configuration has not already been loaded
            if (m_Configuration == null)
            {
                //Create the config
                m_Configuration = ScriptableObject.CreateInstance<AppsFlyerConfiguration>();

                //We need to wait until after the config has been dynamically loaded before initializing AppsFlyer, since it relies on this config
                m_Configuration.UpdatedFromServer += (config) =>
                {
                    //Initialize AppsFlyer
                    if (m_Configuration.Enabled)
                    {
                        //AppsFlyer initialization is the only piece of code that relies on underage data. Because of this, we should wait until underage data is set before trying to initialize
                        AdvertisementWarningView.OnDidPassAdWarningView += InitializeModule;
                    }else
                    {
                        Debug.LogError("AppsFlyer Module is disabled");
                    }
                };

                //Load from disk
                m_Configuration.Load();
            }
        }

        private void InitializeModule()
        {
            // Unsubscribing first means repeated ad-warning passes never rerun this. Only a later
            // server config update with Enabled set subscribes it again.
            AdvertisementWarningView.OnDidPassAdWarningView -= InitializeModule;

            if (!m_IsFeatureInitialized)
            {
                //Google GDPR - Explicit method of checking to stop AppsFlyerData based on location
                if (IsSupportedInRegion())
                {
                    //Interstitial underage warning can cause a delay, we also want to know if we are underage at the time of initializing
                    bool isUnderage = AdvertisementHelper.IsUnderage();
                    LogMixedGateEvent(isUnderage);

                    string sanGate = "false";

                    if (isUnderage)
                    {
                        sanGate = "true";
                        // This runs before AppsFlyer.init, so tracking for an underage player is
                        // off before the tracker starts.
                        AppsFlyer.setDeviceTrackingDisabled(true);
                    }

                    Dictionary<string, string> additionalParameters = new Dictionary<string, string>();
                    additionalParameters.Add("san_gate", sanGate);

                    // Additional data and the app ID are set before init so the tracker has them
                    // when it starts.
                    AppsFlyer.setAdditionalData(additionalParameters);
                    AppsFlyer.setAppID(m_Configuration.AppId);
                    AppsFlyer.init(m_Configuration.ApiKey, gameObject.name); // Pass through the game object of this script, so the tracker can call back with changes

                    //Setup callbacks under this object
                    m_AppsFlyerCallbackHandler = gameObject.AddComponent<AppsFlyerTrackerCallbacks>();

                    // This is set only when the region check passes. An unsupported region leaves
                    // it false.
                    m_IsFeatureInitialized = true;
                }
                else
                {
                    Debug.LogError("Your current location does not support AppsFlyer");
                }
            }
        }

        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
        private static void InitializeAfterSceneLoad()
        {
            // This creates the singleton after the first scene loads, so Initialize runs without
            // the object being placed in a scene.
            SingletonComponent<AppsFlyerWrapper>.PrewarmInstance();
        }

        /// <summary>
        /// Google: "To address risk, consider an explicit method of ensuring that OFF will only be used when on an allowlist, rather than an implicit method of checking to ensure OFF will not be used on a blocklist."
        /// </summary>
        private bool IsSupportedInRegion()
        {
            string requestCountryCode = "UNKNOWN";
            requestCountryCode = DataServerClient.Instance.ClientCountryCode;

            bool SupportedCountryFound = false;

            // This is an allowlist. An empty list means no region is supported, and matching
            // ignores case, so "ALL" or "us" also match.
            for (int i = 0; i < m_Configuration.CountriesEnabled.Length; i++)
            {
                string supportedCountryCode = m_Configuration.CountriesEnabled[i].ToLower();

                //Handle the country code
                if (supportedCountryCode.Equals(requestCountryCode.ToLower()))
                {
                    SupportedCountryFound = true;
                    break;
                }

                //Handle the all static string
                if(supportedCountryCode.Equals(ALL_COUNTRIES_SUPPORTED))
                {
                    SupportedCountryFound = true;
                    break;
                }
            }

            return SupportedCountryFound;
        }

        public void StopTracking(bool state)
        {
            AppsFlyer.stopTracking(state);
        }

        private static class TelemetryStrings
        {
            public const string MIXED_GATE = "MixedGate";
            public const string IS_UNDERAGE = "IsUnderage";
        }
    }
}
