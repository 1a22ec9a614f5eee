/*
 * Gives lazy, cached access to the settings configuration asset. The first read of Configuration
 * loads it from Resources, or creates a default instance when the asset is absent. Later reads
 * return that same object.
 */
using System;
using TelraTia.Settings.Configurations;
using UnityEngine;

namespace TelraTia.Settings.Initialization
{
    /// <summary>Loads the settings configuration from Resources on first use; an absent file gives the defaults.</summary>
    public static class SettingsInitializer
    {
        private const string CONFIGURATION_PATH = "Settings/SettingsConfiguration";

        private static SettingsConfiguration s_Configuration;

        public static event Action<SettingsConfiguration> ConfigurationUpdated;

        public static SettingsConfiguration Configuration
        {
            get
            {
                // Unity's overloaded null check also treats a destroyed asset as null, so the
                // configuration is loaded again in that case.
                if (s_Configuration == null)
                {
                    s_Configuration = Resources.Load<SettingsConfiguration>(CONFIGURATION_PATH);
                    if (s_Configuration == null)
                    {
                        s_Configuration = ScriptableObject.CreateInstance<SettingsConfiguration>();
                    }
                }
                return s_Configuration;
            }
        }
    }
}
