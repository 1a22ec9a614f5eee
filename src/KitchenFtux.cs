/*
 * Runs the kitchen's first-time walkthrough. On entering the room it either marks the walkthrough
 * done at once, or plays Ralvovik's intro animations and voiceover and completes when they end.
 * The class also holds a longer chain of steps, each started from the callback of the one before.
 * Cabinets open during a voiceover and close after it, and closing the drawer leads into a first
 * wish for a sliced apple, with knife and apple hints. Heart-meter gift handlers then make the
 * fridge the prize and reveal it, and a door bell leads to the hall walkthrough. A fridge-tap
 * trigger starts a second wish. The fields cache scene objects and components found by name, and
 * Cleanup detaches every handler, restores the tap and drag flags and clears the cached
 * references.
 */
using VoiceoverResources = TelraTia.Voiceovers.VoiceoverResources;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// m_IsFtuxCompleted and m_FTUXController come from BaseRoomFTUX. The controller draws every tap
/// hint in this class, and StopTapHint is called before a new hint starts or a step ends, so at
/// most one hint from this class is on screen.
/// </summary>
public class KitchenFtux : BaseRoomFTUX
{
    // Save keys
    private const string FIRST_WISH_GENERATED = "FirstWishGenerated";

    // Names
    private const string KITCHEN_TOP_CABINET_DOUBLE_DOOR = "KitchenTopCabinetDoubleDoor";
    private const string KITCHEN_CABINET_TOP_DRAWER = "KitchenCabinetTopDrawer";
    private const string DINING_BUFFET_CABINET = "DiningBuffetContextualStorageObject";
    private const string FRIDGE_0 = "Fridge0";
    private const string MIXER = "Mixer";
    /// <summary>
    /// The (Clone) suffix matches the name Unity gives objects made by Instantiate, so the knife,
    /// apple and bread are looked up as spawned copies.
    /// </summary>
    private const string SMALL_KNIFE = "SmallKnife(Clone)";
    private const string APPLE = "Apple(Clone)";
    private const string FRIDGE_CONTEXTUAL_STORAGE = "FridgeContextualStorageObject";
    private const string BREAD = "Bread(Clone)";
    /// <summary>
    /// Absolute scale for the fridge reveal effect: GenericTransformationVFX sets the effect to (4,
    /// 4, 4) instead of its default (1, 1, 1).
    /// </summary>
    private const float FRIDGE_REVEAL_VFX_SCALE_MULTIPLIER = 4f;
    /// <summary>
    /// Path under a Resources folder, loaded by Resources.Load each time an eaten apple is
    /// replaced.
    /// </summary>
    private const string APPLE_PREFAB_PATH = "Prefabs/Gameplay/Kitchen/Food/Apple";
    private const string APPLE_HALF_PREFAB_PATH = "Prefabs/Gameplay/Kitchen/Food/AppleHalf";
    /// <summary>
    /// Radius handed to InteractiveObject.Spawn for each replacement apple.
    /// </summary>
    private const float APPLE_CUSTOM_SPAWN_RADIUS = 5f;
    /// <summary>
    /// Seconds between the door bell sound and the hall transition voiceover.
    /// </summary>
    private const float DELAY_BETWEEN_DOOR_BELL_AND_VO = 1f;
    /// <summary>
    /// Seconds the player gets to open the revealed fridge. If the tray is not shown in that time,
    /// the timer rings the door bell and moves on to the hall.
    /// </summary>
    private const float WAIT_TIME_BEFORE_HALL_FTUX = 10f;
    private const float FTUX_HINT_DELAY = 5f;

    // Positions
    private static readonly Vector3 NEW_APPLE_SPAWN_POSITION = new Vector3(45.3622f, 2.73f, 4.634192f);
    /// <summary>
    /// Target of the camera auto-scroll that ends in RevealFridge.
    /// </summary>
    private static readonly Vector3 FRIDGE_WORLD_POSITION = new Vector3(37.65f, 0f, 16.62f);
    private static readonly Vector3 FRIDGE_TAP_OFFSET = new Vector3(-1f, 3.45f, 0f);
    /// <summary>
    /// Target of the camera auto-scroll that ends in AssignSecondWish.
    /// </summary>
    private static readonly Vector3 SECOND_WISH_LOCK_CAMERA_POSITION = new Vector3(43.729f, 0f, 16.95f);

    // Tray type
    protected GameEnums.eTrayType m_TrayType;

    // Room
    private Room m_Room;

    // Ralvovik
    private CharacterComponent m_RalvovikComponent;
    /// <summary>
    /// Drawer component opened and closed by the cabinet steps. It also carries the m_OnClosed
    /// subscription that starts the first wish, so Cleanup needs it.
    /// </summary>
    private BaseTapOpenComponent m_CabinetTopDrawerTapOpenComponent;
    /// <summary>
    /// Set by AssignWish. Each wish assignment replaces it, and OnWishCompleted and Cleanup detach
    /// from it.
    /// </summary>
    private WishReceiver m_RalvovikWishReceiver;
    /// <summary>
    /// Taken from the apple found at setup. Its IsIgnoringAllTransformation flag keeps the apple
    /// from being sliced until the knife steps are in place.
    /// </summary>
    private TransformationComponent m_AppleTransformationComponent;
    /// <summary>
    /// Used to stop the dining buffet from transforming during the first wish. Cleanup lets it
    /// transform again.
    /// </summary>
    private ContextualStorageTransformationComponent m_DiningBuffetCabinetTransformationComponent;
    /// <summary>
    /// Set only when the second-wish fridge trigger is added. It holds the m_OnOpenStarted
    /// subscription to SecondWishIntro.
    /// </summary>
    private ContextualStorageComponent m_FridgeContextualStorageComponent;

