using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Services in charge of updating all data on existing plants in the garden as well as all their corresponding timers and states.
/// Plant states also control when given plants require user attention, and therefore, linked screen notifications too.
/// </summary>
public class PlantEvolutionService : MonoBehaviour
{
    #region Constant Data
    /// <summary>
    /// Update interval in seconds when running outside of the garden.
    /// </summary>
    private const float UPDATE_INTERAVAL_OUTSIDE_OF_GARDEN_IN_SECONDS = 25f;

    /// <summary>
    /// Update interval in seconds when running inside of the garden.
    /// </summary>
    private const float UPDATE_INTERVAL_INSIDE_OF_GARDEN_IN_SECONDS = 1f;
    #endregion Constant Data

    #region Inspector Fields
    [Header("PlantEvolutionService - Components")]
    [SerializeField]
    private PlantStatsDataHandler m_PlantsStatsHandler;
    #endregion Inspector Fields

    #region Data
    /// <summary>
    /// Called when a growth data status changes.
    /// </summary>
    private Action<GrowthData> m_OnGrowthDataStatusChanged;
    /// <summary>
    /// Removing before adding keeps a handler from being subscribed twice.
    /// </summary>
    public event Action<GrowthData> OnGrowthDataStatusChanged
    {
        add
        {
            m_OnGrowthDataStatusChanged -= value;
            m_OnGrowthDataStatusChanged += value;
        }
        remove
        {
            m_OnGrowthDataStatusChanged -= value;
        }
    }

    /// <summary>
    /// Whether the user is currently in the garden or not.
    /// </summary>
    private bool m_CurrentlyInGarden;

    /// <summary>
    /// Existing growthdatas in the garden.
    /// </summary>
    private Dictionary<string, GrowthData> m_GrowthDatas = new Dictionary<string, GrowthData>();

    /// <summary>
    /// Timer that controls the intervals in which the service will update all plants and relevant timing.
    /// </summary>
    private Timer m_UpdateIntervalTimer = new Timer(0, false);

    /// <summary>
    /// Time at which the game was paused.
    /// </summary>
    private DateTime m_DateTimeWhenPaused = DateTime.MinValue;

    public PlantStatsDataHandler PlantStatsDataHandler
    {
        get
        {
            return m_PlantsStatsHandler;
        }
    }

    /// <summary>
    /// Retrieves the currently valid update interval.
    /// </summary>
    private float CurrentUpdateInterval
    {
        get
        {
            if (CurrentlyInGarden)
            {
                return UPDATE_INTERVAL_INSIDE_OF_GARDEN_IN_SECONDS;
            }
            else
            {
                return UPDATE_INTERAVAL_OUTSIDE_OF_GARDEN_IN_SECONDS;
            }
        }
    }

    private bool CurrentlyInGarden
    {
        get
        {
            return m_CurrentlyInGarden;
        }
    }
    #endregion Data

    #region MonoBehaviour
    private void Update()
    {
        // The timer ignores the pause manager, which is set in Init, so time spent paused is
        // caught up in OnApplicationPause instead.
        m_UpdateIntervalTimer.Update();
    }

    private void OnDestroy()
    {
        CleanUp();
    }
    #endregion MonoBehaviour

    #region ApplicationEvents
    private void OnApplicationPause(bool isPaused)
    {
        if(isPaused)
        {
            SaveToFile();
            // The pause time is taken from the validated clock, so the resume delta uses the same
            // time source.
            m_DateTimeWhenPaused = ValidatedTimeHelper.CurrentTime;
        }
        else
        {
            DateTime timeNow = ValidatedTimeHelper.CurrentTime;

            // MinValue marks that no pause was recorded, so a resume without a matching pause
            // applies no delta.
            if (m_DateTimeWhenPaused != DateTime.MinValue)
            {
                TimeSpan timeSpan = timeNow - m_DateTimeWhenPaused;

                foreach (var kvp in m_GrowthDatas)
                {
                    // Example: a 90.7 s pause passes 90 s, because the cast truncates fractional
                    // seconds.
                    kvp.Value.UpdateWithValidatedTimeInterval((int)timeSpan.TotalSeconds, timeNow);
                }

                // This also adds the timer's partial interval and restarts the timer.
                FinishCurrentTimeInterval();
                m_DateTimeWhenPaused = DateTime.MinValue;
            }
        }
    }

    private void OnApplicationQuit()
    {
        SaveToFile();
    }
    #endregion ApplicationEvents

