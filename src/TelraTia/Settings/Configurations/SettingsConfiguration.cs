using System;
using System.Collections.Generic;
using UnityEngine;

namespace TelraTia.Settings.Configurations
{
    /// <summary>What the settings screen shows: extra buttons, the legal pages and the sections turned off.</summary>
    public class SettingsConfiguration : ScriptableObject
    {
        public enum eUrlType
        {
            PRIVACY_POLICY,
            USER_AGREEMENT
        }

        /// <summary>Ids of sections that the game turns off, whatever the configuration says.</summary>
        public static readonly List<string> CustomDisabledSectionIds = new List<string>();

        [SerializeField]
        private List<GameObject> m_CustomButtons = new List<GameObject>();

        [SerializeField]
        private string m_PrivacyPolicyUrl = string.Empty;

        [SerializeField]
        private string m_UserAgreementUrl = string.Empty;

        public List<GameObject> CustomButtons
        {
            get { return m_CustomButtons; }
        }

        public string GetUrl(eUrlType urlType)
        {
            return urlType == eUrlType.PRIVACY_POLICY ? m_PrivacyPolicyUrl : m_UserAgreementUrl;
        }
    }

    /// <summary>A part of the settings screen that follows the settings configuration.</summary>
    public interface ISettingsConfigurable
    {
        SettingsConfiguration Configuration { get; set; }
    }

    /// <summary>The player's choices on the settings screen, kept between sessions; all on by default.</summary>
    public static class UserPreferences
    {
        private const string ADVERTISEMENTS_DISABLED_KEY = "UserPreferences.AdvertisementsDisabled";
        private const string VOICEOVERS_DISABLED_KEY = "UserPreferences.VoiceoversDisabled";

        public static bool AdvertisementsEnabled
        {
            get { return !PlayerPrefs.HasKey(ADVERTISEMENTS_DISABLED_KEY); }
        }

        public static bool VoiceoversEnabled
        {
            get { return !PlayerPrefs.HasKey(VOICEOVERS_DISABLED_KEY); }
        }
    }

    /// <summary>What the settings screen's reset does: the game's reset actions, run in order.</summary>
    public abstract class ResetHandler
    {
        private readonly Action[] m_ResetActions;

        protected ResetHandler(Action[] resetActions)
        {
            m_ResetActions = resetActions;
        }

        public void ResetAll()
        {
            foreach (Action resetAction in m_ResetActions)
            {
                resetAction();
            }
        }
    }
}
