using System;
using System.Linq;
using Landano.Advertisements;
using Landano.Advertisements.Configuration;
using TelraTia.Configurations;

namespace Landano.Chartboost
{
    /// <summary>
    /// Joins the Chartboost ad service to the advertisement helper. This build holds no Chartboost SDK,
    /// so the service fills no ad.
    /// </summary>
    public class CBWrapper : AdWrapper
    {
        private const string MODULE_KEY = "CHARTBOOST";

        public class ChartboostConfiguration : AdServiceConfiguration
        {
            protected override string Key
            {
                get { return "Chartboost"; }
            }
        }

        public static void Load()
        {
            RegisterService<CBWrapper>(MODULE_KEY);
        }

        protected override DynamicConfiguration GetWrapperConfiguration()
        {
            return DynamicConfiguration.Create<ChartboostConfiguration>();
        }

        protected override void HandleAd(IOrderedEnumerable<AdConfig.AdEntry> sortedAds, Action<bool> callback)
        {
            base.HandleAd(sortedAds, callback);
            callback(false);
        }
    }
}
