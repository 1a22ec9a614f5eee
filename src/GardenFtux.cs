/*
 * Runs the garden's first-time tutorial as a chain of steps. Init reads the persisted step flags
 * into static fields, and EnterRoom locks the camera and UI. DoFTUXStep then sets up the first
 * step whose flag is still false: it forces the tutorial soil's state, opens the garden shed tray
 * on the right tab and highlights one item. Voice-over callbacks and the soil's transformation
 * notifications mark a step done, save its flag and call DoFTUXStep again. Harvesting calls
 * CompleteFTUX, which chains GiveSeeds, OnSeedsGiven and OnLastVOEnded to hand over a seed basket,
 * restore the UI and unlock the camera. m_FTUXSequenceTimer stands in for a clip whenever
 * WillVOPlay reports it will not play.
 */
using System;
using System.Collections.Generic;
using TelraTia.Voiceovers.VoiceoverResources;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Garden tutorial built on BaseRoomFTUX. Its progress lives in the static flags and save keys
/// below, and its scene state lives in the instance fields that OnRoomExit and CompleteFTUX detach
/// and reset.
/// </summary>
public class GardenFtux : BaseRoomFTUX
{
    // Static Object Keys
    private const string STATIC_OBJECT_GARDEN_CONTROLLER_KEY = "GardenController";
    /// <summary>
    /// Contextual tray that OnSeedsGiven sends the basket tray object toward.
    /// </summary>
    private const GameEnums.eContextualTray GARDEN_CONTEXTUAL_TRAY = GameEnums.eContextualTray.GARDEN_SHED;
    /// <summary>
    /// Compared with each room interactive object's CachedFormattedName in EnterRoom. The first
    /// match is kept as m_Shed and has its colliders switched off until the tutorial ends or the
    /// room is left.
    /// </summary>
    private const string SHED_INTERACTIVE_OBJECT_NAME = "ContextualStorageObject";
    /// <summary>
    /// Seconds the sequence timer waits when a clip won't play. CompleteFTUX also compares clip
    /// lengths against this value, so the basket hand-over never starts sooner than this.
    /// </summary>
    private const float FTUX_SEQUENCE_TIMER_DELAY = 2.5f;

    /// <summary>
    /// Added to the head's look target when turning the body, so the body faces a point 2.8 units
    /// along negative x from where the head looks.
    /// </summary>
    protected static readonly Vector3 BODYLOOK_OFFSET = new Vector3(-2.8f, 0, 0);

    // Tutorial Completed
    protected static bool m_FirstTimeInGardenCompleted = false;
    /// <summary>
    /// These flags are static, so every instance shares them and they outlive a room reload. Init
    /// reloads from SaveManager only the intro, Ralvovik-seen and four "used" flags.
    /// </summary>
    protected static bool m_FirstTimeRalvovikSeenInGardenCompleted = false;

    /// <summary>
    /// The hint-shown flags are not loaded from save. Init resets a trio's two hint flags to false
    /// only while that trio's "used" flag is false.
    /// </summary>
    protected static bool m_FirstTimeSoilShovelHintShownCompleted = false;
    protected static bool m_FirstTimeTrayShovelShownCompleted = false;
    protected static bool m_FirstTimeShovelUsedCompleted = false;

    protected static bool m_FirstTimeSoilSeedHintShownCompleted = false;
    protected static bool m_FirstTimeTraySeedShownCompleted = false;
    protected static bool m_FirstTimeSeedUsedCompleted = false;

    protected static bool m_FirstTimeSoilWaterHintShownCompleted = false;
    protected static bool m_FirstTimeTrayWaterShownCompleted = false;
    protected static bool m_FirstTimeWaterUsedCompleted = false;

    protected static bool m_FirstTimeSoilFertilizerHintShownCompleted = false;
    protected static bool m_FirstTimeTrayFertilizerShownCompleted = false;
    protected static bool m_FirstTimeFertilizerUsedCompleted = false;
    /// <summary>
    /// DoFTUXStep checks this as its last step. While it is false, the harvest step runs after the
    /// fertilizer step.
    /// </summary>
    protected static bool m_SoilHarvested = false;

    /// <summary>
    /// Soil patch the tutorial acts on, taken from GardenController.FTUXSoil. OnSoilTapped,
    /// OnSoilHarvested and ProcessNotification are attached to it, and OnRoomExit and CompleteFTUX
    /// must detach them.
    /// </summary>
    protected SoilComponent m_SelectedSoil;
    protected GardenController m_GardenController;
    protected InteractiveObject m_Basket;
    protected InteractiveObject m_BasketTrayObject;
    protected InteractiveObject m_Shed;
    /// <summary>
    /// Camera move tween. Callers destroy the old one before assigning a new one, so two moves
    /// never drive the camera at once.
    /// </summary>
    protected Tweener m_CameraTweener;
    /// <summary>
    /// Sole id returned by GetItemsToShowForFTUXTray. Each step sets it and CompleteFTUX empties
    /// it.
    /// </summary>
    protected string m_ObjectToShowInTray = string.Empty;
    /// <summary>
    /// Camera position right after SnapToFTUXStartPosition. OnLastVOEnded tweens the camera back
    /// here.
    /// </summary>
    protected Vector3 m_DefaultCameraPosition = Vector3.zero;
    /// <summary>
    /// Tray tab of the current step. OnTrayOpen plays its drag hint only while this is not NONE,
    /// and CompleteFirstTimeFertilizerUsed sets it to NONE.
    /// </summary>
    protected GameEnums.eTrayType m_TrayType;

    /// <summary>
    /// Fallback delay, ticked only by Update below. Callers set m_OnDone to null before adding a
    /// delegate, because += would otherwise stack earlier callbacks.
    /// </summary>
    protected Timer m_FTUXSequenceTimer = new Timer(FTUX_SEQUENCE_TIMER_DELAY, false);

    // Constants
    protected const string BASKET_FTUX_NAME = "SeedBasketInteractiveObject";
    protected const string BASKET_TRAY_FTUX_NAME = "SeedBasketInteractiveTrayObject";
    /// <summary>
    /// Resource folder from which InstantiateFTUXSeedBasket loads both basket prefabs.
    /// </summary>
    protected const string FTUX_ITEMS_FOLDER = "Prefabs/Gameplay/TrayItems/GardenItems/";
    /// <summary>
    /// Save keys, each paired with the static flag of the same name. ResetFTUX writes false to all
    /// of them, while Init reads only the intro, Ralvovik-seen and four "used" keys.
    /// </summary>
    protected const string FTUX_FIRST_TIME_IN_GARDEN = "FirstTimeInGarden";
    protected const string FTUX_FIRST_TIME_RALVOVIK_SEEN_IN_GARDEN = "FirstTimeRalvovikSeenInGarden";
    protected const string FTUX_FIRST_TIME_SOIL_SHOVEL_HINT_SHOWN = "FirstTimeSoilShovelHintShown";
    protected const string FTUX_FIRST_TIME_TRAY_OPENED_SHOVEL_SHOWN = "FirstTimeTrayOpenedShovelShown";
    protected const string FTUX_FIRST_TIME_SHOVEL_USED = "FirstTimeShovelUsed";

    protected const string FTUX_FIRST_TIME_SOIL_SEED_HINT_SHOWN = "FirstTimeSoilSeedHintShown";
    protected const string FTUX_FIRST_TIME_TRAY_OPENED_SEED_SHOWN = "FirstTimeTrayOpenedSeedShown";
    protected const string FTUX_FIRST_TIME_SEED_USED = "FirstTimeSeedUsed";

