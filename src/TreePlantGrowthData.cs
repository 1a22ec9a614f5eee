using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// This data object exists to contain the information needed to track a trees growth and its transition into a regular plant at an halfway point.
/// Once a tree hits a certain threshold it will be come an old tree where it can no longer be modified.
/// </summary>
[Serializable]
public class TreePlantGrowthData : PlantGrowthData
{
    /// <summary>
    /// Each of these three keys is written only when its field differs from MinValue, so a missing
    /// key means the value was never set.
    /// </summary>
    protected const string SAVE_FIRST_TIME_MATURE_RIPE_DATE_KEY = "FirstTimeMatureRipeDate";
    protected const string SAVE_LAST_HARVEST_DATE_TIME_KEY = "LastHarvestDateTime";
    protected const string SAVE_ADJUSTED_LIFETIME_SINCE_LAST_HARVEST_KEY = "AdjustedLifetimeSinceLastHarvest";

    /// <summary>
    /// Keeps track if the plant has entered its mature ripest stage first for tracking old tree status.
    /// </summary>
    protected DateTime m_FirstTimeMatureRipeDate = DateTime.MinValue;

    /// <summary>
    /// Keeps track of the last time a harvest was done for the tree, this allows us to maintain the old tree state after the mature ripe stage has been thrashed.
    /// </summary>
    protected DateTime m_LastHarvestDateTime = DateTime.MinValue;

    /// <summary>
    /// Its possible for the tree to enter the LastHarvestDateTime state and remain in that state for awhile. Tried keeping track via Validated and Current Datetime's initially
    /// But ran into calculation discrepencies. Storing the adjusted lifetime time span allows for the delta time to just roll forward for this particular variable since the algorimth in the framework
    /// can alter the total adjusted lifetime from time to time.
    /// </summary>
    protected TimeSpan m_AdjustedLifeTimeSinceLastHarvest = TimeSpan.MinValue;

    /// <summary>
    /// If Non- DateTime.MinValue then the plant has entered the final mature ripe state at some point in its life. This is a pretty secondary check
    /// to m_FirstTimeMatureRipeDate
    /// </summary>
    public bool IsMaturedTree
    {
        get
        {
            // FirstTimeMatureRipeDate is the only source of this flag.
            return m_FirstTimeMatureRipeDate != DateTime.MinValue ? true : false;
        }
    }

    /// <summary>
    /// The actual datetime variable being tracked
    /// </summary>
    public DateTime FirstTimeMatureRipeDate
    {
        get
        {
            return m_FirstTimeMatureRipeDate;
        }
    }

    /// <summary>
    /// If Non- TimeSpan.MinValue then the plant has been harvested at some point in its life.
    /// </summary>
    protected bool HasHarvested
    {
        get
        {
            // HasHarvested depends on the timespan and not on the date. StartHarvest sets both
            // together, but Load restores each one separately.
            return m_AdjustedLifeTimeSinceLastHarvest != TimeSpan.MinValue ? true : false;
        }
    }

    /// <summary>
    /// Overriding the logic to account for individual pre mature time and post mature time to get the ripe final stage timer.
    /// </summary>
    public override TimeSpan GetTimeUntilRipeState
    {
        get
        {
            if (IsMaturedTree)
            {
                // A matured tree counts only the time since its last harvest against the mature
                // stages. Example: 10 h to OldRipe with 4 h elapsed leaves 6 h.
                TimeSpan timeStamp = GetTimeFromBirthUntilGivenStage(GameConstants.Garden.TREE_MATURE_STAGES, "OldRipe");

                // Elapsed time past the target, or still at MinValue before any harvest, gives
                // zero.
                if (timeStamp >= m_AdjustedLifeTimeSinceLastHarvest && m_AdjustedLifeTimeSinceLastHarvest >= TimeSpan.Zero)
                {
                    return timeStamp - m_AdjustedLifeTimeSinceLastHarvest;
                }
                else
                {
                    return TimeSpan.Zero;
                }
            }
            else
            {
                return base.GetTimeUntilRipeState;
            }
        }
    }

    /// <summary>
    /// Checks for ripe old state and updates the total lifetime with the adjusted time since this is only known at load and during the save/pre application pause time period.
    /// </summary>
    /// <param name="currentDateTime"></param>
    /// <param name="lastSaveDateTime"></param>
    public override void InitializeWithCurrentDateTime(DateTime currentDateTime, DateTime lastSaveDateTime)
    {
        // The base update runs first so that the maturity check sees the state rebuilt from the
        // loaded time.
        base.InitializeWithCurrentDateTime(currentDateTime, lastSaveDateTime);

        //Ripe state and validated time to get the first time mature ripe stage.
        EvaluateTreeMaturityStatus(currentDateTime);

        //Update the variable tracking that allows us to get the correct ripe final stage timer.
        UpdateAdjustedLifeTimeSinceLastHarvest(currentDateTime, lastSaveDateTime);
    }

