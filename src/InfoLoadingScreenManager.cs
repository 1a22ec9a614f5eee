using System;
using System.Collections.Generic;
using UnityEngine;
using TelraTia.Configurations;

/// <summary>
/// Info loading screen manager.
/// </summary>
public class InfoLoadingScreenManager : MonoBehaviour
{
    #region Static Data
    /// <summary>
    /// Paths to the LoadingScreen prefab on the resources folder.
    /// </summary>
    private const string TIPS_AND_TRICKS_LOADING_SCREEN_PREFAB_PATH = "Prefabs/LoadingScreen/TipsAndTricksLoadingScreen";
    private const string UPCOMING_FEATURES_LOADING_SCREEN_PREFAB_PATH = "Prefabs/LoadingScreen/UpcomingFeaturesLoadingScreen";
    private const string UPSELL_LOADING_SCREEN_PREFAB_PATH = "Prefabs/LoadingScreen/UpsellLoadingScreen";

    /// <summary>
    /// All prefab paths indexed by the data type they require (And their respective Info Loading Screens).
    /// </summary>
    private static readonly Dictionary<InfoLoadingScreenData.eInfoLoadingScreenType, string> s_LoadingScreenPrefabPathDictionary = new Dictionary<InfoLoadingScreenData.eInfoLoadingScreenType, string>()
    {
        { InfoLoadingScreenData.eInfoLoadingScreenType.TIPS_AND_TRICKS, TIPS_AND_TRICKS_LOADING_SCREEN_PREFAB_PATH },
        { InfoLoadingScreenData.eInfoLoadingScreenType.UPCOMING_FEATURES, UPCOMING_FEATURES_LOADING_SCREEN_PREFAB_PATH },
        { InfoLoadingScreenData.eInfoLoadingScreenType.UPSELL, UPSELL_LOADING_SCREEN_PREFAB_PATH }
    };
    #endregion Static Data

    #region
    /// <summary>
    /// Info loading screen configuration.
    /// </summary>
    private InfoLoadingScreenConfiguration m_Configuration;

    /// <summary>
    /// Loading screen instance.
    /// </summary>
    private InfoLoadingScreen m_InfoLoadingScreen;

    /// <summary>
    /// Current type of info loading screen being shown.
    /// </summary>
    private InfoLoadingScreenData.eInfoLoadingScreenType m_CurrentLoadingScreenType;

    /// <summary>
    /// Lists of data to build our data pool on first run and mark which entries should always be hidden.
    /// </summary>
    private List<InfoLoadingScreenData> m_InitialTipsAndTricksDataList = new List<InfoLoadingScreenData>();
    private List<InfoLoadingScreenData> m_InitialUpcomingFeaturesDataList = new List<InfoLoadingScreenData>();
    private List<InfoLoadingScreenData> m_InitialUpsellDataList = new List<InfoLoadingScreenData>();

    /// <summary>
    /// Pools of data to be shown on the info loading screens.
    /// </summary>
    private List<InfoLoadingScreenData> m_TipsAndTricksDataPool = new List<InfoLoadingScreenData>();
    private List<InfoLoadingScreenData> m_UpcomingFeaturesDataPool = new List<InfoLoadingScreenData>();
    private List<InfoLoadingScreenData> m_UpsellDataPool = new List<InfoLoadingScreenData>();

    /// <summary>
    /// Reference to individual pool lists and their corresponding type for easier operations.
    /// </summary>
    private Dictionary<InfoLoadingScreenData.eInfoLoadingScreenType, List<InfoLoadingScreenData>> m_InitialDataListsDictionary;
    private Dictionary<InfoLoadingScreenData.eInfoLoadingScreenType, List<InfoLoadingScreenData>> m_DataListsDictionary;

    /// <summary>
    /// Count of available types of Info Loading Screens.
    /// </summary>
    private int m_DataTypeEnumCount = Enum.GetValues(typeof(InfoLoadingScreenData.eInfoLoadingScreenType)).Length;

    /// <summary>
    /// Count of consecutive empty pools met while looking for the next data.
    /// </summary>
    private int m_EmptyPoolSkipCount = 0;

