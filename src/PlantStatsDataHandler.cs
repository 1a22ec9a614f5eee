/*
 * Builds one PlantStatsData for each plant category (crops, flowers and trees) from the current
 * stats configuration, and hands them out by plant type. Initialize creates and loads the
 * configuration object and fills the table. The table is rebuilt whenever the configuration raises
 * Updated or debug mode is toggled, and debug mode swaps in a fixed built-in data set. Plant types
 * without a category fall back to crops. Watering duration and multiplier come from constants and
 * follow neither the configuration nor debug mode.
 */
using TelraTia.Configurations;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Class for providing the needful plant stats data for other components
/// </summary>

public class PlantStatsDataHandler : MonoBehaviour
{
    /// <summary>
    /// Fixed values used in place of the loaded configuration while debug mode is on; they are the
    /// same on every run.
    /// </summary>
    private static readonly PlantStatsConfiguration.PlantStatsConfigData DEBUG_PLANT_STATS_CONFIG_DATA = new PlantStatsConfiguration.PlantStatsConfigData(
            new TimeSpan(0, 1, 0),
            new TimeSpan(0, 1, 0),
            new TimeSpan(0, 1, 0),
            new TimeSpan(0, 1, 0),
            new TimeSpan(0, 1, 0),
            3,
            3,
            1,
            new TimeSpan(1, 0, 0),
            2,
            new List<string>(){
                nameof(GameEnums.ePlantType.TOMATO),
                nameof(GameEnums.ePlantType.GREEN_PEPPER)
            },
            new TimeSpan(0, 0, 30),
            new TimeSpan(0, 1, 0)
        );

    /// <summary>
    /// Rebuilt as a whole by PopulatePlatsStatsDatabase, so every plant of a category shares one
    /// PlantStatsData instance until the next rebuild.
    /// </summary>
    private Dictionary<GameEnums.ePlantCategory, PlantStatsData> m_GenericPlantStatsDatas = new Dictionary<GameEnums.ePlantCategory, PlantStatsData>();

    private PlantStatsConfiguration m_PlantStatsConfiguration;
    /// <summary>
    /// The values the generators read: either the loaded configuration's data or
    /// DEBUG_PLANT_STATS_CONFIG_DATA.
    /// </summary>
    private PlantStatsConfiguration.PlantStatsConfigData m_CurrentPlantStatsConfigData;
    private bool m_IsUsingDebugData = false;


    public bool IsUsingDebugData
    {
        get => m_IsUsingDebugData;
    }
    /// <summary>
    /// GrowthData uses these to set a watering window's end and its boost; both are constants, so
    /// debug mode does not change them.
    /// </summary>
    public TimeSpan WateredStateDuration
    {
        get
        {
            return GameConstants.Garden.DEFAULT_WATERING_EFFECT_TIME_SPAN;
        }
    }
    public float WaterTimeMultiplier
    {
        get
        {
            return GameConstants.Garden.DEFAULT_WATER_TIME_MULTIPLIER;
        }
    }


    /// <summary>
    /// Called by unity when it is time to destroy this data handler
    /// </summary>
    private void OnDestroy()
    {
        CleanUp();
    }
    
    /// <summary>
    /// Initializes this data handler
    /// </summary>
    public void Initialize()
    {
        // A runtime ScriptableObject instance owned by this handler; CleanUp unsubscribes from it
        // and destroys it.
        m_PlantStatsConfiguration = ScriptableObject.CreateInstance<PlantStatsConfiguration>();
        m_PlantStatsConfiguration.Load();
        // Later configuration updates rebuild the table through OnPlantStatusUpdated.
        m_PlantStatsConfiguration.Updated += OnPlantStatusUpdated;

        m_CurrentPlantStatsConfigData = m_PlantStatsConfiguration.PlantsStatsConfigData;
        PopulatePlatsStatsDatabase();
    }

    /// <summary>
    /// Called to make this data handler release the resources it uses and set back to its initial state
    /// </summary>
    public void CleanUp()
    {
        // The null check lets CleanUp run again, as from OnDestroy after an explicit call, without
        // touching a destroyed object. Afterwards the table is empty, so GetPlantStatsData returns
        // null until Initialize runs again.
        if (m_PlantStatsConfiguration != null)
        {
            m_PlantStatsConfiguration.Updated -= OnPlantStatusUpdated;
            Destroy(m_PlantStatsConfiguration);
            m_PlantStatsConfiguration = null;
        }

        if (m_GenericPlantStatsDatas != null)
        {
            m_GenericPlantStatsDatas.Clear();
        }
    }

