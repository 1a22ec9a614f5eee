/*
 * Records one soil plot's type and whether it is untended, with the time that state began. A new
 * record starts DIRTY and untended, timed from now. Save writes the record into a Hashtable and
 * Load reads back whichever keys are present. UpdateDataFromSoilComponent refreshes the record
 * from the live soil's current state id.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class SoilGrowthData
{
    /// <summary>
    /// The same keys are used by Save and Load, so renaming one makes earlier saves lose that
    /// field.
    /// </summary>
    protected const string SAVE_GARDEN_SOIL_TYPE_KEY = "GardenSoilType";
    protected const string SAVE_IS_UNTENDED_KEY = "IsUntended";
    protected const string SAVE_UNTENDED_START_TIME_KEY = "UntendedStartTime";

    // status
    protected GameEnums.eGardenSoilType m_GardenSoilType;
    protected bool m_IsUntended;
    /// <summary>
    /// MinValue marks "no start time"; Save leaves the key out while the field holds it.
    /// </summary>
    protected System.DateTime m_UntendedStartTime = System.DateTime.MinValue;

    protected System.Action m_OnStatusChanged;
    public event System.Action OnStatusChanged
    {
        // Removing before adding means the same handler subscribed twice is held only once.
        add
        {
            m_OnStatusChanged -= value;
            m_OnStatusChanged += value;
        }

        remove    
        {
            m_OnStatusChanged -= value;
        }
    }

    public GameEnums.eGardenSoilType GardenSoilType
    {
        get { return m_GardenSoilType; }
    }

    public SoilGrowthData()
    {
        m_GardenSoilType = GameEnums.eGardenSoilType.DIRTY;
        m_IsUntended = true;
        m_UntendedStartTime = System.DateTime.Now;
    }
    
    public void CleanUp()
    {
        // Drops every subscriber at once.
        m_OnStatusChanged = null;
    }
    
    public Hashtable Save()
    {
        Hashtable saveData = new Hashtable();

        // Saved by name, so Load parses it back from the enum member name.
        saveData.Add(SAVE_GARDEN_SOIL_TYPE_KEY, m_GardenSoilType.ToString());
        saveData.Add(SAVE_IS_UNTENDED_KEY, m_IsUntended);
        if (m_UntendedStartTime != System.DateTime.MinValue)
        {
            // Written in DateTime's default string form, which Load reads back with
            // DateTime.Parse.
            saveData.Add(SAVE_UNTENDED_START_TIME_KEY, m_UntendedStartTime.ToString());
        }

        return saveData;
    }
    
    public void Load(Hashtable loadedData)
    {
        // Null or empty data leaves the current values, such as the constructor defaults,
        // untouched.
        if (loadedData == null || loadedData.Count <= 0)
        {
            return;
        }

        // Each key is optional; a missing key keeps that field's current value.
        if (loadedData.ContainsKey(SAVE_GARDEN_SOIL_TYPE_KEY))
        {
            m_GardenSoilType = SerializationHelper.DeSerializaEnum<GameEnums.eGardenSoilType>(loadedData[SAVE_GARDEN_SOIL_TYPE_KEY].ToString());
        }
        if (loadedData.ContainsKey(SAVE_IS_UNTENDED_KEY))
        {
            m_IsUntended = SerializationHelper.DeSerializeBool(loadedData[SAVE_IS_UNTENDED_KEY]);
        }
        if (loadedData.ContainsKey(SAVE_UNTENDED_START_TIME_KEY))
        {
            m_UntendedStartTime = System.DateTime.Parse(loadedData[SAVE_UNTENDED_START_TIME_KEY].ToString());
        }
    }

    public void UpdateDataFromSoilComponent(SoilComponent soilComponent)
    {
        // The state id string is parsed as an eGardenSoilType, so soil state ids must match the
        // enum member names.
        GameEnums.eGardenSoilType gardenSoilSaveType = SerializationHelper.DeSerializaEnum<GameEnums.eGardenSoilType>(soilComponent.SoilContext.CurrentState.StateID);
        if (m_GardenSoilType != gardenSoilSaveType)
        {
            m_GardenSoilType = gardenSoilSaveType;
        }

        // apply Un-Tended status
        if (soilComponent.SoilContext.CurrentState.StateID == GameEnums.eGardenSoilType.DIRTY.ToString())
        {
            // Reaching the DIRTY state clears the untended flag and resets the start time to the
            // MinValue marker.
            m_IsUntended = false;
            m_UntendedStartTime = System.DateTime.MinValue;
        }
        else if (soilComponent.PlantComponent == null && m_IsUntended == false)
        {
            // Any other state with no plant starts the untended time now. If the soil is already
            // untended, the earlier start time is kept, so repeated updates don't reset it.
            m_IsUntended = true;
            m_UntendedStartTime = System.DateTime.Now;
        }
    }

    public void InitializeWithCurrentDateTime(System.DateTime currentDateTime, System.DateTime lastSaveDateTime)
    {
    }

    public void UpdateWithValidatedTimeInterval(int timeIntervalInSeconds)
    {
    }
}