    /// <summary>
    /// Called when current Loading Screen finishes running its Intro.
    /// </summary>
    private Action m_OnLoadingScreenIntroDoneAction;
    /// <summary>
    /// Removing before adding keeps a handler from being subscribed twice, so repeated
    /// subscriptions still fire it once per intro.
    /// </summary>
    public event Action OnLoadingScreenIntroDoneAction
    {
        add
        {
            m_OnLoadingScreenIntroDoneAction -= value;
            m_OnLoadingScreenIntroDoneAction += value;
        }
        remove
        {
            m_OnLoadingScreenIntroDoneAction -= value;
        }
    }

    /// <summary>
    /// Called when current Loading Screen finishes running its Outro.
    /// </summary>
    private Action m_OnLoadingScreenOutroDoneAction;
    /// <summary>
    /// Same remove-then-add pattern as the intro event, so a handler gets one call per outro
    /// however often it subscribes.
    /// </summary>
    public event Action OnLoadingScreenOutroDoneAction
    {
        add
        {
            m_OnLoadingScreenOutroDoneAction -= value;
            m_OnLoadingScreenOutroDoneAction += value;
        }
        remove
        {
            m_OnLoadingScreenOutroDoneAction -= value;
        }
    }

    public bool IsCurrentlyActive
    {
        get
        {
            // A screen counts as active from instantiation until CleanUpLoadingScreen destroys it,
            // which happens after the outro callbacks run.
            return m_InfoLoadingScreen != null;
        }
    }

    /// <summary>
    /// Returns whether the Info Loading Screen feature can be enabled or not.
    /// </summary>
    private bool m_IsFeatureEnabled;
    public bool IsFeatureEnabled
    {
        get
        {
            return m_IsFeatureEnabled;
        }
    }
    #endregion Data

    #region MonoBehaviour
    protected void OnDestroy()
    {
        // CleanUp Actions.
        m_OnLoadingScreenIntroDoneAction = null;
        m_OnLoadingScreenOutroDoneAction = null;

        // Cleanup Loading Screen.
        CleanUpLoadingScreen();

        // Init Tips and Tricks list.
        if (m_InitialTipsAndTricksDataList != null)
        {
            m_InitialTipsAndTricksDataList.Clear();
            m_InitialTipsAndTricksDataList = null;
        }

        // Init Upcoming Features list.
        if (m_InitialUpcomingFeaturesDataList != null)
        {
            m_InitialUpcomingFeaturesDataList.Clear();
            m_InitialUpcomingFeaturesDataList = null;
        }

        // Init Upsell list.
        if (m_InitialUpsellDataList != null)
        {
            m_InitialUpsellDataList.Clear();
            m_InitialUpsellDataList = null;
        }

        // Pool Tips and Tricks list.
        if (m_TipsAndTricksDataPool != null)
        {
            m_TipsAndTricksDataPool.Clear();
            m_TipsAndTricksDataPool = null;
        }

        // Pool Upcoming Features list.
        if (m_UpcomingFeaturesDataPool != null)
        {
            m_UpcomingFeaturesDataPool.Clear();
            m_UpcomingFeaturesDataPool = null;
        }

        // Pool Upsell list.
        if (m_UpsellDataPool != null)
        {
            m_UpsellDataPool.Clear();
            m_UpsellDataPool = null;
        }

        // Data Lists Dictionary.
        if (m_DataListsDictionary != null)
        {
            m_DataListsDictionary.Clear();
            m_DataListsDictionary = null;
        }
    }
    #endregion MonoBehaviour

