/*
 * A settings section sets its own GameObject active or inactive from a shared list of section ids
 * that the game switches off. Subclasses may override the check and the enable hooks.
 */
using TelraTia.Settings.Configurations;
using UnityEngine;

namespace TelraTia.Settings.Views.Sections
{
    /// <summary>One section of the settings screen, shown only while it is enabled.</summary>
    public class SettingsSection : MonoBehaviour
    {
        [SerializeField]
        private string m_SectionId = string.Empty;

        public void UpdateEnabledStatus()
        {
            gameObject.SetActive(IsSectionEnabled());
        }

        protected virtual bool IsSectionEnabled()
        {
            // Ids are matched exactly, so a section whose id is not in the list stays shown.
            return !SettingsConfiguration.CustomDisabledSectionIds.Contains(m_SectionId);
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void OnDisable()
        {
        }
    }
}
