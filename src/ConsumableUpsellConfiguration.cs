/*
 * Parses the remote configuration JSON stored under the key ConsumableUpsell into a
 * ConsumableUpsellData object, whether the file arrives as an update or from a load; Data stays
 * null until one of these supplies a non-null file.
 */
using UnityEngine;
using TelraTia.Configurations;
using TelraTia.JsonUtilities;

public class ConsumableUpsellConfiguration : SwrveDynamicConfiguration
{
    #region Class Variables
    private const string FILENAME = "ConsumableUpsell";
    
    private ConsumableUpsellData m_Data;
    #endregion

    #region Properties
    protected override string Key => FILENAME;

    public ConsumableUpsellData Data => m_Data;
    #endregion

    #region Protected Functions
    protected override void OnSwrveUpdatedJsonFile(JSONFile jsonFile)
    {
        // A null file leaves the previously parsed data in place.
        if (jsonFile != null)
        {
            m_Data = JsonConvert.Deserialize<ConsumableUpsellData>(jsonFile.ToJson(false));
        }
    }

    protected override void LoadFromJsonFile(JSONFile configuration)
    {
        if (configuration != null)
        {
            m_Data = JsonConvert.Deserialize<ConsumableUpsellData>(configuration.ToJson(false));
        }
    }
    #endregion

    #region Data Classes
    public class ConsumableUpsellData
    {
        public bool Enabled;
        public int Frequency;
        public int AmountPerSession;
    }
#endregion
}
