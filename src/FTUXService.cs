/*
 * Tracks and saves the first-time user experience (FTUX). Each tutorial step has a save key in
 * SaveManager, and Init loads those keys into in-memory flags, inverting the "done" keys so that a
 * flag stays true while its step is pending. Init also hooks handlers onto static callbacks of the
 * camera, transformation and container components, and onto events of the current contextual tray.
 * Each of those step handlers saves its key, clears its flag, unhooks itself and reports a
 * Telemetry step. First-time tray voice-overs come from the two static tables, and trays not yet
 * opened wait in pending lists that shrink as trays are shown.
 */
using System;
using System.Collections.Generic;
using static GameEnums;
using UnityEngine;
using System.Linq;

public class FTUXService : MonoBehaviour
{
	/// <summary>
	/// Appended to an enum value's name to build a per-tray save key. For example,
	/// eTrayType.TEXTURE_TRAY gives "TEXTURE_TRAY_FIRST_TIME_OPENED" and
	/// eContextualTray.GARDEN_SHED gives "GARDEN_SHED_FIRST_TIME_OPENED".
	/// </summary>
	private const string TRAY_FIRST_TIME_OPENED_SUFFIX = "_FIRST_TIME_OPENED";

	/// <summary>
	/// The keys are the trays that get a first-time voice-over, and each list's order is the order
	/// its clips are queued when that tray is first shown. A tray type missing here is never added
	/// to m_TrayTypeFirstTimeVOs, so the indexer in OnFirstTimeTrayShown is only reached for keys
	/// that exist.
	/// </summary>
	private static readonly Dictionary<eTrayType, List<string>> s_TrayToFirstTimeVO = new Dictionary<eTrayType, List<string>>
	{
		{
			eTrayType.TEXTURE_TRAY,
			new List<string> { "HOUSE_DESIGN_WALLPAPER_OPEN_1", "FTUX_TRAY_WALLPAPER_3", "HOUSE_DESIGN_WALLPAPER_OPEN_2" }
		},
		{
			eTrayType.COLOR_TRAY,
			new List<string> { "HOUSE_DESIGN_PAINT_OPEN_1", "HOUSE_DESIGN_PAINT_OPEN_2" }
		},
		{
			eTrayType.DECORATIONS,
			new List<string> { "HOUSE_DESIGN_WALL_DECO_OPEN" }
		},
		{
			eTrayType.FLOWERS_AND_VASES,
			new List<string> { "HOUSE_DESIGN_VASES_OPEN" }
		},
		{
			eTrayType.FLOWER_SEEDS,
			new List<string> { "TRAY_GARDEN_FLOWERS_1", "TRAY_GARDEN_FLOWERS_2", "TRAY_GARDEN_FLOWERS_3" }
		},
		{
			eTrayType.TREE_SEEDS,
			new List<string> { "TRAY_GARDEN_TREES_1", "TRAY_GARDEN_TREES_2" }
		}
	};

	/// <summary>
	/// Plays the same role as s_TrayToFirstTimeVO for contextual trays, keyed by the tray that
	/// TabTrayData.GetRelatedContextualTray returns.
	/// </summary>
	private static readonly Dictionary<eContextualTray, List<string>> s_ContextualTrayToFirstTimeVO = new Dictionary<eContextualTray, List<string>>
	{
		{
			eContextualTray.GARDEN_SHED,
			new List<string> { "TRAY_GARDEN_SHED_1", "TRAY_GARDEN_SHED_2" }
		},
		{
			eContextualTray.KITCHEN_CABINET,
			new List<string> { "TRAY_KITCHEN_CABINET_1" }
		},
		{
			eContextualTray.POOL_STORAGE,
			new List<string> { "TRAY_POOL_STORAGE_1", "TRAY_POOL_STORAGE_2" }
		}
	};

	/// <summary>
	/// Invoked by SaveLockedFTUXAsDone when the locked FTUX ends, and nulled in OnDestroy so
	/// subscribers are not held past this object's life.
	/// </summary>
	public Action m_OnFtuxOverAction;

	[SerializeField] protected RoomFTUXController m_RoomFTUXController;
	[SerializeField] protected AppDeviceFTUX m_AppDeviceFtux;

