using Landano.Advertisements;
using Landano.Advertisements.Configuration;

namespace Landano.Chartboost
{
    /// <summary>
    /// Joins the Chartboost ad service to the advertisement helper. This build holds no Chartboost SDK,
    /// so the service fills no ad.
    /// </summary>
    public class CBWrapper : SdkLessAdWrapper<CBWrapper.ChartboostConfiguration>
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
    }
}