    protected const string FTUX_FIRST_TIME_SOIL_WATER_HINT_SHOWN = "FirstTimeSoilWaterHintShown";
    protected const string FTUX_FIRST_TIME_TRAY_OPENED_WATER_SHOWN = "FirstTimeTrayOpenedWaterShown";
    protected const string FTUX_FIRST_TIME_WATER_USED = "FirstTimeWaterUsed";

    protected const string FTUX_FIRST_TIME_SOIL_FERTILIZER_HINT_SHOWN = "FirstTimeSoilFertilizerHintShown";
    protected const string FTUX_FIRST_TIME_TRAY_OPENED_FERTILIZER_SHOWN = "FirstTimeTrayOpenedFertilizerShown";
    protected const string FTUX_FIRST_TIME_FERTILIZER_USED = "FirstTimeFertilizerUsed";

    #region Public Instance
    /// <summary>
    /// Sets up the tutorial for this room; it must run before EnterRoom, because the step flags it
    /// loads decide which step DoFTUXStep picks.
    /// </summary>
    public override void Init(RoomFTUXController controller)
    {
        base.Init(controller);

        // While the tutorial is unfinished, the four garden tray types are registered as tutorial
        // trays and m_AllowFtuxVOs is turned off.
        if (!m_IsFtuxCompleted)
        {
            m_FtuxTrayTypes.Add(GameEnums.eTrayType.GARDEN_TOOLS);
            m_FtuxTrayTypes.Add(GameEnums.eTrayType.CROP_SEEDS);
            m_FtuxTrayTypes.Add(GameEnums.eTrayType.FLOWER_SEEDS);
            m_FtuxTrayTypes.Add(GameEnums.eTrayType.TREE_SEEDS);
            m_AllowFtuxVOs = false;
        }
        // Lets the sequence timer follow the pause manager, so a pause also holds the fallback
        // delays.
        m_FTUXSequenceTimer.IsHandlingPauseManager = true;

        // First time entering the garden
        m_FirstTimeInGardenCompleted = SaveManager.Instance.Load(FTUX_FIRST_TIME_IN_GARDEN, false);

        // First time Ralvovik seen In Garden
        m_FirstTimeRalvovikSeenInGardenCompleted = SaveManager.Instance.Load(FTUX_FIRST_TIME_RALVOVIK_SEEN_IN_GARDEN, false);

        // Shovel Hints
        m_FirstTimeShovelUsedCompleted = SaveManager.Instance.Load(FTUX_FIRST_TIME_SHOVEL_USED, false);

        // The statics may still hold true from an earlier instance, so the shovel trio's hint
        // flags are cleared here while the shovel is still unused.
        if (!m_FirstTimeShovelUsedCompleted)
        {
            m_FirstTimeSoilShovelHintShownCompleted = false;
            m_FirstTimeTrayShovelShownCompleted = false;
        }

        // Seed Hints
        m_FirstTimeSeedUsedCompleted = SaveManager.Instance.Load(FTUX_FIRST_TIME_SEED_USED, false);
        if (!m_FirstTimeSeedUsedCompleted)
        {
            m_FirstTimeSoilSeedHintShownCompleted = false;
            m_FirstTimeTraySeedShownCompleted = false;
        }

        // Water Hints
        m_FirstTimeWaterUsedCompleted = SaveManager.Instance.Load(FTUX_FIRST_TIME_WATER_USED, false);
        if (!m_FirstTimeWaterUsedCompleted)
        {
            m_FirstTimeSoilWaterHintShownCompleted = false;
            m_FirstTimeTrayWaterShownCompleted = false;
        }

        // Fertilizer Hints
        m_FirstTimeFertilizerUsedCompleted = SaveManager.Instance.Load(FTUX_FIRST_TIME_FERTILIZER_USED, false);
        if (!m_FirstTimeFertilizerUsedCompleted)
        {
            m_FirstTimeSoilFertilizerHintShownCompleted = false;
            m_FirstTimeTrayFertilizerShownCompleted = false;
        }
    }

    /// <summary>
    /// Stops the timer, drops its callback and nulls the field, so the null check in Update skips
    /// ticking after destruction.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();

        m_CameraTweener.Destroy();