	/// <summary>
	/// The m_Is... flags are true while their step is still pending, since each is the negation of
	/// its saved "done" key. The m_Has... flags and m_CanShowAd hold the saved value as it is.
	/// </summary>
	protected bool m_IsInLockedFTUX;
	protected bool m_IsInFirstTimeDraggedScreenFTUX;
	protected bool m_IsFirstTimeTransformationFTUX;
	protected bool m_IsFirstTimeContainerDoorOpeningFTUX;
	protected bool m_IsFirstTimeBalloonEarnedFTUX;
	protected bool m_IsFirstTimeBalloonPoppedFTUX;
	protected bool m_IsFirstTimeTrayOpenedFTUX;
	protected bool m_IsFirstTimeMainMenuOpenedFTUX;
	protected bool m_IsFirstWishCompletedFTUX;
	protected bool m_HasFirstWishVOFinished;
	protected bool m_HasFirstWishCompleteVOPlayed;
	protected bool m_CanShowAd;
	
	/// <summary>
	/// Step labels of this kind are passed to Telemetry.FTUX_Steps by the Do...FTUX handlers.
	/// </summary>
	protected const string FIRST_WISH_GENERATED = "FirstWishGenerated";
	protected const string FIRST_HEART_BALLOON_EARNED = "FirstHeartBalloonEarned";
	protected const string FIRST_HEART_BALLOON_POPPED = "FirstHeartBalloonPopped";
	protected const string FIRST_CONTAINER_OPENED = "FirstContainerOpened";
	protected const string FIRST_TRANSFORMATION_COMPLETED = "FirstTransformationCompleted";
	protected const string FIRST_TIME_CAMERA_DRAGGED = "FirstTimeCameraDragged";
	protected const string FIRST_TIME_GIFT_EARNED = "FirstTimeGiftEarned";
	protected const string FIRST_TIME_MAIN_MENU_OPENED = "FirstTimeMainMenuOpened";
	protected const string FIRST_TIME_CHARACTER_TRAY_OPENED = "FirstTimeCharacterTrayOpened";
	
	/// <summary>
	/// The wish id that DoFirstTimeWishCompleteFTUX matches to choose the main completion
	/// voice-over instead of the alternate one.
	/// </summary>
	protected const string FIRST_FTUX_WISH_ID = "AppleHalf";

	protected const float GENERIC_DELAY_BETWEEN_VOS = 0.5f;
	protected const float SHOW_UI_DELAY = 3f;

	private const float HOME_BUTTON_REMINDER_TIME = 180f;
	private const float HOME_BUTTON_OTHER_VO_CHECK_TIME = 3f;
	
	/// <summary>
	/// Each timer is ticked once per frame from Update.
	/// </summary>
	protected Timer m_DelayTimer = new Timer(10f);
	protected Timer m_HomeReminderTimer = new Timer(HOME_BUTTON_REMINDER_TIME);
	protected Timer m_HomeOtherVOCheck = new Timer(HOME_BUTTON_OTHER_VO_CHECK_TIME);

	/// <summary>
	/// Trays whose first-open key was not saved when Init ran. Entries are removed as each tray's
	/// voice-overs play, and the matching tray event handlers unsubscribe once a list is empty.
	/// </summary>
	private List<eTrayType> m_TrayTypeFirstTimeVOs = new List<eTrayType>();
	private List<eContextualTray> m_ContextualTrayFirstTimeVOs = new List<eContextualTray>();

	#region Public Methods
	public bool IsInLockedFTUX
	{
		get
		{
			return m_IsInLockedFTUX;
		}
	}

	/// <summary>
	/// Reads the save directly, so it works without an instance and before Init. IsInLockedFTUX
	/// holds the inverse as loaded by Init, and is later changed by SaveLockedFTUXAsDone or
	/// SkipFtux.
	/// </summary>
	public static bool IsLockedFTUXDone
	{
		get
		{
			return SaveManager.Instance.Load("FTUX_GAMESCENE_DONE", false);
		}
	}
    public static bool IsMainMenuFTUXDone
	{
		get {
			return SaveManager.Instance.Load("FTUX_MAIN_MENU_PLAYED", false);
		}
	}

    public bool IsInFirstTimeDraggedScreenFTUX
	{
		get
		{
			return m_IsInFirstTimeDraggedScreenFTUX;
		}
	}

