using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

//the class will store and handle the actual timeData of the plant
[Serializable]
public class PlantGrowthData 
{
    protected const string SAVE_PLANT_TYPE_KEY = "PlantType";
    protected const string SAVE_PLANTED_DATE_KEY = "PlantedDate";
    protected const string SAVE_PLANT_TOTAL_ADJUSTED_LIFETIME_KEY = "PlantTotalAdjustedLifetime";
    protected const string SAVE_LAST_SAVED_PLANT_STATE_KEY = "LastSavedPlantState";

    //store here the minor increament timespan, to add when updating a plant state from/to a stage
    //for the plant doenst get updated right into the new state, but one second after it. might be a little 
    //"werid"... but hyly, we are not building atomic bomb here
    protected static readonly TimeSpan MINOR_INCREAMENT_TIMESPAN = TimeSpan.FromSeconds(1d);

    protected GameEnums.ePlantType m_PlantType;
    protected DateTime m_PlantedDate;
    protected TimeSpan m_PlantTotalAdjustedLifetime;
    protected string m_LastSavedPlantState;
    protected string m_CurrentState;

    //data event
    protected Action m_OnStatusChanged;

    #region getters
    //the bool that will describe weather or not this plant has been growing or not
    public bool HasPlant {
        get {
            return (m_PlantType != GameEnums.ePlantType.NONE);
        }
    }

    public TimeSpan PlantTotalAdjustedLifetime {
        get { return m_PlantTotalAdjustedLifetime; }
    }

    public string CurrentState {
        get { return m_CurrentState; }
    }
    public GameEnums.ePlantType PlantType {
        get { return m_PlantType; }
    }

    //the event that will be called when the data state changes (not the call it self)
    //so ... invoking manually it might not be a wise decission
    public event Action OnStatusChanged
    {
        // Removing before adding keeps a handler from being subscribed twice, so a repeated
        // subscription still fires only once per change.
        add { m_OnStatusChanged -= value; m_OnStatusChanged += value; }
        remove { m_OnStatusChanged -= value; }
    }

    public virtual TimeSpan GetTimeUntilRipeState
    {
        get
        {
            TimeSpan nTotalLifeTimeUntilRice = GetTotalTimeUntilRipeStage();
            // Returns zero rather than a negative span once the plant is at or past ripe.
            if (nTotalLifeTimeUntilRice >= m_PlantTotalAdjustedLifetime)
                return nTotalLifeTimeUntilRice - m_PlantTotalAdjustedLifetime;

            return TimeSpan.Zero;
        }
    }
    #endregion

    #region constructor
    public PlantGrowthData() 
    {
        ResetDataVariables();
    }
    #endregion

    public void CleanUp()
    {
        //flush data event
        m_OnStatusChanged = null;
    }

    #region save, load and update
    public virtual Hashtable Save()
    {
        Hashtable nSaveData = new Hashtable();

        nSaveData.Add(SAVE_PLANT_TYPE_KEY, m_PlantType.ToString());

        // An empty plot saves only its type, and Load stops at NONE in the same way, so the other
        // keys are never read.
        if (m_PlantType == GameEnums.ePlantType.NONE)
            return nSaveData;

        if (m_PlantedDate != DateTime.MinValue)
            nSaveData.Add(SAVE_PLANTED_DATE_KEY, m_PlantedDate.ToString());

        // Skips the unset marker from ResetDataVariables, so a reload never parses
        // TimeSpan.MinValue back as a real lifetime.
        if (m_PlantTotalAdjustedLifetime != TimeSpan.MinValue) 
            nSaveData.Add(SAVE_PLANT_TOTAL_ADJUSTED_LIFETIME_KEY, m_PlantTotalAdjustedLifetime.ToString());

        if (string.IsNullOrEmpty(m_LastSavedPlantState) == false)
            nSaveData.Add(SAVE_LAST_SAVED_PLANT_STATE_KEY, m_LastSavedPlantState);

        return nSaveData;
    }