    #region Init
    /// <summary>
    /// Initializes all loading screen data.
    /// </summary>
    public void Init()
    {
        // This must be called first to ensure all proper list references and index keys are set up.
        m_InitialDataListsDictionary = new Dictionary<InfoLoadingScreenData.eInfoLoadingScreenType, List<InfoLoadingScreenData>>()
        {
            { InfoLoadingScreenData.eInfoLoadingScreenType.TIPS_AND_TRICKS, m_InitialTipsAndTricksDataList },
            { InfoLoadingScreenData.eInfoLoadingScreenType.UPCOMING_FEATURES, m_InitialUpcomingFeaturesDataList },
            { InfoLoadingScreenData.eInfoLoadingScreenType.UPSELL, m_InitialUpsellDataList }
        };

        // The pools hold the same list instances as the fields, so changes through the dictionary
        // show up in the fields and the other way round.
        m_DataListsDictionary = new Dictionary<InfoLoadingScreenData.eInfoLoadingScreenType, List<InfoLoadingScreenData>>()
        {
            { InfoLoadingScreenData.eInfoLoadingScreenType.TIPS_AND_TRICKS, m_TipsAndTricksDataPool },
            { InfoLoadingScreenData.eInfoLoadingScreenType.UPCOMING_FEATURES, m_UpcomingFeaturesDataPool },
            { InfoLoadingScreenData.eInfoLoadingScreenType.UPSELL, m_UpsellDataPool }
        };

        // Config file data first.
        LoadDataConfiguration();
        // Parsing needs m_InitialDataListsDictionary, so both dictionaries must be built before
        // this call.
        ParseDataConfiguration(m_Configuration);

        // Fill each data pool list.
        RefillDataPool(InfoLoadingScreenData.eInfoLoadingScreenType.TIPS_AND_TRICKS, m_TipsAndTricksDataPool);
        // Each pool starts empty, so every refill copies its initial list and then applies the
        // upsell filtering.
        RefillDataPool(InfoLoadingScreenData.eInfoLoadingScreenType.UPCOMING_FEATURES, m_UpcomingFeaturesDataPool);
        RefillDataPool(InfoLoadingScreenData.eInfoLoadingScreenType.UPSELL, m_UpsellDataPool);

        // Validate Feature enabled depending on if the screen is available or not.
        ValidateFeatureEnabled();
    }
    #endregion Init

    #region Transition
    /// <summary>
    /// Shows the loading screen intro transition and prepares the current info loading screen.
    /// </summary>
    public void ShowLoadingScreenIntro()
    {
        // Instantiate Info Loading Screen.
        InstantiateInfoLoadingScreen();

        // If we didn't get a valid Info Loading Screen assume we are done, no need to show anything.
        if (m_InfoLoadingScreen == null)
        {
            // Firing the callback straight away still lets listeners continue loading when no
            // screen could be built.
            OnLoadingScreenIntroDone();
        }
        else
        {
            // Set Intro Done Callback and Call Intro.
            m_InfoLoadingScreen.StartTransitionIntro(OnLoadingScreenIntroDone);
        }
    }

    /// <summary>
    /// Shows the loading screen outro transition and checks current info loading screen transition.
    /// </summary>
    public void ShowLoadingScreenOutro()
    {
        // If we didn't get any Info Loading Screen just mark the process as done.
        if (m_InfoLoadingScreen == null)
        {
            // The outro-done path also runs CleanUpLoadingScreen, which does nothing when there is
            // no screen.
            OnLoadingScreenOutroDone();
        }
        else
        {
            // Set Out Done Callback and Call Outro.
            m_InfoLoadingScreen.StartTransitonOutro(OnLoadingScreenOutroDone);
        }
    }
    #endregion Transition

    #region DataLoading
    public void ValidateDataPools()
    {
        // This removes entries that no longer apply from pools that are already filled, such as
        // packs bought since the last refill.
        ValidateDataPool(InfoLoadingScreenData.eInfoLoadingScreenType.TIPS_AND_TRICKS, m_InitialTipsAndTricksDataList, m_TipsAndTricksDataPool);
        ValidateDataPool(InfoLoadingScreenData.eInfoLoadingScreenType.UPCOMING_FEATURES, m_InitialUpcomingFeaturesDataList, m_UpcomingFeaturesDataPool);
        ValidateDataPool(InfoLoadingScreenData.eInfoLoadingScreenType.UPSELL, m_InitialUpsellDataList, m_UpsellDataPool);

        // Fill each data pool list.
        RefillDataPool(InfoLoadingScreenData.eInfoLoadingScreenType.TIPS_AND_TRICKS, m_TipsAndTricksDataPool);
        // A pool that validation emptied is refilled here from its initial list and filtered
        // again.
        RefillDataPool(InfoLoadingScreenData.eInfoLoadingScreenType.UPCOMING_FEATURES, m_UpcomingFeaturesDataPool);
        RefillDataPool(InfoLoadingScreenData.eInfoLoadingScreenType.UPSELL, m_UpsellDataPool);

        // Re-evaluate the status of the feature.
        ValidateFeatureEnabled();
    }
    #endregion DataLoading