	public bool IsInFirstTimeTransformationFTUX
	{

		get
		{
			return m_IsFirstTimeTransformationFTUX;
		}
	}

	public bool IsFirstTimeContainerDoorOpeningFTUX
	{
		get
		{
			return m_IsFirstTimeContainerDoorOpeningFTUX;
		}
	}

	public bool IsFirstTimeBalloonEarnedFTUX
	{
		get
		{
			return m_IsFirstTimeBalloonEarnedFTUX;
		}
	}
		
	public bool IsFirstTimeBalloonPoppedFTUX
	{
		get
		{
			return m_IsFirstTimeBalloonPoppedFTUX;
		}
	}
		
	public bool IsFirstTimeCharacterTrayOpenedFTUX
	{
		get
		{
			return m_IsFirstTimeTrayOpenedFTUX;
		}
	}
		
	public bool IsFirstTimeMainMenuOpenedFTUX
	{
		get
		{
			return m_IsFirstTimeMainMenuOpenedFTUX;
		}
	}
		
	public bool IsFirstWishCompletedFTUX
	{
		get
		{
			return m_IsFirstWishCompletedFTUX;
		}
	}
		
	public bool HasFirstWishVOFinished
	{
		get
		{
			return m_HasFirstWishVOFinished;
		}
	}
		
	public bool HasFirstWishCompleteVOPlayed
	{
		get
		{
			return m_HasFirstWishCompleteVOPlayed;
		}
	}
		
	public bool CanShowAd
	{
		get
		{
			return m_CanShowAd;
		}
		// Saves on every set, so the value survives restarts and is the value CanShowAdStatic
		// reads.
		set
		{
			m_CanShowAd = value;
			SaveManager.Instance.Save("FTUX_CAN_SHOW_AD", m_CanShowAd);
		}
	}

	public AppDeviceFTUX AppDeviceFtux
	{
		get 
		{
			return m_AppDeviceFtux;
		}
	}

	public RoomFTUXController RoomFTUXController
	{
		get
		{
			return m_RoomFTUXController;
		}
	}

	/// <summary>
	/// Drops the completion callback and empties the pending tray lists.
	/// </summary>
	protected void OnDestroy()
	{
		m_OnFtuxOverAction = null;
		
		if (m_TrayTypeFirstTimeVOs != null)
		{
			m_TrayTypeFirstTimeVOs.Clear();
		}

		if (m_ContextualTrayFirstTimeVOs != null)
		{
			m_ContextualTrayFirstTimeVOs.Clear();
		}
	}

	/// <summary>
	/// The home timers are null-checked before they are ticked, while the delay timer is not.
	/// </summary>
	protected void Update()
	{
		m_DelayTimer.Update();
		
		if (m_HomeReminderTimer != null)
		{
			m_HomeReminderTimer.Update();
		}
		
		if (m_HomeOtherVOCheck != null)
		{
			m_HomeOtherVOCheck.Update();
		}
	}

    /// <summary>
    /// Writes false to the FTUX keys so the next Init treats those steps as pending again. It
    /// changes only the save, so a live instance keeps its flags until Init runs again. Room
    /// completion keys are "RoomFtuxCompleted_" plus a room id taken from GameConstants or written
    /// as a literal.
    /// </summary>
    public static void ResetFTUX()
    {
        SaveManager.Instance.Save("RoomFtuxCompleted_" + GameConstants.HouseInfo.RALVOVIK_BEDROOM_ROOM_ID, false);
        SaveManager.Instance.Save("RoomFtuxCompleted_RoomHallFloor0", false);
        SaveManager.Instance.Save("RoomFtuxCompleted_" + GameConstants.HouseInfo.KITCHEN_ROOM_ID, false);
        SaveManager.Instance.Save("RoomFtuxCompleted_RoomGarden", false);
        SaveManager.Instance.Save("FTUX_MAIN_MENU_PLAYED", false);
        SaveManager.Instance.Save("FTUX_GAMESCENE_DONE", false);
        SaveManager.Instance.Save("FTUX_FIRST_TIME_DRAG_DONE", false);
        SaveManager.Instance.Save("FTUX_FIRST_TIME_TRANSFORMATION_DONE", false);
        SaveManager.Instance.Save("FTUX_FIRST_TIME_CONTAINER_OPENED_DONE", false);
        SaveManager.Instance.Save("FTUX_FIRST_TIME_BALLOON_EARNED_DONE", false);
        SaveManager.Instance.Save("FTUX_FIRST_TIME_BALLOON_POPPED_DONE", false);
        SaveManager.Instance.Save("FTUX_FIRST_TIME_TRAY_OPENED_DONE", false);
        SaveManager.Instance.Save("FTUX_FIRST_TIME_MAIN_MENU_OPENED_DONE", false);
        SaveManager.Instance.Save("FTUX_FIRST_VO_FINISHED", false);
        SaveManager.Instance.Save("FTUX_COMPLETE_VO_PLAYED", false);
        SaveManager.Instance.Save("FTUX_CAN_SHOW_AD", false);
        SaveManager.Instance.Save("FTUX_KITCHEN_FIRST_WISH_DONE", false);
        SaveManager.Instance.Save("FTUX_KITCHEN_SECOND_WISH_DONE", false);
    }