    // InteractiveObjectManagerService
    private InteractiveObject m_RalvovikInteractiveObject;
    private InteractiveObject m_DiningBuffetCabinet;
    private InteractiveObject m_KitchenTopCabinetDoubleDoors;
    private InteractiveObject m_KitchenCabinetTopDrawer;
    private InteractiveObject m_Fridge;
    private InteractiveObject m_Mixer;
    private InteractiveObject m_Apple;
    private InteractiveObject m_Knife;
    private InteractiveObject m_FridgeContextualStorageObject;
    /// <summary>
    /// Counts replacement apples. Every second one replays the first-wish voiceover and the count
    /// goes back to 0.
    /// </summary>
    private int m_AppleConsumptionCounter;
    /// <summary>
    /// Started in RevealFridge and stopped when the fridge tray opens or on Cleanup. Init sets its
    /// m_OnDone to PlayDoorBellSFX, and Cleanup clears it.
    /// </summary>
    private Timer m_WaitTimeBeforeHallFTUX = new Timer(WAIT_TIME_BEFORE_HALL_FTUX, false);

    // ON DESTROY
    protected override void OnDestroy()
    {
        // Cleanup runs before the base teardown, so every handler this class attached is removed
        // before the object goes away.
        Cleanup();
        base.OnDestroy();
    }

    // UPDATE
    protected override void Update()
    {
        base.Update();
        
        // Ticks the hall timer each frame. Once started, it calls PlayDoorBellSFX when it runs
        // out.
        m_WaitTimeBeforeHallFTUX.Update();
    }

    // RESET THE FTUX
    public void Cleanup()
    {
        // UnlockCamera checks GameServices itself, so this call is fine during teardown.
        UnlockCamera();

        // These are the same three drag actions added in KnifeTransformationSequenceSetup.
        // Removing them again after OnKnifeSliceCompleted has no effect.
        if (m_Knife != null)
        {
            m_Knife.RemoveOnObjectDragBeginAction(StopHandHint);
            m_Knife.RemoveOnObjectDragBeginAction(StartHintOnApple);
            m_Knife.RemoveOnObjectDragEndAction(StartHandHintOnKnife);

            // Enable the drag of the knife again!
            m_Knife.IsDraggable = true;
        }

        if (m_AppleTransformationComponent != null)
        {
            m_AppleTransformationComponent.m_OnTransformationComplete -= OnKnifeSliceCompleted;
        }

        if (m_RalvovikWishReceiver != null)
        {
            m_RalvovikWishReceiver.m_OnWishCompleted -= OnWishCompleted;
        }

        if (m_RalvovikComponent != null)
        {
            // Gives back the drag that InitializeKitchenFirstWishFTUX took from Ralvovik, and
            // stops apple replacement.
            m_RalvovikComponent.InteractiveObject.IsDraggable = true;
            m_RalvovikComponent.OnFoodConsumptionDone -= TrySpawnNewApple;
        }

        if (m_CabinetTopDrawerTapOpenComponent != null)
        {
            // Detaches the first-wish trigger in case the drawer was never closed after the
            // cabinet step.
            m_CabinetTopDrawerTapOpenComponent.m_OnClosed -= TriggerFirstWishVO;
        }

        if (m_DiningBuffetCabinetTransformationComponent != null)
        {
            // Lets the buffet transform again after the first wish blocked it.
            m_DiningBuffetCabinetTransformationComponent.IsIgnoringAllTransformation = false;
        }

        if (m_KitchenTopCabinetDoubleDoors != null)
        {
            // The three tap flags turned off in InitializeKitchenFirstWishFTUX are restored here.
            // The buffet is otherwise never made tappable again in this class.
            m_KitchenTopCabinetDoubleDoors.IsTappable = true;
        }
        // Uses Unity's object-to-bool conversion, which is also false for a destroyed object.
        if (m_KitchenCabinetTopDrawer)
        {
            m_KitchenCabinetTopDrawer.IsTappable = true;
        }
        if (m_DiningBuffetCabinet != null)
        {
            m_DiningBuffetCabinet.IsTappable = true;
        }

        // Cleanup also runs from OnDestroy, where the game services may already be torn down, so
        // the gift handlers are detached only while the instance exists. Removing a handler that
        // was never added has no effect.
        if (!GameServices.IsInstanceNull)
        {
            GameServices.Instance.UIService.HeartMeter.OnGiftPayoffInitialized -= ForceAssignFridgeAsNextWinnableGift;
            GameServices.Instance.UIService.HeartMeter.OnGiftPayoffInitialized -= ForceAssignMixerAsNextWinnableGift;
            GameServices.Instance.UIService.HeartMeter.m_OnHeartMeterGiftPayoffDone -= ScrollToFridgePosition;
        }

        if (m_FridgeContextualStorageComponent != null)
        {
            // Detaches the second-wish trigger if the player left before opening the fridge.
            m_FridgeContextualStorageComponent.m_OnOpenStarted -= SecondWishIntro;
        }

        // Clearing the cached references makes later null checks treat these objects as absent
        // until a setup step looks them up again.
        m_RalvovikInteractiveObject = null;
        m_RalvovikComponent = null;
        m_RalvovikWishReceiver = null;
        m_AppleTransformationComponent = null;
        m_FridgeContextualStorageComponent = null;
        m_DiningBuffetCabinet = null;
        m_KitchenTopCabinetDoubleDoors = null;
        m_KitchenCabinetTopDrawer = null;
        m_Fridge = null;
        m_Mixer = null;
        m_Apple = null;
        m_Knife = null;
        m_FridgeContextualStorageObject = null;

        // Stopping the timer and dropping its callback keeps a pending countdown from ringing the
        // door bell after cleanup.
        m_WaitTimeBeforeHallFTUX.Stop();
        m_WaitTimeBeforeHallFTUX.m_OnDone = null;
    }