    public virtual void Load(Hashtable loadedData)
    {
        if (loadedData == null || loadedData.Count <= 0)
            return;

        if (loadedData.ContainsKey(SAVE_PLANT_TYPE_KEY))
            m_PlantType = SerializationHelper.DeSerializaEnum<GameEnums.ePlantType>(loadedData[SAVE_PLANT_TYPE_KEY].ToString());

        // The remaining fields stay at their reset values for an empty plot.
        if (m_PlantType == GameEnums.ePlantType.NONE)
            return;

        if(loadedData.ContainsKey(SAVE_PLANTED_DATE_KEY))
            m_PlantedDate = DateTime.Parse(loadedData[SAVE_PLANTED_DATE_KEY].ToString());

        //read the plant total life time from last savee, and than update the state
        if (loadedData.ContainsKey(SAVE_PLANT_TOTAL_ADJUSTED_LIFETIME_KEY))
        {
            m_PlantTotalAdjustedLifetime = TimeSpan.Parse(loadedData[SAVE_PLANT_TOTAL_ADJUSTED_LIFETIME_KEY].ToString());
            // The stage is recomputed from the loaded lifetime rather than stored; the last saved
            // state is kept separately for comparison.
            UpdateCurrentStateWithAdjustedLifetime();
        }

        if (loadedData.Contains(SAVE_LAST_SAVED_PLANT_STATE_KEY))
            m_LastSavedPlantState = loadedData[SAVE_LAST_SAVED_PLANT_STATE_KEY].ToString();
    }

    public void UpdateDataFromSoilComponent(SoilComponent soilComponent)
    {
        //this means we dont store this plant in savedata, but the soil has it, so store data in savedata
        PlantComponent nPlantComponent = soilComponent.PlantComponent;

        // The soil already holds a plant that this data does not track yet, so it starts from zero
        // lifetime at the current validated time.
        if (m_PlantType == GameEnums.ePlantType.NONE && nPlantComponent != null)
        {
            m_PlantType = soilComponent.PlantComponent.PlantType;
            m_PlantedDate = ValidatedTimeHelper.CurrentTime;
            m_PlantTotalAdjustedLifetime = TimeSpan.Zero;

            //we could aswell rely on plant context state, but good to be consistent
            m_CurrentState = nPlantComponent.PlantContext.CurrentState.StateID;
        }

        //just update the last saved state
        if (nPlantComponent != null)
        {
            m_LastSavedPlantState = nPlantComponent.PlantContext.CurrentState.StateID;

            //if this plant has changed state, this means the plant has increased due to harvest
            //we need to adjust our time
            String nCurrentStateWithInPlantElment = nPlantComponent.PlantContext.CurrentState.StateID;
            // A stage change coming from the plant component, such as after harvest, pulls the
            // lifetime up to at least the start of that stage.
            if(m_CurrentState != nCurrentStateWithInPlantElment)
            {
                AdjustTotalLifetimeToState(nCurrentStateWithInPlantElment);
                m_CurrentState = nCurrentStateWithInPlantElment;
            }
        }

        // The soil no longer holds a plant, so the data goes back to the empty defaults.
        if (nPlantComponent == null)
            ResetDataVariables();
    }

    //this one will be called after loading all the saved data, and will be update "manually"
    public virtual void InitializeWithCurrentDateTime(DateTime currentDateTime, DateTime lastSaveDateTime)
    {
        if (HasPlant == false)
            return;
        // Offline time between the last save and now counts fully as growth, and the stage is
        // recomputed only after it is added.
        UpdateTotalAdjustedLifeTimeWithCurrentTime(currentDateTime, lastSaveDateTime);
        UpdateCurrentStateWithAdjustedLifetime();
    }

    //this update method happens at some rate, like a day or two, it will work as a heartbeat with the garden,
    //all plants will be a little bit more mature
    public virtual void UpdateWithValidatedTimeInterval(int timeIntervalInSeconds, DateTime validatedCurrentDateTime)
    {
        if (HasPlant == false)
            return;

        // The interval is in whole seconds through the TimeSpan(hours, minutes, seconds)
        // constructor.
        m_PlantTotalAdjustedLifetime += new TimeSpan(0,0, timeIntervalInSeconds);

        UpdateCurrentStateWithAdjustedLifetime();

        //check if something has changed to save this data right away
        if (m_CurrentState != m_LastSavedPlantState)
            m_OnStatusChanged.SafeInvoke();
    }