    /// <summary>
    /// Reads the same key the CanShowAd setter writes, for callers that have no instance.
    /// </summary>
    public static bool CanShowAdStatic()
    {
        return SaveManager.Instance.Load("FTUX_CAN_SHOW_AD", false);
    }

	/// <summary>
	/// Writes true to the same keys that ResetFTUX clears, marking each listed step as done and
	/// allowing ads.
	/// </summary>
	public static void SaveFtuxSkipped()
	{
		SaveManager.Instance.Save("RoomFtuxCompleted_" + GameConstants.HouseInfo.RALVOVIK_BEDROOM_ROOM_ID, true);
		SaveManager.Instance.Save("RoomFtuxCompleted_RoomHallFloor0", true);
		SaveManager.Instance.Save("RoomFtuxCompleted_" + GameConstants.HouseInfo.KITCHEN_ROOM_ID, true);
		SaveManager.Instance.Save("RoomFtuxCompleted_RoomGarden", true);
		SaveManager.Instance.Save("FTUX_GAMESCENE_DONE", true);
		SaveManager.Instance.Save("FTUX_MAIN_MENU_PLAYED", true);
        SaveManager.Instance.Save("FTUX_FIRST_TIME_DRAG_DONE", true);
        SaveManager.Instance.Save("FTUX_FIRST_TIME_TRANSFORMATION_DONE", true);
        SaveManager.Instance.Save("FTUX_FIRST_TIME_CONTAINER_OPENED_DONE", true);
        SaveManager.Instance.Save("FTUX_FIRST_TIME_BALLOON_EARNED_DONE", true);
        SaveManager.Instance.Save("FTUX_FIRST_TIME_BALLOON_POPPED_DONE", true);
        SaveManager.Instance.Save("FTUX_FIRST_TIME_TRAY_OPENED_DONE", true);
        SaveManager.Instance.Save("FTUX_FIRST_TIME_MAIN_MENU_OPENED_DONE", true);
        SaveManager.Instance.Save("FTUX_FIRST_VO_FINISHED", true);
        SaveManager.Instance.Save("FTUX_COMPLETE_VO_PLAYED", true);
        SaveManager.Instance.Save("FTUX_CAN_SHOW_AD", true);
        SaveManager.Instance.Save("FTUX_KITCHEN_FIRST_WISH_DONE", true);
        SaveManager.Instance.Save("FTUX_KITCHEN_SECOND_WISH_DONE", true);
    }

