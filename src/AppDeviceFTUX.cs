/*
 * Tracks four device apps and drives the unlock sequence for a newly available app. Each app has
 * an availability flag and a seen flag, and both are written to SaveManager whenever they are set.
 * Init builds the app list and queues the sequence when any available app has not been seen.
 * SetAppUnlocked marks an app available and, unless the room FTUX is active, starts the sequence
 * at once. The sequence spawns the RALVOVIK character, scrolls the camera to it, plays a
 * voiceover, waits on a timer advanced in Update, plays a second voiceover and then opens the
 * phone panel, whose showing clears the queued flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TelraTia.Voiceovers.VoiceoverResources;

/**
* @class AppDeviceFTUX
* @brief Keeps track of the apps in the application.
*/
public class AppDeviceFTUX : MonoBehaviour
{
    /* Apps */
    public const string HOUSE_DESIGN_APP = "HouseDesignApp";
    public const string HOUSE_DECORATION_APP = "HouseDecorationApp";
    public const string RESTOCKING_APP = "HouseRestockApp";
    public const string CLEANUP_APP = "HouseCleanUpApp";

    /* Phone */
    private const string PHONE_FTUX_NAME = "PhoneBarbieFTUX";
    private const string FTUX_ITEMS_FOLDER = "Prefabs/Gameplay/TrayItems/Decorations/";
    private const float UPLOAD_APP_DURATION = 1.0f;

    /// <summary>
    /// Fixed order in which Init creates the FtuxApp entries, so both lists follow this order for
    /// the apps known at Init.
    /// </summary>
    private static readonly List<string> s_AppNameList = new List<string> { RESTOCKING_APP, CLEANUP_APP, HOUSE_DESIGN_APP, HOUSE_DECORATION_APP };

    /// <summary>
    /// Holds every app in s_AppNameList and is searched by GetFtuxApp. m_AvailableApps is the
    /// subset marked available, and SetAppUnlocked never adds an app to it twice.
    /// </summary>
    private List<FtuxApp> m_AppList = new List<FtuxApp>();
    private List<FtuxApp> m_AvailableApps = new List<FtuxApp>();

    /// <summary>
    /// True while an unlock sequence is pending or running. It is set by Init or SetAppUnlocked and
    /// cleared only when the phone panel is shown in OnAppsTrayShown.
    /// </summary>
    private bool m_IsUnlockAppSequenceQueued;

    /// <summary>
    /// One-second wait between the first voiceover and the follow-up. It only advances through
    /// Update, and Init wires up its done callback.
    /// </summary>
    private Timer m_UploadAppTimer = new Timer(UPLOAD_APP_DURATION, false);

    private CharacterComponent m_BarbieCharacterComponent;
    /* [Getters / Setters] */
    #region Accessors 
    public List<FtuxApp> AvailableApps
    {
        get { return m_AvailableApps; }
    }
    public bool IsUnlockAppSequenceQueued
    {
        get {return m_IsUnlockAppSequenceQueued; }
    }
    #endregion

    #region MonoBehaviour
    
    /// <summary>
    /// Stops the timer and drops its callback so OnAppUploaded cannot run after destruction. The
    /// lists are nulled, so nothing that uses them should be called afterwards.
    /// </summary>
    protected void OnDestroy()
    {
        if (m_AppList != null)
        {
            m_AppList.Clear();
            m_AppList = null;
        }
        if (m_AvailableApps != null)
        {
            m_AvailableApps.Clear();
            m_AvailableApps = null;
        }
        m_BarbieCharacterComponent = null;
        m_UploadAppTimer.Stop();
        m_UploadAppTimer.m_OnDone = null;
    }
    
    protected void Update()
    {
        m_UploadAppTimer.Update();
    }

    #endregion

    #region Main

