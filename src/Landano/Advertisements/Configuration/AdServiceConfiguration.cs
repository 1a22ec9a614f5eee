/*
 * Reads ad settings out of JSON configuration. AdServiceConfiguration holds one ad service's on
 * switch, SDK id, test mode and placement list, and AdvertisementsConfiguration holds the shared
 * gap between interstitials under the key "Advertisements". Each scalar read is handed the value
 * already held, and the placement list is replaced only when the JSON carries one. A server update
 * reloads the values first and only then raises UpdatedFromServer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TelraTia.Configurations;
using TelraTia.JsonUtilities;

namespace Landano.Advertisements.Configuration
{
    /// <summary>
    /// The settings of one ad service: whether it is on, its SDK id and its placements. It counts
    /// as updated from the server only once the server has sent it.
    /// </summary>
    public abstract class AdServiceConfiguration : SwrveDynamicConfiguration
    {
        public event Action UpdatedFromServer;

        public bool Enabled { get; private set; }

        public string SDKPrimaryID { get; private set; }

        public bool TestModeEnabled { get; private set; }

        public List<AdConfig.AdEntry> Locations { get; } = new List<AdConfig.AdEntry>();

        protected override void LoadFromJsonFile(JSONFile configuration)
        {
            Enabled = configuration.GetBoolValue("Enabled", Enabled);
            SDKPrimaryID = configuration.GetObjectValue("SDKPrimaryID", SDKPrimaryID) as string;
            TestModeEnabled = configuration.GetBoolValue("TestModeEnabled", TestModeEnabled);
            // Without an ArrayList under "Locations" the earlier entries stay untouched; with one,
            // the list is cleared first so a reload never appends to the old entries.
            ArrayList locations = configuration.GetObjectValue("Locations") as ArrayList;
            if (locations != null)
            {
                Locations.Clear();
                // Every element must be a Hashtable, or the cast in this foreach throws.
                foreach (Hashtable location in locations)
                {
                    // A missing Id or Location becomes an empty string through Convert.ToString.
                    // Type is Reward only when the value is exactly the string "Reward"; anything
                    // else, or no value, gives Interstitial. A missing Priority becomes 0.
                    Locations.Add(new AdConfig.AdEntry
                    {
                        Id = Convert.ToString(location["Id"]),
                        Location = Convert.ToString(location["Location"]),
                        Type = "Reward".Equals(location["Type"]) ? AdConfig.AdType.Reward : AdConfig.AdType.Interstitial,
                        Priority = Convert.ToInt32(location["Priority"] ?? 0)
                    });
                }
            }
        }

        protected override void OnSwrveUpdatedJsonFile(JSONFile jsonFile)
        {
            LoadFromJsonFile(jsonFile);
            // Raised after the load, so listeners read the new values.
            UpdatedFromServer?.Invoke();
        }
    }

    /// <summary>Settings shared by every ad service.</summary>
    public class AdvertisementsConfiguration : DynamicConfiguration
    {
        public double SecondsBetweenInterstitials { get; private set; } = 120;

        protected override string Key
        {
            get { return "Advertisements"; }
        }

        protected override void LoadFromJsonFile(JSONFile configuration)
        {
            SecondsBetweenInterstitials = Convert.ToDouble(configuration.GetObjectValue("SecondsBetweenInterstitials", SecondsBetweenInterstitials));
        }
    }
}
