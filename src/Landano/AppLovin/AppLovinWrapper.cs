using Landano.Advertisements;
using Landano.Advertisements.Configuration;

namespace Landano.AppLovin
{
    /// <summary>
    /// Joins the AppLovin ad service to the advertisement helper. This build holds no AppLovin SDK,
    /// so the service fills no ad.
    /// </summary>
    public class AppLovinWrapper : SdkLessAdWrapper<AppLovinWrapper.AppLovinConfiguration>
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
    }
}
