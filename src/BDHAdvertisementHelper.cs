/*
 * Sets up advertising and decides whether ads may show. InitializeAdvertisement installs
 * CanShowAdvertisements as the helper's check and loads the network wrappers.
 * UpdateAdsOverrideTimeStamp records a Unix time that the check compares with the configured
 * interstitial interval, holding ads back for that long after each call.
 */
using Landano.Advertisements;
using Landano.AppLovin;
using Landano.Advertisements.Configuration;
using Landano.Advertisements.Utilities;
using Landano.Analytics;
using Landano.Chartboost;
using Landano.MoPub;
using Landano.Vungle;
using UnityEngine;

public static class BDHAdvertisementHelper
{
    private const string CONFIGURATION_USE_ADS_OVERRIDE_INTERVAL_MANAGEMENT_KEY = "AdsUseOverrideIntervalManagement";

    //=================================================================
    // Public:
    //=================================================================

    #region Initialize Advertisement

    public static void InitializeAdvertisement()
    {
        AdvertisementHelper.Initialize();
        // Assigning the method group makes the check rerun its configuration and save reads on
        // every query.
        AdvertisementHelper.CanShowAdvertisements = CanShowAdvertisements;

        MoPubWrapper.Load();
        VungleWrapper.Load();
        AppLovinWrapper.Load();
        CBWrapper.Load();

        SingletonComponent<SearchAdAttributionDetailsListener>.PrewarmInstance();
    }

    #endregion

    #region Update Ads Override TimeStamp
    public static void UpdateAdsOverrideTimeStamp()
    {
        s_AdsOverrideTimeStamp = AdUtils.GetUnixTimestamp();
    }

    #endregion

    //=================================================================
    // Private:
    //=================================================================

    #region Can Show Advertisements

    private static bool CanShowAdvertisements()
    {
        // When age-gate removal is configured, ads depend on the saved pass flag, which defaults
        // to false; otherwise the result starts true.
        bool canShowAdvertisements = ConfigurationManager.Instance.GetBoolValue("RemoveAdvertisementOnAgeGateFail", false) ?
                                    SaveManager.Instance.Load("PASSED_ADVERTISEMENT_AGEGATE", false) : true;

        // The key defaults to true, so the interval rule applies unless configuration turns it
        // off.
        if (ConfigurationManager.Instance.GetBoolValue(CONFIGURATION_USE_ADS_OVERRIDE_INTERVAL_MANAGEMENT_KEY, true))
        {
            // Example: interval 30, stamp 100, now 125 gives 25, not over 30, so false.
            canShowAdvertisements &= AdUtils.GetUnixTimestamp() - s_AdsOverrideTimeStamp > AdvertisementHelper.Configuration.SecondsBetweenInterstitials;
        }

        return canShowAdvertisements;
    }
    #endregion

    //=================================================================
    // Data Members:
    //=================================================================

    private static double s_AdsOverrideTimeStamp = 0;
}
