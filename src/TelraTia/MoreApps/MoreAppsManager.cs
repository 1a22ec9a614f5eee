using System;
using UnityEngine;

namespace TelraTia.MoreApps
{
    /// <summary>The states of the button that opens the maker's other apps.</summary>
    public class MoreAppsService
    {
        public enum eMoreAppsButtonStatus
        {
            HIDDEN,
            SLIDING_IN,
            SHOWN,
            SLIDING_OUT
        }
    }

    /// <summary>
    /// Shows and hides the "more apps" button from its prefab in Resources and reports its state.
    /// Tapping the button opens the maker's list of apps, raising OnMoreAppsOpening, and its closing
    /// raises OnMoreAppsFinished.
    /// </summary>
    public class MoreAppsManager : SingletonComponent<MoreAppsManager>
    {
        private string m_DefaultPrefabPath;
        private GameObject m_Button;

        public event Action OnMoreAppsOpening;
        public event Action OnMoreAppsFinished;
        public event Action<MoreAppsService.eMoreAppsButtonStatus> OnMoreAppsStatusChanged;

        public void Initialize(string defaultPrefabPath, bool showButton)
        {
            m_DefaultPrefabPath = defaultPrefabPath;
            if (showButton)
            {
                ShowMoreAppsButton(null, null, null);
            }
        }

        public void ShowMoreAppsButton(string location, string prefabPath, Transform parentObject)
        {
            if (m_Button != null)
            {
                return;
            }
            GameObject prefab = Resources.Load<GameObject>(string.IsNullOrEmpty(prefabPath) ? m_DefaultPrefabPath : prefabPath);
            if (prefab == null)
            {
                return;
            }
            m_Button = Instantiate(prefab, parentObject);
            m_Button.GetComponent<UIButton>().ButtonFiredResponse += OpenMoreApps;
            SetStatus(MoreAppsService.eMoreAppsButtonStatus.SLIDING_IN);
            SetStatus(MoreAppsService.eMoreAppsButtonStatus.SHOWN);
        }

        public void HideMoreAppsButton()
        {
            HideMoreAppsButtonImmediately(false);
        }

        public void HideMoreAppsButtonImmediately(bool immediately)
        {
            if (m_Button == null)
            {
                return;
            }
            if (!immediately)
            {
                SetStatus(MoreAppsService.eMoreAppsButtonStatus.SLIDING_OUT);
            }
            Destroy(m_Button);
            m_Button = null;
            SetStatus(MoreAppsService.eMoreAppsButtonStatus.HIDDEN);
        }

        /// <summary>
        /// The list of apps comes from the maker's server; no such server answers here, so the list
        /// closes as soon as it opens.
        /// </summary>
        private void OpenMoreApps()
        {
            OnMoreAppsOpening?.Invoke();
            Debug.Log("[MoreApps] No server answered for the list of apps");
            OnMoreAppsFinished?.Invoke();
        }

        private void SetStatus(MoreAppsService.eMoreAppsButtonStatus status)
        {
            OnMoreAppsStatusChanged?.Invoke(status);
        }
    }
}