	/// <summary>
	/// Must run after GameServices.Instance.UIService and its TrayHandler.CurrentContextualTray
	/// exist, because SetupTrayFirstTimeVOs subscribes to that tray. Handlers are installed only
	/// for steps still pending, so a step saved as done is not hooked again.
	/// </summary>
	public void Init()
	{
		m_RoomFTUXController.Init();
		m_AppDeviceFtux.Init();

		m_IsInLockedFTUX = !SaveManager.Instance.Load("FTUX_GAMESCENE_DONE", false);
		m_IsInFirstTimeDraggedScreenFTUX = !SaveManager.Instance.Load("FTUX_FIRST_TIME_DRAG_DONE", false);
		m_IsFirstTimeTransformationFTUX = !SaveManager.Instance.Load("FTUX_FIRST_TIME_TRANSFORMATION_DONE", false);
		m_IsFirstTimeContainerDoorOpeningFTUX = !SaveManager.Instance.Load("FTUX_FIRST_TIME_CONTAINER_OPENED_DONE", false);
		m_IsFirstTimeBalloonEarnedFTUX = !SaveManager.Instance.Load("FTUX_FIRST_TIME_BALLOON_EARNED_DONE", false);
		m_IsFirstTimeBalloonPoppedFTUX = !SaveManager.Instance.Load("FTUX_FIRST_TIME_BALLOON_POPPED_DONE", false);
		m_IsFirstTimeTrayOpenedFTUX = !SaveManager.Instance.Load("FTUX_FIRST_TIME_TRAY_OPENED_DONE", false);
		m_IsFirstTimeMainMenuOpenedFTUX = !SaveManager.Instance.Load("FTUX_FIRST_TIME_MAIN_MENU_OPENED_DONE", false);
		m_IsFirstWishCompletedFTUX = !SaveManager.Instance.Load("FTUX_FIRST_WISH_COMPLETED", false);
		m_HasFirstWishVOFinished = SaveManager.Instance.Load("FTUX_FIRST_VO_FINISHED", false);
		m_HasFirstWishCompleteVOPlayed = SaveManager.Instance.Load("FTUX_COMPLETE_VO_PLAYED", false);
		m_CanShowAd = SaveManager.Instance.Load("FTUX_CAN_SHOW_AD", false);

		if (m_IsFirstTimeTransformationFTUX)
		{
			// Plain assignment replaces any delegate the static field already held. The container
			// hook below uses += instead, because its handler removes itself with -=.
			TransformationComponent.m_FirstTransformationComplete = DoFirstTimeTransformationFTUX;
		}


		if (m_IsFirstTimeContainerDoorOpeningFTUX)
		{
			BaseTapOpenComponent.m_StaticOnContainerOpened += DoFirstTimeContainerDoorOpeningFTUX;
		}
		
		if (m_IsInFirstTimeDraggedScreenFTUX)
		{
			CameraInteractiveObjectService.m_OnFirstCameraDrag = DoFirstTimeDragFTUX;
		}

		SetupTrayFirstTimeVOs();
	}
	#endregion

	#region Public FTUX Methods
	public List<string> GetItemsToShowForFTUXTray()
	{
		return m_RoomFTUXController.GetItemsToShowForFTUXTray();
	}
	
	/// <summary>
	/// True while the room FTUX controller reports the "RoomGarden" room FTUX as active.
	/// </summary>
	public bool IsGardenFTUXEnabled()
	{
		return m_RoomFTUXController.IsRoomFTUXActive("RoomGarden");
	}
	
	/// <summary>
	/// Clears every in-memory flag and enables ads, then saves the skip. Unlike
	/// SaveLockedFTUXAsDone, it does not invoke m_OnFtuxOverAction.
	/// </summary>
	public void SkipFtux()
	{
		m_IsInLockedFTUX = false;
		m_IsInFirstTimeDraggedScreenFTUX = false;
		m_IsFirstTimeTransformationFTUX = false;
		m_IsFirstTimeContainerDoorOpeningFTUX = false;
		m_IsFirstTimeBalloonEarnedFTUX = false;
		m_IsFirstTimeBalloonPoppedFTUX = false;
		m_IsFirstTimeTrayOpenedFTUX = false;
		m_IsFirstTimeMainMenuOpenedFTUX = false;
		m_IsFirstWishCompletedFTUX = false;
		m_HasFirstWishVOFinished = false;
		m_HasFirstWishCompleteVOPlayed = false;
		m_CanShowAd = true;

		SaveFtuxSkipped();
		GameServices.Instance.UIService.ShowDefaultPanels();
	}
	
	/// <summary>
	/// Saving first clears m_IsInFirstTimeDraggedScreenFTUX, and nulling the static hook keeps the
	/// step from being handled again in this session.
	/// </summary>
	public void DoFirstTimeDragFTUX()
	{
	    SaveFirstTimeDraggedAsDone();

		CameraInteractiveObjectService.m_OnFirstCameraDrag = null;

		Telemetry.FTUX_Steps(FIRST_TIME_CAMERA_DRAGGED);
	}

