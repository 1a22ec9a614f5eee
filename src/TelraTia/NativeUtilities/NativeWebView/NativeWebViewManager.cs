using UnityEngine;

namespace TelraTia.NativeUtilities.NativeWebView
{
    /// <summary>Opens a web page for the player; without a native web view the page opens in the browser.</summary>
    public class NativeWebViewManager : SingletonComponent<NativeWebViewManager>
    {
        public void OpenNativeWebView(string url)
        {
            if (!string.IsNullOrEmpty(url))
            {
                Application.OpenURL(url);
            }
        }
    }
}
