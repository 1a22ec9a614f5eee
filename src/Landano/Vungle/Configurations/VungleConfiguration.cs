using Landano.Advertisements.Configuration;

namespace Landano.Vungle.Configurations
{
    /// <summary>The Vungle service's settings, under the key "Vungle".</summary>
    public class VungleConfiguration : AdServiceConfiguration
    {
        protected override string Key
        {
            get { return "Vungle"; }
        }
    }
}