	public void DoFirstTimeTransformationFTUX()
	{
		SaveFirstTimeTransformationAsDone();
		
		TransformationComponent.m_FirstTransformationComplete = null;
		
		Telemetry.FTUX_Steps(FIRST_TRANSFORMATION_COMPLETED);
	}

	/// <summary>
	/// The opener argument is not used. The handler unsubscribes itself, so only the first
	/// container opened triggers this step.
	/// </summary>
	public void DoFirstTimeContainerDoorOpeningFTUX(BaseTapOpenComponent opener)
	{
		SaveFirstTimeContainerDoorOpeningAsDone();

		BaseTapOpenComponent.m_StaticOnContainerOpened -= DoFirstTimeContainerDoorOpeningFTUX;

		Telemetry.FTUX_Steps(FIRST_CONTAINER_OPENED);
	}

	/// <summary>
	/// As in the other Do...FTUX methods, saving first clears the pending flag before the
	/// voice-over and telemetry calls.
	/// </summary>
	public void DoFirstTimeBalloonEarnedFTUX()
	{
		SaveFirstTimeBalloonEarnedAsDone();

		GameServices.Instance.UIService.HeartMeter.TryShowHeartPanel(false);
		
		VOController.PlayVoiceOver("FTUX_1ST_HEART_APPEARS_SEQUENCE");
		
		Telemetry.FTUX_Steps(FIRST_HEART_BALLOON_EARNED);
	}

	public void DoFirstTimeBalloonPoppedFTUX()
	{
		SaveFirstTimeBalloonPoppedAsDone();
		
		VOController.PlayVoiceOver("FTUX_HEART_POP_SEQUENCE");
		
		Telemetry.FTUX_Steps(FIRST_HEART_BALLOON_POPPED);
	}

	public bool ShouldPlayTrayFTUXVO(eTrayType trayType)
	{
		return false;
	}

	public void DoFirstTimeGiftEarnedFTUX(eTrayType trayType)
	{
	}

	public void DoFirstTimeCharacterTrayOpenedFTUX()
	{
		SaveFirstTimeTrayOpenedAsDone();
		
		VOController.PlayVoiceOver("FTUX_TRAY_CHARACTERS_OPEN_SEQUENCE");
		
		Telemetry.FTUX_Steps(FIRST_TIME_CHARACTER_TRAY_OPENED);
	}

	public void DoFirstTimeMainMenuOpenedFTUX()
	{
		SaveFirstTimeMainMenuOpenedAsDone();
		Telemetry.FTUX_Steps(FIRST_TIME_MAIN_MENU_OPENED);
	}

	/// <summary>
	/// Saves completion before choosing the voice-over. For example, a completed id of "AppleHalf"
	/// plays the main sequence, and any other id plays the alternate clip.
	/// </summary>
	public void DoFirstTimeWishCompleteFTUX(string completedWishId)
	{
		SaveFirstTimeWishComplete();
		
		if (completedWishId == FIRST_FTUX_WISH_ID)
		{
			VOController.PlayVoiceOver("FTUX_1ST_WISH_COMPLETE_SEQUENCE");
		}
		else
		{
			VOController.PlayVoiceOver("FTUX_1ST_WISH_COMPLETE_2_ALT");
		}
	}

	/// <summary>
	/// Saves the two locked-FTUX keys without changing m_IsInLockedFTUX or firing
	/// m_OnFtuxOverAction.
	/// </summary>
	public void SaveLockedFTUXKeysAsDone()
	{
		SaveManager.Instance.Save("FTUX_MAIN_MENU_PLAYED", true);
		SaveManager.Instance.Save("FTUX_GAMESCENE_DONE", true);
	}

	/// <summary>
	/// The callback runs after the flag is cleared, so listeners that read IsInLockedFTUX see
	/// false. The null-conditional call means having no listener does no harm.
	/// </summary>
	public void SaveLockedFTUXAsDone()
	{
		SaveLockedFTUXKeysAsDone();

		m_IsInLockedFTUX = false;
		m_OnFtuxOverAction?.Invoke();
	}

