using UnityEngine;

namespace TelraTia.AppsFlyerServices
{
    /// <summary>Receives the AppsFlyer tracker's messages on the wrapper's object and writes them to the log.</summary>
    public class AppsFlyerTrackerCallbacks : MonoBehaviour
    {
        public void onConversionDataSuccess(string conversionData)
        {
            Debug.Log("[AppsFlyer] Conversion data: " + conversionData);
        }

        public void onConversionDataFail(string error)
        {
            Debug.Log("[AppsFlyer] Conversion data failed: " + error);
        }
    }
}
