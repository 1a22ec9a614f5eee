using System;
using System.Linq;
using Landano.Advertisements;
using Landano.Advertisements.Configuration;
using TelraTia.Configurations;

namespace Landano.MoPub
{
    /// <summary>
    /// Joins the MoPub ad service to the advertisement helper. This build holds no MoPub SDK,
    /// so the service fills no ad.
    /// </summary>
    public class MoPubWrapper : AdWrapper
    {
        private const string MODULE_KEY = "MOPUB";

        public class MoPubConfiguration : AdServiceConfiguration
        {
            protected override string Key
            {
                get { return "MoPub"; }
            }
        }

        public static void Load()
        {
            RegisterService<MoPubWrapper>(MODULE_KEY);
        }

        protected override DynamicConfiguration GetWrapperConfiguration()
        {
            return DynamicConfiguration.Create<MoPubConfiguration>();
        }

        protected override void HandleAd(IOrderedEnumerable<AdConfig.AdEntry> sortedAds, Action<bool> callback)
        {
            base.HandleAd(sortedAds, callback);
            callback(false);
        }
    }
}
