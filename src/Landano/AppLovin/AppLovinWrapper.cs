using System;
using System.Linq;
using Landano.Advertisements;
using Landano.Advertisements.Configuration;
using TelraTia.Configurations;

namespace Landano.AppLovin
{
    /// <summary>
    /// Joins the AppLovin ad service to the advertisement helper. This build holds no AppLovin SDK,
    /// so the service fills no ad.
    /// </summary>
    public class AppLovinWrapper : AdWrapper
    {
        private const string MODULE_KEY = "APPLOVIN";

        public class AppLovinConfiguration : AdServiceConfiguration
        {
            protected override string Key
            {
                get { return "AppLovin"; }
            }
        }

        public static void Load()
        {
            RegisterService<AppLovinWrapper>(MODULE_KEY);
        }

        protected override DynamicConfiguration GetWrapperConfiguration()
        {
            return DynamicConfiguration.Create<AppLovinConfiguration>();
        }

        protected override void HandleAd(IOrderedEnumerable<AdConfig.AdEntry> sortedAds, Action<bool> callback)
        {
            base.HandleAd(sortedAds, callback);
            callback(false);
        }
    }
}