    #region Transition Callbacks 
    /// <summary>
    /// Called when the info loading screen finishes its intro transition.
    /// </summary>
    protected void OnLoadingScreenIntroDone()
    {
        if (m_OnLoadingScreenIntroDoneAction != null)
        {
            m_OnLoadingScreenIntroDoneAction();
        }
    }

    /// <summary>
    /// Called when the info loading screen finishes its outro transition.
    /// </summary>
    protected void OnLoadingScreenOutroDone()
    {
        if (m_OnLoadingScreenOutroDoneAction != null)
        {
            // Listeners run before the screen is destroyed, so during this callback
            // IsCurrentlyActive still reports true.
            m_OnLoadingScreenOutroDoneAction();
        }

        // Cleanup loading screen.
        CleanUpLoadingScreen();
    }
    #endregion Transition Callbacks

    #region Not Public Methods
    /// <summary>
    /// Instantiates the Info Loading Screen based on the next info loading screen data.
    /// </summary>
    protected void InstantiateInfoLoadingScreen()
    {
        // Clean up previous screen, if any.
        CleanUpLoadingScreen();

        // Get the next info loading screen data.
        InfoLoadingScreenData infoLoadingScreenData = GetNextInfoLoadingScreenData();

        // Check if we got valid data.
        if (infoLoadingScreenData == null || infoLoadingScreenData.InfoLoadingScreenType == InfoLoadingScreenData.eInfoLoadingScreenType.NONE)
        {
            // A null result or the NONE type leaves m_InfoLoadingScreen null, and the intro then
            // completes with no screen shown.
            return;
        }

        // Instantiate the Info Loading Screen and Init it.
        m_InfoLoadingScreen = Instantiate(Resources.Load<InfoLoadingScreen>(s_LoadingScreenPrefabPathDictionary[infoLoadingScreenData.InfoLoadingScreenType]), transform);
        m_InfoLoadingScreen.Init(infoLoadingScreenData);
    }

    /// <summary>
    /// Cleans up currently instantiated Info Loading Screen, if any.
    /// </summary>
    protected void CleanUpLoadingScreen()
    {
        if (m_InfoLoadingScreen != null)
        {
            // Destroy and clear reference.
            Destroy(m_InfoLoadingScreen.gameObject);
            // Resources.UnloadUnusedAssets runs only when a screen was actually destroyed, so the
            // cleanup calls made before each instantiation cost nothing when there is no screen.
            m_InfoLoadingScreen = null;

            // Unload assets. 
            Resources.UnloadUnusedAssets();
        }
    }

    /// <summary>
    /// Gets the next loading screen data.
    /// </summary>
    private InfoLoadingScreenData GetNextInfoLoadingScreenData()
    {
        return GetRandomLoadingScreenData();
    }