    /// <summary>
    /// Called to set debug data mode on or not
    /// </summary>
    /// <param name="setToDebug">whether to set to debug mode or not</param>
    public void SetDebugData(bool setToDebug)
    {
        m_IsUsingDebugData = setToDebug;
        if (m_IsUsingDebugData)
        {
            m_CurrentPlantStatsConfigData = DEBUG_PLANT_STATS_CONFIG_DATA;
        }
        else
        {
            // Switching back reads from the loaded configuration, which exists only after
            // Initialize.
            m_CurrentPlantStatsConfigData = m_PlantStatsConfiguration.PlantsStatsConfigData;
        }

        PopulatePlatsStatsDatabase();
    }

    /// <summary>
    /// Called to get a plant's stats data
    /// </summary>
    /// <param name="plantType">plant type to get stats data for</param>
    /// <returns>the plant's stats data</returns>
    public PlantStatsData GetPlantStatsData(GameEnums.ePlantType plantType)
    {
        GameEnums.ePlantCategory plantCategory = GameEnums.ePlantCategory.NONE;
        // Types missing from the category map are treated as crops and get the crop data; null
        // comes back only when the table has not been filled or has been cleared.
        if (GameConstants.Garden.PLANT_TYPE_TO_CATEGORY.ContainsKey(plantType))
        {
            plantCategory = GameConstants.Garden.PLANT_TYPE_TO_CATEGORY[plantType];
        }
        else
        {
            plantCategory = GameEnums.ePlantCategory.CROPS;
        }

        if (m_GenericPlantStatsDatas.ContainsKey(plantCategory))
        {
            return m_GenericPlantStatsDatas[plantCategory];
        }

        return null;
    }

    /// <summary>
    /// Called to update current plant stats config data
    /// </summary>
    /// <param name="config">new config data</param>
    private void OnPlantStatusUpdated(DynamicConfiguration config)
    {
        // A configuration update while debug mode is on still rebuilds the table, but from the
        // debug values, so debug data stays in force.
        if (m_IsUsingDebugData)
        {
            m_CurrentPlantStatsConfigData = DEBUG_PLANT_STATS_CONFIG_DATA;
        }
        else
        {
            m_CurrentPlantStatsConfigData = m_PlantStatsConfiguration.PlantsStatsConfigData;
        }

        PopulatePlatsStatsDatabase();
    }

    /// <summary>
    /// Called to populate plants stats database from current plant stats config data
    /// </summary>
    private void PopulatePlatsStatsDatabase()
    {
        // Clear is required before the Adds, because Dictionary.Add throws on a key that is
        // already present.
        m_GenericPlantStatsDatas.Clear();
        m_GenericPlantStatsDatas.Add(GameEnums.ePlantCategory.CROPS, GenerateCropStatsData());
        m_GenericPlantStatsDatas.Add(GameEnums.ePlantCategory.FLOWERS, GenerateFlowerStatsData());
        m_GenericPlantStatsDatas.Add(GameEnums.ePlantCategory.TREES, GenerateTreeStatsData());
    }