	/// <summary>
	/// Unsubscribing reaches the handlers only if CurrentContextualTray is still the object that
	/// SetupTrayFirstTimeVOs subscribed on.
	/// </summary>
	public void CleanUp()
	{
		GameServices.Instance.UIService.TrayHandler.CurrentContextualTray.OnTrayAnimationComplete -= OnTrayAnimationComplete;
		GameServices.Instance.UIService.TrayHandler.CurrentContextualTray.OnTabSwitched -= OnFirstTimeTrayShown;
		
		m_TrayTypeFirstTimeVOs.Clear();
		m_ContextualTrayFirstTimeVOs.Clear();
	}

	/// <summary>
	/// A key that was never saved reads as false, meaning not completed.
	/// </summary>
	public bool IsThisFTUXCompleted(string ftuxProgressionSaveKey)
	{
		return SaveManager.Instance.Load(ftuxProgressionSaveKey, false);
	}
	#endregion

	#region Private Methods
	protected void SaveFirstTimeDraggedAsDone()
	{
	    SaveManager.Instance.Save("FTUX_FIRST_TIME_DRAG_DONE", true);
	    m_IsInFirstTimeDraggedScreenFTUX = false;
	}

	protected void SaveFirstTimeTransformationAsDone()
	{
		SaveManager.Instance.Save("FTUX_FIRST_TIME_TRANSFORMATION_DONE", true);
		m_IsFirstTimeTransformationFTUX = false;
	}

	protected void SaveFirstTimeContainerDoorOpeningAsDone()
	{
		SaveManager.Instance.Save("FTUX_FIRST_TIME_CONTAINER_OPENED_DONE", true);
		m_IsFirstTimeContainerDoorOpeningFTUX = false;
	}

	protected void SaveFirstTimeBalloonEarnedAsDone()
	{
		SaveManager.Instance.Save("FTUX_FIRST_TIME_BALLOON_EARNED_DONE", true);
		m_IsFirstTimeBalloonEarnedFTUX = false;
	}

	protected void SaveFirstTimeBalloonPoppedAsDone()
	{
		SaveManager.Instance.Save("FTUX_FIRST_TIME_BALLOON_POPPED_DONE", true);
		m_IsFirstTimeBalloonPoppedFTUX = false;
	}

	protected void SaveFirstTimeTrayOpenedAsDone()
	{
		SaveManager.Instance.Save("FTUX_FIRST_TIME_TRAY_OPENED_DONE", true);
		m_IsFirstTimeTrayOpenedFTUX = false;
	}
	
	protected void SaveFirstTimeMainMenuOpenedAsDone()
	{
		SaveManager.Instance.Save("FTUX_FIRST_TIME_MAIN_MENU_OPENED_DONE", true);
		m_IsFirstTimeMainMenuOpenedFTUX = false;
	}

	/// <summary>
	/// Besides the completion key, marks the completion voice-over as played, both in the save and
	/// in memory.
	/// </summary>
	protected void SaveFirstTimeWishComplete()
	{
		SaveManager.Instance.Save("FTUX_FIRST_WISH_COMPLETED", true);
		SaveManager.Instance.Save("FTUX_COMPLETE_VO_PLAYED", true);
		m_IsFirstWishCompletedFTUX = false;
		m_HasFirstWishCompleteVOPlayed = true;
	}
	
	/// <summary>
	/// Called from Init. Builds the pending lists from the save and subscribes only when at least
	/// one tray of that kind is pending, so if every tray key is already saved as true, nothing is
	/// subscribed.
	/// </summary>
	protected void SetupTrayFirstTimeVOs()
	{
		foreach (var item in s_TrayToFirstTimeVO)
		{
			var key = item.Key;
			var didOpen = SaveManager.Instance.Load(key + TRAY_FIRST_TIME_OPENED_SUFFIX, false);
			
			if (!didOpen)
			{
				m_TrayTypeFirstTimeVOs.Add(key);
			}
		}

		if (m_TrayTypeFirstTimeVOs.Count > 0)
		{
			// OnFirstTimeTrayShown is hooked directly to tab switches and also through
			// OnTrayAnimationComplete, so either a tab change or the end of the tray's show
			// animation can trigger the voice-overs.
			GameServices.Instance.UIService.TrayHandler.CurrentContextualTray.OnTrayAnimationComplete += OnTrayAnimationComplete;
			GameServices.Instance.UIService.TrayHandler.CurrentContextualTray.OnTabSwitched += OnFirstTimeTrayShown;
		}
		
		foreach (var item in s_ContextualTrayToFirstTimeVO)
		{
			var key = item.Key;
			var didOpen = SaveManager.Instance.Load(key + TRAY_FIRST_TIME_OPENED_SUFFIX, false);
			
			if (!didOpen)
			{
				m_ContextualTrayFirstTimeVOs.Add(key);
			}
		}

		if (m_ContextualTrayFirstTimeVOs.Count > 0)
		{
			// This handler and OnTrayAnimationComplete share the same event, so each show
			// animation is checked against both pending lists.
			GameServices.Instance.UIService.TrayHandler.CurrentContextualTray.OnTrayAnimationComplete += OnContextualTrayAnimationComplete;
		}
	}