    /// <summary>
    /// Must run before any sequence reaches the timer, because it assigns the callback that
    /// continues the sequence. Example: an app that is available but has WasAppSeen false queues
    /// the sequence, while an app already seen only joins m_AvailableApps.
    /// </summary>
    public void Init()
    {
        for (int i = 0; i < s_AppNameList.Count; ++i)
        {
            string appName = s_AppNameList[i];
            FtuxApp ftuxApp = new FtuxApp(appName);
            m_AppList.Add(ftuxApp);

            if (ftuxApp.IsAvailable)
            {
                m_AvailableApps.Add(ftuxApp);
                
                if (!ftuxApp.WasAppSeen)
                {
                    m_IsUnlockAppSequenceQueued = true;   
                }
            }
        }
        m_UploadAppTimer.IsHandlingPauseManager = true;
        m_UploadAppTimer.m_OnDone = OnAppUploaded;
    }

    /// <summary>
    /// appName must be one of the four constants, because GetFtuxApp returns null for any other
    /// name and the next assignment then throws. When triggerAppUnlockSequence is false, the app is
    /// only recorded and persisted, and the queued flag is left as it was.
    /// </summary>
    public void SetAppUnlocked(string appName, bool triggerAppUnlockSequence = true)
    {
        FtuxApp ftuxApp = GetFtuxApp(appName);
        ftuxApp.IsAvailable = true;

        if (!m_AvailableApps.Contains(ftuxApp))
        {
            m_AvailableApps.Add(ftuxApp);
        }

        if (triggerAppUnlockSequence)
        {
            m_IsUnlockAppSequenceQueued = true;
            // While the room FTUX is active the sequence is only queued, and
            // IsUnlockAppSequenceQueued is left for other code to act on.
            if (!GameServices.Instance.FTUXService.RoomFTUXController.IsFtuxActive)
            {
                StartNewAppSequence();
            }
        }
    }

    /// <summary>
    /// Only sets and persists the seen flag; the queued flag is not changed.
    /// </summary>
    public void SetAppSeen(string appName)
    {
        FtuxApp ftuxApp = GetFtuxApp(appName);
        ftuxApp.WasAppSeen = true;
    }

    /// <summary>
    /// Entry point of the unlock sequence. The character component stored here is used by every
    /// later step until ClearUploadAppSequence nulls it.
    /// </summary>
    public void StartNewAppSequence()
    {
        m_BarbieCharacterComponent = SpawnBarbieInCurrentRoom();
        
        GameServices.Instance.CameraInteractiveObjectService.AutoScrollToPosition(m_BarbieCharacterComponent.InteractiveObject.transform.position);

        TriggerBarbieVO();
    }
    #endregion

    #region VO

    /// <summary>
    /// Only HOUSE_DESIGN_APP has lines, so any other name plays nothing. Its two keys are queued in
    /// order.
    /// </summary>
    public void PlayAppUnlockedVO(string appName)
    {
        switch (appName)
        {
            case HOUSE_DESIGN_APP:
                VOController.PlayVoiceOverQueuedOnce("HOUSE_DESIGN_ACQUIRED_1");
                VOController.PlayVoiceOverQueuedOnce("HOUSE_DESIGN_ACQUIRED_2");
                break;
        }
    }
    #endregion
    
    /// <summary>
    /// Loads the phone prefab and locks it so it cannot be dragged, interacted with, returned or
    /// saved with the room. The caller decides where it goes.
    /// </summary>
    public InteractiveObject InstantiateFTUXRalvovikPhone()
    {
        InteractiveObject barbiePhoneInstance = HouseItemLoader.LoadInteractiveObject(PHONE_FTUX_NAME, FTUX_ITEMS_FOLDER, false);
        barbiePhoneInstance.Initialize();
        barbiePhoneInstance.ReturnToWinnable = false;
        barbiePhoneInstance.IsDraggable = false;
        barbiePhoneInstance.IsInteractable = false;
        barbiePhoneInstance.IsSavableByRoom = false;

        return barbiePhoneInstance;
    }

    #region HelperMethods