    /// <summary>
    /// Gets a random Info Loading Screen Data.
    /// </summary>
    private InfoLoadingScreenData GetRandomLoadingScreenData()
    {
        // Cycle loading screen type field.
        CycleCurrentLoadingScreenType();

        // Initialize Info Loading Screen Data.
        InfoLoadingScreenData resultInfoLoadingScreenData = null;

        // Try to get Info Loading Screen Data list based on the current loading screen type.
        List<InfoLoadingScreenData> infoLoadingScreenDataList = null;
        // The lookup always succeeds for the cycled types, because cycling never yields NONE and
        // all other types are keys.
        if (m_DataListsDictionary.TryGetValue(m_CurrentLoadingScreenType, out infoLoadingScreenDataList))
        {
            // Refill list if need be.
            RefillDataPool(m_CurrentLoadingScreenType, infoLoadingScreenDataList);

            if (infoLoadingScreenDataList.Count == 0)
            {
                // When a type's pool stays empty after refilling, this recurses to the next type.
                // If every reachable pool is empty after filtering, no data is returned.
                if (++m_EmptyPoolSkipCount >= m_DataTypeEnumCount)
                {
                    m_EmptyPoolSkipCount = 0;
                    return null;
                }
                return GetRandomLoadingScreenData();
            }

            m_EmptyPoolSkipCount = 0;

            // Get Loading Screen Data.
            resultInfoLoadingScreenData = infoLoadingScreenDataList[UnityEngine.Random.Range(0, infoLoadingScreenDataList.Count)];

            // Remove the chosen data point to avoid repeats.
            infoLoadingScreenDataList.Remove(resultInfoLoadingScreenData);
        }

        return resultInfoLoadingScreenData;
    }

    /// <summary>
    /// Cycles the type of the current loading screen.
    /// </summary>
    private void CycleCurrentLoadingScreenType()
    {
        // The type rotates in order rather than being picked at random. Only the entry within a
        // type is random.
        int currentType = (int) m_CurrentLoadingScreenType;

        // First cycle through the current value (e.g. 1 => 2).
        currentType++;

        // Then move it down (or up) within the range of available types (e.g. 4 => 1, if enum count is at 3).
        currentType %= m_DataTypeEnumCount;

        // Not use value 0, which is the NONE value.
        if (currentType == 0) { currentType++; }

        // Setback the new value.
        m_CurrentLoadingScreenType = (InfoLoadingScreenData.eInfoLoadingScreenType) currentType;

        // If we are currently a VIP user, exclude the upsell screen.
        if(m_CurrentLoadingScreenType == InfoLoadingScreenData.eInfoLoadingScreenType.UPSELL && BDHHelper.IsUserVIP())
        {
            // Cycle again until something else comes our. In case ALL elements are upsells then you are out of luck :_D.
            CycleCurrentLoadingScreenType();
        }
    }

    /// <summary>
    /// Builds the data pool.
    /// </summary>
    /// <param name="dataType">Information Loading Screen Data Type.</param>
    private void RefillDataPool(InfoLoadingScreenData.eInfoLoadingScreenType dataType, List<InfoLoadingScreenData> dataList)
    {
        // If we have no items on the pool, try to load another full list.
        if (dataList.Count == 0)
        {
            // The values are copied from the initial list, so drawing from the pool never shrinks
            // the source list.
            List<InfoLoadingScreenData> initialList = m_InitialDataListsDictionary[dataType];
            dataList.AddRange(initialList);

            // Validate new list.
            ValidateDataPool(dataType, initialList, dataList);
        }
    }

    /// <summary>
    /// Validates a specific list of data depending on its type.
    /// </summary>
    private void ValidateDataPool(InfoLoadingScreenData.eInfoLoadingScreenType dataType, List<InfoLoadingScreenData> initialDataList, List<InfoLoadingScreenData> currentDataList)
    {
        switch (dataType)
        {
            // Certain Info Loading Screens that talk to users about upselling items need additional validation steps.
            case InfoLoadingScreenData.eInfoLoadingScreenType.UPSELL:
                // Validate Subscription Info Loading Screen.
                if (!BDHPackAvailability.SubscriptionEnabled || (BDHPackAvailability.SubscriptionEnabled && SingletonComponent<GardeTro.SubscriptionManager>.Instance.IsSubscriptionActive))
                {
                    // The Subscription Upsell is marked as an element that must always be ignored when the player is a VIP. Remove it.
                    InfoLoadingScreenData subscriptionUpsellData = initialDataList.Find((d) => { return d.InfoLoadingScreenDataID == InfoLoadingScreenData.eInfoLoadingScreenDataID.UPSELL_SUBSCRIPTION; });
                    if (subscriptionUpsellData != null)
                    {
                        currentDataList.Remove(subscriptionUpsellData);
                    }
                }

                // Validate Packs that are tied to hiding their corresponding upsell.
                for (int i = 0; i < initialDataList.Count; i++)
                {
                    InfoLoadingScreenData iterationData = initialDataList[i];
                    
                    // Does it have a linked pack and is it unlocked (already purchased by the user)? Remove it.
                    if (!string.IsNullOrEmpty(iterationData.UpsellRelatedPack) && BDHHelper.IsPackUnlocked(iterationData.UpsellRelatedPack))
                    {
                        currentDataList.Remove(iterationData);
                    }
                }
                break;
            case InfoLoadingScreenData.eInfoLoadingScreenType.TIPS_AND_TRICKS:
                break;
            case InfoLoadingScreenData.eInfoLoadingScreenType.UPCOMING_FEATURES:
                break;
        }
    }
    #endregion Not Public Methods

