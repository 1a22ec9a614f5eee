/*
 * Holds plant growth timings and yield counts read from a JSON configuration whose key is
 * FILE_NAME. Both override entry points, LoadFromJsonFile and OnSwrveUpdatedJsonFile, do the same
 * work. Each turns the file into a JSON string, deserializes it into a PlantStatsConfigData and
 * then runs ValidateData. ValidateData swaps in a fixed fallback whenever the result is null or
 * any of the five growth durations equals TimeSpan.MinValue. PlantsStatsConfigData returns the
 * same m_Data instance until the next load, and PlantStatsConfigData converts the configured
 * fast-growing crop names into plant enum values in its constructor.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using UnityEngine;
using TelraTia.JsonUtilities;
using TelraTia.Configurations;

public class PlantStatsConfiguration : SwrveDynamicConfiguration
{
    private const string FILE_NAME = "PlantsStats";
    /// <summary>
    /// Used whenever validation fails, including when no file was ever loaded and m_Data is still
    /// null. The constructor keeps no water settings or fast-growing durations, so those arguments
    /// here have no effect on the result.
    /// </summary>
    private static readonly PlantStatsConfigData FALLBACK_PLANT_STATS_CONFIG_DATA = new PlantStatsConfigData(
                                                                                        cropsBirthToRipeDuration: new TimeSpan(0, 1, 0), 
                                                                                        cropsRipeToRottenDuration: new TimeSpan(14, 0, 0, 0, 0),   // 14 days
                                                                                        flowersBrithToRipeDuration: new TimeSpan(0, 3, 0),                                                                    
                                                                                        flowersRipeToRottenDuration: new TimeSpan(14, 0, 0, 0),     // 14 days
                                                                                        treesBirthToRipeDuration: new TimeSpan(8, 0, 0),
                                                                                        cropsYields: 3,
                                                                                        flowersYields: 3,
                                                                                        treeYields: 1,
                                                                                        waterStateDuration: new TimeSpan(1,0,0),
                                                                                        waterTimeMultiplier: 2,
                                                                                        fastGrowingCropsTypes: new List<string>() { GameEnums.ePlantType.TOMATO.ToString(),
                                                                                                                                    GameEnums.ePlantType.GREEN_PEPPER.ToString()},
                                                                                        fastGrowingCropsBirthToRipeDuration: new TimeSpan(0, 0, 30), 
                                                                                        fastGrowingCropsRipeToRottenDuration: new TimeSpan(14, 0, 0, 0)     // 14 days
                                                                                        );

    /// <summary>
    /// Null until a load runs; after a load it holds either deserialized data that passed
    /// validation or the shared fallback instance.
    /// </summary>
    private PlantStatsConfigData m_Data;
    public PlantStatsConfigData PlantsStatsConfigData
    {
        get
        {
            return m_Data;
        }
    }

    protected override string Key { get { return FILE_NAME; } }

    protected override void OnSwrveUpdatedJsonFile(JSONFile jsonFile)
    {
        // A null file leaves m_Data as it was, so an earlier valid load survives and the
        // validation below fails only if nothing valid was loaded before.
        if (jsonFile != null)
        {
            // The file is written back out as a JSON string and deserialized into a new
            // PlantStatsConfigData, which replaces the previous instance.
            m_Data = TelraTia.JsonUtilities.JsonConvert.Deserialize<PlantStatsConfigData>(jsonFile.ToJson(false));
        }

        ValidateData(jsonFile);
    }

    protected override void LoadFromJsonFile(JSONFile jsonFile)
    {
        // Same steps as OnSwrveUpdatedJsonFile; deserializing must stay before validating, because
        // ValidateData checks m_Data rather than the file.
        if (jsonFile != null)
        {
            m_Data = TelraTia.JsonUtilities.JsonConvert.Deserialize<PlantStatsConfigData>(jsonFile.ToJson(false));
        }

        ValidateData(jsonFile);
    }

    private void ValidateData(JSONFile jsonFile)
    {
        if (!PlantStatsConfigDataValidityCheck(m_Data))
        {
            // The file is logged as JSON, or as the text Null when there was none, to show which
            // input was rejected.
            string json = (jsonFile != null) ? jsonFile.ToJson(false) : "Null";
            Debug.LogError("[Plant Stats Configurations Error] Error parsing the Json file, reset data to fallback data. \nJsonFile: " + json);
            // From the fallback: crops ripen in one minute, flowers in three and trees in eight
            // hours; crops and flowers rot fourteen days after ripening; yields are 3, 3 and 1.
            // Every rejected load shares this one static instance.
            m_Data = FALLBACK_PLANT_STATS_CONFIG_DATA;
        }
    }

    /// <summary>
    /// TimeSpan.MinValue is the only duration value rejected; zero or negative durations, the
    /// yields and the fast-growing list are not examined.
    /// </summary>
    private bool PlantStatsConfigDataValidityCheck(PlantStatsConfigData configData)
    {
        // A null configData is treated as invalid before any field is read.
        if (configData == null ||
            configData.CropsBirthToRipeDuration == TimeSpan.MinValue ||
            configData.CropsRipeToRottenDuration == TimeSpan.MinValue ||
            configData.FlowersBirthToRipeDuration == TimeSpan.MinValue ||
            configData.FlowersRipeToRottenDuration == TimeSpan.MinValue ||
            configData.TreesBirthToRipeDuration == TimeSpan.MinValue)
        {
            return false;
        }

        return true;
    }

    public class PlantStatsConfigData
    {
        /// <summary>
        /// Each duration field is read and written through TimeSpanJsonConverter, so the JSON form
        /// of these five fields follows that converter.
        /// </summary>
        [JsonConverter(typeof(TimeSpanJsonConverter))]
        public TimeSpan CropsBirthToRipeDuration;
        [JsonConverter(typeof(TimeSpanJsonConverter))]
        public TimeSpan CropsRipeToRottenDuration;
        [JsonConverter(typeof(TimeSpanJsonConverter))]
        public TimeSpan FlowersBirthToRipeDuration;
        [JsonConverter(typeof(TimeSpanJsonConverter))]
        public TimeSpan FlowersRipeToRottenDuration;
        [JsonConverter(typeof(TimeSpanJsonConverter))]
        public TimeSpan TreesBirthToRipeDuration;
        
        /// <summary>
        /// Yield counts are copied as given, and nothing here bounds them.
        /// </summary>
        public int CropsYields;
        public int FlowersYields;
        public int TreeYields;

        /// <summary>
        /// Filled by the constructor with the named crop types; unknown names are skipped.
        /// </summary>
        private List<GameEnums.ePlantType> m_FastGrowingCropPlantTypes = new List<GameEnums.ePlantType>();

        public PlantStatsConfigData(TimeSpan cropsBirthToRipeDuration, TimeSpan cropsRipeToRottenDuration,
                                    TimeSpan flowersBrithToRipeDuration, TimeSpan flowersRipeToRottenDuration,
                                    TimeSpan treesBirthToRipeDuration, int cropsYields, int flowersYields,
                                    int treeYields, TimeSpan waterStateDuration, float waterTimeMultiplier,
                                    List<string> fastGrowingCropsTypes,
                                    TimeSpan fastGrowingCropsBirthToRipeDuration, TimeSpan fastGrowingCropsRipeToRottenDuration
                                    )
        {
            CropsBirthToRipeDuration = cropsBirthToRipeDuration;
            CropsRipeToRottenDuration = cropsRipeToRottenDuration;
            FlowersBirthToRipeDuration = flowersBrithToRipeDuration;
            FlowersRipeToRottenDuration = flowersRipeToRottenDuration;
            TreesBirthToRipeDuration = treesBirthToRipeDuration;
            CropsYields = cropsYields;
            FlowersYields = flowersYields;
            TreeYields = treeYields;
            // A null list leaves the fast-growing set empty instead of throwing.
            if (fastGrowingCropsTypes != null)
            {
                foreach (string cropsType in fastGrowingCropsTypes)
                {
                    GameEnums.ePlantType plantType;
                    // This Enum.TryParse overload is case-sensitive, so "TOMATO" matches while
                    // "tomato" is skipped; duplicates are added twice, and a numeric string parses
                    // to the enum value with that number.
                    if (Enum.TryParse(cropsType, out plantType))
                    {
                        m_FastGrowingCropPlantTypes.Add(plantType);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the internal list itself, so a caller's changes are seen by every later reader
        /// of this instance, including the shared fallback.
        /// </summary>
        public List<GameEnums.ePlantType> GetFastGrowingCropPlantTypes()
        {
            return m_FastGrowingCropPlantTypes;
        }
    }
}
