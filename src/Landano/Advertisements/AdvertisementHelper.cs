using System;
using System.Linq;
using Landano.Advertisements.Configuration;
using Landano.Advertisements.Utilities;
using TelraTia.Configurations;

namespace Landano.Advertisements
{
    /// <summary>
    /// Shows the game's ads: asks each ready ad service in turn for an interstitial of a location.
    /// Every attempt ends with OnAdResult on a later frame, whether an ad played or not.
    /// </summary>
    public static class AdvertisementHelper
    {
        private const string PASSED_ADVERTISEMENT_AGEGATE_KEY = "PASSED_ADVERTISEMENT_AGEGATE";

        public static event Action OnAdResult;

        public static AdvertisementsConfiguration Configuration { get; private set; }

        /// <summary>The game's own rule on whether ads may show now; null allows them.</summary>
        public static Func<bool> CanShowAdvertisements { get; set; }

        public static bool IsAttemptingToShowAd { get; private set; }

        public static void Initialize()
        {
            Configuration = DynamicConfiguration.Create<AdvertisementsConfiguration>();
        }

        /// <summary>A player who has not passed the advertisement age gate is treated as underage.</summary>
        public static bool IsUnderage()
        {
            return !SaveManager.Instance.Load(PASSED_ADVERTISEMENT_AGEGATE_KEY, false);
        }

        /// <summary>Whether any ad service is on; with checkPaidUser, a paying player uses none.</summary>
        public static bool IsUsingAdsSDKs(bool checkPaidUser)
        {
            return !(checkPaidUser && AdStoreInfo.IsPaidUser()) && AdWrapper.Services.Any(service => service.IsEnabled);
        }

        /// <summary>The store banner takes the place of ads when no ad service is on.</summary>
        public static bool ShouldShowStoreBanner()
        {
            return !IsUsingAdsSDKs(false);
        }

        public static void ShowInterstitial(string location, float delay = 0f, string customData = "")
        {
            if (IsAttemptingToShowAd)
            {
                return;
            }
            IsAttemptingToShowAd = true;

            bool canShow = !AdStoreInfo.IsPaidUser() && (CanShowAdvertisements == null || CanShowAdvertisements());
            AdWrapper[] services = canShow ? AdWrapper.Services.Where(service => service.IsReady).ToArray() : new AdWrapper[0];
            ShowWithService(services, 0, location);
        }

        private static void ShowWithService(AdWrapper[] services, int index, string location)
        {
            if (index >= services.Length)
            {
                UpdateRunner.UpdateCallback += FinishOnNextFrame;
                return;
            }
            services[index].ShowAd(location, shown =>
            {
                if (shown)
                {
                    UpdateRunner.UpdateCallback += FinishOnNextFrame;
                }
                else
                {
                    ShowWithService(services, index + 1, location);
                }
            });
        }

        private static void FinishOnNextFrame()
        {
            UpdateRunner.UpdateCallback -= FinishOnNextFrame;
            IsAttemptingToShowAd = false;
            OnAdResult?.Invoke();
        }
    }
}