    #region Configuration
    /// <summary>
    /// Loads info loading screen configuration file.
    /// </summary>
    private void LoadDataConfiguration()
    {
        m_Configuration = ScriptableObject.CreateInstance<InfoLoadingScreenConfiguration>();
        m_Configuration.Load();
        RegisterConfigurationCallbacks();
    }

    /// <summary>
    /// Parses the information from the configuration file.
    /// </summary>
    private void ParseDataConfiguration(DynamicConfiguration config)
    {
        // Clearing first keeps a configuration update from appending duplicates to the existing
        // entries.
        m_InitialTipsAndTricksDataList.Clear();
        m_InitialUpcomingFeaturesDataList.Clear();
        m_InitialUpsellDataList.Clear();

        // This reads m_Configuration rather than the config parameter, so updates are always
        // parsed from the stored instance.
        if (m_Configuration.Data.Entries != null)
        {
            for (int i = 0; i < m_Configuration.Data.Entries.Count; i++)
            {
                var entry = m_Configuration.Data.Entries[i];
                List<InfoLoadingScreenData> pool = null;

                // Entries whose type has no list, such as NONE, are skipped.
                if (m_InitialDataListsDictionary.TryGetValue(entry.InfoLoadingScreenType, out pool))
                {
                    pool.Add(new InfoLoadingScreenData(entry));
                }
            }
        }
    }

    /// <summary>
    /// Registers configuration-related callbacks.
    /// </summary>
    private void RegisterConfigurationCallbacks()
    {
        // Deregistering first stops a repeated load from attaching the handler twice.
        DeregisterConfigurationCallbacks();
        if(m_Configuration != null)
        {
            // An update rebuilds only the initial lists. Pools already filled keep their old
            // entries until they empty and refill.
            m_Configuration.Updated += ParseDataConfiguration;
        }
    }

    /// <summary>
    /// Stops listening to configuration-related updates.
    /// </summary>
    private void DeregisterConfigurationCallbacks()
    {
        if (m_Configuration != null)
        {
            m_Configuration.Updated -= ParseDataConfiguration;
        }
    }
    #endregion Configuration

    #region Validation
    /// <summary>
    /// Validates if the feature can be enabled or not.
    /// </summary>
    private void ValidateFeatureEnabled()
    {
        // The feature is enabled only when at least one pool has an entry and the tier reports
        // HIGH for the loading feature.
        m_IsFeatureEnabled = IsInfoScreenAvailable() && IsInfoScreenEnabledForCurrentTier();
    }
    /// <summary>
    /// Returns whether the info screens are available or not.
    /// </summary>
    /// <returns></returns>
    private bool IsInfoScreenAvailable()
    {
        foreach (var pool in m_DataListsDictionary.Values)
        {
            if (pool.Count > 0)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns whether the info screens feature is enabled on current tier or not.
    /// </summary>
    private bool IsInfoScreenEnabledForCurrentTier()
    {
        return ApplicationServices.Instance.BDHTierSystem.GetFeatureStatus(BDHTierSystemService.eFeatureID.LOADING) == BDHTierSystemService.eFeatureStatus.HIGH;
    }
    #endregion Validation
}
