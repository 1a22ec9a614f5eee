using UnityEngine;

namespace TelraTia.RateThisApp
{
    /// <summary>
    /// Asks the player to rate the app on its store page, once per app version. Only the App
    /// Store build has a page to open.
    /// </summary>
    public class RateThisAppManager : SingletonComponent<RateThisAppManager>
    {
        private const string PROMPTED_VERSION_KEY = "RateThisAppPromptedVersion";
        private const string REVIEW_URL_FORMAT = "itms-apps://itunes.apple.com/app/id{0}?action=write-review";

        private string m_AppId = string.Empty;

        public void InitializeAppId(string appId)
        {
            m_AppId = appId;
        }

        /// <summary>Returns whether the rating page was opened.</summary>
        public bool TriggerPopup()
        {
            if (Application.platform != RuntimePlatform.IPhonePlayer || string.IsNullOrEmpty(m_AppId) ||
                PlayerPrefs.GetString(PROMPTED_VERSION_KEY, string.Empty) == Application.version)
            {
                return false;
            }
            PlayerPrefs.SetString(PROMPTED_VERSION_KEY, Application.version);
            Application.OpenURL(string.Format(REVIEW_URL_FORMAT, m_AppId));
            return true;
        }
    }
}