	/// <summary>
	/// Only the show transition counts, and hide completions are ignored.
	/// </summary>
	protected void OnTrayAnimationComplete(bool isHidden, TrayData trayData)
	{
		if (!isHidden)
		{
			OnFirstTimeTrayShown(trayData);
		}
	}

	/// <summary>
	/// Acts only while the room FTUX is not suppressing voice-overs and the tray is still pending.
	/// Any playing clip is stopped first, so the tray's clips start right away. Saving the key and
	/// removing the tray from the list make the clips play once across sessions. For example, the
	/// first showing of COLOR_TRAY queues its two clips, saves "COLOR_TRAY_FIRST_TIME_OPENED" and
	/// leaves one fewer pending type; when none remain, both tray subscriptions are removed.
	/// </summary>
	protected void OnFirstTimeTrayShown(TrayData trayData)
	{
		var trayType = trayData.GetTrayType();

		if (!m_RoomFTUXController.IsRoomFTUXDisablingVOs() && m_TrayTypeFirstTimeVOs.Contains(trayType))
		{
			if (VOController.IsPlaying)
			{
				VOController.StopAllVoiceOvers();
			}
			
			var voList = s_TrayToFirstTimeVO[trayType];

			for (int i = 0; i < voList.Count; i++)
			{
				VOController.PlayVoiceOverQueuedOnce(voList[i]);
			}

			SaveManager.Instance.Save(trayType + TRAY_FIRST_TIME_OPENED_SUFFIX, true);
			
			m_TrayTypeFirstTimeVOs.Remove(trayType);

			if (m_TrayTypeFirstTimeVOs.Count == 0)
			{
				GameServices.Instance.UIService.TrayHandler.CurrentContextualTray.OnTrayAnimationComplete -= OnTrayAnimationComplete;
				GameServices.Instance.UIService.TrayHandler.CurrentContextualTray.OnTabSwitched -= OnFirstTimeTrayShown;
			}
		}
	}

	protected void OnContextualTrayAnimationComplete(bool isHidden, TrayData trayData)
	{
		if (!isHidden)
		{
			OnFirstTimeContextualTrayShown(trayData);
		}
	}

	/// <summary>
	/// Reads trayData as a TabTrayData to find its contextual tray, then follows the same steps as
	/// OnFirstTimeTrayShown. The differences are that it stops voice-overs without checking whether
	/// any is playing, and it unhooks only the animation handler when its list empties.
	/// </summary>
	protected void OnFirstTimeContextualTrayShown(TrayData trayData)
	{
		var tabbedTray = trayData as TabTrayData;
		var trayType = tabbedTray.GetRelatedContextualTray();

		if (!m_RoomFTUXController.IsRoomFTUXDisablingVOs() && m_ContextualTrayFirstTimeVOs.Contains(trayType))
		{
			VOController.StopAllVoiceOvers();

			var voList = s_ContextualTrayToFirstTimeVO[trayType];

			for (int i = 0; i < voList.Count; i++)
			{
				VOController.PlayVoiceOverQueuedOnce(voList[i]);
			}

			SaveManager.Instance.Save(trayType + TRAY_FIRST_TIME_OPENED_SUFFIX, true);
			
			m_ContextualTrayFirstTimeVOs.Remove(trayType);

			if (m_ContextualTrayFirstTimeVOs.Count == 0)
			{
				GameServices.Instance.UIService.TrayHandler.CurrentContextualTray.OnTrayAnimationComplete -= OnContextualTrayAnimationComplete;
			}
		}
	}
	#endregion
}