    /// <summary>
    /// Using the total adjusted lifetime and the delta times based on the validated update intervals, state is calculated in real time.
    /// </summary>
    /// <param name="timeIntervalInSeconds"></param>
    /// <param name="validatedCurrentDateTime"></param>
    public override void UpdateWithValidatedTimeInterval(int timeIntervalInSeconds, DateTime validatedCurrentDateTime)
    {
        //Keeps track of main timer.
        UpdateAdjustedLifeTimeSinceLastHarvest(timeIntervalInSeconds);

        //Modify the total adjusted lifetime time span based on the interval delta 
        base.UpdateWithValidatedTimeInterval(timeIntervalInSeconds, validatedCurrentDateTime);

        //Keeps track if it was ripe in real time.
        EvaluateTreeMaturityStatus(validatedCurrentDateTime);
    }

    /// <summary>
    /// Once a harvest has taken place the tree is conisdered old and no longer able to be modified. It can however still be deleted via the axe transformation component.
    /// </summary>
    /// <param name="validatedCurrentTime"></param>
    public override void StartHarvest(DateTime validatedCurrentTime)
    {
        base.StartHarvest(validatedCurrentTime);

        // Without a plant the base harvest is the only effect, and the tree fields stay as they
        // were.
        if (!HasPlant)
        {
            return;
        }

        //Notifies that the guaranteed check to see if the tree is mature has been done
        m_LastHarvestDateTime = validatedCurrentTime;

        //Resets the time span back to zero to start off the process of tracking its last harvest duration.
        m_AdjustedLifeTimeSinceLastHarvest = TimeSpan.Zero;

        //Update the state to what it would preivously be.
        m_CurrentState = GameConstants.Garden.TREE_MATURE_STAGES[0];

        //Last mature ripe stage should not be reset.
    }

    /// <summary>
    /// If a tree has entered a final stage it is not valid to reset it back to the early ripe stage as it is considered an old mature tree once it has completed its final pre mature stage.
    /// </summary>
    public override void TryResetBoostedLifeToEarlyRipeStage()
    {
        
    }

    /// <summary>
    /// Get a timestamp when a tree is guaranteed to have reached its final stage in its life cycle.
    /// </summary>
    /// <returns></returns>
    public override TimeSpan GetTotalTimeUntilRipeStage()
    {
        // A matured tree counts the regrowth stages, as GetTimeUntilRipeState does; before that,
        // the pre-mature stage list up to OldRipe gives the time to first maturity.
        TimeSpan timeStamp = GetTimeFromBirthUntilGivenStage(IsMaturedTree ? GameConstants.Garden.TREE_MATURE_STAGES : GameConstants.Garden.TREE_PRE_MATURE_GROWTH_STAGES, "OldRipe");
        return timeStamp;
    }

    /// <summary>
    /// Overriden to account for additional state variables being tracked due to lifecycle alteration.
    /// </summary>
    protected override void ResetDataVariables()
    {
        base.ResetDataVariables();

        m_FirstTimeMatureRipeDate = DateTime.MinValue;
        m_LastHarvestDateTime = DateTime.MinValue;
        m_AdjustedLifeTimeSinceLastHarvest = TimeSpan.MinValue;
    }

    /// <summary>
    /// Keeps track of the overall state of the tree in real time via the validated values.
    /// </summary>
    protected void EvaluateTreeMaturityStatus(DateTime validatedCurrentTime)
    {
        // Records only the first time OldRipe is reached; later visits keep the original date.
        if (HasPlant && m_CurrentState == "OldRipe" && m_FirstTimeMatureRipeDate == DateTime.MinValue)
        {
            m_FirstTimeMatureRipeDate = validatedCurrentTime;
        }
    }

    /// <summary>
    /// Updates the time since last harvest variable if the tree is an old tree and has sufficient data points to work with.
    /// </summary>
    /// <param name="validatedCurrentTime"></param>
    /// <param name="lastSaveDateTime"></param>
    protected void UpdateAdjustedLifeTimeSinceLastHarvest(DateTime validatedCurrentTime, DateTime lastSaveDateTime)
    {
        // Counts time only after a recorded harvest on a matured tree, so time before the first
        // harvest never enters this timer.
        if (HasPlant && IsMaturedTree && m_LastHarvestDateTime != DateTime.MinValue)
        {
            TimeSpan timeStamp = validatedCurrentTime - lastSaveDateTime;
            // The offline gap is added here. A save time later than the current time makes the gap
            // negative.
            m_AdjustedLifeTimeSinceLastHarvest += timeStamp;
        }
    }

