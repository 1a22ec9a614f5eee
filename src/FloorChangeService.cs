#region Namespaces
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
#endregion
using static GameConstants;
using static GameEnums;

/// <summary>
/// Runs a floor change: it shows the loading intro, saves and unloads the old floor, loads the new
/// one, then closes the loading screen and restores touch, music and lighting.
/// </summary>
public class FloorChangeService : MonoBehaviour
{
    #region Declarations

    // Protected
    protected Floor m_PreviousFloor;
    protected Floor m_NextFloor;
    protected string m_RoomIdToSnapTo = string.Empty;

    // Const
    protected const float LOW_END_LOAD_DELAY = 1f;

    // Timer
    private Timer m_StingerTimer;

    // Event
    private Action m_OnPlayLoadingScreen;
    private Action<eFloor, eFloor> m_OnStartChangingFloor;
    private Action<eFloor> m_OnFinishedChangingFloor;

    #endregion

    #region Events

    /// <summary>
    /// Removing before adding keeps a handler from being registered twice, so adding the same
    /// delegate repeatedly still calls it once.
    /// </summary>
    public event Action OnPlayLoadingScreen
    {
        add
        {
            m_OnPlayLoadingScreen -= value;
            m_OnPlayLoadingScreen += value;
        }
        remove
        {
            m_OnPlayLoadingScreen -= value;
        }
    }

    public event Action<eFloor, eFloor> OnStartChangingFloor
    {
        add
        {
            m_OnStartChangingFloor -= value;
            m_OnStartChangingFloor += value;
        }
        remove
        {
            m_OnStartChangingFloor -= value;
        }
    }
    public event Action<eFloor> OnFinishedChangingFloor
    {
        add
        {
            m_OnFinishedChangingFloor -= value;
            m_OnFinishedChangingFloor += value;
        }
        remove
        {
            m_OnFinishedChangingFloor -= value;
        }
    }

    #endregion

    #region Built-in Methods

    /// <summary>
    /// Unity OnDestroy method
    /// </summary>
    protected void OnDestroy()
    {
        m_PreviousFloor = null;
        m_NextFloor = null;

        if (m_StingerTimer != null)
            m_StingerTimer = null;

        m_OnPlayLoadingScreen = null;
        m_OnStartChangingFloor = null;
        m_OnFinishedChangingFloor = null;
    }

