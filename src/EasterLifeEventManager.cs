/*
 * Runs an Easter egg hunt for VIP users. Init creates the hunt panel and subscribes to floor
 * changes, heart-meter gift payoffs and the loading-screen outro. Whenever a floor becomes
 * current, each of its rooms gets a respawn timer, and rooms listed in the serialized data get an
 * egg-anchor prefab that spawns eggs when its timer allows. A tap on a valid egg goes to the
 * panel, raises a saved running total and starts that room's cooldown. Upsell popups are gated by
 * a saved last-shown time and several service states. CleanUp removes the subscriptions and
 * destroys the spawned egg data.
 */
using TelraTia.Extensions;
using System;
using System.Collections.Generic;
using UnityEngine;

// LTE - Easter
public class EasterLifeEventManager : BaseLifeEventManager
{
    /// <summary>
    /// Links a room ID to the Resources path of its egg-anchor prefab. TryLoadAnchorsOnFloor
    /// matches the room ID by exact string equality.
    /// </summary>
    [System.Serializable]
    public class AnchorInitializationData
    {
        public string m_RoomID = string.Empty;
        public string m_AnchorsPrefabPath = string.Empty;
    }

    // Constants
    public const int TOTAL_EGG_REQUIRED_FOR_REWARD = 5;
    /// <summary>
    /// Duration given to each room's respawn timer. Eggs in a room are spawned again only once its
    /// timer is done.
    /// </summary>
    private const float EGG_RESPAWN_COOLDOWN = 180f;
    private const string EASTER_EGG_PANEL_PREFAB_PATH = "Prefabs/Gameplay/LifeEvents/Easter/EasterEggHuntPanel";
    private const string NUMBER_OF_EGG_HUNT_EGGS_COLLECTED_SAVE_KEY = "NUMBER_OF_EGG_HUNT_EGGS_COLLECTED";
    private const string EASTER_EGG_HUNT_COMPLETED_SAVE_KEY = "EASTER_EGG_HUNT_COMPLETED";
    private const string LAST_VIP_EASTER_POPUP_KEY = "LAST_VIP_EASTER_POPUP";

    private TimeSpan DAYS_TILL_NEXT_POPUP = new TimeSpan(6, 0, 0, 0);

    // Serializables
    [SerializeField] protected List<AnchorInitializationData> m_AnchorInitializationData = new List<AnchorInitializationData>();

    // Variables
    protected EasterEggHuntPanel m_EggHuntPanel = null;
    /// <summary>
    /// Keyed by room ID. A value can become Unity-null after its object is destroyed, and
    /// TryLoadAnchorsOnFloor then loads the prefab again.
    /// </summary>
    protected Dictionary<string, EasterRoomEggData> m_RoomEggData = new Dictionary<string, EasterRoomEggData>();
    /// <summary>
    /// One timer per room ID of every floor that has been initialized. These timers advance only in
    /// OnUpdate.
    /// </summary>
    protected Dictionary<string, Timer> m_RoomTimers = new Dictionary<string, Timer>();
    /// <summary>
    /// Read in Init. The in-game upsell needs this to be LOW or higher.
    /// </summary>
    protected BDHTierSystemService.eFeatureStatus m_FeatureStatus;
    /// <summary>
    /// Set by either popup path. Once set, it blocks both paths for the life of this instance.
    /// </summary>
    private bool m_HasShownUpsellPopup = false;
    private bool m_HasEnteredTheHouse = false;

    /// <summary>
    /// Running total over all rounds; it is not reset when a reward is paid. Callers take it modulo
    /// TOTAL_EGG_REQUIRED_FOR_REWARD to find the position in the current round, e.g. 12 % 5 = 2
    /// eggs already in this round.
    /// </summary>
    public static int SavedNumberOfEggHuntEggsCollected
    {
        get
        {
            return SaveManager.Instance.Load(NUMBER_OF_EGG_HUNT_EGGS_COLLECTED_SAVE_KEY, 0);
        }
        set
        {
            SaveManager.Instance.Save(NUMBER_OF_EGG_HUNT_EGGS_COLLECTED_SAVE_KEY, value);
        }
    }

    /// <summary>
    /// Only CompleteEggHunt writes this. While it is true, the upsell popups are blocked.
    /// </summary>
    public static bool IsEggHuntComplete
    {
        get
        {
            return SaveManager.Instance.Load(EASTER_EGG_HUNT_COMPLETED_SAVE_KEY, false);
        }
    }

