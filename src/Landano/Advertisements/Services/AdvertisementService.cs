/*
 * Tracks the ad service currently being asked for an ad. Each AdvertisementService records and
 * logs the last status reported to it. AdvertisementStatusHandler holds the current service, and
 * starts with one named "None" so callers find a service before any is set.
 */
using UnityEngine;

namespace Landano.Advertisements.Services
{
    /// <summary>The ad service that is being asked for an ad, and the states it reports.</summary>
    public class AdvertisementService
    {
        public enum eAdvertisementServiceStatus
        {
            AD_CACHE_SUCCESS,
            AD_CACHE_FAILED,
            AD_DISPLAYED,
            AD_PLAYING,
            AD_DISMISSED,
            AD_DISPLAY_FAILED
        }

        public AdvertisementService(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public eAdvertisementServiceStatus LastStatus { get; private set; }

        public void SendServiceStatus(eAdvertisementServiceStatus status)
        {
            // Only the latest status is kept.
            LastStatus = status;
            Debug.Log("[Ads] " + Name + ": " + status);
        }
    }

    public static class AdvertisementStatusHandler
    {
        public static AdvertisementService CurrentAdvertisementService { get; set; } = new AdvertisementService("None");
    }
}
