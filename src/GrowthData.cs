/*
 * Holds one soil plot's growth state, made of a soil part and a plant part, and adds a timed
 * watering boost on top of them. Callers push validated times in. InitializeWithCurrentDateTime
 * runs after loading, then UpdateWithValidatedTimeInterval runs with each elapsed interval, and
 * while watering is active each update adds extra seconds in proportion to the real time passed.
 * Status events from both parts go out through one event, which is muted while the plant's state
 * auto-skips. Save and Load round-trip everything through a Hashtable, and the plant category is
 * restored first so the plant part has the right class before it loads.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A class containing all the plant's growth data, including soil growth data, plant growth data and watering state.
/// </summary>

[Serializable]
public class GrowthData
{
    /// <summary>
    /// Keys of the Hashtable written by SaveData and read by LoadData; renaming one makes earlier
    /// saves lose that entry on load.
    /// </summary>
    protected const string SAVE_SOIL_GROWTH_DATA_KEY = "SoilGrowthData";
    protected const string SAVE_PLANT_GROWTH_DATA_KEY = "PlantGrowthData";
    protected const string SAVE_SOIL_ID_KEY = "SoilID";
    protected const string SAVE_LAST_SAVE_TIME_KEY = "LastSaveTime";

    //watering variables
    protected const string SAVE_WATERING_START_DATE_TIME_KEY = "SaveWateringStartDateTime";
    protected const string SAVE_WATERING_LAST_UPDATED_DATE_TIME_KEY = "SaveWateringLastUpdatedDateTime";
    protected const string SAVE_WATERING_END_DATE_TIME_KEY = "SaveWateringEndDateTime";

    protected const string SAVE_PLANT_CATEGORY_KEY = "PlantCategory";

    /// <summary>
    /// Both parts are subscribed to OnDataStatusChanged; CreateNewPlantGrowthData can swap the
    /// plant part for another class and moves the subscription with it.
    /// </summary>
    protected SoilGrowthData m_SoilGrowthData;
    protected PlantGrowthData m_PlantGrowthData;

    /// <summary>
    /// Set only by LoadData and handed to both parts when they initialize, so it stays MinValue for
    /// a plot that was never loaded.
    /// </summary>
    protected DateTime m_LastSaveDateTime;

    //watering variables
    protected DateTime m_WateringStartDateTime;
    /// <summary>
    /// Boosted time is measured from this point, and GetWaterBoostedTimeInSecondsWithValidatedTime
    /// advances it toward the end as time is consumed. All three times at DateTime.MinValue mean no
    /// watering.
    /// </summary>
    protected DateTime m_WateringLastUpdatedDateTime;
    protected DateTime m_WateringEndDateTime;

    protected Action<GrowthData> m_OnStatusChanged;

    protected GameEnums.ePlantCategory m_PlantCategory;

    protected bool m_IsSoilPlantInSkippingState; //whether the plant's current state has AutoSkipState set to true

    protected string m_SoilId = string.Empty;
    public string SoilID
    {
        get => m_SoilId;

    }

    public SoilGrowthData SoilGrowthData
    {
        get
        {
            return m_SoilGrowthData;
        }
    }
    public PlantGrowthData PlantGrowthData
    {
        get
        {
            return m_PlantGrowthData;
        }
    }
    public bool IsInWateringState
    {
        get
        {
            // Watering counts as active only while all three times are set and some time is left
            // unconsumed; once last-updated reaches the end, or a zero duration made start equal
            // end, this reads false.
            if (   m_WateringStartDateTime != DateTime.MinValue
                && m_WateringLastUpdatedDateTime != DateTime.MinValue
                && m_WateringEndDateTime != DateTime.MinValue
                && m_WateringLastUpdatedDateTime < m_WateringEndDateTime)
            {
                return true;
            }

            return false;
        }
    }
    public TimeSpan WateringStateDurationLeftDebugOnly
    {
        get
        {
            if (IsInWateringState)
            {
                // Measured from the last processed time rather than from now, so it only shrinks
                // when an update consumes time.
                return m_WateringEndDateTime - m_WateringLastUpdatedDateTime;
            }

            return TimeSpan.Zero;
        }
    }

    public event Action<GrowthData> OnStatusChanged
    {
        add
        {
            // Removing first keeps each handler subscribed at most once, however often it is
            // added.
            m_OnStatusChanged -= value;
            m_OnStatusChanged += value;
        }
        remove
        {
            m_OnStatusChanged -= value;
        }
    }

    public GrowthData(string soilID)
    {
        m_SoilId = soilID;

        m_SoilGrowthData = new SoilGrowthData();
        m_PlantGrowthData = new PlantGrowthData();

        m_SoilGrowthData.OnStatusChanged += OnDataStatusChanged;
        m_PlantGrowthData.OnStatusChanged += OnDataStatusChanged;

        ResetWaterStateVariables();
    }

    public void CleanUp()
    {
        m_OnStatusChanged = null;

        m_SoilGrowthData.OnStatusChanged -= OnDataStatusChanged;
        m_PlantGrowthData.OnStatusChanged -= OnDataStatusChanged;

        m_SoilGrowthData.CleanUp();
        m_PlantGrowthData.CleanUp();
    }

    /// <summary>
    /// Save the data as Hashtable
    /// </summary>
    /// <returns>The soil growth data saved as Hashtable</returns>
    public Hashtable Save(DateTime validatedSaveDateTime)
    {       
        // A fresh table is needed because SaveData uses Hashtable.Add, which throws on a key that
        // is already present.
        Hashtable saveData = new Hashtable();
        SaveData(saveData, validatedSaveDateTime);

        return saveData;
    }

    /// <summary>
    /// Load the soil data from given Hashtable
    /// </summary>
    /// <param name="loadedData">The saved data as Hashtable</param>
    public void Load(Hashtable loadedData)
    {
        // Null or empty input leaves the current state, including any watering window, untouched.
        if (loadedData == null
            || loadedData.Count <= 0)
        {
            return;
        }

        //load data then
        LoadData(loadedData);
    }

    /// <summary>
    /// Update data from a SoilComponent object
    /// </summary>
    /// <param name="soilComponent">SoilComponent object used for extracting growth data</param>
    public void UpdateDataFromSoilComponent(SoilComponent soilComponent)
    {
        // Recomputed on every update; with no plant or no current state the flag is false and
        // status events flow again.
        m_IsSoilPlantInSkippingState = soilComponent.PlantComponent != null
                                        && soilComponent.PlantComponent.PlantContext != null
                                        && soilComponent.PlantComponent.PlantContext.CurrentState != null
                                        && (soilComponent.PlantComponent.PlantContext.CurrentState as PlantState).AutoSkipState;

        if (soilComponent.PlantComponent != null)
        {
            GameEnums.ePlantType plantType = soilComponent.PlantComponent.PlantType;
            if (GameConstants.Garden.PLANT_TYPE_TO_CATEGORY.ContainsKey(plantType))
            {
                m_PlantCategory = GameConstants.Garden.PLANT_TYPE_TO_CATEGORY[plantType];

                // Runs before the parts read the component, so a change to the tree category
                // brings in a new TreePlantGrowthData, which then takes the component's data.
                TryUpdatingTypeOfPlantGrowthData(m_PlantCategory);
            }
        }

        m_SoilGrowthData.UpdateDataFromSoilComponent(soilComponent);
        m_PlantGrowthData.UpdateDataFromSoilComponent(soilComponent);
    }

    /// <summary>
    /// Initialize with the right date time
    /// </summary>
    /// <param name="currentDateTime">The right date time as DateTime object</param>
    public void InitializeWithCurrentDateTime(DateTime currentDateTime)
    {
        // Both parts catch up from the last saved time on their own; the watering boost is added
        // on top only when a watering window is active.
        m_SoilGrowthData.InitializeWithCurrentDateTime(currentDateTime, m_LastSaveDateTime);
        m_PlantGrowthData.InitializeWithCurrentDateTime(currentDateTime, m_LastSaveDateTime);
        if (IsInWateringState)
        {
            // The boosted seconds up to now are passed in as the interval. The nested measurement
            // inside UpdateWithValidatedTimeInterval starts from the last-updated time this call
            // just advanced, so the same real time is not boosted twice.
            int currentPassedTimeInSeconds = GetWaterBoostedTimeInSecondsWithValidatedTime(currentDateTime);
            UpdateWithValidatedTimeInterval(currentPassedTimeInSeconds, currentDateTime);
        }
    }

    /// <summary>
    /// Update with the validated time interval
    /// </summary>
    /// <param name="timeIntervalInSeconds">The validated time interval size in seconds</param>
    public void UpdateWithValidatedTimeInterval(int timeIntervalInSeconds, DateTime validatedCurrentDatetime)
    {
        // Captured before the boost is computed, because that call can end the window and reset
        // it.
        bool prevIsWaterState = IsInWateringState;

        if (IsInWateringState)
        {
            // Adds only the extra seconds. With a multiplier of 3, an interval of 60 and 60 real
            // seconds of watering since the last update, 120 are added, so both parts advance 180
            // seconds.
            int currentPassedTimeInSeconds = GetWaterBoostedTimeInSecondsWithValidatedTime(validatedCurrentDatetime);
            timeIntervalInSeconds += currentPassedTimeInSeconds;
        }

        m_SoilGrowthData.UpdateWithValidatedTimeInterval(timeIntervalInSeconds);
        m_PlantGrowthData.UpdateWithValidatedTimeInterval(timeIntervalInSeconds, validatedCurrentDatetime);

        //need extra process for boosted cropstate
        if (prevIsWaterState)
        {
            //try reset boosted life to early ripe stage to show the current plant is ripe with water effect state
            m_PlantGrowthData.TryResetBoostedLifeToEarlyRipeStage();
        }

        // Fires when this update ended the watering window. The early-ripe reset above also runs
        // on that last watered update, because it checks the state from before the update.
        if (prevIsWaterState != IsInWateringState)
        {
            OnDataStatusChanged();
        }
    }

    /// <summary>
    /// Called to start harvest right now
    /// </summary>
    public void StartHarvest(DateTime validatedCurrentTime)
    {
        m_PlantGrowthData.StartHarvest(validatedCurrentTime);
    }

    public void ApplyFertilizer(DateTime currentValidatedTime)
    {
        m_PlantGrowthData.ApplyFertilizer(currentValidatedTime);
    }
    /// <summary>
    /// Called to apply watering effect to the plant right now
    /// </summary>
    public void ApplyWateringEffect(DateTime validatedStartDateTime)
    {
        // Starts a new window from the given time and replaces any running one, so boosted time
        // not yet consumed from the old window is dropped.
        m_WateringStartDateTime = validatedStartDateTime;
        m_WateringLastUpdatedDateTime = m_WateringStartDateTime;
        m_WateringEndDateTime = m_WateringStartDateTime + ApplicationServices.Instance.PlantEvolutionService.PlantStatsDataHandler.WateredStateDuration;
    }

    public PlantStatusInfo GeneratePlantStatsInfo()
    {
        // Needs are decided in order. A plant whose current state has yields needs HARVEST,
        // otherwise a plant that is not being watered needs WATER, and an empty plot (type NONE)
        // or a watered plant with no yields needs NONE.
        GameEnums.ePlantType plantType = m_PlantGrowthData.PlantType;
        GameEnums.ePlantNeedsType plantNeedsType = GameEnums.ePlantNeedsType.NONE;
        if (plantType != GameEnums.ePlantType.NONE)
        {
            PlantStatsData loadedPlantStatsData = ApplicationServices.Instance.PlantEvolutionService.PlantStatsDataHandler.GetPlantStatsData(plantType);
            if (loadedPlantStatsData.GetYields(m_PlantGrowthData.CurrentState) > 0)
            {
                plantNeedsType = GameEnums.ePlantNeedsType.HARVEST;
            }

            if (plantNeedsType == GameEnums.ePlantNeedsType.NONE && !IsInWateringState)
            {
                plantNeedsType = GameEnums.ePlantNeedsType.WATER;
            }
        }

        return new PlantStatusInfo(plantType, plantNeedsType, m_PlantGrowthData.PlantTotalAdjustedLifetime);
    }

    protected void OnDataStatusChanged()
    {
        if (!m_IsSoilPlantInSkippingState)
        {
            // Part events and the watering end both arrive here, and all of them are held back
            // while the plant's state auto-skips.
            m_OnStatusChanged.SafeInvoke(this);
        }
        
    }
    protected int GetWaterBoostedTimeInSecondsWithValidatedTime(DateTime currentValidatedDateTime)
    {
        if (!IsInWateringState)
        {
            return 0;
        }

        //limit datetime while in watering state
        DateTime validatedDateTime = (currentValidatedDateTime < m_WateringEndDateTime) ? currentValidatedDateTime : m_WateringEndDateTime;
        
        TimeSpan passedTime = validatedDateTime - m_WateringLastUpdatedDateTime;
        double passedSeconds = passedTime.TotalSeconds;

        // Only the extra over real time counts, since the caller already passes the real interval.
        // A multiplier of 3 gives 2 extra seconds per real second, and a multiplier of 1 or less
        // gives 0.
        float multiplier = ApplicationServices.Instance.PlantEvolutionService.PlantStatsDataHandler.WaterTimeMultiplier;
        float additionalMultiers = Mathf.Max(multiplier - 1, 0);
        int timeIntervalInSeconds = (int)(passedSeconds * additionalMultiers);

        // Before the end is reached, only the real time matching the whole boosted seconds is
        // consumed, so the fractional remainder carries over to the next call.
        if (additionalMultiers > 0 && validatedDateTime < m_WateringEndDateTime)
        {
            // With 2 extra seconds per real second and 10.6 real seconds passed, 21.2 truncates to
            // 21, so 10.5 seconds are consumed and 0.1 carries over. Once the end is reached, all
            // the remaining time is consumed.
            validatedDateTime = m_WateringLastUpdatedDateTime + TimeSpan.FromTicks((long)(TimeSpan.TicksPerSecond * (timeIntervalInSeconds / (double)additionalMultiers)));
        }

        // Reaching m_WateringEndDateTime makes IsInWateringState false, and the check below turns
        // that into a full reset.
        m_WateringLastUpdatedDateTime = validatedDateTime; //save current passed time out

        if (!IsInWateringState)
        {
            //when timeout, reset the watering state variables 
            ResetWaterStateVariables();
        }

        return timeIntervalInSeconds;
    }

    protected void ResetWaterStateVariables()
    {
        m_WateringStartDateTime = DateTime.MinValue;
        m_WateringLastUpdatedDateTime = DateTime.MinValue;
        m_WateringEndDateTime = DateTime.MinValue;
    }
    protected void SaveData(Hashtable saveData, DateTime validatedSaveTime)
    {
        saveData.Add(SAVE_SOIL_ID_KEY, m_SoilId.ToString());

        saveData.Add(SAVE_SOIL_GROWTH_DATA_KEY, m_SoilGrowthData.Save());
        saveData.Add(SAVE_PLANT_GROWTH_DATA_KEY, m_PlantGrowthData.Save());
        saveData.Add(SAVE_LAST_SAVE_TIME_KEY, validatedSaveTime.ToString());
        saveData.Add(SAVE_PLANT_CATEGORY_KEY, m_PlantCategory.ToString());

        // Watering times are written only while the window is active, so a finished window is left
        // out of the save and LoadData keeps those fields at MinValue.
        if (IsInWateringState)
        {
            saveData.Add(SAVE_WATERING_START_DATE_TIME_KEY, m_WateringStartDateTime.ToString());
            saveData.Add(SAVE_WATERING_LAST_UPDATED_DATE_TIME_KEY, m_WateringLastUpdatedDateTime.ToString());
            saveData.Add(SAVE_WATERING_END_DATE_TIME_KEY, m_WateringEndDateTime.ToString());
        }
    }

    protected void LoadData(Hashtable loadedData)
    {
        if (loadedData.ContainsKey(SAVE_PLANT_CATEGORY_KEY))
        {
            // The category is restored before the plant part loads, so that part already has the
            // right class; swapping the class afterwards would discard the loaded values, because
            // the replacement starts empty.
            m_PlantCategory = loadedData[SAVE_PLANT_CATEGORY_KEY].ToString().DeSerializaEnum<GameEnums.ePlantCategory>();
            TryUpdatingTypeOfPlantGrowthData(m_PlantCategory);
        }

        if (loadedData.ContainsKey(SAVE_SOIL_ID_KEY))
        {
            m_SoilId = loadedData[SAVE_SOIL_ID_KEY].ToString();
        }

        if (loadedData.ContainsKey(SAVE_SOIL_GROWTH_DATA_KEY))
        {
            Hashtable soilData = loadedData[SAVE_SOIL_GROWTH_DATA_KEY] as Hashtable;
            m_SoilGrowthData.Load(soilData);
        }

        if (loadedData.ContainsKey(SAVE_PLANT_GROWTH_DATA_KEY))
        {
            Hashtable plantData = loadedData[SAVE_PLANT_GROWTH_DATA_KEY] as Hashtable;
            m_PlantGrowthData.Load(plantData);
        }

        if (loadedData.ContainsKey(SAVE_LAST_SAVE_TIME_KEY))
        {
            m_LastSaveDateTime = DateTime.Parse(loadedData[SAVE_LAST_SAVE_TIME_KEY].ToString());
        }

        if (loadedData.ContainsKey(SAVE_WATERING_START_DATE_TIME_KEY))
        {
            m_WateringStartDateTime = DateTime.Parse(loadedData[SAVE_WATERING_START_DATE_TIME_KEY].ToString());
        }

        if (loadedData.ContainsKey(SAVE_WATERING_LAST_UPDATED_DATE_TIME_KEY))
        {
            m_WateringLastUpdatedDateTime = DateTime.Parse(loadedData[SAVE_WATERING_LAST_UPDATED_DATE_TIME_KEY].ToString());
        }

        if (loadedData.ContainsKey(SAVE_WATERING_END_DATE_TIME_KEY))
        {
            m_WateringEndDateTime = DateTime.Parse(loadedData[SAVE_WATERING_END_DATE_TIME_KEY].ToString());
        }
    }

    protected void TryUpdatingTypeOfPlantGrowthData(GameEnums.ePlantCategory plantCategory)
    {
        // Both callers set m_PlantCategory to the argument first, so switching on the field gives
        // the same result; categories other than these three leave the plant part as it is.
        switch (m_PlantCategory)
        {
            case GameEnums.ePlantCategory.FLOWERS:
            case GameEnums.ePlantCategory.CROPS:
                {
                    // Flowers and crops use the base class, so only a tree part is replaced and an
                    // existing base part keeps its data.
                    if (m_PlantGrowthData is TreePlantGrowthData)
                    {
                        CreateNewPlantGrowthData<PlantGrowthData>();
                    }
                }
                break;
            case GameEnums.ePlantCategory.TREES:
                {
                    if (!(m_PlantGrowthData is TreePlantGrowthData))
                    {
                        CreateNewPlantGrowthData<TreePlantGrowthData>();
                    }
                }
                break;
            default:
                break;
        }
    }

    protected void CreateNewPlantGrowthData<T>() 
        where T : PlantGrowthData, new()
    {
        // The old part is detached and cleaned up so its events stop reaching this object; the new
        // one starts empty, so its growth state is lost unless a Load follows.
        if(m_PlantGrowthData != null)
        {
            m_PlantGrowthData.OnStatusChanged -= OnDataStatusChanged;
            m_PlantGrowthData.CleanUp();
        }

        m_PlantGrowthData = new T();
        m_PlantGrowthData.OnStatusChanged += OnDataStatusChanged;
    }
}