    #region Init
    /// <summary>
    /// Initializes stuff.
    /// </summary>
    public void Init()
    {
        m_GrowthDatas.Clear();

        m_PlantsStatsHandler.Initialize();

        LoadFromFile();
        // Loaded plants are moved up to the current time before the timer starts its intervals.
        InitializeGrowthDatasToLatestDate();

        m_UpdateIntervalTimer.IsHandlingPauseManager = false;
        // Init subscribes with += and does not remove first, so calling Init twice would run
        // FinishCurrentTimeInterval twice per tick.
        m_UpdateIntervalTimer.m_OnDone += FinishCurrentTimeInterval;
        m_UpdateIntervalTimer.Start(CurrentUpdateInterval);
    }

    public void CleanUp()
    {
        // Cleanup references.
        if(m_GrowthDatas != null)
        {
            foreach(var kvp in m_GrowthDatas)
            {
                kvp.Value.OnStatusChanged -= OnGrowthDataStatusUpdated;
                kvp.Value.CleanUp();
            }

            m_GrowthDatas.Clear();
            // After CleanUp the dictionary is null, so methods that iterate m_GrowthDatas would
            // throw if called later.
            m_GrowthDatas = null;
        }

        m_OnGrowthDataStatusChanged = null;

        if (m_UpdateIntervalTimer != null)
        {
            m_UpdateIntervalTimer.m_OnDone -= FinishCurrentTimeInterval;
            m_UpdateIntervalTimer.Stop();
        }

        m_PlantsStatsHandler.CleanUp();
    }

    /// <summary>
    /// Gets growth data corresponding to a specific soil ID.
    /// </summary>
    /// <param name="soilID"></param>
    /// <returns></returns>
    public GrowthData GetGrowthData(string soilID)
    {
        // Return early if already there.
        if(m_GrowthDatas.ContainsKey(soilID))
        {
            return m_GrowthDatas[soilID];
        }

        // Build a new GrowthData otherwise and add it.
        GrowthData newGrowthData = new GrowthData(soilID);
        // A GrowthData is created on first lookup, so any unknown soil ID, even from a load, adds
        // an entry and a status subscription.
        m_GrowthDatas.Add(soilID, newGrowthData);
        newGrowthData.OnStatusChanged += OnGrowthDataStatusUpdated;

        return newGrowthData;
    }

    /// <summary>
    /// Updates the growth data for a set soil component.
    /// </summary>
    /// <param name="soilComponent"></param>
    public void UpdateDataFromSoilComponent(SoilComponent soilComponent)
    {
        string soilID = soilComponent.SoilID;
        GrowthData growthData = GetGrowthData(soilID);
        growthData.UpdateDataFromSoilComponent(soilComponent);
    }

    /// <summary>
    /// sets whether we are currently inside the garden or not, to improve the update rate.
    /// </summary>
    /// <param name="currentlyInGarden"></param>
    public void SetCurrentlyInGarden(bool currentlyInGarden)
    {
        m_CurrentlyInGarden = currentlyInGarden;

        // This ends the running interval so the time spent so far is credited and the new rate
        // applies immediately.
        FinishCurrentTimeInterval();
    }

    /// <summary>
    /// Applies fertilizer on a given soil patch.
    /// </summary>
    public void ApplyFertilizerOnSoilPatch(string soilID)
    {
        DateTime nowTime = ValidatedTimeHelper.CurrentTime;
        GrowthData growthData = GetGrowthData(soilID);
        growthData.ApplyFertilizer(nowTime);
    }

    /// <summary>
    /// Applies watering effect on a soil patch.
    /// </summary>
    public void ApplyWateringOnSoiPatch(string soilID)
    {
        DateTime nowTime = ValidatedTimeHelper.CurrentTime;
        GrowthData growthData = GetGrowthData(soilID);
        growthData.ApplyWateringEffect(nowTime);
    }

    /// <summary>
    /// Touches the plant on a soil patch.
    /// </summary>
    public void StartHarvestOnSoilPatch(string soilID)
    {
        DateTime nowTime = ValidatedTimeHelper.CurrentTime;
        GrowthData growthData = GetGrowthData(soilID);
        growthData.StartHarvest(nowTime);
    }