    // INITIALISE THIS FTUX
    public override void Init(RoomFTUXController controller)
    {
        base.Init(controller);
        // Only an unfinished walkthrough resets the heart meter and connects the hall timer to the
        // door bell.
        if (!m_IsFtuxCompleted)
        {
            GameServices.Instance.UIService.HeartMeter.ResetMeter();

            m_WaitTimeBeforeHallFTUX.m_OnDone = PlayDoorBellSFX;
            m_WaitTimeBeforeHallFTUX.IsHandlingPauseManager = true;
        }
    }

    // ON ROOM EXIT
    public override void OnRoomExit()
    {
        base.OnRoomExit();
        // Leaving the kitchen stops the fridge tap hint and detaches SecondWishIntro, so opening
        // the fridge later does not start the second wish.
        RemoveTriggerToFridgeForSecondWishFTUX();
    }

    // ENTER ROOM
    protected override void EnterRoom()
    {
        base.EnterRoom();

        // Give some room to the player after finishing the HOME FTUX.
        if (SaveManager.Instance.Load(GameConstants.GameProgression.Ftux.FTUX_MAIN_MENU_DONE, false) &&
            SaveManager.Instance.Load(GameConstants.GameProgression.Ftux.FTUX_GAMESCENE_DONE, false))
        {
            // Returns before any lookups, so no fields are set and no hints or voiceovers start.
            NotifyRoomFtuxCompleted();
            return;
        }

        if (GameServices.Instance.FTUXService != null)
        {
            GameServices.Instance.FTUXService.SaveLockedFTUXKeysAsDone();
        }

        // Kept so that AssignSecondWish can spawn Ralvovik into this room.
        m_Room = GameServices.Instance.HouseService.GetRoomById(GameConstants.HouseInfo.KITCHEN_ROOM_ID);

        // findOnlyInSpawned limits the lookup to characters already in the scene. Ralvovik may
        // still be null afterwards, and every later use checks for that.
        m_RalvovikInteractiveObject = ApplicationServices.Instance.CharactersService.GetCharacter(GameEnums.eCharacters.RALVOVIK, loadCharacterIfNull: false);
        if (m_RalvovikInteractiveObject != null)
        {
            m_RalvovikComponent = m_RalvovikInteractiveObject.GetInteractiveComponent<CharacterComponent>();
        }

        KitchenIntro();
    }

    // NOTIFY ROOM FTUX COMPLETED
    protected override void NotifyRoomFtuxCompleted()
    {
        base.NotifyRoomFtuxCompleted();

        // Completion can run while the services are being torn down, so each service is checked
        // before use.
        if (!GameServices.IsInstanceNull)
        {
            if (GameServices.Instance.FTUXService != null)
            {
                GameServices.Instance.FTUXService.SaveLockedFTUXAsDone();
            }

            if (GameServices.Instance.UIService != null)
            {
                GameServices.Instance.UIService.ShowDefaultPanels(false);
            }
        }
    }

    // INITIALIZE KITCHEN FIRST WISH FTUX
    private void InitializeKitchenFirstWishFTUX()
    {
        if (m_RalvovikInteractiveObject != null)
        {
            // Each apple Ralvovik eats triggers a respawn check. Dragging Ralvovik is blocked so the
            // player feeds him rather than moving him.
            m_RalvovikComponent.OnFoodConsumptionDone += TrySpawnNewApple;
            m_RalvovikComponent.InteractiveObject.IsDraggable = false;
        }

        m_Mixer = GameServices.Instance.InteractiveObjectManagerService.FindInteractiveObjectByName(MIXER);
        m_Apple = GameServices.Instance.InteractiveObjectManagerService.FindInteractiveObjectByName(APPLE);
        m_Knife = GameServices.Instance.InteractiveObjectManagerService.FindInteractiveObjectByName(SMALL_KNIFE);
        m_KitchenTopCabinetDoubleDoors = GameServices.Instance.InteractiveObjectManagerService.FindInteractiveObjectByName(KITCHEN_TOP_CABINET_DOUBLE_DOOR);
        m_KitchenCabinetTopDrawer = GameServices.Instance.InteractiveObjectManagerService.FindInteractiveObjectByName(KITCHEN_CABINET_TOP_DRAWER);
        m_DiningBuffetCabinet = GameServices.Instance.InteractiveObjectManagerService.FindInteractiveObjectByName(DINING_BUFFET_CABINET);
        // The buffet, apple and cabinet lookups by name are used directly below, so these objects
        // must already exist in the scene at this step.
        m_DiningBuffetCabinetTransformationComponent = m_DiningBuffetCabinet.GetInteractiveComponent<ContextualStorageTransformationComponent>();

        if (m_DiningBuffetCabinetTransformationComponent != null)
        {
            m_DiningBuffetCabinetTransformationComponent.IsIgnoringAllTransformation = true;
        }

        m_AppleTransformationComponent = m_Apple.GetInteractiveComponent<TransformationComponent>();

        if (m_AppleTransformationComponent != null)
        {
            // The apple cannot be sliced until AppleTransformationSequenceSetup clears this flag,
            // which happens after the first-wish voiceover.
            m_AppleTransformationComponent.IsIgnoringAllTransformation = true;
        }

        // The top cabinets and drawer become tappable again in TriggerFirstWishVO. The buffet
        // stays untappable until Cleanup.
        m_KitchenTopCabinetDoubleDoors.IsTappable = false;
        m_KitchenCabinetTopDrawer.IsTappable = false;
        m_DiningBuffetCabinet.IsTappable = false;

        SingletonComponent<TouchManager>.Instance.IsHandlingTouches = true;
    }

