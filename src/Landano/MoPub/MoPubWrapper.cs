using Landano.Advertisements;
using Landano.Advertisements.Configuration;

namespace Landano.MoPub
{
    /// <summary>
    /// Joins the MoPub ad service to the advertisement helper. This build holds no MoPub SDK,
    /// so the service fills no ad.
    /// </summary>
    public class MoPubWrapper : SdkLessAdWrapper<MoPubWrapper.MoPubConfiguration>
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
    }
}