    /// <summary>
    /// Linear search by exact name; returns null when no entry matches.
    /// </summary>
    protected FtuxApp GetFtuxApp(string appName)
    {
        return m_AppList.Find(a => a.AppName.Equals(appName));
    }

    /// <summary>
    /// Sets the character to idle, creates the phone at the right-hand anchor and hands it over
    /// through ProcessInteraction with DROPPED_ON.
    /// </summary>
    protected void SpawnBarbieFtuxPhone()
    {
        m_BarbieCharacterComponent.CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.IDLE);
        InteractiveObject phone = GameServices.Instance.FTUXService.AppDeviceFtux.InstantiateFTUXRalvovikPhone();
        phone.transform.position = m_BarbieCharacterComponent.CharacterHandsManager.GetHandAnchor(GameEnums.eCharacterHand.RIGHT).position;
        m_BarbieCharacterComponent.CharacterHandsManager.ProcessInteraction(phone, GameEnums.eActionType.DROPPED_ON);
    }

    /// <summary>
    /// If the character is off screen and no more characters may be added, the first character
    /// found by the widened frustum query is destroyed to make room. The character is then detached
    /// from any activity anchor. If it was off screen, it is placed at the camera's x in the first
    /// seen room and spawned; otherwise it keeps its position.
    /// </summary>
    private CharacterComponent SpawnBarbieInCurrentRoom()
    {
        // Get character in the camera's frustrum
        bool isCharacterInFrustrum = ApplicationServices.Instance.CharactersService.IsCharacterInFrustrum(GameEnums.eCharacters.RALVOVIK);

        // make room for the character
        if (!isCharacterInFrustrum && !GameServices.Instance.ItemPerformanceService.CanAddMoreCharacters)
        {
            float frustrumOffset = GameServices.Instance.ItemPerformanceService.HorizontalFrustrumOffset;
            List<InteractiveObject> interactiveObjects = GameServices.Instance.InteractiveObjectManagerService.GetInteractiveObjectsInCameraFrustrum(true, frustrumOffset, 0);

            InteractiveObject charOutFrustrum = interactiveObjects.Find(i => i != null && i.GetInteractiveComponent<CharacterComponent>() != null);
            charOutFrustrum.StartDestruction();
        }

        // Get Barbie character instance
        InteractiveObject barbie = ApplicationServices.Instance.CharactersService.GetCharacter(GameEnums.eCharacters.RALVOVIK);
        CharacterComponent barbieCharComp = barbie.GetInteractiveComponent<CharacterComponent>();

        // Releasing the anchor and the activity customizations frees the character from its
        // current activity before it is reused.
        if (barbieCharComp.CharacterAnimationAnchorComponent != null)
        {
            barbieCharComp.CharacterAnimationAnchorComponent.OnCharacterRemoved();
            barbieCharComp.CharacterAnimationAnchorComponent = null;
            barbieCharComp.CharacterCustomizations.RemoveActivityCustomizations();
        }

        InteractiveObjectHelper.ResetJustDraggedOutOfTrayCharacter(barbie);

        if (!isCharacterInFrustrum)
        {
              // Get current room
             Room currentRoom = GameServices.Instance.CameraInteractiveObjectService.CurrentlySeenRooms[0];

             Vector3 spawnPosition = Vector3.zero;
             spawnPosition.x = GameServices.Instance.CameraInteractiveObjectService.Camera.transform.position.x;
             spawnPosition.y = currentRoom.FloorPositionIndicator.position.y + 0.1f; // To avoid spawning under the floor
             spawnPosition.z = currentRoom.ZCenterAnchor.position.z; 

             barbie.transform.position = spawnPosition;
             barbie.Spawn(20f);
        }

        return barbieCharComp;
    }

    /// <summary>
    /// Stops other voiceovers first so this line plays at once. TriggerAppUpload fills both
    /// callback slots, so either path continues the sequence.
    /// </summary>
    private void TriggerBarbieVO()
    {
        VOController.StopAllVoiceOvers();
        VOController.PlayVoiceOver("NEW_APP_UNLOCKED_SEQUENCE", TriggerAppUpload, UPLOAD_APP_DURATION, string.Empty, TriggerAppUpload);
    }

    /// <summary>
    /// Starts the one-second timer; when it finishes, OnAppUploaded runs through the callback set
    /// in Init.
    /// </summary>
    private void TriggerAppUpload(VoiceoverResource voiceoverResource)
    {
        m_BarbieCharacterComponent.CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.IDLE);
        m_UploadAppTimer.Start();
    }

    /// <summary>
    /// OpenAppTray fills both callback slots, so either voiceover outcome opens the tray.
    /// </summary>
    private void OnAppUploaded()
    {
        VOController.PlayVoiceOver("NEW_APP_UNLOCKED_3", OpenAppTray , 1f, string.Empty, OpenAppTray);
        m_BarbieCharacterComponent.CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.IDLE);
    }

    /// <summary>
    /// Subscribes after showing the panel. OnAppsTrayShown removes the handler, so each sequence
    /// adds it and removes it once.
    /// </summary>
    private void OpenAppTray(VoiceoverResource voiceoverResource)
    {
        GameServices.Instance.UIService.TrayHandler.ShowPhonePanel();

        PhonePanel phonePanel = GameServices.Instance.UIService.TrayHandler.PhonePanel;
        phonePanel.OnCompleteCallback += OnAppsTrayShown;
    }

    /// <summary>
    /// A hidden notification is ignored, so the handler stays subscribed until the panel is
    /// actually shown.
    /// </summary>
    private void OnAppsTrayShown(bool isHidden, EliteUIPanel panel)
    {
        if (!isHidden)
        {
            m_IsUnlockAppSequenceQueued = false;
            PhonePanel phonePanel = GameServices.Instance.UIService.TrayHandler.PhonePanel;
            phonePanel.OnCompleteCallback -= OnAppsTrayShown;
            ClearUploadAppSequence();
        }
    }

    /// <summary>
    /// Destroys the phone and anything else in the character's hands, then drops the reference.
    /// StartNewAppSequence must run again before any step that uses the character.
    /// </summary>
    private void ClearUploadAppSequence()
    {
        m_BarbieCharacterComponent.CharacterHandsManager.DestroyObjectsInHands();
        m_BarbieCharacterComponent = null;
    }

    #endregion

    #region InnerClasses
    /**
    * @class FtuxApp
    * @brief Class to keep track of the available device apps.
    */
    public class FtuxApp
    {
        private bool m_IsAvailable;
        private bool m_WasAppSeen;

        #region Accessors

        public string AppName { get; private set; }
        /// <summary>
        /// Each set writes the value under the prefix plus the app name, for example
        /// AppIsAvailableKey_HouseRestockApp for RESTOCKING_APP.
        /// </summary>
        public bool IsAvailable
        {
            get { return m_IsAvailable; }
            set
            {
                m_IsAvailable = value;
                SaveManager.Instance.Save($"{SaveManagerKeys.APP_IS_AVAILABLE_KEY_PREFIX}{AppName}", value);
            }
        }
        public bool WasAppSeen
        {
            get { return m_WasAppSeen; }
            set
            {
                m_WasAppSeen = value;
                SaveManager.Instance.Save($"{SaveManagerKeys.WAS_APP_SEEN_KEY_PREFIX}{AppName}", value);
            }
        }
        #endregion

        /// <summary>
        /// Assigns the fields rather than the properties, so both flags start true without any save
        /// write.
        /// </summary>
        public FtuxApp(string appName)
        {
            AppName = appName;

            m_IsAvailable = true;
            m_WasAppSeen = true;
        }

        private static class SaveManagerKeys
        {
            public const string APP_IS_AVAILABLE_KEY_PREFIX = "AppIsAvailableKey_";
            public const string WAS_APP_SEEN_KEY_PREFIX = "WasAppSeenKey_";
        }
    }
    #endregion
}
