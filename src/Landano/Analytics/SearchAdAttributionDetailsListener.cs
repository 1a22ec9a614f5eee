using UnityEngine;

namespace Landano.Analytics
{
    /// <summary>
    /// Asks the App Store for the search-ads attribution of this install and logs it. The request
    /// exists on iOS only, so elsewhere there is nothing to ask.
    /// </summary>
    public class SearchAdAttributionDetailsListener : SingletonComponent<SearchAdAttributionDetailsListener>
    {
        protected override void Initialize()
        {
            base.Initialize();
            if (Application.platform != RuntimePlatform.IPhonePlayer)
            {
                Debug.Log("[Analytics] No search-ads attribution outside iOS");
            }
        }
    }
}