        m_FTUXSequenceTimer.Stop();
        m_FTUXSequenceTimer.m_OnDone = null;
        m_FTUXSequenceTimer = null;
    }

    /// <summary>
    /// The sequence timer has no loop of its own; it only advances when this Update ticks it each
    /// frame.
    /// </summary>
    protected override void Update()
    {
        base.Update();

        if (m_FTUXSequenceTimer != null)
        {
            m_FTUXSequenceTimer.Update();
        }
    }

    /// <summary>
    /// Always returns one entry, even when m_ObjectToShowInTray is empty. During the shovel step it
    /// yields ["GardenShovel"].
    /// </summary>
    public override List<string> GetItemsToShowForFTUXTray()
    {
        List<string> items = new List<string>();
        items.Add(m_ObjectToShowInTray);
        return items;
    }

    /// <summary>
    /// Undoes what EnterRoom and DoFTUXStep set up, whether or not the tutorial finished. It
    /// unsubscribes the tray and soil handlers, unlocks the camera, restores the panels and shed,
    /// and restarts Ralvovik's wishes; base.OnRoomExit runs last.
    /// </summary>
    public override void OnRoomExit()
    {
        var contextualTray = GameServices.Instance.UIService.TrayHandler.CurrentContextualTray;
        contextualTray.OnCompleteCallback -= OnTrayOpen;

        // The soil handlers are detached and the field nulled, so the next DoFTUXStep fetches the
        // soil again and subscribes exactly once.
        if (m_SelectedSoil != null)
        {
            m_SelectedSoil.RemoveOnHarvestedAction(OnSoilHarvested);
            m_SelectedSoil.RemoveOnItemTappedAction(OnSoilTapped);
            var exitSoilTransformation = m_SelectedSoil.InteractiveObject.GetInteractiveComponent<TransformationComponent>();
            if (exitSoilTransformation != null)
            {
                exitSoilTransformation.UnregisterFromNotifier(this, ProcessNotification);
            }
            m_SelectedSoil = null;
        }

        GameServices.Instance.CameraInteractiveObjectService.IsCameraLocked = false;
        GameServices.Instance.CameraInteractiveObjectService.CanMoveCameraOnObjectDragging = true;

        GameServices.Instance.InteractionManagerService.UnregisterToDragBufferStatusNotification(OnDragBufferNotification);

        // Set Tray hints back to zero
        GameServices.Instance.UIService.TrayHandler.TrayHintGenerator.FTUXTarget = Vector3.zero;

        // Reverses the panel locks and hides done in EnterRoom, so the home UI can appear again
        // after leaving mid-tutorial.
        GameServices.Instance.UIService.LockDefaultPanelsFromShowing = false;
        GameServices.Instance.UIService.TrayHandler.CharacterButtonPanel.gameObject.SetActive(true);
        GameServices.Instance.UIService.TrayHandler.GlobalAccessTrayButton.gameObject.SetActive(true);
        GameServices.Instance.UIService.HeartMeter.HeartPanelAnchor.gameObject.SetActive(true);

        GameServices.Instance.UIService.TrayHandler.CurrentContextualTray.CloseButtonAnchor.gameObject.SetActive(true);
        GameServices.Instance.UIService.TrayHandler.CurrentContextualTray.ReenableTabs();

        // The shed's colliders were turned off in EnterRoom; they are turned back on here.
        if (m_Shed != null)
        {
            m_Shed.SetCollidersEnabled(true);
        }

        // The wish timer and wish generation were stopped in EnterRoom; here the timer is
        // restarted and generation resumed.
        GameServices.Instance.WishManagerService.GetCharacterTimer(GameEnums.eCharacters.RALVOVIK).Restart();
        GameServices.Instance.WishManagerService.StartWishGeneration(false);
        if (m_Ralvovik != null)
        {
            m_Ralvovik.WishReceiver.gameObject.SetActive(true);
            m_Ralvovik.InteractiveObject.IsInteractable = true;
            // Clears anything the tutorial put in Ralvovik's hands, such as the seed basket, then
            // saves character state with those hands empty.
            m_Ralvovik.CharacterHandsManager.DestroyObjectsInHands(true);
            ApplicationServices.Instance.CharactersService.SaveToFile();
        }

        base.OnRoomExit();
    }

    /// <summary>
    /// Writes false to all fourteen tutorial save keys. The static flags are left unchanged here
    /// until Init reads the saved values again.
    /// </summary>
    public override void ResetFTUX()
    {
        base.ResetFTUX();

        // First time entering the garden
        SaveManager.Instance.Save(FTUX_FIRST_TIME_IN_GARDEN, false);

        // First time Ralvovik seen In Garden
        SaveManager.Instance.Save(FTUX_FIRST_TIME_RALVOVIK_SEEN_IN_GARDEN, false);

        // Shovel Hints
        SaveManager.Instance.Save(FTUX_FIRST_TIME_SOIL_SHOVEL_HINT_SHOWN, false);
        SaveManager.Instance.Save(FTUX_FIRST_TIME_TRAY_OPENED_SHOVEL_SHOWN, false);
        SaveManager.Instance.Save(FTUX_FIRST_TIME_SHOVEL_USED, false);

        // Seed Hints
        SaveManager.Instance.Save(FTUX_FIRST_TIME_SOIL_SEED_HINT_SHOWN, false);
        SaveManager.Instance.Save(FTUX_FIRST_TIME_TRAY_OPENED_SEED_SHOWN, false);
        SaveManager.Instance.Save(FTUX_FIRST_TIME_SEED_USED, false);

        // Water Hints
        SaveManager.Instance.Save(FTUX_FIRST_TIME_SOIL_WATER_HINT_SHOWN, false);
        SaveManager.Instance.Save(FTUX_FIRST_TIME_TRAY_OPENED_WATER_SHOWN, false);
        SaveManager.Instance.Save(FTUX_FIRST_TIME_WATER_USED, false);

        // Fertilizer Hints
        SaveManager.Instance.Save(FTUX_FIRST_TIME_SOIL_FERTILIZER_HINT_SHOWN, false);
        SaveManager.Instance.Save(FTUX_FIRST_TIME_TRAY_OPENED_FERTILIZER_SHOWN, false);
        SaveManager.Instance.Save(FTUX_FIRST_TIME_FERTILIZER_USED, false);
    }
	#endregion

	#region Ftux Process
	/// <summary>
	/// Always calls DoFTUXStep(true); that method returns at once when the tutorial is finished.
	/// While unfinished, this first locks the UI, camera, wishes and shed for the tutorial.
	/// </summary>
	protected override void EnterRoom()
    {
        base.EnterRoom();

		Debug.Log(ApplicationServices.Instance.LoadingScreenService.CurrentLoadingStatus.ToString());

		if (!m_IsFtuxCompleted)
        {
            var contextualTray = GameServices.Instance.UIService.TrayHandler.CurrentContextualTray;
            // Removing the handler before adding it keeps a single OnTrayOpen subscription when
            // the room is entered again.
            contextualTray.OnCompleteCallback -= OnTrayOpen;
            contextualTray.OnCompleteCallback += OnTrayOpen;

            // Idle behaviour of the tray is disabled until OnLastVOEnded turns it back on.
            GameServices.Instance.UIService.TrayHandler.IsIdleDisabled = true;
            GameServices.Instance.InteractionManagerService.RegisterToDragBufferStatusNotification(OnDragBufferNotification);

            // The cast gives null when the room is not an FTUXRoom, and the zoom tween below is
            // then skipped.
            var room = GameServices.Instance.HouseService.GetRoomById(m_RoomId) as FTUXRoom;

            GameServices.Instance.CameraInteractiveObjectService.SnapToFTUXStartPosition();
            // Captured after the snap, so OnLastVOEnded returns the camera to the tutorial start
            // position rather than to where it was before entering.
            m_DefaultCameraPosition = GameServices.Instance.CameraInteractiveObjectService.Camera.transform.position;
            GameServices.Instance.CameraInteractiveObjectService.IsCameraLocked = true;
            GameServices.Instance.CameraInteractiveObjectService.CanMoveCameraOnObjectDragging = false;
            if (room != null && room.FTUXZoomedAnchor != null)
            {
                m_CameraTweener.Destroy();
                // Moves the camera to the room's zoom anchor over one second, while dragging
                // objects is not allowed to move it.
                m_CameraTweener = GameServices.Instance.CameraInteractiveObjectService.Camera.transform.DOMove(room.FTUXZoomedAnchor.position, 1f);
            }

            GameServices.Instance.UIService.HideAllPanels(false);
            GameServices.Instance.UIService.ShowHomePanel(false);
            GameServices.Instance.UIService.LockDefaultPanelsFromShowing = true;
            GameServices.Instance.UIService.TrayHandler.CharacterButtonPanel.gameObject.SetActive(false);
            GameServices.Instance.UIService.TrayHandler.GlobalAccessTrayButton.gameObject.SetActive(false);
            GameServices.Instance.UIService.HeartMeter.HeartPanelAnchor.gameObject.SetActive(false);

            GameServices.Instance.UIService.TrayHandler.CurrentContextualTray.CloseButtonAnchor.gameObject.SetActive(false);

            // Clears Ralvovik's current wish and halts the wish timer and generation, so no wish
            // interrupts the tutorial.
            GameServices.Instance.WishManagerService.ForceClearWish(GameEnums.eCharacters.RALVOVIK);
            GameServices.Instance.WishManagerService.GetCharacterTimer(GameEnums.eCharacters.RALVOVIK).Stop();
            GameServices.Instance.WishManagerService.StopWishGeneration();

            // List.Find gives the first object whose formatted name matches, or null.
            m_Shed = room.InteractiveObjects.Find(i => i.CachedFormattedName.Equals(SHED_INTERACTIVE_OBJECT_NAME));
            if (m_Shed != null)
            {
                m_Shed.SetCollidersEnabled(false);
            }
        }

        // Passing true tells DoFTUXStep the room was just entered, which clears Ralvovik's hands
        // and, at the harvest step, forces the soil to ripe.
        DoFTUXStep(true);
    }

    /// <summary>
    /// Voice-over callback that advances the tutorial and ignores the resource. Each Complete
    /// method sets its flag before playing its clip, so this call lands on the next step.
    /// </summary>
    protected void OnVODone(VoiceoverResource resource = null)
    {
        DoFTUXStep();
    }

    /// <summary>
    /// Works as a step machine: the first false flag in the else-if chain picks the step. For
    /// example, with the shovel used and the seed unused, the soil is set to HOLE, the tray opens
    /// on CROP_SEEDS and GardenSeed_TOMATO is highlighted.
    /// </summary>
    protected void DoFTUXStep(bool justEnteredRoom = false)
    {
        if (m_IsFtuxCompleted)
        {
            return;
        }

        // Ralvovik is spawned again on every step and made non-interactive with no wish receiver
        // for the duration of the tutorial.
        m_Ralvovik = SpawnRalvovikInRoomForFtux(GameServices.Instance.HouseService.GetRoomById(m_RoomId));

        m_Ralvovik.WishReceiver.gameObject.SetActive(false);
        m_Ralvovik.InteractiveObject.IsInteractable = false;

        if (justEnteredRoom)
        {
            // Hands are cleared only on room entry, so objects given during a step stay in hand
            // across later steps.
            m_Ralvovik.CharacterHandsManager.DestroyObjectsInHands(true);
        }

        var room = GameServices.Instance.HouseService.GetRoomById(m_RoomId) as FTUXRoom;
        if (room != null)
        {
            m_Ralvovik.LookAtWorldPosition(room.FTUXZoomedAnchor.position);
            m_Ralvovik.RotateBodyTowards(room.FTUXZoomedAnchor.position + BODYLOOK_OFFSET);
        }

        GameServices.Instance.WishManagerService.ForceClearWish(GameEnums.eCharacters.RALVOVIK);

        // Cache out the Garden Controller
        m_GardenController = GameServices.Instance.HouseService.GetRoomById("RoomGarden").GetRoomStaticObject<GardenController>(STATIC_OBJECT_GARDEN_CONTROLLER_KEY);
        // Only the first call after entering, or after OnRoomExit cleared the soil, fetches it and
        // subscribes. Later calls reuse m_SelectedSoil without adding duplicate handlers.
        if (m_GardenController != null && m_SelectedSoil == null)
        {
            m_SelectedSoil = m_GardenController.FTUXSoil;
            // Other soil patches are locked, so only the tutorial soil responds until
            // OnLastVOEnded unlocks them.
            m_GardenController.FTUXLockAllNonFTUXSoils();

            TransformationComponent selectedSoilTransformation = null;
            if (m_SelectedSoil != null)
            {
                // Aims the tray hint generator at the tutorial soil.
                GameServices.Instance.UIService.TrayHandler.TrayHintGenerator.FTUXTarget = m_SelectedSoil.transform.position;
                selectedSoilTransformation = m_SelectedSoil.InteractiveObject.GetInteractiveComponent<TransformationComponent>();
                m_SelectedSoil.AddOnItemTappedAction(OnSoilTapped);
                m_SelectedSoil.AddOnHarvestedAction(OnSoilHarvested);
            }

            // Subscribe to the Transformation
            if (selectedSoilTransformation != null)
            {
                selectedSoilTransformation.RegisterToNotifier(this, ProcessNotification);
            }
        }

        // Tray panels are hidden first; steps that need the tray reopen it themselves.
        GameServices.Instance.UIService.TrayHandler.HideAllPanels(true);

        // The two intro steps turn off the soil's colliders, so the soil can't be tapped while the
        // dialogue plays.
        if (!m_FirstTimeInGardenCompleted)
        {
            m_SelectedSoil.InteractiveObject.SetCollidersEnabled(false);
            CompleteFirstTimeInGarden();
        }
        else if (!m_FirstTimeRalvovikSeenInGardenCompleted)
        {
            m_SelectedSoil.InteractiveObject.SetCollidersEnabled(false);
            // If RalvovikInView reports false, he is spawned again and turned toward the zoom
            // anchor before the reveal.
            if (!RalvovikInView())
            {
                m_Ralvovik = SpawnRalvovikInRoomForFtux(GameServices.Instance.HouseService.GetRoomById(m_RoomId));
                if (m_Ralvovik != null && room != null)
                {
                    m_Ralvovik.LookAtWorldPosition(room.FTUXZoomedAnchor.position);
                    m_Ralvovik.RotateBodyTowards(room.FTUXZoomedAnchor.position + BODYLOOK_OFFSET);
                }
            }
            CompleteFirstTimeRalvovikSeen();
        }
        else if (!m_FirstTimeShovelUsedCompleted)
        {
            m_SelectedSoil.InteractiveObject.SetCollidersEnabled(true);
            VOController.StopCurrentVoiceOver();
            // StopFTUXAnimation is passed for both callbacks, so Ralvovik returns to IDLE with
            // this clip.
            VOController.PlayVoiceOver("FTUX_GARDEN_SEQUENCE_SHOVEL", StopFTUXAnimation, onPlayed: StopFTUXAnimation);

            if (m_SelectedSoil != null)
            {
                // The soil is forced to DIRTY with no plant, so the shovel has something to act
                // on.
                m_SelectedSoil.FTUXApplyFTUXGrowthData(GameEnums.eGardenSoilType.DIRTY, false, GameEnums.ePlantType.NONE, GameEnums.eCropsState.NONE);
            }

            m_ObjectToShowInTray = "GardenShovel";
            m_TrayType = GameEnums.eTrayType.GARDEN_TOOLS;
            GameServices.Instance.UIService.TrayHandler.ShowContextualTray(GameEnums.eContextualTray.GARDEN_SHED, GameEnums.eTrayType.GARDEN_TOOLS);
            PlayHintForSpecificItem("GardenShovel");
        }
        else if (!m_FirstTimeSeedUsedCompleted)
        {
            m_SelectedSoil.InteractiveObject.SetCollidersEnabled(true);
            VOController.StopCurrentVoiceOver();
            VOController.PlayVoiceOver("FTUX_GARDEN_15");

            if (m_SelectedSoil != null)
            {
                // The soil is forced to HOLE with no plant, ready for the tomato seed granted in
                // CompleteFirstTimeShovelUsed.
                m_SelectedSoil.FTUXApplyFTUXGrowthData(GameEnums.eGardenSoilType.HOLE, false, GameEnums.ePlantType.NONE, GameEnums.eCropsState.NONE);
            }
            
            m_ObjectToShowInTray = "GardenSeed_TOMATO";
            GameServices.Instance.UIService.TrayHandler.ShowContextualTray(GameEnums.eContextualTray.GARDEN_SHED, GameEnums.eTrayType.CROP_SEEDS);
            m_TrayType = GameEnums.eTrayType.CROP_SEEDS;
            PlayHintForSpecificItem("GardenSeed_TOMATO");
            
        }
        else if (!m_FirstTimeWaterUsedCompleted)
        {
            VOController.StopCurrentVoiceOver();
            VOController.PlayVoiceOver("FTUX_GARDEN_SEQUENCE_WATERING_CAN", StopFTUXAnimation, onPlayed: StopFTUXAnimation);

            if (m_SelectedSoil != null)
            {
                // The soil is forced to a tomato SEEDLING; the second argument here is false,
                // while the fertilizer step passes true.
                m_SelectedSoil.FTUXApplyFTUXGrowthData(GameEnums.eGardenSoilType.PLANT, false, GameEnums.ePlantType.TOMATO, GameEnums.eCropsState.SEEDLING);
            }
            
            m_ObjectToShowInTray = "GardenWateringCan";
            GameServices.Instance.UIService.TrayHandler.ShowContextualTray(GameEnums.eContextualTray.GARDEN_SHED, GameEnums.eTrayType.GARDEN_TOOLS);
            m_TrayType = GameEnums.eTrayType.GARDEN_TOOLS;
            PlayHintForSpecificItem("GardenWateringCan");
            
        }
        else if (!m_FirstTimeFertilizerUsedCompleted)
        {
            VOController.StopCurrentVoiceOver();

            if (m_SelectedSoil != null)
            {
                m_SelectedSoil.FTUXApplyFTUXGrowthData(GameEnums.eGardenSoilType.PLANT, true, GameEnums.ePlantType.TOMATO, GameEnums.eCropsState.SEEDLING);
            }
            
            m_ObjectToShowInTray = "GardenFertilizer";
            // Tops up fertilizer so at least one is in the tray. With 0 available it grants 1 - 0
            // = 1; with 1 or more it grants nothing.
            var fertilizerWinnable = ApplicationServices.Instance.WinnableObjectManagerService.GetWinnableObject(m_ObjectToShowInTray);
            if(fertilizerWinnable != null && fertilizerWinnable.AmountAvailableInTray < 1)
            {
                ApplicationServices.Instance.WinnableObjectManagerService.GainWinnableObject(fertilizerWinnable, 1 - fertilizerWinnable.AmountAvailableInTray);
            }
            m_TrayType = GameEnums.eTrayType.GARDEN_TOOLS;
            GameServices.Instance.UIService.TrayHandler.ShowContextualTray(GameEnums.eContextualTray.GARDEN_SHED, GameEnums.eTrayType.GARDEN_TOOLS);
            PlayHintForSpecificItem("GardenFertilizer");
            // The talking animation starts only if the clip will actually play, so Ralvovik
            // doesn't mime a silent line.
            if (VOController.WillVOPlay("FTUX_GARDEN_SEQUENCE_FERTILIZER_1"))
            {
                if(m_Ralvovik != null)
                {
                    m_Ralvovik.CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.CONVERSATION_START_TALK, true);
                    // Conversation talk index 3 is used for this line, while the seed and harvest
                    // lines use 1.
                    m_Ralvovik.CharacterAnimationController.SetAnimatorFloat(GameEnums.eCharacterAnimationFloats.CONVERSATION_TALK_INDEX, 3f);
                }
                
                VOController.PlayVoiceOver("FTUX_GARDEN_SEQUENCE_FERTILIZER_1", StopFTUXAnimation, onPlayed: StopFTUXAnimation);
            }
        }
        else if (!m_SoilHarvested)
        {
            VOController.StopCurrentVoiceOver();
            // DoConvoTalkHarvest chains FTUX_GARDEN_31 after this clip. The step then waits for
            // OnSoilHarvested.
            VOController.PlayVoiceOver("FTUX_GARDEN_30", DoConvoTalkHarvest, onPlayed: DoConvoTalkHarvest);
            // The soil is forced to a ripe tomato only on entry; when this step follows
            // fertilizing in the same visit, the soil keeps the state growth gave it.
            if (justEnteredRoom && m_SelectedSoil != null)
            {
                m_SelectedSoil.FTUXApplyFTUXGrowthData(GameEnums.eGardenSoilType.PLANT, true, GameEnums.ePlantType.TOMATO, GameEnums.eCropsState.RIPE);
            }
			// Shows a tap hint on the soil; OnSoilTapped and CompleteFTUX stop it.
			m_FTUXController.PlayTapHintOnTransform(m_SelectedSoil.transform);
		}
    }

    /// <summary>
    /// Second harvest line: Ralvovik starts talking with talk index 1, then FTUX_GARDEN_31 ends
    /// with StopFTUXAnimation.
    /// </summary>
    protected void DoConvoTalkHarvest(VoiceoverResource vo)
    {
        if (m_Ralvovik != null)
        {
            m_Ralvovik.CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.CONVERSATION_START_TALK, true);
            m_Ralvovik.CharacterAnimationController.SetAnimatorFloat(GameEnums.eCharacterAnimationFloats.CONVERSATION_TALK_INDEX, 1f);
        }
        VOController.PlayVoiceOver("FTUX_GARDEN_31", StopFTUXAnimation, onPlayed: StopFTUXAnimation);
    }

    #endregion

    #region Ftux Actions
    /// <summary>
    /// Handles notifications from the soil's TransformationComponent. The
    /// "TransformationOtherTransformationComponent" entry holds the component of the tool that
    /// acted on the soil. Because of the else-if chain, at most one step completes per
    /// notification; for example, a ShovelTransformationComponent while the shovel is unused calls
    /// CompleteFirstTimeShovelUsed.
    /// </summary>
    protected void ProcessNotification(BaseComponentNotifier baseComponentNotifier, Dictionary<string, object> parameters)
    {
        if (parameters.ContainsKey("TransformationOtherTransformationComponent"))
        {
            var transformationComponent = (TransformationComponent)parameters["TransformationOtherTransformationComponent"];
            GardenToolTransformationComponent gardenToolTransformation = null;

            if (parameters.ContainsKey("TransformationOtherTransformationComponent"))
            {
                // The as-cast gives null for components that aren't garden tools, so only those
                // are flagged FTUXDestroyOnUse.
                gardenToolTransformation = parameters["TransformationOtherTransformationComponent"] as GardenToolTransformationComponent;

                if (gardenToolTransformation != null)
                {
                    gardenToolTransformation.FTUXDestroyOnUse = true;
                }
            }

            // Each branch needs its flag still false and the matching tool type. A tool whose step
            // is already done triggers nothing here.
            if (!m_FirstTimeShovelUsedCompleted && transformationComponent is ShovelTransformationComponent)
            {
                CompleteFirstTimeShovelUsed();
            }
            else if (!m_FirstTimeSeedUsedCompleted && transformationComponent is SeedTransformationComponent)
            {
                CompleteFirstTimeSeedUsed();
            }
            else if (!m_FirstTimeWaterUsedCompleted && transformationComponent is WateringCanTransformationComponent)
            {
                CompleteFirstTimeWaterUsed();
            }
            else if (!m_FirstTimeFertilizerUsedCompleted && transformationComponent is FertilizerTransformationComponent)
            {
                CompleteFirstTimeFertilizerUsed();
            }
        }
    }

    /// <summary>
    /// Hands the seed basket to the character; the basket is created before the null check on
    /// m_Ralvovik, so that check does not guard the lines above it.
    /// </summary>
    protected void GiveSeeds(VoiceoverResource rsc)
    {
        // Clears the timer callback first, because this may be running from that callback and the
        // timer is reused for the next delay.
        m_FTUXSequenceTimer.m_OnDone = null;
        // The display-only basket is placed at Ralvovik's left hand and dropped on his hands
        // manager so he holds it.
        m_Basket = InstantiateFTUXSeedBasket(BASKET_FTUX_NAME);
        m_Basket.transform.position = m_Ralvovik.CharacterHandsManager.GetHandAnchor(GameEnums.eCharacterHand.LEFT).position;
        m_Ralvovik.CharacterHandsManager.ProcessInteraction(m_Basket, GameEnums.eActionType.DROPPED_ON);

        if (m_Ralvovik != null)
        {
            // Holding loop animation while the basket is in hand.
            m_Ralvovik.CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.GARDEN_FTUX_HOLDING_SEED_BAG_LOOP, true);
        }
        
        // When FTUX_GARDEN_33 will play, OnSeedsGiven is chained to it. Otherwise the timer calls
        // OnSeedsGiven after FTUX_SEQUENCE_TIMER_DELAY.
        if (VOController.WillVOPlay("FTUX_GARDEN_33"))
        {
            VOController.PlayVoiceOver("FTUX_GARDEN_33", OnSeedsGiven, onPlayed: OnSeedsGiven);
        }
        else
        {
            m_FTUXSequenceTimer.m_OnDone += delegate ()
            {
                OnSeedsGiven(null);
            };
            m_FTUXSequenceTimer.Start();
        }
    }

    protected void OnSeedsGiven(VoiceoverResource rsc)
    {
        // Clears the callback that may have called this, before the timer is reused below.
        m_FTUXSequenceTimer.m_OnDone = null;
        m_Ralvovik.CharacterHandsManager.ClearHands();
        // The held basket is cleared from the hands and destroyed, then replaced by the tray
        // version of the basket.
        m_Basket.StartDestruction();
        if (m_Ralvovik != null)
        {
            m_Ralvovik.CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.IDLE, true);
        }
        

        // The tray basket appears at the same left-hand anchor with zero rotation, then flies
        // toward the garden shed panel.
        m_BasketTrayObject = InstantiateFTUXSeedBasket(BASKET_TRAY_FTUX_NAME);
        m_BasketTrayObject.transform.position = m_Ralvovik.CharacterHandsManager.GetHandAnchor(GameEnums.eCharacterHand.LEFT).position;
        m_BasketTrayObject.transform.localEulerAngles = Vector3.zero;
        GameServices.Instance.UIService.InvalidContextualStoragePanelController.SendInteractiveObjectTowardPanel(m_BasketTrayObject, GARDEN_CONTEXTUAL_TRAY);

        // OnLastVOEnded follows FTUX_GARDEN_34, or the timer fallback when the clip won't play.
        if (VOController.WillVOPlay("FTUX_GARDEN_34"))
        {
            VOController.PlayVoiceOver("FTUX_GARDEN_34", OnLastVOEnded, onPlayed: OnLastVOEnded);
        }
        else
        {
            m_FTUXSequenceTimer.m_OnDone += delegate ()
            {
                OnLastVOEnded(null);
            };
            m_FTUXSequenceTimer.Start();
        }
    }

    /// <summary>
    /// Final teardown of the tutorial. It restores panels, tray tabs, shed colliders, Ralvovik's
    /// wishes and interaction, tweens the camera back, then calls NotifyRoomFtuxCompleted.
    /// </summary>
    protected void OnLastVOEnded(VoiceoverResource rsc)
    {
        m_FTUXSequenceTimer.m_OnDone = null;

        m_Ralvovik.CharacterHandsManager.ClearHands();

        // Both destroys are null-checked and the fields nulled afterward, so a basket already
        // destroyed by OnSeedsGiven is handled here too.
        if (m_Basket != null)
        {
            m_Basket.StartDestruction();
        }

        m_Basket = null;

        if (m_BasketTrayObject != null)
        {
            m_BasketTrayObject.StartDestruction();
        }

        m_BasketTrayObject = null;

        // The soils locked by FTUXLockAllNonFTUXSoils in DoFTUXStep are unlocked again.
        m_GardenController.FTUXUnlockAllSoilPatches();
        GameServices.Instance.UIService.TrayHandler.IsIdleDisabled = false;

        GameServices.Instance.UIService.LockDefaultPanelsFromShowing = false;
        // ShowDefaultPanels is called after LockDefaultPanelsFromShowing is cleared, so the panels
        // can actually appear.
        GameServices.Instance.UIService.ShowDefaultPanels();
        GameServices.Instance.UIService.TrayHandler.CharacterButtonPanel.gameObject.SetActive(true);
        GameServices.Instance.UIService.TrayHandler.GlobalAccessTrayButton.gameObject.SetActive(true);
        GameServices.Instance.UIService.HeartMeter.HeartPanelAnchor.gameObject.SetActive(true);
        GameServices.Instance.UIService.TrayHandler.CurrentContextualTray.CloseButtonAnchor.gameObject.SetActive(true);


		GameServices.Instance.UIService.TrayHandler.CurrentContextualTray.ReenableTabs();

        if (m_Shed != null)
        {
            m_Shed.SetCollidersEnabled(true);
        }

        GameServices.Instance.WishManagerService.GetCharacterTimer(GameEnums.eCharacters.RALVOVIK).Restart();
        GameServices.Instance.WishManagerService.StartWishGeneration(false);
        if (m_Ralvovik != null)
        {
            m_Ralvovik.WishReceiver.gameObject.SetActive(true);
            m_Ralvovik.InteractiveObject.IsInteractable = true;
        }

        m_CameraTweener.Destroy();
        // The camera stays locked until the one-second tween back to m_DefaultCameraPosition
        // completes, and only then does UnlockCamera release it.
        m_CameraTweener = GameServices.Instance.CameraInteractiveObjectService.Camera.transform.DOMove(m_DefaultCameraPosition, 1f).OnComplete(UnlockCamera);
        m_GardenController.FTUXUnlockAllSoilPatches();
        NotifyRoomFtuxCompleted();
    }

    /// <summary>
    /// Called when the return tween completes; gives the player camera control back.
    /// </summary>
    protected void UnlockCamera()
    {
        GameServices.Instance.CameraInteractiveObjectService.IsCameraLocked = false;
        GameServices.Instance.CameraInteractiveObjectService.CanMoveCameraOnObjectDragging = true;
    }

    /// <summary>
    /// Runs on harvest. It detaches every soil hook, stops hints and saves FtuxCompletedSaveKey
    /// before the basket sequence starts. The completion is therefore stored even if that sequence
    /// is cut short.
    /// </summary>
    protected void CompleteFTUX()
    {
        VOController.StopCurrentVoiceOver();

        if (m_Ralvovik != null)
        {
            m_Ralvovik.CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.GARDEN_FTUX_YES, true);
        }

        m_SelectedSoil.RemoveOnHarvestedAction(OnSoilHarvested);
        m_SelectedSoil.RemoveOnItemTappedAction(OnSoilTapped);
        m_SelectedSoil.InteractiveObject.SetCollidersEnabled(false);
        var selectedSoilTransformation = m_SelectedSoil.InteractiveObject.GetInteractiveComponent<TransformationComponent>();
        if (selectedSoilTransformation != null)
        {
            selectedSoilTransformation.UnregisterFromNotifier(this, ProcessNotification);
        }
        m_FTUXController.StopTapHint();
        m_ObjectToShowInTray = string.Empty;

        var contextualTray = GameServices.Instance.UIService.TrayHandler.CurrentContextualTray;
        contextualTray.OnCompleteCallback -= OnTrayOpen;

        GameServices.Instance.InteractionManagerService.UnregisterToDragBufferStatusNotification(OnDragBufferNotification);

        // Set Tray hints back to zero
        GameServices.Instance.UIService.TrayHandler.TrayHintGenerator.FTUXTarget = Vector3.zero;

        SaveManager.Instance.Save(FtuxCompletedSaveKey, true);

        if (VOController.WillVOPlay("FTUX_GARDEN_32"))
        {
            // For short clips, the clip plays without a callback and the timer starts GiveSeeds,
            // so the hand-over waits at least 2.5 s. A 1.8 s clip gives GiveSeeds at 2.5 s; a 4 s
            // clip hands over through the clip's callbacks.
            if (VOController.GetClipLength("FTUX_GARDEN_32") < FTUX_SEQUENCE_TIMER_DELAY)
            {
                VOController.PlayVoiceOver("FTUX_GARDEN_32");
                m_FTUXSequenceTimer.m_OnDone += delegate ()
                {
                    GiveSeeds(null);
                };
                m_FTUXSequenceTimer.Start();
            }
            else
            {
                VOController.PlayVoiceOver("FTUX_GARDEN_32", GiveSeeds, onPlayed: GiveSeeds);
            }
        }
        else
        {
            // If the clip won't play, GiveSeeds still runs after the 2.5 s delay.
            m_FTUXSequenceTimer.m_OnDone += delegate ()
            {
                GiveSeeds(null);
            };
            m_FTUXSequenceTimer.Start();
        }
    }

    /// <summary>
    /// Stops the tap hint and sets m_TrayType from the soil state: DIRTY, CLEAN or PLANT pick
    /// GARDEN_TOOLS, and HOLE picks CROP_SEEDS. Any other state leaves the tray type and
    /// subscription as they are.
    /// </summary>
    protected void OnSoilTapped()
    {
        m_FTUXController.StopTapHint();
        if (m_SelectedSoil.SoilContext.CurrentState is SoilDirtyState || m_SelectedSoil.SoilContext.CurrentState is SoilCleanState || m_SelectedSoil.SoilContext.CurrentState is SoilPlantState)
        {
            m_TrayType = GameEnums.eTrayType.GARDEN_TOOLS;
            var contextualTray = GameServices.Instance.UIService.TrayHandler.CurrentContextualTray;
            // Re-subscribes without duplicates, so OnTrayOpen runs when this tray closes.
            contextualTray.OnCompleteCallback -= OnTrayOpen;
            contextualTray.OnCompleteCallback += OnTrayOpen;
        }
        else if (m_SelectedSoil.SoilContext.CurrentState is SoilHoleState)
        {
            m_TrayType = GameEnums.eTrayType.CROP_SEEDS;
            var contextualTray = GameServices.Instance.UIService.TrayHandler.CurrentContextualTray;
            contextualTray.OnCompleteCallback -= OnTrayOpen;
            contextualTray.OnCompleteCallback += OnTrayOpen;
        }
    }

    /// <summary>
    /// Harvesting the tutorial soil ends the tutorial.
    /// </summary>
    protected void OnSoilHarvested()
    {
        CompleteFTUX();
    }

    /// <summary>
    /// When the tray closes while a tray type is set, a drag hint runs from the pending step's tray
    /// item to the soil. The item comes from the first false "used" flag; for example, with shovel
    /// and seed done it is "GardenWateringCan", and with all three done it is "GardenFertilizer".
    /// </summary>
    protected void OnTrayOpen(bool open, EliteUIPanel panel)
    {
        if (!open && m_TrayType != GameEnums.eTrayType.NONE)
        {
            string item = string.Empty;
            if (!m_FirstTimeShovelUsedCompleted)
            {
                item = "GardenShovel";
            }
            else if (!m_FirstTimeSeedUsedCompleted)
            {
                item = "GardenSeed_TOMATO";
            }
            else if (!m_FirstTimeWaterUsedCompleted)
            {
                item = "GardenWateringCan";
            }
            else
            {
                item = "GardenFertilizer";
            }

            GameServices.Instance.UIService.TrayHandler.TrayHintGenerator.PlayDraggedHint(GetTrayItem(item), m_SelectedSoil.transform.position);
        }
    }

    /// <summary>
    /// Searches every container of the contextual tray and highlights each one whose m_ItemId
    /// matches and has a visual, not just the first.
    /// </summary>
    protected void PlayHintForSpecificItem(string item)
    {
        var items = GameServices.Instance.UIService.TrayHandler.CurrentContextualTray.ContextualTrayScrollItemController.ContextualTrayItemContainers;
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i].m_ItemId == item && items[i].ItemContainerVisual != null)
            {
                items[i].ItemContainerVisual.PlayHighlightHint();
            }
        }
    }

    /// <summary>
    /// Ralvovik waves while FTUX_GARDEN_1 plays. The flag is set and saved immediately, so the
    /// DoFTUXStep reached through OnVODone moves to the Ralvovik-seen step.
    /// </summary>
    protected void CompleteFirstTimeInGarden()
    {
        if (m_Ralvovik != null)
        {
            m_Ralvovik.CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.WAVE, true);
        }
        VOController.PlayVoiceOver("FTUX_GARDEN_1", OnVODone, onPlayed: OnVODone);

        m_FirstTimeInGardenCompleted = true;
        SaveManager.Instance.Save(FTUX_FIRST_TIME_IN_GARDEN, true);
    }

    /// <summary>
    /// Starts the chain FTUX_GARDEN_2 → 3 → 4 → 5, each callback playing the next clip with its
    /// animation. The last callback, OnVODone, opens the shovel step.
    /// </summary>
    protected void CompleteFirstTimeRalvovikSeen()
    {
        if (m_Ralvovik != null)
        {
            m_Ralvovik.CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.GARDEN_FTUX_TAHDAH, true);
        }
        VOController.PlayVoiceOver("FTUX_GARDEN_2", PlayGrowPlantsAnimation, onPlayed: PlayGrowPlantsAnimation);

        m_FirstTimeRalvovikSeenInGardenCompleted = true;
        SaveManager.Instance.Save(FTUX_FIRST_TIME_RALVOVIK_SEEN_IN_GARDEN, true);
    }

    /// <summary>
    /// Grow-plant pose with FTUX_GARDEN_3, then PlayWinkAnimation.
    /// </summary>
    protected void PlayGrowPlantsAnimation(VoiceoverResource vo)
    {
        if (m_Ralvovik != null)
        {
            m_Ralvovik.CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.GARDEN_FTUX_GROW_PLANT, true);
        }
        VOController.PlayVoiceOver("FTUX_GARDEN_3", PlayWinkAnimation, onPlayed: PlayWinkAnimation);
    }

    protected void PlayWinkAnimation(VoiceoverResource vo)
    {
        if (m_Ralvovik != null)
        {
            m_Ralvovik.CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.GARDEN_FTUX_PLAYFUL_WINK, true);
        }
        VOController.PlayVoiceOver("FTUX_GARDEN_4", PlayIntroConversationAnimation, onPlayed: PlayIntroConversationAnimation);
    }

    /// <summary>
    /// Starts the conversation animation for FTUX_GARDEN_5; its OnVODone callback advances to the
    /// shovel step.
    /// </summary>
    protected void PlayIntroConversationAnimation(VoiceoverResource vo)
    {
        if (m_Ralvovik != null)
        {
            m_Ralvovik.CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.CONVERSATION_START_TALK, true);
        }
        
        VOController.PlayVoiceOver("FTUX_GARDEN_5", OnVODone, onPlayed: OnVODone);
    }

    /// <summary>
    /// Returns Ralvovik to IDLE; used as the end callback of lines that close a step.
    /// </summary>
    protected void StopFTUXAnimation(VoiceoverResource vo)
    {
        if (m_Ralvovik != null)
        {
            m_Ralvovik.CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.IDLE, true);
        }
        
    }

    #endregion
    #region Specific Phases
    /// <summary>
    /// Saves the shovel step and grants one tomato seed bag, so the seed step has an item to drag.
    /// It then hides the tray and plays FTUX_GARDEN_SEQUENCE_PRE_SEED_BAG, whose OnVODone opens the
    /// seed step.
    /// </summary>
    protected void CompleteFirstTimeShovelUsed()
    {
        VOController.StopCurrentVoiceOver();

        if (m_Ralvovik != null)
        {
            m_Ralvovik.CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.GARDEN_FTUX_YES, true);
        }

        m_FirstTimeShovelUsedCompleted = true;
        SaveManager.Instance.Save(FTUX_FIRST_TIME_SHOVEL_USED, true);
        // Gain a single seedbag
        ApplicationServices.Instance.WinnableObjectManagerService.GainWinnableObject(ApplicationServices.Instance.WinnableObjectManagerService.GetWinnableObject("GardenSeed_TOMATO"), 1);

        // The contextual tray is hidden right away, so the next step can reopen it on another tab.
        GameServices.Instance.UIService.TrayHandler.CurrentContextualTray.Hide(0, false, true);

        VOController.PlayVoiceOver("FTUX_GARDEN_SEQUENCE_PRE_SEED_BAG", OnVODone, onPlayed: OnVODone);
        
    }

    protected void CompleteFirstTimeSeedUsed()
    {
        // Ralvovik is spawned again, turned toward the camera and set bending down before the seed
        // dialogue.
        m_Ralvovik = SpawnRalvovikInRoomForFtux(GameServices.Instance.HouseService.GetRoomById(m_RoomId));
        if (m_Ralvovik != null)
        {
            m_Ralvovik.LookAtWorldPosition(GameServices.Instance.CameraInteractiveObjectService.Camera.transform.position);
            m_Ralvovik.RotateBodyTowards(GameServices.Instance.CameraInteractiveObjectService.Camera.transform.position + BODYLOOK_OFFSET);
            m_Ralvovik.CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.GARDEN_FTUX_BENDING_DOWN, true);
        }

        VOController.StopCurrentVoiceOver();
        m_FirstTimeSeedUsedCompleted = true;
        SaveManager.Instance.Save(FTUX_FIRST_TIME_SEED_USED, true);

        GameServices.Instance.UIService.TrayHandler.CurrentContextualTray.Hide(0, false, true);

        // FTUX_GARDEN_16 leads to DoAfterSeedConversationAnimation and FTUX_GARDEN_17; its
        // OnVODone then opens the watering step.
        VOController.PlayVoiceOver("FTUX_GARDEN_16", DoAfterSeedConversationAnimation, onPlayed: DoAfterSeedConversationAnimation);
    }

    protected void DoAfterSeedConversationAnimation(VoiceoverResource vo)
    {
        if (m_Ralvovik != null)
        {
            m_Ralvovik.CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.CONVERSATION_START_TALK, true);
            m_Ralvovik.CharacterAnimationController.SetAnimatorFloat(GameEnums.eCharacterAnimationFloats.CONVERSATION_TALK_INDEX, 1f);
        }
        VOController.PlayVoiceOver("FTUX_GARDEN_17", OnVODone, onPlayed: OnVODone);
    }
    /// <summary>
    /// Saves the watering step and hides the tray. FTUX_GARDEN_21 then FTUX_GARDEN_22 play, and
    /// OnVODone opens the fertilizer step.
    /// </summary>
    protected void CompleteFirstTimeWaterUsed()
    {
        if(m_Ralvovik != null)
        {
            m_Ralvovik.CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.GARDEN_FTUX_YES, true);
        }
        
        VOController.StopCurrentVoiceOver();
        m_FirstTimeWaterUsedCompleted = true;
        SaveManager.Instance.Save(FTUX_FIRST_TIME_WATER_USED, true);

        GameServices.Instance.UIService.TrayHandler.CurrentContextualTray.Hide(0, false, true);
        VOController.PlayVoiceOver("FTUX_GARDEN_21", DoPreFertilizerMischievousPose, onPlayed: DoPreFertilizerMischievousPose);
    }

    /// <summary>
    /// Mischievous pose with FTUX_GARDEN_22, then OnVODone moves to the fertilizer step.
    /// </summary>
    protected void DoPreFertilizerMischievousPose(VoiceoverResource resource = null)
    {
        if (m_Ralvovik != null)
        {
            m_Ralvovik.CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.GARDEN_FTUX_MISCHIEVOUS, true);
        }
        VOController.PlayVoiceOver("FTUX_GARDEN_22", OnVODone, onPlayed: OnVODone);
    }

    /// <summary>
    /// Unlike the other steps, there is no clip here; DoFTUXStep is called directly and lands on
    /// the harvest step. Setting m_TrayType to NONE stops OnTrayOpen from playing drag hints after
    /// the tray closes.
    /// </summary>
    protected void CompleteFirstTimeFertilizerUsed()
    {
        if(m_Ralvovik != null)
        {
            m_Ralvovik.CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.GARDEN_FTUX_CELEBRATE, true);
        }

        m_FirstTimeFertilizerUsedCompleted = true;
        m_TrayType = GameEnums.eTrayType.NONE;
        SaveManager.Instance.Save(FTUX_FIRST_TIME_FERTILIZER_USED, true);

        GameServices.Instance.UIService.TrayHandler.CurrentContextualTray.Hide(0, false, true);
        DoFTUXStep();
    }
    #endregion

    #region Helpers
    /// <summary>
    /// Loads a basket prefab from FTUX_ITEMS_FOLDER and initializes it. It is marked non-draggable,
    /// non-interactable, not saved by room or hands and not returned to winnables, so it only
    /// serves as a display prop.
    /// </summary>
    protected InteractiveObject InstantiateFTUXSeedBasket(string basketName)
    {
        InteractiveObject basket = HouseItemLoader.LoadInteractiveObject(basketName, FTUX_ITEMS_FOLDER);
        basket.Initialize();
        basket.ReturnToWinnable = false;
        basket.IsDraggable = false;
        basket.IsInteractable = false;
        basket.IsSavableByRoom = false;
        basket.IsSavableByHands = false;
        return basket;
    }

    /// <summary>
    /// For each drag-begin entry whose object has a SeedComponent, the object is marked not savable
    /// by the room. The moved, end and spawn buffers are ignored.
    /// </summary>
    protected void OnDragBufferNotification(List<InteractionData> dragBeginBuffer, List<InteractionData> dragMovedBuffer, List<InteractionData> dragEndBuffer, List<InteractionData> spawnBuffer)
    {
        if (dragBeginBuffer != null && dragBeginBuffer.Count > 0)
        {
            for (int i = 0; i < dragBeginBuffer.Count; i++)
            {
                var io = dragBeginBuffer[i].m_InteractiveObject;
                if (io != null)
                {
                    var seedComp = io.GetInteractiveComponent<SeedComponent>();
                    if (seedComp != null)
                    {
                        io.IsSavableByRoom = false;
                    }
                }
            }
        }
    }


    /// <summary>
    /// Searches the visible data items of the current tray, not the contextual one, and returns the
    /// first holder found for the name. It returns null when none matches.
    /// </summary>
    private ItemDataHolder GetTrayItem(string name)
    {
        ItemDataHolder holder = null;
        var items = GameServices.Instance.UIService.TrayHandler.CurrentTray.BDHScrollItemController.GetVisibleDataItems();
        for (int i = 0; i < items.Count; i++)
        {
            var dataItem = items[i];
            holder = dataItem.GetItemDataHolder(name);
            if (holder != null)
            {
                break;
            }
        }
        return holder;
    }
    #endregion
}