    // KITCHEN INTRO
    private void KitchenIntro()
    {
        if (m_RalvovikInteractiveObject != null)
        {
            // IDLE is triggered first, then the kitchen flourish.
            m_RalvovikComponent.CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.IDLE, true);
            m_RalvovikComponent.CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.KITCHEN_TADAH, true);
        }

        // When the intro voiceover will not play, the walkthrough completes right away instead of
        // from OnKitchenSimpleIntroDone.
        if (VOController.WillVOPlay("FTUX_INTRO_KITCHEN_SEQUENCE"))
        {
            VOController.PlayVoiceOver("FTUX_INTRO_KITCHEN_SEQUENCE", OnKitchenSimpleIntroDone, 30.0f);
        }
        else
        {
            NotifyRoomFtuxCompleted();
        }
    }

    // ON KITCHEN SIMPLE INTRO DONE
    private void OnKitchenSimpleIntroDone(VoiceoverResources.VoiceoverResource resource)
    {
        NotifyRoomFtuxCompleted();
    }

    // CABINETS SEQUENCE
    private void CabinetsSequence(VoiceoverResources.VoiceoverResource resource)
    {
        // Open the Top Cabinet with doors and play this
        VOController.PlayVoiceOver("NEW_FTUX_KITCHEN_1", CloseOpenedCabinets, 30.0f);

        // The cabinets are opened only when both the double doors and the drawer were found.
        // Otherwise the voiceover plays with everything shut.
        if (m_KitchenTopCabinetDoubleDoors != null &&
            m_KitchenCabinetTopDrawer != null)
        {
            List<BaseTapOpenComponent> openComponents = m_KitchenTopCabinetDoubleDoors.GetInteractiveComponents<BaseTapOpenComponent>();
            // Stored in a field so that CloseOpenedCabinets, TriggerFirstWishVO and Cleanup can
            // reach the drawer.
            m_CabinetTopDrawerTapOpenComponent = m_KitchenCabinetTopDrawer.GetInteractiveComponent<BaseTapOpenComponent>();

            if (openComponents != null && m_CabinetTopDrawerTapOpenComponent != null)
            {
                for (int i = 0; i < openComponents.Count; i++)
                {
                    openComponents[i].SetOpenState(true, false);
                }
                m_CabinetTopDrawerTapOpenComponent.SetOpenState(true, false);
            }
        }
    }

    /// <summary>
    /// Runs when the NEW_FTUX_KITCHEN_1 voiceover ends. It closes every tap-open component on the
    /// double doors and the drawer, then waits for the drawer's close to start the first wish.
    /// </summary>
    private void CloseOpenedCabinets(VoiceoverResources.VoiceoverResource resource)
    {
        // Close the Top Cabinet doors and the drawer
        if (m_KitchenTopCabinetDoubleDoors != null &&
            m_KitchenCabinetTopDrawer != null)
        {
            List<BaseTapOpenComponent> openComponents = m_KitchenTopCabinetDoubleDoors.GetInteractiveComponents<BaseTapOpenComponent>();

            if (openComponents != null && m_CabinetTopDrawerTapOpenComponent != null)
            {
                for (int i = 0; i < openComponents.Count; i++)
                {
                    openComponents[i].SetOpenState(false, false);
                }
                m_CabinetTopDrawerTapOpenComponent.SetOpenState(false, false);
                // Connects the drawer's close to the first-wish step. The handler is removed by
                // TriggerFirstWishVO itself or by Cleanup.
                m_CabinetTopDrawerTapOpenComponent.m_OnClosed += TriggerFirstWishVO;
            }
        }
    }

    // TRIGGER FIRST WISH VO
    private void TriggerFirstWishVO()
    {
        // The cabinets locked at setup are tappable again from this step on.
        m_KitchenTopCabinetDoubleDoors.IsTappable = true;
        m_KitchenCabinetTopDrawer.IsTappable = true;

        if (m_CabinetTopDrawerTapOpenComponent != null)
        {
            // Detaches itself, so the first-wish voiceover starts once for each subscription.
            m_CabinetTopDrawerTapOpenComponent.m_OnClosed -= TriggerFirstWishVO;
        }

        VOController.PlayVoiceOver("FTUX_1ST_WISH_SEQUENCE", AssignFirstWish, 30.0f);
    }

    // ASSIGN THE FIRST WISH
    private void AssignFirstWish(VoiceoverResources.VoiceoverResource resource)
    {
        // Records that the first wish was generated.
        Telemetry.FTUX_Steps(FIRST_WISH_GENERATED);
        // The wish must be assigned before OnWishCompleted is attached below, because AssignWish
        // is what sets m_RalvovikWishReceiver.
        AssignWish("AppleHalf");

        // The next heart-meter payoff is made to award the fridge, and the end of that payoff
        // sends the camera to it.
        GameServices.Instance.UIService.HeartMeter.OnGiftPayoffInitialized += ForceAssignFridgeAsNextWinnableGift;
        GameServices.Instance.UIService.HeartMeter.m_OnHeartMeterGiftPayoffDone += ScrollToFridgePosition;
        m_RalvovikWishReceiver.m_OnWishCompleted += OnWishCompleted;

        // The knife hint is set up before the apple is allowed to transform.
        KnifeTransformationSequenceSetup();
        AppleTransformationSequenceSetup();
    }

    // SCROLL TO FRIDGE POSITION
    private void ScrollToFridgePosition()
    {
        // Detaches itself, so only the first payoff scrolls the camera.
        GameServices.Instance.UIService.HeartMeter.m_OnHeartMeterGiftPayoffDone -= ScrollToFridgePosition;

        // Touches are cancelled and the camera is locked during the scroll. RevealFridge turns
        // touches back on, but the camera stays locked until Cleanup.
        DisableTouch();
        LockCamera();
        GameServices.Instance.CameraInteractiveObjectService.AutoScrollToPosition(FRIDGE_WORLD_POSITION, RevealFridge, true);
    }

    // REVEAL FRIDGE
    private void RevealFridge()
    {
        SingletonComponent<TouchManager>.Instance.IsHandlingTouches = true;
        
        // Connected before the fridge loads, so the tray opening that follows the reveal is
        // caught.
        GameServices.Instance.UIService.TrayHandler.CurrentContextualTray.OnTrayAnimationComplete += OnFridgeTrayShown;

        Room kitchenRoom = GameServices.Instance.HouseService.GetRoomById(GameConstants.HouseInfo.KITCHEN_ROOM_ID);
        // The fridge is added to the room only now, then found by name so it can be highlighted.
        kitchenRoom.LoadRoomItem(FRIDGE_0);
        m_Fridge = GameServices.Instance.InteractiveObjectManagerService.FindInteractiveObjectByName(FRIDGE_0);

        if (m_Fridge != null)
        {
            BoxCollider fridgeCollider = m_Fridge.Collider as BoxCollider;
            // The effect sits a third of the way up the collider. For example, a fridge at y = 0
            // with a collider 6 tall puts the anchor at y = 2.
            Vector3 spawnAnchor = new Vector3(m_Fridge.transform.position.x,
                                              m_Fridge.transform.position.y + fridgeCollider.bounds.size.y / 3,
                                              m_Fridge.transform.position.z);
            GenericTransformationVFX(spawnAnchor, FRIDGE_REVEAL_VFX_SCALE_MULTIPLIER);
            
            m_FTUXController.PlayTapHintOnTransform(m_Fridge.transform);
        }

        VOController.PlayVoiceOver("NEW_FTUX_KITCHEN_FRIDGE_SEQUENCE", null, 30.0f);

        // From here the player has 10 seconds to open the fridge before the door bell path starts
        // on its own.
        m_WaitTimeBeforeHallFTUX.Start();

        // This is the same key GetCorrectKitchenFlow checks through FTUXService.
        SaveManager.Instance.Save("FTUX_KITCHEN_FIRST_WISH_DONE", true);
    }

    // ON FRIDGE TRAY SHOWN
    private void OnFridgeTrayShown(bool isHidden, TrayData trayData)
    {
        // OnTrayAnimationComplete fires for both showing and hiding. Only a finished show, where
        // isHidden is false, moves this step on.
        if (!isHidden)
        {
            // Stopping the timer means the door bell comes from the tray closing, not from the
            // countdown.
            m_WaitTimeBeforeHallFTUX.Stop();

            m_FTUXController.StopTapHint();

            VOController.PlayVoiceOver("NEW_FTUX_KITCHEN_8", null, 30.0f);
            // The handler is swapped to the hide listener, so the next hidden tray rings the door
            // bell.
            GameServices.Instance.UIService.TrayHandler.CurrentContextualTray.OnTrayAnimationComplete -= OnFridgeTrayShown;
            GameServices.Instance.UIService.TrayHandler.CurrentContextualTray.OnTrayAnimationComplete += OnFridgeTrayHidden;
        }
    }

    // ON FRIDGE TRAY HIDDEN
    private void OnFridgeTrayHidden(bool isHidden, TrayData trayData)
    {
        if (isHidden)
        {
            GameServices.Instance.UIService.TrayHandler.CurrentContextualTray.OnTrayAnimationComplete -= OnFridgeTrayHidden;
            PlayDoorBellSFX();
        }
    }

    // PLAY DOOR BELL SFX
    private void PlayDoorBellSFX()
    {
        // The timer path reaches this method with OnFridgeTrayShown still attached, so it is
        // removed here. On the tray path it is already gone and this has no effect.
        GameServices.Instance.UIService.TrayHandler.CurrentContextualTray.OnTrayAnimationComplete -= OnFridgeTrayShown;
        m_FTUXController.StopTapHint();

        AudioManager.Instance.PlaySFX("BDH_Xmas_BellOnTree");
        // Waits DELAY_BETWEEN_DOOR_BELL_AND_VO seconds, then plays the transition voiceover, which
        // ends in TransitionToHallFtux.
        DelayCall.BySeconds(DELAY_BETWEEN_DOOR_BELL_AND_VO, () =>
        {
            VOController.PlayVoiceOver("NEW_FTUX_KITCHEN_TRANSITION_1", TransitionToHallFtux, 30.0f);
        });

    }

    // TRANSITION TO HALL FTUX
    private void TransitionToHallFtux(VoiceoverResources.VoiceoverResource resource = null)
    {
        // Cleanup runs before the room change, so the camera lock, handlers and timer callback are
        // released before the hall walkthrough begins.
        Cleanup();
        Room hallroom = GameServices.Instance.HouseService.GetRoomById("RoomHallFloor0");
        GameServices.Instance.FTUXService.RoomFTUXController.TriggerOnRoomChange(hallroom, true);
    }

    // DISABLE TOUCH
    private void DisableTouch()
    {
        // Touches already in progress are cancelled before new touches are ignored, so a drag
        // under way does not carry on during the scroll.
        SingletonComponent<TouchManager>.Instance.CancelAllTouches();
        SingletonComponent<TouchManager>.Instance.IsHandlingTouches = false;
    }

    // LOCK CAMERA
    private void LockCamera()
    {
        // Current camera movement is stopped before locking, and dragged objects can no longer
        // push the camera.
        GameServices.Instance.CameraInteractiveObjectService.StopMovement();
        GameServices.Instance.CameraInteractiveObjectService.IsCameraLocked = true;
        GameServices.Instance.CameraInteractiveObjectService.CanMoveCameraOnObjectDragging = false;
    }

    // UNLOCK CAMERA
    private void UnlockCamera()
    {
        if (!GameServices.IsInstanceNull)
        {
            GameServices.Instance.CameraInteractiveObjectService.IsCameraLocked = false;
            GameServices.Instance.CameraInteractiveObjectService.CanMoveCameraOnObjectDragging = true;
        }
    }

    // KNIFE TRANSFORMATION SEQUENCE SETUP
    private void KnifeTransformationSequenceSetup()
    {
        // First, enable hand hint on the knife
        if (m_Knife != null)
        {
            // The hint starts on the knife. Starting a drag moves it to the apple, and dropping
            // the knife puts it back on the knife.
            StartHandHintOnKnife(m_Knife);

            // Then, stop the hint as the user starts dragging the knife
            m_Knife.AddOnObjectDragBeginAction(StopHandHint);

            // Start the hint on the apple as the user starts dragging it
            m_Knife.AddOnObjectDragBeginAction(StartHintOnApple);
            m_Knife.AddOnObjectDragEndAction(StartHandHintOnKnife);
        }
    }

    // APPLE TRANSFORMATION SEQUENCE SETUP
    private void AppleTransformationSequenceSetup()
    {
        if (m_Apple != null && m_AppleTransformationComponent != null)
        {
            // The apple may now transform, and each completed transformation counts as a slice.
            m_AppleTransformationComponent.IsIgnoringAllTransformation = false;
            m_AppleTransformationComponent.m_OnTransformationComplete += OnKnifeSliceCompleted;
        }
    }

    // STOP HAND HINT
    private void StopHandHint(InteractiveObject interactiveObject)
    {
        m_FTUXController.StopTapHint();
    }

    // HAND HINT UPON KNIFE
    private void StartHandHintOnKnife(InteractiveObject interactiveObject)
    {
        // Any current hint is stopped first, so returning the hint to the knife never leaves a
        // second hint running.
        m_FTUXController.StopTapHint();

        if (m_Knife != null)
        {
            m_FTUXController.PlayTapHintOnTransform(m_Knife.transform);
        }
    }

    // PLAY TAP HINT ON APPLE
    private void StartHintOnApple(InteractiveObject interactiveObject)
    {
        if (m_Apple != null)
        {
            m_FTUXController.PlayTapHintOnTransform(m_Apple.transform);
            // Subscribes to a static event on TransformationComponent, so the first transformation
            // of any component stops the hint. OnKnifeSliceCompleted removes it.
            TransformationComponent.m_FirstTransformationComplete += m_FTUXController.StopTapHint;
        }
    }

    // KNIFE SLICE SEQUENCE
    private void OnKnifeSliceCompleted(InteractiveObject interactiveObject)
    {
        // After a slice, the knife and apple hints and their handlers are all removed. The wish
        // itself stays active until Ralvovik is fed.
        m_FTUXController.StopTapHint();

        VOController.PlayVoiceOver("NEW_FTUX_KITCHEN_4", null, 30.0f);

        if (m_Knife != null)
        {
            m_Knife.RemoveOnObjectDragBeginAction(StopHandHint);
            m_Knife.RemoveOnObjectDragBeginAction(StartHintOnApple);
            m_Knife.RemoveOnObjectDragEndAction(StartHandHintOnKnife);
        }
        if (m_AppleTransformationComponent != null)
        {
            m_AppleTransformationComponent.m_OnTransformationComplete -= OnKnifeSliceCompleted;
        }

        TransformationComponent.m_FirstTransformationComplete -= m_FTUXController.StopTapHint;

    }

    // TRY CREATING A NEW APPLE
    private void TrySpawnNewApple(InteractiveObject interactiveObject)
    {
        // Only an eaten apple triggers a respawn. Other food Ralvovik eats is ignored.
        if (InteractiveObjectHelper.HasAttribute(interactiveObject, GameEnums.eAttributes.APPLE))
        {
            // The prefab is loaded from Resources for each eaten apple. When loading fails,
            // nothing spawns and the counter does not change.
            InteractiveObject applePrefab = Resources.Load<InteractiveObject>(APPLE_PREFAB_PATH);

            if (applePrefab != null)
            {
                // The copy is initialized before it is placed and spawned at the fixed position
                // with the custom radius.
                m_Apple = Instantiate<InteractiveObject>(applePrefab);
                m_Apple.Initialize();
                m_Apple.transform.position = NEW_APPLE_SPAWN_POSITION;
                m_Apple.Spawn(APPLE_CUSTOM_SPAWN_RADIUS);

                GenericTransformationVFX(m_Apple.transform.position);

                m_AppleConsumptionCounter++;

                // Example: the first eaten apple raises the count to 1 and nothing else happens.
                // The second raises it to 2, replays the first-wish voiceover and resets the count
                // to 0.
                if (m_AppleConsumptionCounter >= 2)
                {
                    // Reset the counter
                    m_AppleConsumptionCounter = 0;
                    VOController.PlayVoiceOver("FTUX_1ST_WISH_SEQUENCE", null, 30.0f);
                }

                // Re-runs the apple transformation setup after each replacement.
                AppleTransformationSequenceSetup();
            }
        }
    }

    // SPAWN THE VFX
    private void GenericTransformationVFX(Vector3 spawnAnchor, float vfxScale = 1f)
    {
        ParticleSystem vfx = GameServices.Instance.GameVFXService.GetVFX("GenericTransformation");
        // The scale is absolute, not multiplied by the current scale. A value of 4 gives (4, 4,
        // 4), and the default gives (1, 1, 1).
        vfx.transform.localScale = Vector3.one * vfxScale;
        vfx.transform.position = spawnAnchor;
        vfx.Play();
    }

    // ON WISH COMPLETED
    private void OnWishCompleted()
    {
        // Once the wish is completed, the completion handler and apple replacement are both
        // detached, so they run only for the first wish.
        VOController.PlayVoiceOver("FTUX_1ST_WISH_COMPLETE_SEQUENCE", null, 30.0f);

        if (m_RalvovikWishReceiver != null)
        {
            m_RalvovikWishReceiver.m_OnWishCompleted -= OnWishCompleted;
        }

        if (m_RalvovikComponent != null)
        {
            m_RalvovikComponent.OnFoodConsumptionDone -= TrySpawnNewApple;
        }
    }

    // ASSIGN THE FRIDGE AS THE NEXT UNLOCKABLE ITEM
    private void ForceAssignFridgeAsNextWinnableGift()
    {
        // Forces a permanent fridge as the prize the payoff gives, then detaches, so only one
        // payoff is affected.
        GameServices.Instance.UIService.HeartMeter.GiftPayOff.NextWinnableObject = new WinnableObject(FRIDGE_0, false, GameEnums.eWinnableObjectStatus.PERMANENT);
        GameServices.Instance.UIService.HeartMeter.OnGiftPayoffInitialized -= ForceAssignFridgeAsNextWinnableGift;
    }

    // ASSIGN THE FRIDGE AS THE NEXT UNLOCKABLE ITEM
    private void ForceAssignMixerAsNextWinnableGift()
    {
        GameServices.Instance.UIService.HeartMeter.GiftPayOff.NextWinnableObject = new WinnableObject(FRIDGE_0, false, GameEnums.eWinnableObjectStatus.PERMANENT);
        // Detaches itself after one call, like the fridge version.
        GameServices.Instance.UIService.HeartMeter.OnGiftPayoffInitialized -= ForceAssignMixerAsNextWinnableGift;
    }

    // ASSIGN WISH
    private void AssignWish(string objectName)
    {
        // Any current wish is cleared before the new one, so Ralvovik holds a single wish.
        GameServices.Instance.WishManagerService.ForceClearWish(GameEnums.eCharacters.RALVOVIK);

        // Create our fetch wish
        FetchWish wish = new FetchWish(objectName);

        // Create our wish bubble
        WishBubble bubble = GameServices.Instance.WishManagerService.RequestWishBubble();
        // The wish is placed on the bubble before the bubble is linked to Ralvovik's receiver.
        bubble.Wish = wish;

        // Get our Ralvovik
        InteractiveObject ralvovikInteractiveObject = ApplicationServices.Instance.CharactersService.GetCharacter(GameEnums.eCharacters.RALVOVIK);
        // The receiver is read before the null check below, so Ralvovik must exist when a wish is
        // assigned.
        m_RalvovikWishReceiver = ralvovikInteractiveObject.GetInteractiveComponent<CharacterComponent>().WishReceiver;

        // Associate the bubble and the receiver
        if (!ApplicationServices.IsInstanceNull && ralvovikInteractiveObject != null)
        {
            // Links both ways: the bubble knows its receiver and the receiver shows this bubble.
            bubble.AssociatedWishReceiver = m_RalvovikWishReceiver;
            bubble.AssociatedWishReceiver.SetWishBubble(bubble);
        }

        // Force Ralvovik to want this fetch wish
        GameServices.Instance.WishManagerService.ForceWishToCharacter(GameEnums.eCharacters.RALVOVIK, wish, false);
    }

    // GET THE KITCHEN FTUX FLOW (Mostly for the 2 hour full FTUX)
    private int GetCorrectKitchenFlow()
    {
        // Setup the sequence
        // 2 is for when you have not finished anything
        // 1 is for when you have finished the first wish, but not the HallFtux
        // 0 is for when you have finished both sub-ftuxes
        int ftuxKitchenFlow = 2;

        // Both flags come from FTUXService. FTUX_KITCHEN_FIRST_WISH_DONE is saved by RevealFridge.
        bool hasPlayerFinishedFirstWish = GameServices.Instance.FTUXService.IsThisFTUXCompleted("FTUX_KITCHEN_FIRST_WISH_DONE");
        bool hasPlayerFinishedHallFtux = GameServices.Instance.FTUXService.IsThisFTUXCompleted("RoomFtuxCompleted_RoomHallFloor0");

        // When the hall is done but the first wish is not, no branch matches and the result stays
        // at the default 2.
        if (!hasPlayerFinishedFirstWish && !hasPlayerFinishedHallFtux)
        {
            ftuxKitchenFlow = 2;
        }
        else if (hasPlayerFinishedFirstWish && !hasPlayerFinishedHallFtux)
        {
            ftuxKitchenFlow = 1;
        }
        else if (hasPlayerFinishedFirstWish && hasPlayerFinishedHallFtux)
        {
            ftuxKitchenFlow = 0;
        }

        return ftuxKitchenFlow;
    }

    // ADD THE TRIGGER TO DETECT IF THE PLAYER TAPPED ON THE FRIDGE
    private void AddTriggerToFridgeForSecondWishFTUX()
    {
        m_Fridge = GameServices.Instance.InteractiveObjectManagerService.FindInteractiveObjectByName(FRIDGE_0);
        if (m_Fridge != null)
        {
            // Shows a tap hint on the fridge while waiting for the player to open it.
            m_FTUXController.PlayTapHintOnTransform(m_Fridge.transform);
        }
        m_FridgeContextualStorageObject = GameServices.Instance.InteractiveObjectManagerService.FindInteractiveObjectByName(FRIDGE_CONTEXTUAL_STORAGE);

        if (m_FridgeContextualStorageObject != null)
        {
            m_FridgeContextualStorageComponent = m_FridgeContextualStorageObject.GetInteractiveComponent<ContextualStorageComponent>();

            if (m_FridgeContextualStorageComponent != null)
            {
                // Opening the fridge starts the second wish. The trigger is removed by
                // SecondWishIntro, OnRoomExit or Cleanup.
                m_FridgeContextualStorageComponent.m_OnOpenStarted += SecondWishIntro;
            }
        }
    }

    // REMOVE THE TRIGGER TO DETECT IF THE PLAYER TAPPED ON THE FRIDGE
    private void RemoveTriggerToFridgeForSecondWishFTUX()
    {
        m_FTUXController.StopTapHint();

        if (m_FridgeContextualStorageComponent != null)
        {
            m_FridgeContextualStorageComponent.m_OnOpenStarted -= SecondWishIntro;
        }
    }

    // SECOND WISH INTRO
    private void SecondWishIntro()
    {
        if (m_FridgeContextualStorageComponent != null)
        {
            // Detaches itself, so opening the fridge again does not restart the second wish.
            m_FridgeContextualStorageComponent.m_OnOpenStarted -= SecondWishIntro;
        }

        // Listens for the tray animation before asking for the refrigerator tray to show.
        GameServices.Instance.UIService.TrayHandler.CurrentContextualTray.OnTrayAnimationComplete += OnFridgeTrayShownSecondWish;
        GameServices.Instance.UIService.TrayHandler.ShowContextualTray(GameEnums.eContextualTray.REFRIGERATOR, m_TrayType);

        m_FTUXController.StopTapHint();

        // Touches stay off during the scroll. AssignSecondWish turns them back on when the camera
        // arrives.
        DisableTouch();
        GameServices.Instance.CameraInteractiveObjectService.AutoScrollToPosition(SECOND_WISH_LOCK_CAMERA_POSITION, AssignSecondWish, true);
    }

    // ON FRIDGE TRAY SHOWN
    private void OnFridgeTrayShownSecondWish(bool isHidden, TrayData trayData)
    {
    }

    // START CHOCOLATE BAR HINT
    protected void StartChocolateBarHint()
    {
        InteractiveObject chocolatine = GameServices.Instance.InteractiveObjectManagerService.FindInteractiveObjectByName(BREAD);
        // The hint plays only while a chocolate bar item is visible in the current tray. It
        // combines that item with the bread object's world position.
        ItemDataHolder chocolateBarPosition = GetChocolateBarPosition();

        if(chocolateBarPosition != null)
        {
            GameServices.Instance.UIService.TrayHandler.TrayHintGenerator.PlayDraggedHint(chocolateBarPosition, chocolatine.transform.position);
        }
    }

    // ASSIGN THE SECOND WISH
    private void AssignSecondWish()
    {
        // Locks the camera at the second-wish position before Ralvovik spawns into the kitchen
        // stored by EnterRoom.
        LockCamera();
        SpawnRalvovikInRoomForFtux(m_Room);
        // Both voiceovers are queued through PlayVoiceOverQueuedOnce, in this order.
        VOController.PlayVoiceOverQueuedOnce("NEW_FTUX_KITCHEN_CHOCOLATE_APPLE_IDEA");
        VOController.PlayVoiceOverQueuedOnce("NEW_FTUX_KITCHEN_FIND_CHOCOLATE");

        // Replaces any current wish with a Chocolatine fetch wish and updates
        // m_RalvovikWishReceiver.
        AssignWish("Chocolatine");

        // Ends the touch block started in SecondWishIntro.
        SingletonComponent<TouchManager>.Instance.IsHandlingTouches = true;
    }

    // GET THE CHOCOLATE BAR POSITION
    private ItemDataHolder GetChocolateBarPosition()
    {
        ItemDataHolder itemDataHolder = null;
        // Only items currently visible in the tray are searched.
        List<BDHScrollDataItem> visibleDataItems = GameServices.Instance.UIService.TrayHandler.CurrentTray.BDHScrollItemController.GetVisibleDataItems();

        for (int i = 0; i < visibleDataItems.Count; i++)
        {
            BDHScrollDataItem item = visibleDataItems[i];
            // Stops at the first visible item that holds a ChocolateBar. When the list is empty or
            // no item holds one, the result is null and StartChocolateBarHint skips the hint.
            itemDataHolder = item.GetItemDataHolder("ChocolateBar");
            if (itemDataHolder != null)
            {
                break;
            }
        }

        return itemDataHolder;
    }
}
