/*
 * Controls the game scene's life cycle as a view. Init sets up the GUI camera, services and the
 * house for one room, and OnViewOpened plays the loading-screen outro that matches the view the
 * player came from. GainFocus and LoseFocus resume and pause services around overlays such as the
 * store, and OnCloseView tears the services down. Recent store purchases can redirect which room
 * loads or which pack the camera snaps to. Static state tracks when the garden was entered for
 * time-spent telemetry, and scene data is saved on pause, on quit and before returning to the main
 * menu.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static GameEnums;

public class FlowController : MonoBehaviour {
	protected const float GUI_CAMERA_FAR_CLIP_PLANE = 1000;
	protected const float DELAY_GARBAGE_COLLECTION = 1.0f;

	protected const string ABOVE_3600_TIME = "Above3600";

	/// <summary>
	/// Set whenever the camera is found in the garden room; SaveGardenExitTelemetry measures from
	/// it and resets it.
	/// </summary>
	protected static DateTime m_GardenEnteredTime;

	protected bool m_LoadWholeHouse = false;

	[SerializeField]
	protected string m_RoomIdToLoad = string.Empty;

	/// <summary>
	/// Static, so the value outlives any single FlowController instance.
	/// </summary>
	protected static string m_LastView = string.Empty;

	private string FromViewKey {
		get {
			return FlowManager.Instance.LastActiveViewKey;
		}
	}

	public static string LastView {
		get { return m_LastView; }
		set { m_LastView = value; }
	}

	protected void OnApplicationQuit() {
		// Saves only when no loading screen is in progress, so a half-loaded house is not written.
		if(!ApplicationServices.IsInstanceNull &&
			ApplicationServices.Instance.LoadingScreenService.CurrentLoadingStatus == LoadingScreenService.eLoadingStatus.NONE) {
			SaveSceneData();
		}

		if (!ApplicationServices.IsInstanceNull) {
			ApplicationServices.Instance.CleanUpDependanciesOnGameServices();
		}

		if(!GameServices.IsInstanceNull) {
			GameServices.Instance.CleanUp();
		}
	}

	protected void OnApplicationPause(bool isPaused) {
		if(isPaused) {
			if(!ApplicationServices.IsInstanceNull &&
				ApplicationServices.Instance.LoadingScreenService.CurrentLoadingStatus == LoadingScreenService.eLoadingStatus.NONE) {
				SaveSceneData();
			}

			if(!GameServices.IsInstanceNull) {
				GameServices.Instance.MirrorReflectionService.Pause();
			}
		} else {
			if(!GameServices.IsInstanceNull) {
				GameServices.Instance.MirrorReflectionService.Resume();
			}
		}

	}

	/// <summary>
	/// Needs both service singletons; if either is gone, nothing is saved.
	/// </summary>
	protected void SaveSceneData() {
		if (!GameServices.IsInstanceNull && !ApplicationServices.IsInstanceNull) {
			GameServices.Instance.HouseService.SaveWholeHouse();
			GameServices.Instance.ElevatorService.SaveContent();
			ApplicationServices.Instance.CharactersService.SaveToFile();
		}
	}

	public void Init(string roomIdToLoad) {
		CameraManager.Instance.SetGUICameraAudioListenerStatus(false);

		Camera guiCamera = CameraManager.Instance.GUICamera;

		// set GUI camera far clip plane
		guiCamera.farClipPlane = GUI_CAMERA_FAR_CLIP_PLANE;

		// An empty or null argument keeps the serialized room id.
		if(!string.IsNullOrEmpty(roomIdToLoad)) {
			m_RoomIdToLoad = roomIdToLoad;
		}

		//Initialize utility methods.
		MeshExtensions.Init();
		GridSpaceHelper.Init();

		// GameServices must be initialized before the payoff override, because the override
		// queries the house service.
		GameServices.Instance.Init();
		
		//Handle whether we need to override the room id to load to start off in the right room
		//so the snapping can properly happen when we call LoadWholeHouse.
		m_RoomIdToLoad = TryOverrideRoomIdToLoadForPayoff();

		// The room id resolved here, possibly overridden by a pack payoff, picks the floor used by
		// every load step below.
		Floor currentFloor = GameServices.Instance.HouseService.GetFloorOfRoom(m_RoomIdToLoad);

		GameServices.Instance.GameVFXService.ReloadVFXs(currentFloor.FloorType);
			
		GameServices.Instance.HouseService.LoadEmptyHouse();
		Room currentRoom = currentFloor.GetRoom(m_RoomIdToLoad);
		// An unknown room id is only logged; loading carries on with a null room.
		if (currentRoom == null){
			UnityEngine.Debug.LogError("m_RoomIdToLoad: " + m_RoomIdToLoad + " is invalid");
		}

		GameServices.Instance.CameraInteractiveObjectService.SetCurrentRoom(currentFloor, currentRoom, true, true);

		GameServices.Instance.InitDependanciesOnHouse();
		ApplicationServices.Instance.InitDependenciesOnGameServices();

		// The house load is split into two calls with different flags, placed around character and
		// elevator loading. The whole-house and single-floor variants follow the same three-step
		// order.
		if(m_LoadWholeHouse) {
			GameServices.Instance.HouseService.LoadWholeHouse(true, true, false);
		} else {
			GameServices.Instance.HouseService.LoadFloor(currentFloor, true, true, false, null);
		}

		if(m_LoadWholeHouse) {
			ApplicationServices.Instance.CharactersService.LoadWholeHouseCharacters();
		} else {
			ApplicationServices.Instance.CharactersService.LoadCharacters(currentFloor.FloorIndex, true);
		}

		GameServices.Instance.ElevatorService.LoadContent();

		if(m_LoadWholeHouse) {
			GameServices.Instance.HouseService.LoadWholeHouse(false, false, true);
		} else {
			GameServices.Instance.HouseService.LoadFloor(currentFloor, false, false, true, null);
		}

		GameServices.Instance.InitDependanciesOnHouseContent();

		ApplicationServices.Instance.InitDependanciesOnHouseContent();

		// Each Init adds this handler once more to the floor-change event.
		GameServices.Instance.FloorChangeService.OnFinishedChangingFloor += DisplaySeedSpotlight;

		// The floor is activated only after DELAY_GARBAGE_COLLECTION seconds, not within Init.
		DelayCall.BySeconds(DELAY_GARBAGE_COLLECTION, delegate () {
			GameServices.Instance.HouseService.ActivateFloor(currentFloor, true);
		}, string.Empty);
	}

	public void OnViewOpened(Dictionary<string, object> parameters) {
		if(PauseManager.Instance.IsPaused) {
			PauseManager.Instance.Resume();
		}

        // Set to true while this view is open and back to false in OnCloseView.
        InteractiveObject.RETURN_LIMITED_WINNABLE_OBJECT_ON_DESTROY = true;

		bool fromStore = false;
		bool fromMirror = false;

		// A BUFFER_FROM parameter can mark the source view even when the last active view key
		// differs.
		if(parameters != null && parameters.Count > 0 && parameters.ContainsKey("BUFFER_FROM")) {
			string fromValue = parameters["BUFFER_FROM"].ToString();
			fromStore = fromValue == "STORE" || fromValue == "SINGLE_PACK_STORE";
			fromMirror = fromValue == "VIRTUAL_MIRROR" || fromValue == "PET_VIRTUAL_MIRROR" || fromValue == "HAIR_STYLING";
		}

		if(FromViewKey == "VIRTUAL_MIRROR" ||
			FromViewKey == "PET_VIRTUAL_MIRROR" ||
			FromViewKey == "MAIN_MENU" ||
			FromViewKey == "HAIR_STYLING" ||
			fromMirror) {

			AudioManager.Instance.StopMusic();

			// Removing before adding keeps the handler registered only once, even if this view
			// opens repeatedly.
			ApplicationServices.Instance.LoadingScreenService.m_OnLoadingScreenOutroDone -= OnLoadingScreenOutroDone;
			ApplicationServices.Instance.LoadingScreenService.m_OnLoadingScreenOutroDone += OnLoadingScreenOutroDone;
			ApplicationServices.Instance.LoadingScreenService.PlayLoadingScreenOutro();
		} else if(FromViewKey == "STORE" ||
			FromViewKey == "SINGLE_PACK_STORE" || fromStore) {
			// When returning from the store, the house transition outro plays only if a loading
			// screen is showing.
			if(ApplicationServices.Instance.LoadingScreenService.IsShowing) {
				ApplicationServices.Instance.LoadingScreenService.m_OnHouseTransitionLoadingOutroDone -= OnLoadingScreenOutroDone;
				ApplicationServices.Instance.LoadingScreenService.m_OnHouseTransitionLoadingOutroDone += OnLoadingScreenOutroDone;
				ApplicationServices.Instance.LoadingScreenService.PlayHouseTransitionOutro(false);
			}
		}

		// Uses m_RoomIdToLoad from Init, so this checks the floor that was loaded, not the current
		// camera room.
		Floor newFloor = GameServices.Instance.HouseService.GetFloorOfRoom(m_RoomIdToLoad);
		DisplaySeedSpotlight(newFloor.FloorType);
	}

	public void OnCloseView(Dictionary<string, object> parameters) {
        InteractiveObject.RETURN_LIMITED_WINNABLE_OBJECT_ON_DESTROY = false;

		if(!GameServices.IsInstanceNull) {
			ApplicationServices.Instance.CleanUpDependanciesOnGameServices();
			ApplicationServices.Instance.CharactersService.UnloadMannequin();

			GameServices.Instance.CleanUp();
		}

		GridSpaceHelper.CleanUp();
		MeshExtensions.CleanUp();
	}

	public void OnMainMenuButtonFired() {
		// The data is saved before input is cut and before the intro is played.
		ApplicationServices.Instance.LoadingScreenService.SetStatusAsAwaitingLoading();
		SaveSceneData();

		SingletonComponent<TouchManager>.Instance.IsHandlingTouches = false;
		SingletonComponent<TouchManager>.Instance.CancelAllTouches();

		// UnloadHouseAndGoToMainMenu unsubscribes itself, so this subscription lasts for one intro
		// only.
		ApplicationServices.Instance.LoadingScreenService.m_OnLoadingScreenIntroDone += UnloadHouseAndGoToMainMenu;
		ApplicationServices.Instance.LoadingScreenService.PlayLoadingScreenIntro();
	}

	public void GainFocus(Dictionary<string, object> parameters) {
		CameraManager.Instance.SetGUICameraAudioListenerStatus(false);

		// parameters must not be null; ContainsKey would throw.
		if(parameters.ContainsKey("FROM")) {
			if(parameters["FROM"].Equals("STORE") ||
				parameters["FROM"].Equals("SINGLE_PACK_STORE")) {
				if(!GameServices.IsInstanceNull && !ApplicationServices.IsInstanceNull) {
					string packActivityToSnapTo = GetPackActivityToSnapTo();

					// The house is reloaded when a purchased pack should be snapped to, or when a
					// wallpaper or info loading screen is still showing. Otherwise the store
					// simply hands focus back to the normal UI.
					if(!string.IsNullOrEmpty(packActivityToSnapTo) ||
						(ApplicationServices.Instance.LoadingScreenService.IsShowing &&
						(ApplicationServices.Instance.LoadingScreenService.CurrentLoadingStatus == LoadingScreenService.eLoadingStatus.WALLPAPER_LOADING ||
						ApplicationServices.Instance.LoadingScreenService.CurrentLoadingStatus == LoadingScreenService.eLoadingStatus.INFO_LOADING))
						) {
						// This handler only unsubscribes itself; it keeps the event from holding a
						// stale subscription after the reload.
						ApplicationServices.Instance.LoadingScreenService.m_OnHouseTransitionLoadingOutroDone += OnGainFocusReloadDone;
					
						if(!string.IsNullOrEmpty(packActivityToSnapTo)) {
							ApplicationServices.Instance.StoreService.ClearRecentlyPurchasedPacksNames();
							GameServices.Instance.HouseService.SnapToPackActivity(packActivityToSnapTo);
						} else {
							GameServices.Instance.HouseService.ReloadCurrentFloor();
						}
					} else {
						ApplicationServices.Instance.StoreService.GainFocus(parameters);
						GameServices.Instance.UIService.ShowUI(true);
						GameServices.Instance.UIService.ShowHomePanel(false);

						GameServices.Instance.UIService.HeartMeter.OnStoreClosed();
					}
				}
			}
		}

		if(!GameServices.IsInstanceNull) {
			GameServices.Instance.ItemPerformanceService.Resume(false);
			GameServices.Instance.MirrorReflectionService.Resume();
			// Returning to focus inside the garden restarts the garden timer, so time spent behind
			// the overlay is not counted.
			if(GameServices.Instance.HouseService.GetCurrentRoomByCameraPosition().RoomData.RoomId.Equals("RoomGarden")) {
				m_GardenEnteredTime = ValidatedTimeHelper.CurrentTime;
			}
		}
	}

	public void LoseFocus(Dictionary<string, object> parameters) {
		if(!GameServices.IsInstanceNull) {
			FlowController.SaveGardenExitTelemetry();
			GameServices.Instance.ItemPerformanceService.Pause(false);
			GameServices.Instance.MirrorReflectionService.Pause();
		}
	}

	public static void SaveGardenExitTelemetry() {
		if(!GameServices.IsInstanceNull) {
			if(GameServices.Instance.HouseService.GetCurrentRoomByCameraPosition().RoomData.RoomId.Equals("RoomGarden")) {
				string timeBracket = string.Empty;
				// Durations of up to an hour are bucketed into 10-second ranges. For example, 37.8
				// s truncates to 37 and gives "30-40"; exactly 40 gives "40-50"; 3600 gives
				// "3600-3610".
				double timeDifference = (ValidatedTimeHelper.CurrentTime - m_GardenEnteredTime).TotalSeconds;
				if(timeDifference <= 3600.0) {
					int timeDifferenceInt = (int)timeDifference;
					int lowBracket = 10 * (timeDifferenceInt / 10);
					int highBracket = 10 * ((timeDifferenceInt + 10) / 10);

					timeBracket = lowBracket.ToString() + "-" + highBracket.ToString();
                } else {
					timeBracket = ABOVE_3600_TIME;
                }

				if(BDHHelper.IsUserVIP()) {
					Telemetry.Garden_VIP_TimeSpent(timeBracket);
				} else {
					Telemetry.Garden_NonVIP_TimeSpent(timeBracket);
				}
			}

			// Resets the start time even when the camera is outside the garden.
			m_GardenEnteredTime = ValidatedTimeHelper.CurrentTime;
		}
	}

	/// <summary>
	/// True when the scene is idle and ready: no loading screen, no payoff, the
	/// game scene on top and the flow not busy.
	/// </summary>
	public static bool IsGameSceneIdle() {
		// The null checks come before each member access, so the short-circuit order keeps this
		// from throwing when services are missing.
		if(ApplicationServices.IsInstanceNull ||
			ApplicationServices.Instance.LoadingScreenService == null ||
			ApplicationServices.Instance.LoadingScreenService.IsShowing ||
			GameServices.IsInstanceNull ||
			GameServices.Instance.UIService == null ||
			GameServices.Instance.UIService.HeartMeter.IsInPayoff() ||
			FlowManager.IsInstanceNull ||
			FlowManager.Instance.CurrentView.Key != "GAME_SCENE" ||
			FlowManager.Instance.IsBusy) {
			return false;
		}

		return true;
	}

	protected void UnloadHouseAndGoToMainMenu() {
		FlowController.SaveGardenExitTelemetry();
		ApplicationServices.Instance.LoadingScreenService.m_OnLoadingScreenIntroDone -= UnloadHouseAndGoToMainMenu;
		StartCoroutine(GameServices.Instance.FloorChangeService.UnloadHouseAndGoToMainMenu());
	}

	protected string TryOverrideRoomIdToLoadForPayoff() {
		// Falls back to the current room id if no pack qualifies or no room contains the pack.
		string roomToLoad = m_RoomIdToLoad;
		string packActivityToSnapTo = GetPackActivityToSnapTo();

		if(!string.IsNullOrEmpty(packActivityToSnapTo)) {
			// Consumes the recent-purchase list once a pack is chosen, so GetPackActivityToSnapTo
			// finds none on a later call.
			ApplicationServices.Instance.StoreService.ClearRecentlyPurchasedPacksNames();
			GameServices.Instance.CameraInteractiveObjectService.PackActivityToSnapTo = packActivityToSnapTo;

			Room roomContainingPack = GameServices.Instance.HouseService.GetRoomContainingPackActivity(packActivityToSnapTo);
			if(roomContainingPack != null) {
				roomToLoad = roomContainingPack.RoomData.RoomId;
			}
		}

		return roomToLoad;
	}

	protected string GetPackActivityToSnapTo() {
		// Stays null when there are no purchases or none is in the snap order, and callers check
		// with IsNullOrEmpty.
		string packActivityToSnapTo = null;
		List<string> recentlyPurchasedPacks = ApplicationServices.Instance.StoreService.RecentlyPurchasedPacksNames;

		for(int i = 0; i < recentlyPurchasedPacks.Count; i++) {
			// Any purchase name containing "Month" or "UnlockAll" wins at once, ahead of every
			// ordered pack.
			if(recentlyPurchasedPacks[i].Contains("Month") || recentlyPurchasedPacks[i].Contains("UnlockAll")) {
				return "UnlockAll";
			}
		}

		if(recentlyPurchasedPacks.Count > 0) {
			bool recentlyPurchasedPackContained = false;
			for(int i = 0; i < recentlyPurchasedPacks.Count; i++) {
				if(GameConstants.Store.ORDER_OF_BOX_TO_SNAP_TO_IN_GAMESCENE.Contains(recentlyPurchasedPacks[i])) {
					recentlyPurchasedPackContained = true;
					break;
				}
			}

			// The pack tapped to open the store is preferred only if it was bought and is
			// snappable. For example, with purchases A and B, tapped B, and both in the order
			// list, the result is B; otherwise the store picks the best of the purchases.
			if(recentlyPurchasedPackContained) {
				string packTapped = ApplicationServices.Instance.StoreService.PackTappedToGetToStore;
				if(recentlyPurchasedPacks.Contains(packTapped) && GameConstants.Store.ORDER_OF_BOX_TO_SNAP_TO_IN_GAMESCENE.Contains(packTapped)) {
					packActivityToSnapTo = packTapped;
				} else {
					packActivityToSnapTo = ApplicationServices.Instance.StoreService.GetBestPackToSnapToInGameScene(recentlyPurchasedPacks);
				}
			}
		}

		return packActivityToSnapTo;
	}

	private void OnLoadingScreenOutroDone() {
		// Removed from both events because OnViewOpened can register it on either one.
		ApplicationServices.Instance.LoadingScreenService.m_OnLoadingScreenOutroDone -= OnLoadingScreenOutroDone;
		ApplicationServices.Instance.LoadingScreenService.m_OnHouseTransitionLoadingOutroDone -= OnLoadingScreenOutroDone;

		if(!GameServices.IsInstanceNull) {
			GameServices.Instance.FTUXService.RoomFTUXController.TriggerCurrentRoomEnter();
			if(GameServices.Instance.HouseService.GetCurrentRoomByCameraPosition().RoomData.RoomId.Equals("RoomGarden")) {
				m_GardenEnteredTime = ValidatedTimeHelper.CurrentTime;
			}

			// Default panels stay hidden while a locked FTUX is running.
			if(!GameServices.Instance.FTUXService.IsInLockedFTUX) {
				GameServices.Instance.UIService.ShowDefaultPanels(false);
			}
		}

		ApplicationServices.Instance.StoreService.StorePayoffController.CheckForRecentlyUnlockedItems();

		ApplicationServices.Instance.AudioService.TryPlayInGameMusic(true);

		if(!GameServices.IsInstanceNull) {
			GameServices.Instance.EventService.TryResumeProcessNotifications();
		}
	}

	private void OnGainFocusReloadDone() {
		ApplicationServices.Instance.LoadingScreenService.m_OnHouseTransitionLoadingOutroDone -= OnGainFocusReloadDone;
	}

	private void DisplaySeedSpotlight(eFloor floorType) {
		// The popup is offered only on the garden floor.
		if(ApplicationServices.Instance.SeedSpotlightService != null && floorType == eFloor.GARDEN) {
			ApplicationServices.Instance.SeedSpotlightService.TryShowSeedPopup();
		}
	}
}