    /// <summary>
    /// Called to generate crop stats data source
    /// </summary>
    /// <returns>crop stats data</returns>
    private PlantStatsData GenerateCropStatsData()
    {
        // The configured birth-to-ripe time is split evenly across the three growing states, so 9
        // hours gives Seedling, Leaves and Blooming 3 hours each. Ripe and Rotten each last the
        // ripe-to-rotten duration.
        TimeSpan birthToRipeDuration = TimeSpan.FromSeconds(m_CurrentPlantStatsConfigData.CropsBirthToRipeDuration.TotalSeconds / 3d);
        List<KeyValuePair<string, TimeSpan>> stateToDurationDatas = new List<KeyValuePair<string, TimeSpan>>()
                {
                    new KeyValuePair<string, TimeSpan>("Seedling", birthToRipeDuration),
                    new KeyValuePair<string, TimeSpan>("Leaves", birthToRipeDuration),
                    new KeyValuePair<string, TimeSpan>("Blooming", birthToRipeDuration),
                    new KeyValuePair<string, TimeSpan>("Ripe", m_CurrentPlantStatsConfigData.CropsRipeToRottenDuration),
                    new KeyValuePair<string, TimeSpan>("Rotten", m_CurrentPlantStatsConfigData.CropsRipeToRottenDuration),
                };

        // Only Ripe is given a yield count, and GrowthData.GeneratePlantStatsInfo checks the yield
        // count to report HARVEST.
        List<KeyValuePair<string, int>> stateToYieldsDatas = new List<KeyValuePair<string, int>>()
                {
                    new KeyValuePair<string, int>("Ripe", m_CurrentPlantStatsConfigData.CropsYields)
                };

        PlantStatsData plantStatsData = new PlantStatsData(stateToDurationDatas, stateToYieldsDatas);

        return plantStatsData;
    }

    /// <summary>
    /// Called to generate flower stats data source
    /// </summary>
    /// <returns>flower stats data</returns>
    private PlantStatsData GenerateFlowerStatsData()
    {
        // Same layout as crops, read from the flower fields of the configuration.
        TimeSpan birthToRipeDuration = TimeSpan.FromSeconds(m_CurrentPlantStatsConfigData.FlowersBirthToRipeDuration.TotalSeconds / 3d);
        List<KeyValuePair<string, TimeSpan>> stateToDurationDatas = new List<KeyValuePair<string, TimeSpan>>()
                {
                    new KeyValuePair<string, TimeSpan>("Seedling", birthToRipeDuration),
                    new KeyValuePair<string, TimeSpan>("Leaves", birthToRipeDuration),
                    new KeyValuePair<string, TimeSpan>("Blooming", birthToRipeDuration),
                    new KeyValuePair<string, TimeSpan>("Ripe", m_CurrentPlantStatsConfigData.FlowersRipeToRottenDuration),
                    new KeyValuePair<string, TimeSpan>("Rotten", m_CurrentPlantStatsConfigData.FlowersRipeToRottenDuration),
                };

        List<KeyValuePair<string, int>> stateToYieldsDatas = new List<KeyValuePair<string, int>>()
                {
                    new KeyValuePair<string, int>("Ripe", m_CurrentPlantStatsConfigData.FlowersYields)
                };

        PlantStatsData plantStatsData = new PlantStatsData(stateToDurationDatas, stateToYieldsDatas);
        return plantStatsData;
    }


    /// <summary>
    /// Called to generate tree stats data source
    /// </summary>
    /// <returns>tree stats data</returns>
    private PlantStatsData GenerateTreeStatsData()
    {
        // Each of the five tree states gets a quarter of the configured birth-to-ripe time.
        // TreeSprout through OldBlooming add up to that time and OldRipe lasts one quarter more,
        // so 8 hours gives 2 hours per state and 10 hours in all.
        TimeSpan birthToRipeDuration = TimeSpan.FromSeconds(m_CurrentPlantStatsConfigData.TreesBirthToRipeDuration.TotalSeconds / 4d);
        List<KeyValuePair<string, TimeSpan>> stateToDurationDatas = new List<KeyValuePair<string, TimeSpan>>()
                {
                    new KeyValuePair<string, TimeSpan>("TreeSprout", birthToRipeDuration),
                    new KeyValuePair<string, TimeSpan>("MatureLeaves", birthToRipeDuration),
                    new KeyValuePair<string, TimeSpan>("OldLeaves", birthToRipeDuration),
                    new KeyValuePair<string, TimeSpan>("OldBlooming", birthToRipeDuration),
                    new KeyValuePair<string, TimeSpan>("OldRipe", birthToRipeDuration),
                };

        // Yields sit on OldRipe, the last listed tree state.
        List<KeyValuePair<string, int>> stateToYieldsDatas = new List<KeyValuePair<string, int>>()
                {
                    new KeyValuePair<string, int>("OldRipe", m_CurrentPlantStatsConfigData.TreeYields)
                };

        PlantStatsData plantStatsData = new PlantStatsData(stateToDurationDatas, stateToYieldsDatas);

        return plantStatsData;
    }



}