    /// <summary>
    /// Updates the time since last harvest variable if the tree is an old tree and has sufficient data points to work with.
    /// </summary>
    /// <param name="timeIntervalInSeconds"></param>
    protected void UpdateAdjustedLifeTimeSinceLastHarvest(int timeIntervalInSeconds)
    {
        if (HasPlant && IsMaturedTree && m_LastHarvestDateTime != DateTime.MinValue)
        {
            // The constructor takes whole seconds, so a sub-second interval contributes nothing.
            TimeSpan timeStamp = new TimeSpan(0, 0, timeIntervalInSeconds);
            m_AdjustedLifeTimeSinceLastHarvest += timeStamp;
        }
    }

    /// <summary>
    /// Using the total adjusted life time update the current stage of the tree either using the pre mature or main old tree growth stages, but store the state absolutely.
    /// </summary>
    protected override void UpdateCurrentStateWithAdjustedLifetime()
    {
        List<string> stateList = null;

        TimeSpan adjustedLifeTime = TimeSpan.MinValue;

        // After the first harvest the tree follows its own timer through the mature stages, and
        // never goes back to the pre-mature list.
        if(HasHarvested)
        {
            stateList = GameConstants.Garden.TREE_MATURE_STAGES;
            adjustedLifeTime = m_AdjustedLifeTimeSinceLastHarvest;
        }
        else
        {
            stateList = GameConstants.Garden.TREE_PRE_MATURE_GROWTH_STAGES;
            adjustedLifeTime = m_PlantTotalAdjustedLifetime;
        }

        m_CurrentState = UpdatePlantStateFromTimeSpan(adjustedLifeTime, stateList);
    }

    /// <summary>
    /// Tree state does not adjust the total adjusted lifetime value at all.
    /// </summary>
    /// <param name="newState"></param>
    protected override void AdjustTotalLifetimeToState(string newState) { }

    public override Hashtable Save()
    {
        Hashtable returnValue = base.Save();

        // Guards against a null base result so the keys below always have a table to go into.
        if(returnValue == null)
        {
            returnValue = new Hashtable();
        }

        // An empty slot saves only the base data and none of the tree fields.
        if (m_PlantType == GameEnums.ePlantType.NONE)
        {
            return returnValue;
        }

        if (m_FirstTimeMatureRipeDate != DateTime.MinValue)
        {
            // Stored with the current culture's ToString, and Load reads it with DateTime.Parse,
            // so both must run under the same culture.
            returnValue.Add(SAVE_FIRST_TIME_MATURE_RIPE_DATE_KEY, m_FirstTimeMatureRipeDate.ToString());
        }
        if (m_LastHarvestDateTime != DateTime.MinValue)
        {
            returnValue.Add(SAVE_LAST_HARVEST_DATE_TIME_KEY, m_LastHarvestDateTime.ToString());
        }
        if(m_AdjustedLifeTimeSinceLastHarvest != TimeSpan.MinValue)
        {
            returnValue.Add(SAVE_ADJUSTED_LIFETIME_SINCE_LAST_HARVEST_KEY, m_AdjustedLifeTimeSinceLastHarvest.ToString());
        }
        
        return returnValue;
    }

    public override void Load(Hashtable loadedData)
    {
        base.Load(loadedData);

        // The base load has already run, so an empty table only skips the tree fields.
        if (loadedData == null || loadedData.Count <= 0)
        {
            return;
        }

        if(loadedData.ContainsKey(SAVE_PLANT_TYPE_KEY))
        {
            // The plant type is read again here so the NONE check below does not depend on the
            // base having set it.
            m_PlantType = SerializationHelper.DeSerializaEnum<GameEnums.ePlantType>(loadedData[SAVE_PLANT_TYPE_KEY].ToString());
        }

        if (m_PlantType == GameEnums.ePlantType.NONE)
        {
            return;
        }

        if (loadedData.ContainsKey(SAVE_FIRST_TIME_MATURE_RIPE_DATE_KEY))
        {
            m_FirstTimeMatureRipeDate = DateTime.Parse(loadedData[SAVE_FIRST_TIME_MATURE_RIPE_DATE_KEY].ToString());
        }

        if (loadedData.ContainsKey(SAVE_LAST_HARVEST_DATE_TIME_KEY))
        {
            m_LastHarvestDateTime = DateTime.Parse(loadedData[SAVE_LAST_HARVEST_DATE_TIME_KEY].ToString());
        }

        if(loadedData.ContainsKey(SAVE_ADJUSTED_LIFETIME_SINCE_LAST_HARVEST_KEY))
        {
            // Absent keys leave the field at its current value, so Load relies on the fields
            // already being reset beforehand.
            m_AdjustedLifeTimeSinceLastHarvest = TimeSpan.Parse(loadedData[SAVE_ADJUSTED_LIFETIME_SINCE_LAST_HARVEST_KEY].ToString());
        }
    }
}