    //apply fertilizer will behave and shift the time forward a little bit, this mean we will simulate 
    //as it has some lifespan stage of this plant, instantly passed by
    public void ApplyFertilizer(DateTime currentValidatedTime)
    {
        if(HasPlant == false)
            return;

        PlantStatsData nPlantData = ApplicationServices.Instance.PlantEvolutionService.PlantStatsDataHandler.GetPlantStatsData(m_PlantType);
        // Fertilizer skips the full duration of the current stage. Example: a current stage
        // lasting 3600s adds 3600s to the lifetime.
        int nTimePassedInSeconds = (int)nPlantData.GetStateDuration(m_CurrentState).TotalSeconds;
        UpdateWithValidatedTimeInterval(nTimePassedInSeconds, currentValidatedTime);
    }

    public virtual void StartHarvest(DateTime validatedCurrentTime)
    {
        //do nothing, the plant save data is not very smart now, so we update from the 
        //plant component! in the PlantHarvestMonitor method
    }

    public virtual void TryResetBoostedLifeToEarlyRipeStage()
    {
        // Only a plant currently in the "Ripe" stage is reset; in any other stage this does
        // nothing.
        if (HasPlant == false || m_CurrentState != "Ripe")
            return;

        //when the plant is ripe, we can reset the "boosted" time, so it will go back into "early ripe"
        TimeSpan nTotalTimeUntilRipeStage = GetTotalTimeUntilRipeStage();

        PlantStatsData nPlantStatsData = ApplicationServices.Instance.PlantEvolutionService.PlantStatsDataHandler.GetPlantStatsData(m_PlantType);
        if (nPlantStatsData != null)
        {
            TimeSpan nTimeSpanOfRipeState = nPlantStatsData.GetStateDuration("Ripe");
            // Places the lifetime 5% into the ripe stage. Example: a ripe duration of 200s puts it
            // 10s past the start of ripe.
            TimeSpan nAverageTimeIntoRipeState = TimeSpan.FromSeconds(nTimeSpanOfRipeState.TotalSeconds * 0.05);
            m_PlantTotalAdjustedLifetime = nTotalTimeUntilRipeStage + nAverageTimeIntoRipeState;
        }
    }
    #endregion

    #region pulbic utlility
    //utility method to calculate time until this plant is "ripe" stage... notice that it will not take in 
    //account "boost"(Total adjusted) - so it should only be called once in the plants building + UnSerialization process
    public virtual TimeSpan GetTotalTimeUntilRipeStage() { return GetTimeFromBirthUntilGivenStage(); }

    //utlity method to update the current (or any given) plant state by a timespan
    protected string UpdatePlantStateFromTimeSpan(TimeSpan totalLifeTime, List<string> currentPlantStages)
    {
        TimeSpan nTimeSpanLifetimeLeft = totalLifeTime;

        PlantStatsData nPlantData = ApplicationServices.Instance.PlantEvolutionService.PlantStatsDataHandler.GetPlantStatsData(m_PlantType);
        List<string> nGrowthStages = currentPlantStages;
        for (int i = 0; i < nGrowthStages.Count; i++)
        {
            string nIterationCurrentState = nGrowthStages[i];
            TimeSpan nTimeSpanOfCurrentState = nPlantData.GetStateDuration(nIterationCurrentState);

            nTimeSpanLifetimeLeft -= nTimeSpanOfCurrentState;

            // A stage is reached only once its full duration is used up. With durations 10s and
            // 20s, a lifetime of exactly 10s is still the first stage and 11s is the second.
            if (nTimeSpanLifetimeLeft <= TimeSpan.Zero)
            {
                //this will be the current state
                return nIterationCurrentState;
            }
        }

        // Past the end of every stage duration the plant stays in the last stage. Example: stage
        // durations 10s, 20s, 30s and lifetime 100s give the third stage.
        return nGrowthStages[nGrowthStages.Count -1];
    }

