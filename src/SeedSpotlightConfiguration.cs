/*
 * Reads the seed spotlight settings from a dynamic JSON configuration whose key the base class
 * gets from Key, and turns them into a SeedSpotlightData object. That object holds a frequency, a
 * once-per-session flag, one given quantity for each plant category, and the lists of spotlight
 * and sub seeds with their dates. Each of the two override hooks replaces m_Data only when the
 * file passed in is non-null. Data stays null until a deserialization succeeds.
 */
using TelraTia.JsonUtilities;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This class reads the values from the SeedSpotlight.json file from Swrve
/// </summary>
public class SeedSpotlightConfiguration : TelraTia.Configurations.SwrveDynamicConfiguration
{
    /// <summary>
    /// Returned through Key, so the base class looks up the configuration under this name.
    /// </summary>
    private const string FILENAME = "SeedSpotlight";

    public class SeedSpotlightData
    {
        public int Frequency;
        public bool OncePerSession;
        public int GivenTreeQuantity;
        public int GivenCropQuantity;
        public int GivenFlowerQuantity;

        /// <summary>
        /// Both lists start empty, so a freshly built instance never holds null lists.
        /// </summary>
        public List<SeedSpotlightEntry> VIPSeeds = new List<SeedSpotlightEntry>();
        public List<SubSeedEntry> SubSeeds = new List<SubSeedEntry>();
    }

    public class SeedSpotlightEntry
    {
        public string PlantType;
        public DateTime StartDate;
        public DateTime EndDate;
        public bool IsActive;
        public bool IgnoreTime;
    }

    public class SubSeedEntry
    {
        public string PlantType;
        public DateTime ReleaseDate;
        public bool IsActive;
        public bool IgnoreTime;
    }

    protected override string Key { get { return FILENAME; } }
    public SeedSpotlightData Data { get { return m_Data; } }

    /// <summary>
    /// Replaced as a whole on each successful load or update, never merged with the previous
    /// values.
    /// </summary>
    private SeedSpotlightData m_Data;

    protected override void OnSwrveUpdatedJsonFile(JSONFile jsonFile)
    {
        if (jsonFile != null)
        {
            m_Data = JsonConvert.Deserialize<SeedSpotlightData>(jsonFile.ToJson(false));
        }
    }

    protected override void LoadFromJsonFile(JSONFile jsonFile)
    {
        if (jsonFile != null)
        {
            // A parse failure is logged and m_Data keeps whatever it held before, which may still
            // be null.
            try
            {
                m_Data = JsonConvert.Deserialize<SeedSpotlightData>(jsonFile.ToJson(false));
            }
            catch (Exception ex)
            {

                // The message points at dates because StartDate, EndDate and ReleaseDate are
                // DateTime fields that must parse from the JSON.
                Debug.LogErrorFormat("Cannot deserialize SeedSpotlight.json as the format is invalid! Are all the dates valid? Error:\n{0}", ex.ToString());
            }
        }
    }
}
