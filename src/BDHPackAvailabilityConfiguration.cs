using TelraTia.Configurations;
using TelraTia.JsonUtilities;
using UnityEngine;

/// <summary>
/// Holds the one pack configuration currently in force. It comes either from the remote root key or
/// from one of the built-in default sets.
/// </summary>
public class BDHPackAvailabilityConfiguration : SwrveDynamicConfiguration
{
    #region Keys

    private static class Keys
    {
        public const string ROOT = "BDHPackAvailability";
    }

    #endregion

    #region Loading

    private PackConfiguration m_CurrentPackConfiguration;
    /// <summary>
    /// Gets the corrently loaded configuration
    /// </summary>
    public PackConfiguration CurrentPackConfiguration { get { return m_CurrentPackConfiguration; } }

    public bool ShowSinglePackStore
    {
        get { return m_ShowSinglePackStore; }
        set { m_ShowSinglePackStore = value;}
    }

    private bool m_ShowSinglePackStore = false;

    /// <summary>
    /// Set the subscription default settings
    /// </summary>
    public void SetDefaultSubscriptionConfiguration()
    {
        // The empty table only passes the null check. The subscription preset then sets
        // subscription and free trial on and unlock all off. No bundles are enabled, because the
        // table has no bundles entry.
        m_CurrentPackConfiguration = new PackConfiguration(new System.Collections.Hashtable(), true);
    }

    /// <summary>
    /// Set the unlock all default settings
    /// </summary>
    public void SetDefaultUnlockAllConfiguration()
    {
        // Unlock-all preset: unlock all on, subscription and free trial off. As above, the bundle
        // list ends up empty.
        m_CurrentPackConfiguration = new PackConfiguration(new System.Collections.Hashtable(), false, true);
    }

    // return key for value in content["user"]["<CustomUserConfigDyKey>"] - ie "myconfig" for content -> "user" -> "myconfig"
    protected override string Key { get { return Keys.ROOT; } }

    protected override void OnSwrveUpdatedJsonFile(JSONFile jsonFile)
    {

        // A missing key or a non-object value leaves the current configuration unchanged, so a
        // default set earlier survives a bad update.
        if(jsonFile != null)
        {
            // If the key exists in the json file
            if (jsonFile.ContainsKey(Keys.ROOT))
            {
                // Try to get the Hashtable from the JSON File
                var config = jsonFile.GetObjectValue(Keys.ROOT) as System.Collections.Hashtable;
                // If the hash exists, load the config
                if (config != null)
                {
                    m_CurrentPackConfiguration = new PackConfiguration(config);
                }
            }
        }

    }

    /// <summary>
    /// Loads the pack availability config
    /// </summary>
    /// <param name="configuration"></param>
    protected override void LoadFromJsonFile(JSONFile configuration)
    {
        // Same rules as the update path. With no usable root entry, CurrentPackConfiguration stays
        // as it was, possibly null.
        if (configuration != null)
        {
            if (configuration.ContainsKey(Keys.ROOT))
            {
                var config = configuration.GetObjectValue(Keys.ROOT) as System.Collections.Hashtable;
                if (config != null)
                {
                    m_CurrentPackConfiguration = new PackConfiguration(config);
                }
            }
        }
    }
    #endregion
}
