/*
 * Reads the AppsFlyer section of a JSON configuration, first from the resources file when the base
 * class loads it and again whenever Swrve pushes a new one. The values are kept as properties that
 * callers can read once UpdatedFromServer fires.
 */
using System;
using System.Collections;
using System.Linq;
using TelraTia.Configurations;
using TelraTia.JsonUtilities;

namespace TelraTia.AppsFlyerServices
{
    /// <summary>
    /// AppsFlyer settings, given by the server through Swrve; UpdatedFromServer is raised once they
    /// arrive. Until then the module stays disabled and no region is supported.
    /// </summary>
    public class AppsFlyerConfiguration : SwrveDynamicConfiguration
    {
        private static class Keys
        {
            public const string ROOT = "AppsFlyer";
            public const string ENABLED = "Enabled";
            public const string APP_ID = "AppId";
            public const string API_KEY = "ApiKey";
            public const string COUNTRIES_ENABLED = "CountriesEnabled";
            public const string PURCHASE_TRACKING_ENABLED = "PurchaseTrackingEnabled";
        }

        public event Action<AppsFlyerConfiguration> UpdatedFromServer;

        public bool Enabled { get; private set; }

        public string AppId { get; private set; } = string.Empty;

        public string ApiKey { get; private set; } = string.Empty;

        public string[] CountriesEnabled { get; private set; } = new string[0];

        public bool PurchaseTrackingEnabled { get; private set; }

        protected override string Key
        {
            get { return Keys.ROOT; }
        }

        protected override void LoadFromJsonFile(JSONFile configuration)
        {
            // Each value falls back to the one already held, so a key absent from a refresh keeps
            // the earlier value rather than resetting it; Convert.ToString turns a null object
            // into an empty string.
            Enabled = configuration.GetBoolValue(Keys.ENABLED, Enabled);
            AppId = Convert.ToString(configuration.GetObjectValue(Keys.APP_ID, AppId));
            ApiKey = Convert.ToString(configuration.GetObjectValue(Keys.API_KEY, ApiKey));
            // The country list is replaced only when the key holds an ArrayList; any other type,
            // or no key at all, leaves the previous list, and each element is converted to a
            // string.
            ArrayList countries = configuration.GetObjectValue(Keys.COUNTRIES_ENABLED) as ArrayList;
            if (countries != null)
            {
                CountriesEnabled = countries.Cast<object>().Select(Convert.ToString).ToArray();
            }
            PurchaseTrackingEnabled = configuration.GetBoolValue(Keys.PURCHASE_TRACKING_ENABLED, PurchaseTrackingEnabled);
        }

        protected override void OnSwrveUpdatedJsonFile(JSONFile jsonFile)
        {
            // The values are loaded before the event is raised, so listeners read the new
            // settings.
            LoadFromJsonFile(jsonFile);
            UpdatedFromServer?.Invoke(this);
        }
    }
}
