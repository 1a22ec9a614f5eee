/*
 * Picks the currently running seed spotlight from a dynamic configuration and locks or unlocks
 * seeds according to their spotlight and release dates. It also builds weighted basic and VIP seed
 * pools for gifts and gates a seed popup to at most once per day. Init calls Load, which loads the
 * configuration and calls ParseSpotlightEvents. That method rebuilds the date-sorted spotlight and
 * sub seed lists, and then RefreshData recomputes the active spotlight, lock states and pools. A
 * configuration Updated event repeats the parse-and-refresh path. Seen spotlight, popup day and
 * collection day are persisted through SaveManager so the gates survive restarts.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using TelraTia.Configurations;

public class SeedSpotlightService : MonoBehaviour
{
    private const string GENERIC_TITLE_CONCATENATE = "SEED_RELEASE_GENERIC_TITLE_MONTH_CONCA_01";
    private const string GENERIC_HARVEST_FESTIVAL_KEY = "SEED_RELEASE_GENERIC_TITLE_FESTIVAL";
    public const string SEED_RELEASE_GENERIC_TITLE_SEASON = "SEED_RELEASE_GENERIC_TITLE_SEASON";
    /// <summary>
    /// Stores the plant type of the last spotlight seen, so a new spotlight can be detected across
    /// sessions.
    /// </summary>
    private const string LAST_SEEN_SPOTLIGHT_KEY = "LAST_SEEN_SPOTLIGHT";
    private const string LAST_SEEN_POPUP_DAY_KEY = "LAST_SEEN_POPUP_DAY";
    private const string LAST_COLLECTION_DAY = "LAST_COLLECTION_DAY";
    private const string SEED_POP_UP_PREFAB_PATH = "Prefabs/UI/SeedSpotlightPopup";
    /// <summary>
    /// Dates are written with the short date pattern and read back with DateTime.Parse, so both
    /// sides rely on the same culture.
    /// </summary>
    private const string DATETIME_FORMATTER = "d";
    private const int MAX_FESTIVAL_LENGTH = 14;
    private const double DAY_IN_HOURS = 24;

    [SerializeField]
    private SeedData m_SeedData;

    /// <summary>
    /// Counts qualifying popup checks since the last show. It is compared with the configured
    /// Frequency in CanShowPopup.
    /// </summary>
    private int m_ShowAttempts;
    private string m_GeneratedString;
    private bool m_HasShownThisSession = false;
    private bool m_DidStartNewSpotlightThisSession = false;
    private bool m_IsLastDayForSpotlight;

    private SeedSpotlightConfiguration m_Configuration;
    private SeedSpotlight m_ActiveSeedSpotlight;
    private SeedData.SeedTypeToSeedData m_ActiveSeedData;
    private SeedSpotlightPopup m_SeedPopupInstance;
    private bool m_SeedPopupShowing = false;
    /// <summary>
    /// Kept sorted by start date, so the first active entry found is the earliest-starting one.
    /// </summary>
    private List<SeedSpotlight> m_VIPSeedSpotlights = new List<SeedSpotlight>();
    private List<SeedSpotlightConfiguration.SubSeedEntry> m_SubSeeds = new List<SeedSpotlightConfiguration.SubSeedEntry>();
    /// <summary>
    /// Each seed appears here once per unit of its weight, so a uniform random index gives a
    /// weighted pick.
    /// </summary>
    private List<SeedData.SeedTypeToSeedData> m_BasicWeightedSeedGifts = new List<SeedData.SeedTypeToSeedData>();
    private List<SeedData.SeedTypeToSeedData> m_VIPWeightedSeedGifts = new List<SeedData.SeedTypeToSeedData>();

    public SeedSpotlightConfiguration ActiveConfiguration { get { return m_Configuration; } }
    public SeedData.SeedTypeToSeedData ActiveSeedData { get { return m_ActiveSeedData; } }
    public SeedSpotlight ActiveSpotlightSeed { get { return m_ActiveSeedSpotlight; } }
    public bool HasShownThisSession { get { return m_HasShownThisSession; } }
    public bool DidStartNewSpotlightThisSession { get { return m_DidStartNewSpotlightThisSession; } }
    public bool IsLastDayForSpotlight { get { return m_IsLastDayForSpotlight; } }
    public static bool SkipSeedPayoff { get; set; } = false;
    public bool IsInDebugReleaseMode { get; set; } = false;
    public bool IsShowingSeedPopup { get { return m_SeedPopupShowing; } }

    private void OnDestroy()
    {
        DeregisterConfigurationCallbacks();
    }

    #region Initialization
    /// <summary>
    /// Load must run before the garden consumables call so that seed lock states and pools are
    /// already built.
    /// </summary>
    public void Init()
    {
        Load();
        ApplicationServices.Instance.WinnableObjectManagerService.TryApplyGardenConsumablesInitialAmount();
    }
    #endregion

    #region Public Interface
    /// <summary>
    /// Returns true only when the active spotlight reference differs from the previous one,
    /// including changes to or from null.
    /// </summary>
    public bool Refresh()
    {
        SeedSpotlight cachedSeed = m_ActiveSeedSpotlight;
        m_ActiveSeedSpotlight = GetActiveSeedSpotlight();
        if (m_ActiveSeedSpotlight != null)
        {
            // The seed data is non-null here because IsSeedSpotlightActive only accepts spotlights
            // whose plant type has seed data.
            m_ActiveSeedData = GetSeedTypeToSeedData(m_ActiveSeedSpotlight.Data.PlantType);
            // Compares hours left, not calendar days. For example, an end at 18:00 tomorrow
            // checked at 20:00 today leaves 22 hours, so this is the last day.
            m_IsLastDayForSpotlight = (m_ActiveSeedSpotlight.Data.EndDate - ValidatedTimeHelper.CurrentTime).TotalHours <= DAY_IN_HOURS;
            string lastSeenSeed = SaveManager.Instance.Load(LAST_SEEN_SPOTLIGHT_KEY, string.Empty);
            // The flag is set only when the saved plant type differs, and nothing in this class
            // sets it back to false.
            if (string.IsNullOrEmpty(lastSeenSeed) || lastSeenSeed != m_ActiveSeedSpotlight.Data.PlantType)
            {
                SaveManager.Instance.Save(LAST_SEEN_SPOTLIGHT_KEY, m_ActiveSeedSpotlight.Data.PlantType);
                m_DidStartNewSpotlightThisSession = true;
            }

            // A running spotlight's seed is always unlocked, even if date handling elsewhere had
            // locked it.
            if (m_ActiveSeedData.IsLocked)
            {
                m_ActiveSeedData.UnlockSeed();
            }
        }
        return cachedSeed != m_ActiveSeedSpotlight;
    }

    public string GenerateHeaderString()
    {
        int lengthInDays = (m_ActiveSeedSpotlight.Data.EndDate - m_ActiveSeedSpotlight.Data.StartDate).Days;

        m_GeneratedString = LocalizationManager.Instance.GetLocalizedString(SEED_RELEASE_GENERIC_TITLE_SEASON);

        return m_GeneratedString;
    }

    public string GenerateCropTitleString()
    {
        return LocalizationManager.Instance.GetLocalizedString(m_ActiveSeedData.LocalizationKey);
    }

    public void SetShownThisSession()
    {
        m_HasShownThisSession = true;
    }

    /// <summary>
    /// The popup is created only if every gate in CanShowPopup passes and the prefab exists under
    /// Resources.
    /// </summary>
    public void TryShowSeedPopup()
    {
        if (CanShowPopup())
        {
            SeedSpotlightPopup seedSpotlightPopup = Resources.Load<SeedSpotlightPopup>(SEED_POP_UP_PREFAB_PATH);
            if (seedSpotlightPopup != null)
            {
                m_SeedPopupInstance = Instantiate(seedSpotlightPopup);
                m_SeedPopupInstance.transform.parent = this.transform;

                if (m_SeedPopupInstance != null)
                {
                    // The day is saved before the popup shows, so any further check on the same
                    // date fails the day gate.
                    SaveLastSeedPopupViewedTime();
                    m_SeedPopupShowing = true;
                    m_SeedPopupInstance.Initialize(OnCloseSeedPopup);
                    m_SeedPopupInstance.ShowPopup();
                }
            }
        }
    }

    public void SaveCollectionTime()
    {
        SaveManager.Instance.Save(LAST_COLLECTION_DAY,  ValidatedTimeHelper.CurrentTime.Date.ToString(DATETIME_FORMATTER));
    }

    public DateTime LoadCollectionTime()
    {
        // When nothing is saved, the default parses back to DateTime.MinValue.Date, which
        // CanCollectSeeds treats as never collected.
        return DateTime.Parse(SaveManager.Instance.Load(LAST_COLLECTION_DAY, DateTime.MinValue.Date.ToString(DATETIME_FORMATTER)));
    }

    public SeedData.SeedTypeToSeedData GetSeedTypeToSeedData(string seedName)
    {
        // Returns the first entry whose name matches, or null when none does.
        return m_SeedData.SeedTypeToData.Find(x => x.PlantTypeName == seedName);
    }

    public SeedData.SeedTypeToSeedData GetSeedFromBasicPool()
    {
        return GetSeedFromPool(m_BasicWeightedSeedGifts);
    }

    public SeedData.SeedTypeToSeedData GetSeedFromVIPPool()
    {
        return GetSeedFromPool(m_VIPWeightedSeedGifts);
    }

    /// <summary>
    /// When one pool is empty, the other is used outright. Otherwise a pool is chosen in proportion
    /// to its size.
    /// </summary>
    public SeedData.SeedTypeToSeedData GetSeedFromTotalPool()
    {
        if(m_VIPWeightedSeedGifts == null || m_VIPWeightedSeedGifts.Count == 0)
        {
            return GetSeedFromBasicPool();
        }
        else if(m_BasicWeightedSeedGifts == null || m_BasicWeightedSeedGifts.Count == 0)
        {
            return GetSeedFromVIPPool();
        }

        // The upper bound is exclusive. With 6 basic and 4 VIP entries, values 0 to 5 (60%) pick
        // the basic pool and 6 to 9 pick VIP.
        int randomValue = UnityEngine.Random.Range(0, m_VIPWeightedSeedGifts.Count + m_BasicWeightedSeedGifts.Count);

        if (randomValue < m_BasicWeightedSeedGifts.Count)
        {
            return GetSeedFromBasicPool();
        }

        return GetSeedFromVIPPool();
    }
    #endregion

    #region Private Methods

    private void Load()
    {
        LoadConfiguration();
        ParseSpotlightEvents(m_Configuration);
        RefreshData();
    }

    /// <summary>
    /// Refresh runs first because the VIP lock pass skips the active spotlight's plant type.
    /// </summary>
    private void RefreshData()
    {
        Refresh();
        HandleVIPSeedLockStatus();
        HandleSubSeedLockStatus();
        FeedBasicAndVIPLists();
    }

    private void LoadConfiguration()
    {
        m_Configuration = ScriptableObject.CreateInstance<SeedSpotlightConfiguration>();
        m_Configuration.Load();
        RegisterConfigurationCallbacks();
    }

    /// <summary>
    /// Removing the handler before adding it keeps repeated calls from subscribing
    /// ParseSpotlightEvents twice.
    /// </summary>
    private void RegisterConfigurationCallbacks()
    {
        DeregisterConfigurationCallbacks();

        if (m_Configuration != null)
        {
            m_Configuration.Updated += ParseSpotlightEvents;
        }
    }

    private void DeregisterConfigurationCallbacks()
    {
        if (m_Configuration != null)
        {
            m_Configuration.Updated -= ParseSpotlightEvents;
        }
    }

    /// <summary>
    /// Reads m_Configuration rather than the passed config. Only the VIP list is cleared before
    /// rebuilding; sub seeds are appended.
    /// </summary>
    private void ParseSpotlightEvents(DynamicConfiguration config)
    {
        m_VIPSeedSpotlights.Clear();

        if (m_Configuration == null || m_Configuration.Data == null)
        {
            return;
        }

        if (m_Configuration.Data.VIPSeeds != null)
        {
            for (int i = 0; i < m_Configuration.Data.VIPSeeds.Count; i++)
            {
                SeedSpotlight seedSpotlight = new SeedSpotlight(m_Configuration.Data.VIPSeeds[i]);
                m_VIPSeedSpotlights.Add(seedSpotlight);
            }
        }

        if (m_Configuration.Data.SubSeeds != null)
        {
            for (int i = 0; i < m_Configuration.Data.SubSeeds.Count; i++)
            {
                SeedSpotlightConfiguration.SubSeedEntry subSeedEntry = m_Configuration.Data.SubSeeds[i];
                m_SubSeeds.Add(subSeedEntry);
            }
        }

        // Sorting keeps the earliest start or release date first, which GetActiveSeedSpotlight
        // relies on.
        m_VIPSeedSpotlights.Sort(SortVIPSeeds);
        m_SubSeeds.Sort(SortSubSeeds);
        RefreshData();
    }

    private int SortByDate(DateTime first, DateTime second)
    {
        if (first < second)
        {
            return -1;
        }

        if (first > second)
        {
            return 1;
        }

        return 0;
    }

    private int SortVIPSeeds(SeedSpotlight first, SeedSpotlight second)
    {
        return SortByDate(first.Data.StartDate, second.Data.StartDate);
    }

    private int SortSubSeeds(SeedSpotlightConfiguration.SubSeedEntry first, SeedSpotlightConfiguration.SubSeedEntry second)
    {
        return SortByDate(first.ReleaseDate, second.ReleaseDate);
    }

    /// <summary>
    /// Returns null when no spotlight is active.
    /// </summary>
    private SeedSpotlight GetActiveSeedSpotlight()
    {
        SeedSpotlight retVal = null;

        if (m_VIPSeedSpotlights != null)
        {
            for (int i = 0; i < m_VIPSeedSpotlights.Count; i++)
            {
                if (IsSeedSpotlightActive(m_VIPSeedSpotlights[i]))
                {
                    retVal = m_VIPSeedSpotlights[i];
                    break;
                }
            }
        }

        return retVal;
    }

    private bool IsSeedSpotlightActive(SeedSpotlight seedSpotlight)
    {
        if (seedSpotlight != null && seedSpotlight.Data.IsActive && GetSeedTypeToSeedData(seedSpotlight.Data.PlantType) != null)
        {
            // IgnoreTime bypasses the date window. Otherwise both bounds are exclusive, so a
            // spotlight is inactive at exactly its start or end time.
            return seedSpotlight.Data.IgnoreTime || (seedSpotlight.Data.StartDate < ValidatedTimeHelper.CurrentTime && ValidatedTimeHelper.CurrentTime < seedSpotlight.Data.EndDate);
        }

        return false;
    }

    /// <summary>
    /// Checks run cheapest first: configuration, active spotlight, payoff and collection, garden
    /// room onboarding, session limit, day limit, then frequency.
    /// </summary>
    private bool CanShowPopup()
    {
        if (m_Configuration == null || m_Configuration.Data == null)
        {
            return false;
        }

        if (m_ActiveSeedSpotlight == null)
        {
            return false;
        }

        if (SkipSeedPayoff || !CanCollectSeeds())
        {
            return false;
        }

        if (!GameServices.Instance.FTUXService.RoomFTUXController.IsRoomFtuxCompleted("RoomGarden"))
        {
            return false;
        }

        if (m_Configuration.Data.OncePerSession && m_HasShownThisSession)
        {
            return false;
        }

        // Allows at most one popup per calendar day. A popup viewed today makes today's date equal
        // to the saved date, which blocks it.
        if (ValidatedTimeHelper.CurrentTime.Date <= LoadLastSeedPopupViewedTime())
        {
            return false;
        }

        // With Frequency 3, the counter goes 0, 1, 2 on three refused calls, and the fourth call
        // sees 3 and shows. A Frequency of 1 or less shows on every call.
        if (m_ShowAttempts >= m_Configuration.Data.Frequency || m_Configuration.Data.Frequency == 1)
        {
            m_ShowAttempts = 0;
            return true;
        }
        else
        {
            m_ShowAttempts++;
            return false;
        }
    }

    /// <summary>
    /// Collecting is allowed only on a date later than the saved collection date.
    /// </summary>
    private bool CanCollectSeeds()
    {
        DateTime lastDayCollected = LoadCollectionTime();

        if (lastDayCollected == DateTime.MinValue.Date) //never have collected before, so we can collect now
        {
            return true;
        }

        return ValidatedTimeHelper.CurrentTime.Date > lastDayCollected;
    }

    private void OnCloseSeedPopup()
    {
        m_SeedPopupShowing = false;
        m_SeedPopupInstance = null;
    }

    /// <summary>
    /// A weight of zero or less leaves a seed out of both pools.
    /// </summary>
    private void FeedBasicAndVIPLists()
    {
        m_VIPWeightedSeedGifts.Clear();
        m_BasicWeightedSeedGifts.Clear();
        for(int i = 0; i < m_SeedData.SeedTypeToData.Count; i++)
        {
            SeedData.SeedTypeToSeedData seedData = m_SeedData.SeedTypeToData[i];
            // The dictionary indexer throws if a seed's value type has no weight entry.
            int valueTypeWeight = GameConstants.Garden.SEED_VALUE_TYPE_TO_BASE_OBTAIN_WEIGHT[seedData.SeedValueType];
            if(valueTypeWeight > 0)
            {
                if (seedData.IsVIPOnly)
                {
                    m_VIPWeightedSeedGifts.AddRange(Enumerable.Repeat(seedData, valueTypeWeight));
                }
                else
                {
                    m_BasicWeightedSeedGifts.AddRange(Enumerable.Repeat(seedData, valueTypeWeight));
                }
            }
        }
    }

    /// <summary>
    /// Returns null for a missing or empty pool, or when every entry is excluded.
    /// </summary>
    private SeedData.SeedTypeToSeedData GetSeedFromPool(List<SeedData.SeedTypeToSeedData> pool)
    {
        if (pool == null || pool.Count == 0)
        {
            return null;
        }

        //get a list of good candidates - can't spotlight locked seeds
        List<SeedData.SeedTypeToSeedData> goodPool = new List<SeedData.SeedTypeToSeedData>(pool.Count);
        // Excludes entries whose plant type matches a VIP spotlight or sub seed that is currently
        // locked. Repeated entries are checked and kept one by one, so the weighting survives
        // filtering.
        for(int i = 0; i < pool.Count;i++)
        {
            bool needTodAdd = true;
            //check VIP pool for each item
            for (int j = 0; j < m_VIPSeedSpotlights.Count; j++)
            {
                if (pool[i].PlantTypeName == m_VIPSeedSpotlights[j].Data.PlantType)
                {
                    SeedData.SeedTypeToSeedData seedData = ApplicationServices.Instance.SeedSpotlightService.GetSeedTypeToSeedData(m_VIPSeedSpotlights[j].Data.PlantType);
                    if(seedData != null && seedData.IsLocked)
                    {
                        needTodAdd = false;
                    }
                }
            }

            //check subseed pool for each item
            if (needTodAdd)
            {
                for (int j = 0; j < m_SubSeeds.Count; j++)
                {
                    if (pool[i].PlantTypeName == m_SubSeeds[j].PlantType)
                    {
                        SeedData.SeedTypeToSeedData seedData = ApplicationServices.Instance.SeedSpotlightService.GetSeedTypeToSeedData(m_SubSeeds[j].PlantType);
                        if (seedData != null && seedData.IsLocked)
                        {
                            needTodAdd = false;
                        }
                    }
                }
            }

            if(needTodAdd)
            {
                goodPool.Add(pool[i]);
            }
        }

        if (goodPool.Count == 0)
        {
            return null;
        }

        // Picks uniformly over the filtered list, which keeps the weight-based repetition.
        int randomIndex = UnityEngine.Random.Range(0, goodPool.Count);
        return goodPool[randomIndex];
    }

    /// <summary>
    /// Dates are compared with today's midnight. A spotlight that ended before today unlocks its
    /// seed, one starting after midnight locks it, and any other seed keeps its current state.
    /// </summary>
    private void HandleVIPSeedLockStatus()
    {
        SeedData seedData = SeedDataAccesser.GetSeedData();
        if (seedData == null || m_VIPSeedSpotlights == null || m_VIPSeedSpotlights.Count < 1)
        {
            return;
        }

        //having event-based seeds which first come and last ends up breaking the locking system, since the active event may be lock by the next event
        for (int i = 0; i < m_VIPSeedSpotlights.Count; i++)
        {
            if (m_ActiveSeedSpotlight == null || m_VIPSeedSpotlights[i].Data.PlantType != m_ActiveSeedSpotlight.Data.PlantType)
            {
                SeedData.SeedTypeToSeedData spotlightData = GetSeedTypeToSeedData(m_VIPSeedSpotlights[i].Data.PlantType);
                if (spotlightData != null)
                {
                    // For example, a spotlight ending yesterday at 23:00 is before today's
                    // midnight, so its seed is unlocked.
                    if (m_VIPSeedSpotlights[i].Data.EndDate < ValidatedTimeHelper.CurrentTime.Date)
                    {
                        spotlightData.UnlockSeed();
                    }
                    else if (m_VIPSeedSpotlights[i].Data.StartDate > ValidatedTimeHelper.CurrentTime.Date)
                    {
                        spotlightData.LockSeed();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sub seeds have a single release date, so no active entry is skipped here.
    /// </summary>
    private void HandleSubSeedLockStatus()
    {
        SeedData seedData = SeedDataAccesser.GetSeedData();
        if (seedData == null || m_SubSeeds == null || m_SubSeeds.Count < 1)
        {
            return;
        }

        for (int i = 0; i < m_SubSeeds.Count; i++)
        {
            SeedData.SeedTypeToSeedData spotlightData = GetSeedTypeToSeedData(m_SubSeeds[i].PlantType);
            if (spotlightData != null)
            {
                // A release date exactly at today's midnight matches neither branch, so that seed
                // keeps its current lock state.
                if (m_SubSeeds[i].ReleaseDate < ValidatedTimeHelper.CurrentTime.Date)
                {
                    spotlightData.UnlockSeed();
                }
                else if (m_SubSeeds[i].ReleaseDate > ValidatedTimeHelper.CurrentTime.Date)
                {
                    spotlightData.LockSeed();
                }
            }
        }
    }

    private void SaveLastSeedPopupViewedTime()
    {
        SaveManager.Instance.Save(LAST_SEEN_POPUP_DAY_KEY, ValidatedTimeHelper.CurrentTime.Date.ToString(DATETIME_FORMATTER));
    }

    /// <summary>
    /// A missing value falls back to DateTime.MinValue.Date, so the first popup is never blocked by
    /// the day check.
    /// </summary>
    private DateTime LoadLastSeedPopupViewedTime()
    {
        return DateTime.Parse(SaveManager.Instance.Load(LAST_SEEN_POPUP_DAY_KEY, DateTime.MinValue.Date.ToString(DATETIME_FORMATTER)));
    }
    #endregion
}