    /// <summary>
    /// Parses the saved string. If nothing was saved, the default is DateTime.MinValue, so the
    /// elapsed time is huge and the first interval check in CanShowPopup passes.
    /// </summary>
    private DateTime LastEasterPopup
    {
        get
        {
            return DateTime.Parse(SaveManager.Instance.Load(LAST_VIP_EASTER_POPUP_KEY, DateTime.MinValue.ToString()));
        }
    }

    private void OnDestroy()
    {
        CleanUp();
    }

    public static void CompleteEggHunt()
    {
        SaveManager.Instance.Save(EASTER_EGG_HUNT_COMPLETED_SAVE_KEY, true);
    }

    #region Override Methods

    public override void Init()
    {
        base.Init();

        m_FeatureStatus = ApplicationServices.Instance.BDHTierSystem.GetFeatureStatus(BDHTierSystemService.eFeatureID.PERFORMANCE_HEAVY_GAMEPLAY_ELEMENTS);

        // Remove-then-add keeps a single subscription when Init runs more than once. The
        // subscription is skipped once a popup has been shown.
        if (!m_HasShownUpsellPopup && !ApplicationServices.IsInstanceNull && ApplicationServices.Instance.LoadingScreenService != null)
        {
            ApplicationServices.Instance.LoadingScreenService.m_OnLoadingScreenOutroDone -= TryInGameUpsellPopup;
            ApplicationServices.Instance.LoadingScreenService.m_OnLoadingScreenOutroDone += TryInGameUpsellPopup;
        }

        // These are added without a prior removal. CleanUp removes them.
        GameServices.Instance.UIService.HeartMeter.OnGiftPayoffInitialized += OnHeartGiftPayoffStarted;
        GameServices.Instance.UIService.HeartMeter.m_OnHeartMeterGiftPayoffDone += OnHeartGiftPayoffCompleted;

        // The panel is created only once, as a child of this manager. Init gives it this manager,
        // which it uses to turn egg tapping off and on around the reward payoff.
        if (m_EggHuntPanel == null)
        {
            m_EggHuntPanel = Resources.Load<EasterEggHuntPanel>(EASTER_EGG_PANEL_PREFAB_PATH);
            if (m_EggHuntPanel != null)
            {
                m_EggHuntPanel = Instantiate(m_EggHuntPanel, transform);
                m_EggHuntPanel.Init(this);
            }
        }
        // Removed before adding so repeated Init calls leave a single subscription; removed again in CleanUp.
        GameServices.Instance.FloorChangeService.OnFinishedChangingFloor -= OnFloorChange;
        GameServices.Instance.FloorChangeService.OnFinishedChangingFloor += OnFloorChange;
    }

    public override void CleanUp()
    {
        base.CleanUp();

        // Null checks guard the case where CleanUp runs from OnDestroy after the services are
        // already gone.
        if (GameServices.Instance != null && GameServices.Instance.UIService != null && GameServices.Instance.UIService.HeartMeter != null)
        {
            GameServices.Instance.UIService.HeartMeter.OnGiftPayoffInitialized -= OnHeartGiftPayoffStarted;
            GameServices.Instance.UIService.HeartMeter.m_OnHeartMeterGiftPayoffDone -= OnHeartGiftPayoffCompleted;
        }

        if (!GameServices.IsInstanceNull && GameServices.Instance.FloorChangeService != null)
        {
            GameServices.Instance.FloorChangeService.OnFinishedChangingFloor -= OnFloorChange;
        }

        // Destroys the spawned anchor objects before clearing the map, skipping Unity-null
        // entries.
        foreach (EasterRoomEggData roomEgg in m_RoomEggData.Values)
        {
            if (roomEgg != null)
            {
                Destroy(roomEgg.gameObject);
            }
        }
        m_RoomEggData.Clear();

        // Cleanup Timers
        foreach (Timer roomTimer in m_RoomTimers.Values)
        {
            // Stops each timer and drops its callback before the map is cleared.
            roomTimer.Stop();
            roomTimer.m_OnDone = null;
        }
        m_RoomTimers.Clear();

        if (!ApplicationServices.IsInstanceNull && ApplicationServices.Instance.LoadingScreenService != null)
        {
            ApplicationServices.Instance.LoadingScreenService.m_OnLoadingScreenOutroDone -= TryInGameUpsellPopup;
        }
    }

    /// <summary>
    /// Forwards to every room's egg data. It is called by the tap handler on every fifth egg, by
    /// the panel around the reward payoff and by the heart-meter payoff events.
    /// </summary>
    public void SetAllEggsTappable(bool tappable)
    {
        foreach (EasterRoomEggData roomEgg in m_RoomEggData.Values)
        {
            roomEgg.SetAllEggsTappable(tappable);
        }
    }

