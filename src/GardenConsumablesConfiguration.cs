/*
 * Holds the garden consumables' initial amounts, read from a JSON configuration under the key in
 * Keys.ROOT. The initial load and the update callback do the same work: look up that key, cast its
 * object to a Hashtable and build a new GardenConsumablesInitialAmountData from it.
 * InitialAmountData stays null until one of them succeeds.
 */
using System.Collections;
using TelraTia.Configurations;
using TelraTia.JsonUtilities;

public class GardenConsumablesConfiguration : SwrveDynamicConfiguration
{
    private GardenConsumablesInitialAmountData m_GardenConsumablesInitialAmountData = null;

    protected override string Key
    {
        get { return Keys.ROOT; }
    }

    public GardenConsumablesInitialAmountData InitialAmountData
    {
        get { return m_GardenConsumablesInitialAmountData; }    
    }

    protected override void OnSwrveUpdatedJsonFile(JSONFile jsonFile)
    {
        // A missing file, a missing key or a value that is not a table leaves the previous data in
        // place rather than clearing it.
        if (jsonFile != null && jsonFile.ContainsKey(Keys.ROOT))
        {
            Hashtable value = jsonFile.GetObjectValue(Keys.ROOT) as Hashtable;
            if (value != null)
            {
                m_GardenConsumablesInitialAmountData = new GardenConsumablesInitialAmountData(value);
            }
        }
    }

    protected override void LoadFromJsonFile(JSONFile configuration)
    {
        if (configuration != null && configuration.ContainsKey(Keys.ROOT))
        {
            Hashtable value = configuration.GetObjectValue(Keys.ROOT) as Hashtable;
            if (value != null)
            {
                m_GardenConsumablesInitialAmountData = new GardenConsumablesInitialAmountData(value);
            }
        }
    }

    private static class Keys
    {
        public const string ROOT = "GardenConsumablesConfiguration";
    }
}