    //utility method that will take into account the given date time, vs the save one, and add that to the plant adjusted lifetime
    protected void UpdateTotalAdjustedLifeTimeWithCurrentTime(DateTime currentDateTime, DateTime lastSaveDateTime)
    {
        TimeSpan nTimeSpanBetweenCurrentDateAndSavedDateTime = currentDateTime - lastSaveDateTime;

        //increase lifetime by the intervals between the two to times
        m_PlantTotalAdjustedLifetime += nTimeSpanBetweenCurrentDateAndSavedDateTime;
    }

    //utility that will reset all the data to defaults values
    protected virtual void ResetDataVariables()
    {
        m_PlantType = GameEnums.ePlantType.NONE;
        m_PlantedDate = DateTime.MinValue;
        // MinValue marks a lifetime that has not been set, and Save leaves it out.
        // UpdateDataFromSoilComponent sets it to zero when a plant is first picked up.
        m_PlantTotalAdjustedLifetime = TimeSpan.MinValue;
        m_LastSavedPlantState = string.Empty;
        m_CurrentState = GameConstants.Garden.CROP_GROWNTH_STAGES[0];
    }

    //utilty method that will evaluate and set the state of the plant, in acordance to it's lifetime(adjust lifetime)
    protected virtual void UpdateCurrentStateWithAdjustedLifetime()
    {
        m_CurrentState = UpdatePlantStateFromTimeSpan(m_PlantTotalAdjustedLifetime, GameConstants.Garden.CROP_GROWNTH_STAGES);
    }

    //utility method to calculate the time a plant will take to reach x stage, for calculation of plant advancement in stages
    protected TimeSpan GetTimeFromBirthUntilGivenStage(List<string> overrideGrowthStages = null, string overrideGivenStage = null)
    {
        List<string> nStages = overrideGrowthStages == null ? GameConstants.Garden.CROP_GROWNTH_STAGES : overrideGrowthStages;
        string nGivenStage = overrideGivenStage == null ? "Ripe" : overrideGivenStage;

        PlantStatsData nPlantData = ApplicationServices.Instance.PlantEvolutionService.PlantStatsDataHandler.GetPlantStatsData(m_PlantType);
        TimeSpan nTotalTimeUntilStage = TimeSpan.Zero;

        if (nPlantData != null)
        {
            // TimeSpan.MinValue here marks an unknown stage, and AdjustTotalLifetimeToState relies
            // on it to skip adjusting.
            if (nStages.Contains(nGivenStage) == false)
                return TimeSpan.MinValue;

            // Sums the durations of every stage before the given one, so the given stage itself is
            // excluded. With durations 10s, 20s and 30s, reaching the third stage takes 30s.
            for (int i = 0; i < nStages.Count; i++)
            {
                string nIterationCurrentState = nStages[i];
                if (nIterationCurrentState == nGivenStage)
                    break;

                TimeSpan nTimeSpanOfCurrentState = nPlantData.GetStateDuration(nIterationCurrentState);
                nTotalTimeUntilStage += nTimeSpanOfCurrentState;
            }
        }

        return nTotalTimeUntilStage;
    }

    protected virtual void AdjustTotalLifetimeToState(string newState)
    {
        TimeSpan nTimeNeededToReachGivenState = GetTimeFromBirthUntilGivenStage(GameConstants.Garden.CROP_GROWNTH_STAGES, newState);
        if (nTimeNeededToReachGivenState != TimeSpan.MinValue)
        {
            // Adds one second past the stage boundary, because a lifetime exactly at the boundary
            // still maps to the previous stage in UpdatePlantStateFromTimeSpan.
            nTimeNeededToReachGivenState += MINOR_INCREAMENT_TIMESPAN;
            // Only moves the lifetime forward, so an externally reported stage change never rolls
            // growth back.
            if (m_PlantTotalAdjustedLifetime < nTimeNeededToReachGivenState)
                m_PlantTotalAdjustedLifetime = nTimeNeededToReachGivenState;
        }
    }
    #endregion
}