    public override void OnUpdate()
    {
        base.OnUpdate();

        // Room cooldowns progress only while this update runs.
        foreach (Timer roomTimer in m_RoomTimers.Values)
        {
            if (roomTimer != null)
            {
                roomTimer.Update();
            }
        }
    }

    public override void TryInGameUpsellPopup()
    {
        // The very first outro only marks entry into the house. Later outros and floor changes can
        // then show the popup.
        if (m_FeatureStatus >= BDHTierSystemService.eFeatureStatus.LOW)
        {
            if (!m_HasEnteredTheHouse)
            {
                // prevent the easter upsell from showing on the title/splashscreen/loading
                m_HasEnteredTheHouse = true;
            }
            else if (CanShowInGameUpsell())
            {
                // Records the time and unsubscribes, so later outros don't retry.
                m_HasShownUpsellPopup = true;
                SaveManager.Instance.Save(LAST_VIP_EASTER_POPUP_KEY, ValidatedTimeHelper.CurrentTime.ToString());
                ApplicationServices.Instance.LoadingScreenService.m_OnLoadingScreenOutroDone -= TryInGameUpsellPopup;
                FlowManager.Instance.TriggerAction("GO_TO_EASTER_UPSELL_POPUP");
            }
        }
    }

    public override bool TryShowcaseUpsellPopup(Action onCloseAction)
    {
        // If the popup is not shown, onCloseAction runs at once, so the caller continues either
        // way. If it is shown, the action travels in the flow data under "EasterUpsellClosed".
        // Returns whether the popup was shown.
        if (m_HasShownUpsellPopup == false && IsEggHuntComplete == false && CanShowPopup())
        {
            m_HasShownUpsellPopup = true;
            SaveManager.Instance.Save(LAST_VIP_EASTER_POPUP_KEY, ValidatedTimeHelper.CurrentTime.ToString());
            Dictionary<string, object> data = new Dictionary<string, object>();
            data.Add("EasterUpsellClosed", onCloseAction);

            FlowManager.Instance.TriggerAction("GO_TO_EASTER_UPSELL_POPUP", data);
            return true;
        }

        onCloseAction?.Invoke();
        return false;
    }

    public override void InitDependenciesOnHouseContent()
    {
        base.InitDependenciesOnHouseContent();

        // The floor initialized here is the one holding the room the camera is in.
        Floor currentFloor = GameServices.Instance.HouseService.GetFloorOfRoom(GameServices.Instance.HouseService.GetCurrentRoomIdByCameraPosition());
        TryInitializeFloor(currentFloor);
    }
    #endregion

    protected void TryInitializeFloor(Floor floor)
    {
        // Non-VIP users get no timers and no anchors, so no eggs appear.
        if (!BDHHelper.IsUserVIP())
        {
            return;
        }
        TryInitializeTimersOnFloor(floor);
        TryLoadAnchorsOnFloor(floor);
    }

    protected void OnFloorChange(GameEnums.eFloor floor)
    {
        Floor currentFloor = GameServices.Instance.HouseService.GetFloorOfType(floor);
        // A floor change is also a chance to show the in-game upsell.
        TryInGameUpsellPopup();

        TryInitializeFloor(currentFloor);
    }

    protected void TryLoadAnchorsOnFloor(Floor floor)
    {
        // For Each Room on the current floor, check for its RoomId to see if we should load easter eggs
        for (int i = 0; i < floor.Rooms.Count; i++)
        {
            for (int j = 0; j < m_AnchorInitializationData.Count; j++)
            {
                if (floor.Rooms[i].RoomData.RoomId == m_AnchorInitializationData[j].m_RoomID)
                {
                    string roomId = floor.Rooms[i].RoomData.RoomId;
                    // Loads the prefab when the room has no entry or its object was destroyed.
                    if (!m_RoomEggData.ContainsKey(roomId) || m_RoomEggData.ContainsKey(roomId) && m_RoomEggData[roomId] == null)
                    {
                        EasterRoomEggData prefab = Resources.Load<EasterRoomEggData>(m_AnchorInitializationData[j].m_AnchorsPrefabPath);
                        if (prefab != null)
                        {
                            prefab = Instantiate(prefab, floor.Rooms[i].transform);
                            prefab.Init(floor.Rooms[i].RoomData.RoomId);
                            prefab.transform.ResetLocalValues();
                            // Taps on valid eggs in this room reach OnValidEasterEggTapped.
                            prefab.OnValidEggTappedEvent += OnValidEasterEggTapped;
                            m_RoomEggData[roomId] = prefab;
                        }
                    }

                    // only spawn eggs if eggs can be spawned (timer done, haven't started, was never set)
                    if (m_RoomTimers.ContainsKey(roomId))
                    {
                        // TryInitializeFloor creates the timers first, so every room on the floor
                        // has one. A fresh, unstarted timer spawns eggs on the first visit. After
                        // a tap the timer runs, and eggs spawn again only once it is done.
                        if (m_RoomTimers[roomId].IsDone || !m_RoomTimers[roomId].IsStarted)
                        {
                            m_RoomEggData[roomId].SpawnMaxNumberOfEggs();
                        }
                    }
                }
            }
        }
    }

