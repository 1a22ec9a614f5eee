/*
 * Holds the allowed pack configurations and a fallback, both parsed from the
 * ValidPackConfigurations and FallbackConfiguration entries of a JSON file. The update override
 * and the initial-load override run the same parsing, building a PackConfiguration from each
 * object and adding it to the allowed list. ValidateConfiguration then reports whether a candidate
 * matches any allowed entry under PackConfiguration's five-flag equality. GetFallback hands back
 * the fallback for callers to substitute.
 */
using System.Collections.Generic;
using TelraTia.Configurations;
using TelraTia.JsonUtilities;
using UnityEngine;

public class ValidPacksConfiguration : SwrveDynamicConfiguration
{
    #region Keys

    private static class Keys
    {
        public static string DATA_SERVER = "ValidPackConfigurations";
        public static string FALLBACK = "FallbackConfiguration";
    }

    #endregion

    #region Loading

    /// <summary>
    /// Starts empty, so ValidateConfiguration returns false for every candidate until a file has
    /// been parsed. Parsing adds entries and never removes them.
    /// </summary>
    private List<PackConfiguration> m_ValidConfigurations = new List<PackConfiguration>();

    private PackConfiguration m_FallbackConfiguration;

    // return key for value in content["user"]["<CustomUserConfigDyKey>"] - ie "myconfig" for content -> "user" -> "myconfig"
    protected override string Key { get { return Keys.DATA_SERVER; } }

    /// <summary>
    /// Returns true on the first allowed entry equal to the candidate; a null candidate or an empty
    /// list gives false.
    /// </summary>
    public bool ValidateConfiguration(PackConfiguration packConfiguration)
    {
        var success = false;

        if(packConfiguration != null && m_ValidConfigurations != null)
        {
            for(int i = 0; i < m_ValidConfigurations.Count; i++)
            {
                var config = m_ValidConfigurations[i];
                if(config != null && config == packConfiguration)
                {
                    success = true;
                    break;
                }
            }
        }

        return success;
    }

    public PackConfiguration GetFallback()
    {
        return m_FallbackConfiguration;
    }

    protected override void OnSwrveUpdatedJsonFile(JSONFile jsonFile)
    {
        if (jsonFile != null)
        {
            var validPackConfigurations = jsonFile.GetObjectValue(Keys.DATA_SERVER, null) as System.Collections.ArrayList;

            if(validPackConfigurations != null)
            {
                for(int i = 0; i < validPackConfigurations.Count; i++)
                {
                    // Array elements that are not objects are skipped, so a malformed entry
                    // shrinks the allowed list rather than failing the load.
                    var obj = validPackConfigurations[i] as System.Collections.Hashtable;
                    if(obj != null)
                    {
                        var packConfiguration = new PackConfiguration(obj);
                        m_ValidConfigurations.Add(packConfiguration);
                    }
                }
            }

            // The fallback is replaced only when the file carries an object under this key;
            // otherwise the previous value, possibly null, remains.
            var fallbackConfigurationObj = jsonFile.GetObjectValue(Keys.FALLBACK, null) as System.Collections.Hashtable;
            if(fallbackConfigurationObj != null)
            {
                m_FallbackConfiguration = new PackConfiguration(fallbackConfigurationObj);
            }
        }
    }

    /// <summary>
    /// Parses exactly as OnSwrveUpdatedJsonFile does, so a change to one needs mirroring in the
    /// other.
    /// </summary>
    protected override void LoadFromJsonFile(JSONFile jsonFile)
    {
        if (jsonFile != null)
        {
            var validPackConfigurations = jsonFile.GetObjectValue(Keys.DATA_SERVER, null) as System.Collections.ArrayList;

            if(validPackConfigurations != null)
            {
                for(int i = 0; i < validPackConfigurations.Count; i++)
                {
                    var obj = validPackConfigurations[i] as System.Collections.Hashtable;
                    if(obj != null)
                    {
                        var packConfiguration = new PackConfiguration(obj);
                        m_ValidConfigurations.Add(packConfiguration);
                    }
                }
            }

            var fallbackConfigurationObj = jsonFile.GetObjectValue(Keys.FALLBACK, null) as System.Collections.Hashtable;
            if(fallbackConfigurationObj != null)
            {
                m_FallbackConfiguration = new PackConfiguration(fallbackConfigurationObj);
            }
        }
    }

    #endregion
}
