using System.Collections.Generic;
using TelraTia.LandanoUI;
using TelraTia.Voiceovers.VoiceoverResources;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Class <c>HallFtux</c> Handles the Ftux events that unfold once
/// the player enters the Hall room.
/// </summary>
public class HallFtux : BaseRoomFTUX
{
    // ------
    // PRIVATE
    private const string PHONE_PARTICLE_SYSTEM_PATH = "Prefabs/Gameplay/Effects/GlitterTrailsParticles";
    /// <summary>
    /// Name of the box prefab loaded from FTUX_ITEMS_FOLDER, so the folder constant must end with a
    /// slash.
    /// </summary>
    private const string DELIVERY_BOX_FTUX_NAME = "DeliveryBoxFTUX";
    /// <summary>
    /// Wall the wallpaper hint points at, found by object name at hint time; if it is renamed the
    /// hint target is null.
    /// </summary>
    private const string HINT_WALL_TARGET_NAME = "LeftSideWall";
    private const string HALL_CONTEXTUAL_STORAGE_NAME = "HallContextualStorageObject";
    private const string FTUX_ITEMS_FOLDER = "Prefabs/Gameplay/TrayItems/Decorations/";

    /// <summary>
    /// Delay in seconds set on the tray hint generator while the wallpaper tray is open; OnFtuxOver
    /// calls ResetHintDelay to restore it.
    /// </summary>
    private const float FTUX_HINT_DELAY = 5f;
    /// <summary>
    /// Phone sequence times are absolute offsets in seconds from the start of the sequence, not
    /// gaps between steps.
    /// </summary>
    private const float DESTROY_PHONE_INSERT_TIME = 4f;
    /// <summary>
    /// Centre move ends at 1s and the added spin ends at 1 + 2 = 3s, so the flight to the button
    /// starts right as the spin ends.
    /// </summary>
    private const float MOVE_PHONE_TO_UI_BUTTON_INSERT_TIME = 3f;
    /// <summary>
    /// Shrink starts at 3.25s and runs 0.25s, ending at 3.5s, the same moment the 0.5s flight from
    /// 3s lands on the button.
    /// </summary>
    private const float UI_PHONE_VANISH_INSERT_TIME = 3.25f;
    private const float VANISH_DURATION = 0.25f;
    private const float MOVE_PHONE_TO_CENTER_DURATION = 1f;
    private const float MOVE_PHONE_TO_BUTTON_DURATION = 0.5f;
    private const float PHONE_ROTATION_DURATION = 2f;
    private const float PHONE_TO_CENTER_SCALE_UP = 3.0f;

    // Delivery Box FTUX
    private const float CLEAR_BOX_INSERT_TIME = 0.3f;
    /// <summary>
    /// Box reveal offsets: box cleared at 0.3s, phone placed at 0.6s, reveal voice and hint at 1s,
    /// so the hand is never holding both.
    /// </summary>
    private const float REPLACE_BOX_INSERT_TIME = 0.6f;
    private const float ON_BOX_REVEALED_INSERT_TIME = 1f;

    /// <summary>
    /// Puts the transformation effect one unit toward the camera so it draws in front of the box.
    /// </summary>
    private static readonly Vector3 PARTICLE_OFFSET = Vector3.back * 1f;
    /// <summary>
    /// Z of -200 matches the depth passed to SetVisualsToUILayer, so the phone keeps its UI depth
    /// while it flies.
    /// </summary>
    private static readonly Vector3 CENTER_OF_SCREEN_POSITION = new Vector3(0f, 0f, -200f);
    private static readonly Vector3 PHONE_CENTER_ROTATION = new Vector3(50f, 90f, 270f);
    /// <summary>
    /// Added as a world-axis rotation, so the phone makes one full turn about Y on top of
    /// PHONE_CENTER_ROTATION.
    /// </summary>
    private static readonly Vector3 PHONE_CENTER_ADDED_ROTATION = new Vector3(0f, -360f, 0f);
    private static readonly Vector3 PHONE_HINT_POSITION_OFFSET = new Vector3(-0.5f, -0.5f, -0.5f);