    /// <summary>
    /// Gets the most urgent plant status info from all possible soil patches.
    /// </summary>
    public PlantStatusInfo GetMostUrgentPlantStatusInfo()
    {
        PlantStatusInfo currentMostUrgentPlantInfo = new PlantStatusInfo(
            GameEnums.ePlantType.NONE,
            GameEnums.ePlantNeedsType.NONE,
            TimeSpan.MinValue);

        foreach (var kvp in m_GrowthDatas)
        {
            PlantStatusInfo otherInfo = kvp.Value.GeneratePlantStatsInfo();

            // Ties keep the earlier entry. The NONE placeholder returns unchanged when there are
            // no growth datas.
            currentMostUrgentPlantInfo = currentMostUrgentPlantInfo.IsMoreUrgentThan(otherInfo) ? currentMostUrgentPlantInfo : otherInfo;
        }

        return currentMostUrgentPlantInfo;
    }

    /// <summary>
    /// Retrieves whether any plant is currently ripe and wants to be harvested. Useful for checking attraction to a user.
    /// </summary>
    /// <returns></returns>
    public bool IsOnePlantRipe()
    {
        if (m_GrowthDatas != null && m_GrowthDatas.Count > 0)
        {
            foreach (KeyValuePair<string, GrowthData> pair in m_GrowthDatas)
            {
                if (pair.Value.PlantGrowthData.HasPlant)
                {
                    // These state names are compared as exact, case-sensitive strings.
                    if (pair.Value.PlantGrowthData.CurrentState == "Ripe" ||
                        pair.Value.PlantGrowthData.CurrentState == "OldRipe")
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }
    #endregion Init

    #region Save/Load
    private void LoadFromFile()
    {
        // Make sure the Save Manager Service is available.
        if (ApplicationServices.IsInstanceNull || ApplicationServices.Instance.SaveManagerService == null)
        {
            return;
        }

        // The loop below would throw if LoadGardenData returned null.
        Hashtable gardenData = ApplicationServices.Instance.SaveManagerService.LoadGardenData();

        // Iterate through the individual types
        foreach (DictionaryEntry entry in gardenData)
        {
            string key = entry.Key.ToString();
            Hashtable value = entry.Value as Hashtable;

            GrowthData growthData = GetGrowthData(key);
            // A value that is not a Hashtable reaches Load as null.
            growthData.Load(value);
        }
    }

    private void SaveToFile()
    {
        // Make sure the Save Manager Service is available.
        if(ApplicationServices.IsInstanceNull || ApplicationServices.Instance.SaveManagerService == null)
        {
            return;
        }

        // Cache the time in which the save is being generated.
        DateTime nowDate = ValidatedTimeHelper.CurrentTime;

        Hashtable hashtable = new Hashtable();
        foreach (KeyValuePair<string, GrowthData> kvp in m_GrowthDatas)
        {
            // Every entry is saved with the same timestamp, so all plants are stamped
            // consistently.
            hashtable.Add(kvp.Key.ToString(), kvp.Value.Save(nowDate));
        }
        ApplicationServices.Instance.SaveManagerService.SaveGardenData(hashtable);
    }

    /// <summary>
    /// Ensures all growth datas are updated to the current system time.
    /// </summary>
    private void InitializeGrowthDatasToLatestDate()
    {
        DateTime nowTime = ValidatedTimeHelper.CurrentTime;
        foreach (var kvp in m_GrowthDatas)
        {
            kvp.Value.InitializeWithCurrentDateTime(nowTime);
        }
    }

    /// <summary>
    /// Called by the local timer, this will update all exisiting GrowthDatas taking into account any time passed since the last update.
    /// </summary>
    private void FinishCurrentTimeInterval()
    {
        DateTime currentTime = ValidatedTimeHelper.CurrentTime;
        // The cast truncates fractional seconds. With a 1 s interval, up to just under a second
        // can be dropped on each early finish.
        int timePassed = (int)m_UpdateIntervalTimer.TimeSpent;

        foreach (var kvp in m_GrowthDatas)
        {
            kvp.Value.UpdateWithValidatedTimeInterval(timePassed, currentTime);
        }

        m_UpdateIntervalTimer.Start(CurrentUpdateInterval);
    }
    #endregion Save/Load

    #region PrivateMethods
    private void OnGrowthDataStatusUpdated(GrowthData growthData)
    {
        // SafeInvoke is used because the handler is null when nothing has subscribed or after
        // CleanUp.
        m_OnGrowthDataStatusChanged.SafeInvoke(growthData);
    }
    #endregion PrivateMethods
}