    /// <summary>
    /// Unity Update method
    /// </summary>
    protected void Update()
    {
        // Update global Timer
        if (m_StingerTimer != null)
            m_StingerTimer.Update();
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Initialize floor change
    /// </summary>
    public void Init()
    {
        // Created here; OnLoadingScreenDone uses it without a null check, so Init must run before
        // any floor change finishes.
        m_StingerTimer = new Timer(0f, false);
    }

    public void InitChangeFloor()
    {
        // Disable Touch input
        TouchManager.Instance.IsHandlingTouches = false;
        TouchManager.Instance.CancelAllTouches();
    }

    /// <summary>
    /// Unlike MoveToFloorFromCamera, this does not call InitChangeFloor, so touch input is disabled
    /// only if the caller has already done it. The room to snap to is cleared.
    /// </summary>
    public void MoveToFloorFromElevator(int nextFloor, int floorToQuit)
    {
        if (!GameServices.IsInstanceNull)
        {
            Floor floorToLoad = GameServices.Instance.HouseService.GetFloorAtIndex(nextFloor);
            if (floorToLoad != null)
            {
                m_RoomIdToSnapTo = string.Empty;
                m_PreviousFloor = GameServices.Instance.HouseService.GetFloorAtIndex(floorToQuit);
                m_NextFloor = floorToLoad;

                OnFloorChange();

                // Pause reflection
                GameServices.Instance.MirrorReflectionService.Pause();
            }
        }
    }

    /// <summary>
    /// If roomId is null or empty, the camera moves to the floor but no room is selected.
    /// </summary>
    public void MoveToFloorFromCamera(int nextFloor, int floorToQuit, string roomId = null)
    {
        Floor floorToLoad = GameServices.Instance.HouseService.GetFloorAtIndex(nextFloor);
        if (floorToLoad != null)
        {
            m_RoomIdToSnapTo = roomId;
            m_PreviousFloor = GameServices.Instance.HouseService.GetFloorAtIndex(floorToQuit);
            m_NextFloor = floorToLoad;

            // Touches are turned off before the change starts and turned back on only in
            // OnLoadingScreenDone.
            InitChangeFloor();

            // Update the last floor location visited if it's not underground. (Depending on if it has a elevator spot)
            if (GameServices.Instance.ElevatorService.IsFloorAccessibleByElevator(m_NextFloor))
                GameServices.Instance.ElevatorService.UpdateCurrentFloor(m_NextFloor.FloorIndex);
            
            OnFloorChange();

        }
    }

    /// <summary>
    /// Reload the floor you are currently the floor
    /// </summary>
    public void ReloadCurrentFloor()
    {
        InitChangeFloor();

        int currentFloorIndex = GameServices.Instance.CameraInteractiveObjectService.CurrentFloor.FloorData.FloorIndex;
        // Passing the same index for both arguments makes the previous and next floor the same
        // object, so the arrival sound is skipped.
        MoveToFloorFromElevator(currentFloorIndex, currentFloorIndex);
    }

    #endregion

    #region Protected Methods

    /// <summary>
    /// Load all the room and start the loading screen
    /// </summary>
    protected void OnFloorChange()
    {
        FlowController.SaveGardenExitTelemetry();

        // Changing floor event
        m_OnStartChangingFloor.SafeInvoke(m_PreviousFloor.FloorType, m_NextFloor.FloorType);

        GameServices.Instance.ItemPerformanceService.Pause(false);

        // Mute the music so that it does not overlap with the loading screen audio
        GameServices.Instance.BandMusicControllerService.SetMuteAssignedTracks(true);
        
        // Open the elevator doors if needed and snap it
        if (GameServices.Instance.ElevatorService.IsFloorAccessibleByElevator(m_NextFloor))
            GameServices.Instance.ElevatorService.MoveToFloor(m_NextFloor.FloorIndex, false);

        if (GameServices.IsInstanceNull == false)
            GameServices.Instance.UIService.HeartMeter.PauseGiftHintTimer();

        if (GameServices.IsInstanceNull == false)
            GameServices.Instance.FTUXService.CanShowAd = true;
            
        PlayLoadingScreen();

        GameServices.Instance.GameVFXService.ReloadVFXs(m_NextFloor.FloorType);
    }


    /// <summary>
    /// Initialize the loading screen
    /// </summary>
    protected void PlayLoadingScreen()
    {
        // If the loading screen is already visible
        if (ApplicationServices.Instance.LoadingScreenService.IsShowing)
            OnLoadingScreenIntroDone();
        else
        {
            // This handler unsubscribes itself in OnLoadingScreenIntroDone, so each change
            // subscribes only once.
            ApplicationServices.Instance.LoadingScreenService.m_OnHouseTransitionLoadingIntroDone += OnLoadingScreenIntroDone;
            ApplicationServices.Instance.LoadingScreenService.PlayHouseTransitionIntro(m_NextFloor.FloorIndex, false, false, false, false);
        }

        // Play screen event
        if (m_OnPlayLoadingScreen != null)
            m_OnPlayLoadingScreen();
    }

    protected void OnLoadingScreenIntroDone()
    {
        ApplicationServices.Instance.LoadingScreenService.m_OnHouseTransitionLoadingIntroDone -= OnLoadingScreenIntroDone;

        if (m_PreviousFloor != m_NextFloor)
            AudioManager.Instance.PlaySFX("BDH_Hall_ElevatorArrives", false, 0f, 1f);

        List<BaseInteractiveComponent> animalCharacterComponents = GameServices.Instance.InteractiveObjectManagerService.GetInteractiveComponentsOnCurrentFloor<AnimalCharacterComponent>();
        for (int i = 0; i < animalCharacterComponents.Count; i++)
        {
            AnimalCharacterComponent animalCharacterComponent = animalCharacterComponents[i] as AnimalCharacterComponent;
            if (animalCharacterComponent.IsInJumpAnimation)
                animalCharacterComponent.ResetJumpRelatedVariables();
        }

        StartCoroutine(DoFloorTransition());
    }

    /// <summary>
    /// Handle the floor change.
    /// </summary>
    protected IEnumerator DoFloorTransition()
    {
        // Each yield below spreads saving, unloading and garbage collection across frames to limit
        // memory peaks.
        WaitForEndOfFrame waitEOF = new WaitForEndOfFrame();

        int floorIndexToQuit = m_PreviousFloor.FloorIndex;
        int nextFloorIndex = m_NextFloor.FloorIndex;

        // Wait 1 frame to ensure any OnTouchUp actions are run
        yield return waitEOF;

        AsyncOperation unloadOp = Resources.UnloadUnusedAssets();
        yield return unloadOp;

        // The old floor must be saved before UnloadFloor destroys its objects.
        GameServices.Instance.HouseService.SaveFloor(floorIndexToQuit);
        System.GC.Collect();

        // Let the floor be cleaned up
        yield return waitEOF;
        GameServices.Instance.ElevatorService.SaveContent();
        System.GC.Collect();

        yield return waitEOF;
        ApplicationServices.Instance.CharactersService.SaveToFile();
        System.GC.Collect();

        yield return waitEOF;
        // Cleanup - Unloading the house will cause removal of WinnableObject via WinnableObject.CleanupForFloorChange so it does not need to be deregistered manually (See WinnableObject.CleanupForFloorChange)
        InteractiveObject.RETURN_LIMITED_WINNABLE_OBJECT_ON_DESTROY = false;
        ApplicationServices.Instance.StoreService.CleanUp();
        System.GC.Collect();

        // The BDHOptionsButtonInteractiveComponent need show default panels which should be done before GameServices.Instance.HouseService.UnloadFloor() is called
        yield return waitEOF;
        // Must run before UnloadFloor, as the comment above says.
        GameServices.Instance.UIService.ShowDefaultPanels(true);

        // Close the house
        GameServices.Instance.HouseService.UnloadFloor(floorIndexToQuit);
        System.GC.Collect();
        
        yield return waitEOF;

        // The cell pool is reset after the old floor is unloaded and before the new one is built.
        CellHelper.ResetCellPool();

        // Unsubscribe any packs that need to be unsubscribed into order to 
        // hide any new furniture that is assigned to subscriptions.
        ApplicationServices.Instance.WinnableObjectManagerService.SubscriptionLapsedCheck();

        // Unload Unused assets and throw and opportunity for the loading service to do a journal of assets to get rid of non used ones
        unloadOp = Resources.UnloadUnusedAssets();
        yield return unloadOp;

        // Give a rest to the device in Low end mode to avoid crash
        if (!ApplicationServices.IsInstanceNull && ApplicationServices.Instance.BDHTierSystem.GetFeatureStatus(BDHTierSystemService.eFeatureID.LOADING) == BDHTierSystemService.eFeatureStatus.LOW)
            yield return new WaitForSeconds(LOW_END_LOAD_DELAY);

        yield return waitEOF;
        InteractiveObject.RETURN_LIMITED_WINNABLE_OBJECT_ON_DESTROY = true;

        // Open the new floor elevator doors
        if (GameServices.Instance.ElevatorService.IsFloorAccessibleByElevator(nextFloorIndex))
            GameServices.Instance.ElevatorService.MoveToFloor(nextFloorIndex, true);

        // Snap camera to the new floor
        GameServices.Instance.CameraInteractiveObjectService.MoveToFloor(nextFloorIndex, true);

        if (!string.IsNullOrEmpty(m_RoomIdToSnapTo))
        {
            Room room = GameServices.Instance.HouseService.GetRoomById(m_RoomIdToSnapTo);
            GameServices.Instance.CameraInteractiveObjectService.SetCurrentRoom(m_NextFloor, room, true, true);
        }

        // LoadFloor is called twice: first with the first two flags true, then, after an asset
        // unload and an optional delay on low-end devices, with only the fourth flag true and the
        // completion callback. Only the second call leads to OnFloorLoadingComplete.
        GameServices.Instance.EventService.IsLoadingFloor = true;
        GameServices.Instance.HouseService.ActivateFloor(m_NextFloor, true);

        GameServices.Instance.HouseService.LoadFloor(nextFloorIndex, true, true, false, null);

        yield return waitEOF;
        ApplicationServices.Instance.CharactersService.LoadCharacters(nextFloorIndex, false);

        // Unload Unused assets and throw and opportunity for the loading service to do a journal of assets to get rid of non used ones
        unloadOp = Resources.UnloadUnusedAssets();
        yield return unloadOp;

        // Give a rest to the device in Low end mode to avoid crash
        if (!ApplicationServices.IsInstanceNull && ApplicationServices.Instance.BDHTierSystem.GetFeatureStatus(BDHTierSystemService.eFeatureID.LOADING) == BDHTierSystemService.eFeatureStatus.LOW)
            yield return new WaitForSeconds(LOW_END_LOAD_DELAY);

        // Reload the floor to make the item neighbor connection with the new floor
        GameServices.Instance.HouseService.LoadFloor(nextFloorIndex, false, false, true, OnFloorLoadingComplete);
    }

    /// <summary>
    /// Runs the same cleanup sequence as a floor change, but skips saving and loading, then
    /// triggers CLOSE. It must be started as a coroutine.
    /// </summary>
    public IEnumerator UnloadHouseAndGoToMainMenu()
    {
        WaitForEndOfFrame waitEOF = new WaitForEndOfFrame();

        int floorIndexToQuit = GameServices.Instance.CameraInteractiveObjectService.CurrentFloor.FloorIndex;

        // Cleanup - Unloading the house will cause removal of WinnableObject via WinnableObject.CleanupForFloorChange so it does not need to be deregistered manually(see WinnableObject.CleanupForFloorChange)
        InteractiveObject.RETURN_LIMITED_WINNABLE_OBJECT_ON_DESTROY = false;
        ApplicationServices.Instance.StoreService.CleanUp();

        yield return waitEOF;

        // Close the house
        GameServices.Instance.HouseService.UnloadFloor(floorIndexToQuit);
        yield return waitEOF;

        // Unsubscribe any packs that need to be unsubscribed into order to 
        // hide any new furniture that is assigned to subscriptions.
        ApplicationServices.Instance.WinnableObjectManagerService.SubscriptionLapsedCheck();

        // Unload Unused assets and throw and opportunity for the loading service to do a journal of assets to get rid of non used ones
        AsyncOperation unloadOp = Resources.UnloadUnusedAssets();
        yield return unloadOp;

        // Give a rest to the device in Low end mode to avoid crash
        if (!ApplicationServices.IsInstanceNull && ApplicationServices.Instance.BDHTierSystem.GetFeatureStatus(BDHTierSystemService.eFeatureID.LOADING) == BDHTierSystemService.eFeatureStatus.LOW)
            yield return new WaitForSeconds(LOW_END_LOAD_DELAY);

        InteractiveObject.RETURN_LIMITED_WINNABLE_OBJECT_ON_DESTROY = true;

        FlowManager.Instance.TriggerAction("CLOSE", null, null, LoadSceneMode.Additive);
    }

    /// <summary>
    /// Play close loading screen after the floor loading is complete
    /// </summary>
    protected void OnFloorLoadingComplete()
    {
        // Prevent framelag with the GC
        GC.Collect();

        if (!GameServices.IsInstanceNull)
        {
            // The elevator grid is reassigned only on floors the elevator serves, matching the
            // door handling elsewhere.
            if (GameServices.Instance.ElevatorService.IsFloorAccessibleByElevator(m_NextFloor))
                GameServices.Instance.ElevatorService.ReassignObjectsGrid();

            GameServices.Instance.ItemPerformanceService.Resume(false);

            GameServices.Instance.EventService.TryResumeProcessNotifications();

            GameServices.Instance.HouseLightingService.SetToInitialRoomLights();

            // Resume reflection
            GameServices.Instance.MirrorReflectionService.Resume();
        }
        
        CloseLoadingScreen();
    }

    protected void CloseLoadingScreen()
    {
        // This handler unsubscribes itself in OnLoadingScreenDone.
        ApplicationServices.Instance.LoadingScreenService.m_OnHouseTransitionLoadingOutroDone += OnLoadingScreenDone;
        ApplicationServices.Instance.LoadingScreenService.PlayHouseTransitionOutro(false);
    }

    protected void OnLoadingScreenDone()
    {
        ApplicationServices.Instance.LoadingScreenService.m_OnHouseTransitionLoadingOutroDone -= OnLoadingScreenDone;

        ApplicationServices.Instance.StoreService.StorePayoffController.CheckForRecentlyUnlockedItems();

        TouchManager.Instance.IsHandlingTouches = true;
        
        if (GameServices.Instance.ElevatorService.IsFloorAccessibleByElevator(m_NextFloor))
            GameServices.Instance.ElevatorService.OpenDoors(m_NextFloor.FloorIndex, false);

        AudioManager.Instance.StopMusic();

        // The timer length is the length of the jingle clip, so in-game music resumes once the
        // jingle ends. OnStingerDone unsubscribes itself, so the handler is never added twice.
        m_StingerTimer.m_OnDone += OnStingerDone;
        m_StingerTimer.Start(AudioManager.Instance.GetMusicClip("BDH_Jingle_Posi_2").length);
        AudioManager.Instance.PlayMusicAsSfx("BDH_Jingle_Posi_2", true);

        // Unmute the level music for exiting the store.
        GameServices.Instance.BandMusicControllerService.SetMuteAssignedTracks(false);

        GameServices.Instance.UIService.ShowUI(true);
        GameServices.Instance.UIService.ShowHomePanel(false);

        GameServices.Instance.UIService.HeartMeter.OnStoreClosed();

        // Start furniture gift hints
        GameServices.Instance.UIService.HeartMeter.RestartGiftHintTimer();

        // Fires only after touch input, music and UI have been restored.
        m_OnFinishedChangingFloor.SafeInvoke(m_NextFloor.FloorType);
    }

    private void OnStingerDone()
    {
        ApplicationServices.Instance.AudioService.TryPlayInGameMusic(false);
        m_StingerTimer.m_OnDone -= OnStingerDone;
    }
    #endregion
}