    // Variables

    private CharacterComponent m_RalvovikComponent = default;

    private InteractiveObject m_WallpaperHintTarget = default;
    private InteractiveObject m_DeliveryBox = default;
    private InteractiveObject m_Phone = default;

    private Sequence m_BoxRevealSequence = default;
    private Sequence m_PhoneToUISequence = default;

    private ParticleSystem m_PhoneParticleSystem = default;

    private Vector3 m_TargetUIPhonePosition = default;

    /// <summary>
    /// Guards EnterRoom so the sequence starts only on the first entry, even if the room is entered
    /// again.
    /// </summary>
    private bool m_IsFtuxStarted = false;

    /// <summary>
    /// Clear unhooks the events and kills the tweens, so leaving mid-sequence does not fire
    /// callbacks on a destroyed object.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();

        Clear();
    }

    public override void Init(RoomFTUXController controller)
    {
        base.Init(controller);

        // Setup runs only for an unfinished walkthrough; otherwise normal panels and trays stay as
        // they are.
        if (m_IsFtuxCompleted == false)
        {
            // Add the following trays to the ones already turned off from ItemFTUX
            m_FtuxTrayTypes.Add(GameEnums.eTrayType.TEXTURE_TRAY);
            m_FtuxTrayTypes.Add(GameEnums.eTrayType.COLOR_TRAY);

            GameServices.Instance.UIService.LockDefaultPanelsFromShowing = true;
            // All default panels are hidden and then locked from coming back until OnFtuxOver
            // clears the lock.
            GameServices.Instance.UIService.HideAllPanels(false);
            GameServices.Instance.UIService.TrayHandler.CharacterButtonPanel.Hide(0f, false, false);
            GameServices.Instance.UIService.TrayHandler.CharacterButtonPanel.gameObject.SetActive(false);
            // The global access button stays visible but disabled; it is enabled only once the
            // phone has flown into it.
            GameServices.Instance.UIService.TrayHandler.SetEnabledGlobalAccessTrayButton(false, true);
            GameServices.Instance.UIService.TrayHandler.ToggleGlobalAccessButtonPanel(true, true);

            // Read here while the panel is already set up, because the phone tween later flies to
            // this stored position.
            m_TargetUIPhonePosition = GameServices.Instance.UIService.TrayHandler.GlobalAccessTrayButtonPosition;
        }
    }

    protected override void EnterRoom()
    {
        base.EnterRoom();

        if (m_IsFtuxStarted == false)
        {
            m_IsFtuxStarted = true;

            ReceiveAppDevice();
        }
    }

    /* ------------------------- Receive Ralvovik's App Device Phone ------------------------- */

    protected void ReceiveAppDevice()
    {
        // Lock elevator buttons until complete
        GameServices.Instance.ElevatorService.SetElevatorButtonsEnabled(false);

        // Disable both the contextual tray hints and default buttons
        GameServices.Instance.UIService.TrayHandler.CurrentContextualTray.ContextualTrayItemManager.TriggerHints = false;

        // Ralvovik must be in view of the current camera/room
        m_RalvovikComponent = SpawnRalvovikInRoomForFtux(GameServices.Instance.HouseService.GetRoomById(m_RoomId));

        // If the host did not spawn, or is already being destroyed, nothing is locked or scrolled
        // and the camera and touches stay free.
        if (m_RalvovikComponent != null && !m_RalvovikComponent.InteractiveObject.HasStartedDestruction)
        {
            // Stops the player dragging the host away while she hands over the box; OnFtuxOver
            // sets it back.
            m_RalvovikComponent.InteractiveObject.IsDraggable = false;

            // Instantiate a deliver box and place it in Ralvovik's right hand
            m_DeliveryBox = InstantiateDeliveryBox();
            m_DeliveryBox.transform.position = m_RalvovikComponent.CharacterHandsManager.GetHandAnchor(GameEnums.eCharacterHand.RIGHT).position;

            m_RalvovikComponent.CharacterHandsManager.ProcessInteraction(m_DeliveryBox, GameEnums.eActionType.DROPPED_ON);

            // Prevent taps until Ralvovik gets to the player as well as her getting into position
            SingletonComponent<TouchManager>.Instance.CancelAllTouches();
            // Touches stay off until the scroll callback turns them back on; if the scroll never
            // finishes, input stays blocked.
            SingletonComponent<TouchManager>.Instance.IsHandlingTouches = false;

            // Move Ralvovik
            GameServices.Instance.CameraInteractiveObjectService.StopMovement();
            GameServices.Instance.CameraInteractiveObjectService.AutoScrollToPosition(m_RalvovikComponent.InteractiveObject.transform.position, OnScrollToRalvovikForPhoneFtuxDone);
        }
        else
        {
            Debug.LogError("Ralvovik failed to spawn for Ftux");
        }
    }

    protected void OnScrollToRalvovikForPhoneFtuxDone()
    {
        // Lock the camera and enable touches
        SingletonComponent<TouchManager>.Instance.IsHandlingTouches = true;
        GameServices.Instance.CameraInteractiveObjectService.IsCameraLocked = true;

        // IDLE plays first so WAVE starts from a known state whatever animation was running.
        m_RalvovikComponent.CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.IDLE);
        m_RalvovikComponent.CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.WAVE);

        // VO "Ralvovik: I have something to share with you! Here, take a look."
        VOController.PlayVoiceOver("NEW_FTUX_GET_SMARTPHONE_PART1_1", RevealDeliveryBoxContent);

        // Started after the voice call so the box animation runs while the first line plays; the
        // reveal waits for the line's end callback.
        m_RalvovikComponent.CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.FTUX_SMALL_DELIVERY_BOX);
    }

    protected void RevealDeliveryBoxContent(VoiceoverResource resource)
    {
        // The effect is handed back to the pool in OnComplete, so killing the sequence early in
        // Clear keeps it out of the pool.
        ParticleSystem effect = GameServices.Instance.GameVFXService.GetVFX("GenericTransformation");
        effect.transform.position = m_DeliveryBox.transform.position + PARTICLE_OFFSET;
        effect.transform.localScale = Vector3.one;
        effect.Play();

        m_BoxRevealSequence = DOTween.Sequence();
        m_BoxRevealSequence
            .InsertCallback(CLEAR_BOX_INSERT_TIME, ClearDeliveryBox)
            .InsertCallback(REPLACE_BOX_INSERT_TIME, ReplaceDeliveryBoxWithPhone)
            .InsertCallback(ON_BOX_REVEALED_INSERT_TIME, OnDeliveryBoxContentRevealed)
            .OnComplete(() =>
            {
                GameServices.Instance.GameVFXService.ReturnVFX(effect);
            });
    }

    protected void ClearDeliveryBox()
    {
        // The hand is emptied before the box is destroyed so the hands manager holds no reference
        // to it.
        m_RalvovikComponent.CharacterHandsManager.ClearHands(null, false);
        m_DeliveryBox.StartDestruction(false);
        // Cleared at once so later code never reaches the box while it is being destroyed.
        m_DeliveryBox = null;
    }

    protected void ReplaceDeliveryBoxWithPhone()
    {
        m_Phone = GameServices.Instance.FTUXService.AppDeviceFtux.InstantiateFTUXRalvovikPhone();
        m_Phone.transform.position = m_RalvovikComponent.CharacterHandsManager.GetHandAnchor(GameEnums.eCharacterHand.RIGHT).position;
        m_RalvovikComponent.CharacterHandsManager.ProcessInteraction(m_Phone, GameEnums.eActionType.DROPPED_ON);
    }

    protected void OnDeliveryBoxContentRevealed()
    {
        // VO "Here, take my phone, that's a present from Dr. Dragoon! It has ways to make YOUR house AMAZING! Go and take a peek - I'm sure you'll love it!"
        VOController.PlayVoiceOver("NEW_FTUX_GET_SMARTPHONE_PART1_2", null);

        // The tap is caught on the host, not on the phone, because the phone is held as part of
        // her hand.
        CharacterTapComponent characterTapComponent = m_RalvovikComponent.InteractiveObject.GetInteractiveComponent<CharacterTapComponent>();
        if (characterTapComponent != null)
        {
            // Removed on the first tap and again in Clear, so the handler runs at most once per
            // subscription.
            characterTapComponent.m_OnTapped += OnRalvovikPhoneTapped;
        }

        m_FTUXController.PlayTapHintOnTransform(m_Phone.transform, PHONE_HINT_POSITION_OFFSET);
    }

    protected void OnRalvovikPhoneTapped()
    {
        m_FTUXController.StopTapHint();
        m_RalvovikComponent.CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.IDLE);

        CharacterTapComponent characterTapComponent = m_RalvovikComponent.InteractiveObject.GetInteractiveComponent<CharacterTapComponent>();
        if (characterTapComponent != null)
        {
            characterTapComponent.m_OnTapped -= OnRalvovikPhoneTapped;
        }

        // Release the phone from Ralvovik's hand so it can be used
        m_RalvovikComponent.CharacterHandsManager.OnObjectRemovedFromHand(m_Phone);

        TriggerPhoneToUITransition();
    }

    protected void TriggerPhoneToUITransition()
    {
        // Bring the phone to UI so we can distance it from its
        // target and have it be shown over any panels
        VisualBehaviourComponent visualBehaviourComponent = m_Phone.GetInteractiveComponent<VisualBehaviourComponent>();
        InteractiveObjectHelper.SetVisualsToUILayer(visualBehaviourComponent, m_Phone.transform, -200f);

        ParticleSystem effectPrefab = Resources.Load<ParticleSystem>(PHONE_PARTICLE_SYSTEM_PATH);
        if (effectPrefab != null)
        {
            m_PhoneParticleSystem = Instantiate(effectPrefab, transform);
            m_PhoneParticleSystem.transform.position = CENTER_OF_SCREEN_POSITION;
        }

        // Fade arguments are assumed to be alpha 0.75 over 0.4s; HideFadeScreen in the completion
        // handler removes it.
        GameServices.Instance.UIService.ShowFadeScreen(0.75f, 0.4f);
        m_PhoneToUISequence = DOTween.Sequence();
        // The three joined tweens run together from 0s for 1s; the Append starts after them at 1s
        // and the rest use absolute times.
        m_PhoneToUISequence
            .Join(visualBehaviourComponent.VisualContainer.DOMove(CENTER_OF_SCREEN_POSITION, MOVE_PHONE_TO_CENTER_DURATION).SetEase(Ease.InExpo).OnComplete(PlayPhoneParticleSystem))
            .Join(visualBehaviourComponent.VisualContainer.DOScale(visualBehaviourComponent.VisualContainer.localScale * PHONE_TO_CENTER_SCALE_UP, MOVE_PHONE_TO_CENTER_DURATION).SetEase(Ease.OutBack))
            .Join(visualBehaviourComponent.VisualContainer.DORotate(PHONE_CENTER_ROTATION, MOVE_PHONE_TO_CENTER_DURATION, RotateMode.FastBeyond360).SetEase(Ease.InExpo))
            .Append(visualBehaviourComponent.VisualContainer.DOLocalRotate(PHONE_CENTER_ADDED_ROTATION, PHONE_ROTATION_DURATION, RotateMode.WorldAxisAdd).SetEase(Ease.OutExpo))
            .Insert(MOVE_PHONE_TO_UI_BUTTON_INSERT_TIME, visualBehaviourComponent.VisualContainer.DOMove(m_TargetUIPhonePosition, MOVE_PHONE_TO_BUTTON_DURATION).SetEase(Ease.InOutSine).OnComplete(GameServices.Instance.UIService.TrayHandler.TriggerGlobalAccessButtonPulse))
            .Insert(MOVE_PHONE_TO_UI_BUTTON_INSERT_TIME, m_PhoneParticleSystem.transform.DOMove(m_TargetUIPhonePosition, MOVE_PHONE_TO_BUTTON_DURATION).SetEase(Ease.InOutSine))
            .Insert(UI_PHONE_VANISH_INSERT_TIME, visualBehaviourComponent.VisualContainer.DOScale(0f, VANISH_DURATION))
            .InsertCallback(UI_PHONE_VANISH_INSERT_TIME, () =>
            {
                GameServices.Instance.UIService.TrayHandler.FadeGlobalAccessTrayButton(1f, VANISH_DURATION);
            })
            .OnComplete(OnPhoneToUIButtonTransitionDone);
    }

    protected void OnPhoneToUIButtonTransitionDone()
    {
        // VO "Ralvovik: Everything you need for world class decorating is here. Practically everything!" + "Tap the “Knowledge in the Pocket…”, U I button up to the top rright to start, then let’s use a fun wallpaper we pick up together."
        VOController.PlayVoiceOver("NEW_FTUX_GET_SMARTPHONE_PART1_3", null);

        GameServices.Instance.UIService.HideFadeScreen(0.4f);

        // The hand is emptied before the phone is destroyed, same order as for the box.
        m_RalvovikComponent.CharacterHandsManager.ClearHands(null, false);
        m_Phone.StartDestruction(false);
        m_Phone = null;

        GameServices.Instance.UIService.TrayHandler.SetEnabledGlobalAccessTrayButton(true, false);

        TriggerWallpaperFtux();
    }

    protected void TriggerWallpaperFtux()
    {
        // Since we will be using Ralvovik's phone and clicking the trays buttons on it,
        // we want to set all its apps as unlocked already, until the Phone UI is explored fully.

        GameServices.Instance.FTUXService.AppDeviceFtux.SetAppUnlocked("HouseDesignApp", false);
        m_WallpaperHintTarget = GameServices.Instance.InteractiveObjectManagerService.FindInteractiveObjectByName(HINT_WALL_TARGET_NAME);

        GameServices.Instance.UIService.TrayHandler.TriggerPhoneWiggle();
        GameServices.Instance.UIService.TrayHandler.SetEnabledContextualTrayCloseButton(false);
        GameServices.Instance.UIService.TrayHandler.SetEnabledPhonePanelCloseButton(false);
        // Waits for the phone panel to open before the next hint step; unsubscribed when it first
        // shows.
        GameServices.Instance.UIService.TrayHandler.PhonePanel.OnCompleteCallback += OnAppsTrayShown;

        // Returns false so the notification is only watched and still processed as usual.
        GameServices.Instance.EventService.OnProcessNotificationInterceptor += OnWallpaperUsed;
    }

    protected void OnAppsTrayShown(bool isHidden, EliteUIPanel panel)
    {
        // This callback also fires when the panel hides; only a show moves the walkthrough on.
        if (isHidden == false)
        {
            // We need to stop the wiggle and disable idle until the first hint is done, since
            // the tray buttons are shown at the beggining of the Ftux.
            GameServices.Instance.UIService.TrayHandler.StopPhoneWiggle();
            GameServices.Instance.UIService.TrayHandler.IsIdleDisabled = true;

            GameServices.Instance.UIService.TrayHandler.PhonePanel.OnCompleteCallback -= OnAppsTrayShown;
            GameServices.Instance.UIService.TrayHandler.CurrentContextualTray.OnTrayAnimationComplete += OnWallpaperTrayShown;
        }
    }

    protected void OnWallpaperTrayShown(bool isHidden, TrayData trayData)
    {
        // We need to wait until the wall paper tray is shown until we start the hint
        // and subscribe to the tab switched event on it.
        if (isHidden == false && trayData.GetTrayType() == GameEnums.eTrayType.TEXTURE_TRAY)
        {
            GameServices.Instance.UIService.TrayHandler.CurrentContextualTray.OnTrayAnimationComplete -= OnWallpaperTrayShown;
            GameServices.Instance.UIService.TrayHandler.CurrentContextualTray.OnTabSwitched += OnTabSwitched;

            GameServices.Instance.UIService.TrayHandler.TrayHintGenerator.HintDelay = FTUX_HINT_DELAY;
            StartWallpaperHint(GameEnums.eTrayType.TEXTURE_TRAY);
        }
    }

    protected void OnTabSwitched(TabTrayData tabTrayData)
    {
        // Each tab switch restarts the hint for that tab's tray type, pointing at the same wall.
        StartWallpaperHint(tabTrayData.GetTrayType());
    }

    protected void StartWallpaperHint(GameEnums.eTrayType trayType)
    {
        GameServices.Instance.UIService.TrayHandler.TrayHintGenerator.PlayHint(Vector3.zero, trayType, m_WallpaperHintTarget);
    }

    protected bool OnWallpaperUsed(BaseComponentNotifier baseComponentNotifier, Dictionary<string, object> parameters)
    {
        // Any wallpaper drop counts, on any wall, not only on the hinted one.
        if (parameters.ContainsKey("PaintablePainterComponentDropped"))
        {
            TriggerEndOfFtuxVOsAndAnimations();
        }

        return false;
    }

    /// <summary>
    /// Undoes the locks from Init and the walkthrough steps; runs only once the walkthrough is
    /// saved as done.
    /// </summary>
    protected void OnFtuxOver()
    {
        // Reenable all Ftux constraints
        GameServices.Instance.UIService.LockDefaultPanelsFromShowing = false;
        // The panel is hidden instantly before it is reactivated so ShowDefaultPanels brings it in
        // from a hidden state.
        GameServices.Instance.UIService.TrayHandler.CharacterButtonPanel.Hide(0f, false, false);
        GameServices.Instance.UIService.TrayHandler.CharacterButtonPanel.gameObject.SetActive(true);
        GameServices.Instance.UIService.ShowDefaultPanels(false);
        GameServices.Instance.CameraInteractiveObjectService.IsCameraLocked = false;

        // We reset the apps to have their intended default states
        GameServices.Instance.FTUXService.AppDeviceFtux.SetAppSeen("HouseDesignApp");

        GameServices.Instance.UIService.TrayHandler.SetEnabledContextualTrayCloseButton(true);
        GameServices.Instance.UIService.TrayHandler.SetEnabledPhonePanelCloseButton(true);
        GameServices.Instance.UIService.TrayHandler.CurrentContextualTray.ContextualTrayItemManager.TriggerHints = true;
        GameServices.Instance.UIService.TrayHandler.IsIdleDisabled = false;
        GameServices.Instance.UIService.TrayHandler.TrayHintGenerator.ResetHintDelay();
        GameServices.Instance.ElevatorService.SetElevatorButtonsEnabled(true);
        m_RalvovikComponent.InteractiveObject.IsDraggable = true;
    }

    protected void TriggerEndOfFtuxVOsAndAnimations()
    {
        // Play special ending animation
        m_RalvovikComponent.CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.FTUX_WALLPAPER_STYLISH);

        // VO "Decorating Is Your Reaction - There's nothing like having the right bright color on the wall to lift your mood. You are a TERRIFIC interior...artiste?...decorator! Artist sounds high class, but we'll call you "Decorator"!"
        VOController.StopAllVoiceOvers();
        VOController.PlayVoiceOver("DECORATION_REACTION_D", TriggerExploreHouseVO);
    }

    protected void TriggerExploreHouseVO(VoiceoverResource resource)
    {
        // VO "So don't delay, start your redesign now! Explore all the rooms upstairs and downstairs via the Elevator near the front door.
        VOController.PlayVoiceOver("NEW_FTUX_GET_SMARTPHONE_PART_2_1", TriggerUseEverythingVO);
    }

    protected void TriggerUseEverythingVO(VoiceoverResource resource)
    {
        m_RalvovikComponent.CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.FTUX_USE_EVERYTHING);

        // VO "Start your redesign now! Explore all the rooms upstairs and downstairs via the Elevator near the front door." Queue the rest of these after the one finished above.
        VOController.PlayVoiceOverQueuedOnce("NEW_FTUX_GET_SMARTPHONE_PART_2_2");

        // VO "Use everything in your appliance pouch 5x each, and see which things Ralvovik likes best to fill your RalvovikRoom with the most of those items!"
        VOController.PlayVoiceOverQueuedOnce("NEW_FTUX_GET_SMARTPHONE_PART_2_3");

        // VO "Note: To gain new things, buy premium bundle packs from the Prize Pouch, or watch videos!"
        VOController.PlayVoiceOverQueuedOnce("NEW_FTUX_GET_SMARTPHONE_PART_2_4");

        NotifyRoomFtuxCompleted();
    }

    protected override void NotifyRoomFtuxCompleted()
    {
        base.NotifyRoomFtuxCompleted();
        // The save happens before Clear, so the walkthrough counts as done even if the room is
        // destroyed during the queued lines.
        GameServices.Instance.FTUXService.SaveLockedFTUXAsDone();

        OnFtuxOver();

        // OnFtuxOver must run before Clear, because it uses m_RalvovikComponent and Clear nulls it.
        Clear();
    }

    private InteractiveObject InstantiateDeliveryBox()
    {
        InteractiveObject deliveryBox = HouseItemLoader.LoadInteractiveObject(DELIVERY_BOX_FTUX_NAME, FTUX_ITEMS_FOLDER, false);
        deliveryBox.Initialize();
        // The box is a prop only: it cannot go back to the winnables, be dragged or tapped, or be
        // saved with the room.
        deliveryBox.ReturnToWinnable = false;
        deliveryBox.IsDraggable = false;
        deliveryBox.IsInteractable = false;
        deliveryBox.IsSavableByRoom = false;

        return deliveryBox;
    }

    private void PlayPhoneParticleSystem()
    {
        if (m_PhoneParticleSystem != null)
        {
            m_PhoneParticleSystem.Play();
        }
    }

    // ------
    // Clear
    private void Clear()
    {
        // On shutdown the services may already be gone, so the service unhooks are skipped.
        if (!GameServices.IsInstanceNull)
        {
            GameServices.Instance.EventService.OnProcessNotificationInterceptor -= OnWallpaperUsed;
            GameServices.Instance.UIService.TrayHandler.PhonePanel.OnCompleteCallback -= OnAppsTrayShown;
            // Unhooks from whichever contextual tray is current now; a handler added to a tray
            // that was current earlier is not removed here.
            GameServices.Instance.UIService.TrayHandler.CurrentContextualTray.OnTrayAnimationComplete -= OnWallpaperTrayShown;
            GameServices.Instance.UIService.TrayHandler.CurrentContextualTray.OnTabSwitched -= OnTabSwitched;
        }

        if (m_RalvovikComponent != null)
        {
            CharacterTapComponent characterTapComponent = m_RalvovikComponent.InteractiveObject.GetInteractiveComponent<CharacterTapComponent>();
            if (characterTapComponent != null)
            {
                characterTapComponent.m_OnTapped -= OnRalvovikPhoneTapped;
            }
        }

        if (m_BoxRevealSequence != null)
        {
            m_BoxRevealSequence.Kill();
            m_BoxRevealSequence = null;
        }

        if (m_PhoneToUISequence != null)
        {
            m_PhoneToUISequence.Kill();
            m_PhoneToUISequence = null;
        }

        if (m_PhoneParticleSystem != null)
        {
            Destroy(m_PhoneParticleSystem.gameObject);
            m_PhoneParticleSystem = null;
        }

        m_RalvovikComponent = null;
        m_DeliveryBox = null;
        m_Phone = null;
        m_WallpaperHintTarget = null;
    }
}