    protected void TryInitializeTimersOnFloor(Floor floor)
    {
        // For Each Room on the current floor, init new Timers so the easter eggs can respawn
        for (int i = 0; i < floor.Rooms.Count; i++)
        {
            string roomId = floor.Rooms[i].RoomData.RoomId;
            // Existing timers are kept, so revisiting a floor doesn't reset a running cooldown.
            if (!m_RoomTimers.ContainsKey(roomId))
            {
                Timer roomTimer = new Timer(EGG_RESPAWN_COOLDOWN);
                m_RoomTimers[roomId] = roomTimer;
            }
        }
    }

    protected void OnValidEasterEggTapped(string roomID, string cachedEggName)
    {
        // The panel is told before the total is raised. It works out its own slot from its
        // assigned count and queue.
        m_EggHuntPanel.EggFound(cachedEggName);

        // Loads the total, adds one and saves it. Example: saved 4 becomes 5, and 5 % 5 == 0, so
        // every egg stops being tappable until the payoff ends.
        ++SavedNumberOfEggHuntEggsCollected;
        if ((SavedNumberOfEggHuntEggsCollected % TOTAL_EGG_REQUIRED_FOR_REWARD) == 0)
        {
            SetAllEggsTappable(false);
        }

        // Only the first tap starts the cooldown. Further taps while it runs don't restart it.
        if (m_RoomTimers.ContainsKey(roomID) && !m_RoomTimers[roomID].IsStarted)
        {
            m_RoomTimers[roomID].Start();
        }
    }

    protected void OnHeartGiftPayoffStarted()
    {
        // Egg taps are off while a heart-meter gift payoff plays.
        SetAllEggsTappable(false);
    }

    protected void OnHeartGiftPayoffCompleted()
    {
        SetAllEggsTappable(true);
    }

    private bool CanShowPopup()
    {
        // Compares hours since the last popup with the service's interval. Example: last shown 30
        // hours ago with a 24-hour interval passes.
        return (ValidatedTimeHelper.CurrentTime - LastEasterPopup).TotalHours >= ApplicationServices.Instance.LifeEventService.HoursBetweenUpsellPopup();
    }

    private bool CanShowInGameUpsell()
    {
        // FTUX and the seed spotlight service must both exist. Otherwise the in-game upsell is
        // refused.
        bool areServicesAvailable = !GameServices.IsInstanceNull && GameServices.Instance.FTUXService != null && ApplicationServices.Instance.SeedSpotlightService != null;

        bool isNotShowingFloorUpgradePopup = areServicesAvailable &&
                (ApplicationServices.Instance.SeedSpotlightService != null
                && ApplicationServices.Instance.SeedSpotlightService.IsShowingSeedPopup == false);

        bool canShowPopup = CanShowPopup();

        bool isCurrentFTUX = false;
        if (areServicesAvailable)
        {
            isCurrentFTUX = IsCurrentRoomInFTUX();
        }

        // Every condition must hold. This adds the session flag, the hunt-complete flag and the
        // FTUX state to the time check.
        return !m_HasShownUpsellPopup && areServicesAvailable && isNotShowingFloorUpgradePopup && !isCurrentFTUX && canShowPopup && !IsEggHuntComplete;
    }

    /// <summary>
    /// Returns true if the current room is still in the FTUX
    /// </summary>
    /// <returns></returns>
    private bool IsCurrentRoomInFTUX()
    {
        // The global room FTUX counts first. Otherwise the camera's room counts if its FTUX is not
        // completed, and an empty room ID counts as not in FTUX.
        bool isFtuxActive = GameServices.Instance.FTUXService.RoomFTUXController.IsFtuxActive;
        if (!isFtuxActive)
        {
            string currentRoomId = GameServices.Instance.HouseService.GetCurrentRoomIdByCameraPosition();
            if (!String.IsNullOrEmpty(currentRoomId))
            {
                isFtuxActive = !GameServices.Instance.FTUXService.RoomFTUXController.IsRoomFtuxCompleted(currentRoomId);
            }
        }
        return isFtuxActive;
    }
}
