/*
 * Drives the floating status widget over one garden soil plot by borrowing a pooled display from
 * the garden's display manager, choosing which element it shows and handing it back on cleanup. A
 * repeating update timer polls the plot's plant. It shows a harvest prompt when the plant's
 * current state has yields, and otherwise a water prompt while the soil is dry. Taps, hints and
 * polling all go through ShowDisplay, which replaces a showing element only with one of strictly
 * higher priority. Initialize wires and starts the timers, and CleanUp (run on destroy and on
 * pre-destruction) returns the display and drops both timer callbacks.
 */
using UnityEngine;

public class PlantStatusDisplayComponent : BaseInteractiveComponent {
    /// <summary>
    /// Time values passed to Timer: polling every 0.5, tap-opened displays auto-close after 5,
    /// polled prompts after 10, and after an auto-close the next poll waits 15.
    /// </summary>
    protected const float UPDATE_TIME_INTERVAL = 0.5f;
    protected const float TAPPED_AUTO_CLOSE_DURATION = 5;
    protected const float DEFAULT_AUTO_CLOSE_TIME_INTERVAL = 10f;
    protected const float RESTART_TIME_POST_AUTO_CLOSE_DURATION = 15;

    [SerializeField]
    [Header("PlantStatusDisplayComponent - Parameters")]
    protected Transform m_OverrideStatusDisplayAnchor;

    protected PlantStatusInGameDisplay m_PlantStatusDisplay;

    protected Timer m_UpdateTimer = new Timer(UPDATE_TIME_INTERVAL);
    protected Timer m_AutoCloseTimer = new Timer();

    /// <summary>
    /// Falls back to this object's own transform when no override anchor is assigned in the
    /// inspector.
    /// </summary>
    protected Transform DisplayAnchor {
        get {
            return m_OverrideStatusDisplayAnchor != null ? m_OverrideStatusDisplayAnchor : transform;
        }
    }

    /// <summary>
    /// Looked up again on every access; it is null when GameServices is gone or the garden room or
    /// its controller cannot be found, so every caller null-checks it.
    /// </summary>
    protected GardenController GardenController {
        get {
            GardenController gardenController = null;
            if (!GameServices.IsInstanceNull) {
                Room gardenRoom = GameServices.Instance.HouseService.GetRoomById("RoomGarden");
                if (gardenRoom != null) {
                    gardenController = gardenRoom.GetRoomStaticObject<GardenController>("GardenController");
                }
            }

            return gardenController;
        }
    }

    protected SoilComponent SoilComponent {
        get {
            return m_InteractiveObject != null ? m_InteractiveObject.GetInteractiveComponent<SoilComponent>() : null;
        }
    }

    /// <summary>
    /// Null when there is no interactive object, no SoilComponent, or nothing planted in the soil.
    /// </summary>
    protected PlantComponent PlantComponent {
        get {
            SoilComponent soilComponent = SoilComponent;
            return soilComponent != null ? soilComponent.PlantComponent : null;
        }
    }

    #region MonoBehaviour Methods
    protected override void OnDestroy() {
        base.OnDestroy();

        CleanUp();
    }
    #endregion

    /// <summary>
    /// The update timer starts polling at once. The auto-close timer is only wired here and is
    /// started later by ShowDisplay.
    /// </summary>
    public override void Initialize(InteractiveObject interactiveObject) {
        base.Initialize(interactiveObject);

        m_UpdateTimer.IsHandlingPauseManager = true;
        m_UpdateTimer.m_OnDone += OnUpdateTimerDone;
        m_UpdateTimer.Start();

        m_AutoCloseTimer.IsHandlingPauseManager = true;
        m_AutoCloseTimer.m_OnDone += OnAutoCloseTimerDone;
    }

    public override void StartPreDestruction(bool detachGameplayDependencies = false) {
        base.StartPreDestruction(detachGameplayDependencies);

        CleanUp();
    }

    #region Public Methods
    /// <summary>
    /// Ripe and OldRipe show the harvest prompt for 5, but for a tree a second tap while that
    /// prompt is showing harvests directly. Other states except Rotten toggle the timer element: a
    /// tap shows it if it is not current, and hides it if it is. Rotten taps do nothing. The tree
    /// check reads this component's own PlantComponent, not the argument.
    /// </summary>
    public void ProcessPlantTapped(PlantComponent plantComponent) {
        string currentPlantStateId = plantComponent.PlantContext.CurrentState.StateID;

        if (currentPlantStateId == "Ripe" || currentPlantStateId == "OldRipe") {
            // Counts as not a tree when there is no plant or its type is missing from the category
            // map.
            bool isTreeCategory = PlantComponent != null && GameConstants.Garden.PLANT_TYPE_TO_CATEGORY.ContainsKey(PlantComponent.PlantType) ?
                GameConstants.Garden.PLANT_TYPE_TO_CATEGORY[PlantComponent.PlantType] == GameEnums.ePlantCategory.TREES : false;

            if (m_PlantStatusDisplay != null && m_PlantStatusDisplay.IsShowing && m_PlantStatusDisplay.CurrentDisplayType == GameEnums.ePlantStatusInGameDisplayType.HARVEST && isTreeCategory) {
                PlantComponent.ManualTriggerHarvesting();
            } else {
                ShowDisplay(GameEnums.ePlantStatusInGameDisplayType.HARVEST, TAPPED_AUTO_CLOSE_DURATION);
            }
        } else if (currentPlantStateId != "Rotten") {
            if (m_PlantStatusDisplay == null || m_PlantStatusDisplay.CurrentDisplayType != GameEnums.ePlantStatusInGameDisplayType.TIMER) {
                ShowDisplay(GameEnums.ePlantStatusInGameDisplayType.TIMER, TAPPED_AUTO_CLOSE_DURATION);
            } else {
                // Passing false hides the timer without returning the display, so this plot keeps
                // it and falls back to the progress bar.
                StopHintDisplay(false);
            }
        }
    }

    public void TryShowProgressBar() {
        ShowDisplay(GameEnums.ePlantStatusInGameDisplayType.PROGRESS_BAR);
    }

    public void PlayHintDisplay(GameEnums.ePlantStatusInGameDisplayType displayType) {
        ShowDisplay(displayType);
    }

    /// <summary>
    /// After the hide, the current element is cleared, so the progress-bar request passes the
    /// priority check. With returnDisplay true, the display is hidden instantly and then handed
    /// back to the manager once that request has run.
    /// </summary>
    public void StopHintDisplay(bool returnDisplay = true) {
        if (m_PlantStatusDisplay != null && m_PlantStatusDisplay.IsShowing) {
            m_PlantStatusDisplay.Hide(returnDisplay);
        }

        StopRingGlow();
        TryShowProgressBar();

        if (returnDisplay) {
            ReturnStatusDisplay();
        }
    }

    #endregion

    #region Private Methods
    /// <summary>
    /// The display is returned first. Both timers are then stopped and their callbacks dropped.
    /// </summary>
    protected void CleanUp() {
        ReturnStatusDisplay();

        if (m_UpdateTimer != null) {
            m_UpdateTimer.Stop();
            m_UpdateTimer.m_OnDone = null;
        }

        if (m_AutoCloseTimer != null) {
            m_AutoCloseTimer.Stop();
            m_AutoCloseTimer.m_OnDone = null;
        }
    }

    /// <summary>
    /// An autoCloseTime of zero or less (the default is -1) leaves the auto-close timer stopped.
    /// Priorities: if HARVEST (3) is showing, a WATER (1) request is ignored; if WATER is showing,
    /// a TIMER (2) request replaces it. Equal priority is also ignored, so asking again for the
    /// type already showing does not restart the auto-close countdown. During the garden FTUX every
    /// type but HARVEST is dropped, the progress bar included.
    /// </summary>
    protected void ShowDisplay(GameEnums.ePlantStatusInGameDisplayType displayType, float autoCloseTime = -1f) {
        // Only the harvest display is allowed while the garden FTUX is enabled
        if (displayType != GameEnums.ePlantStatusInGameDisplayType.HARVEST && GameServices.Instance.FTUXService.IsGardenFTUXEnabled()) {
            return;
        }

        // If the manager has no idle display and none showing something of lower priority, the
        // field stays null and nothing is shown.
        if (m_PlantStatusDisplay == null) {
            RequestDisplay(displayType);
        }

        if (m_PlantStatusDisplay != null) {
            // NOTE: Display element with higher priority (see PlantStatusInGameDisplay.GetPriorityBasedTypeOfDisplay) will always get displayed
            if (m_PlantStatusDisplay.IsShowing) {
                int requestedTypePriority = PlantStatusInGameDisplay.GetPriorityBasedTypeOfDisplay(displayType);
                int currentActiveDisplayPriority = m_PlantStatusDisplay.GetCurrentDisplayPriority();

                if (currentActiveDisplayPriority >= requestedTypePriority) {
                    return;
                }
            }

            m_PlantStatusDisplay.Show(displayType);

            // Stopping first keeps an older countdown from hiding the element that was just shown.
            m_AutoCloseTimer.Stop();
            if (autoCloseTime > 0f) {
                m_AutoCloseTimer.Start(autoCloseTime);
            }

            // The ring turns white only if it is not already glowing, so an existing glow colour
            // is kept.
            if (displayType == GameEnums.ePlantStatusInGameDisplayType.PLANTING && m_InteractiveObject != null) {
                RingGlowComponent ringGlowComponent = m_InteractiveObject.GetInteractiveComponent<RingGlowComponent>();
                if (ringGlowComponent != null && !ringGlowComponent.IsVisible()) {
                    ringGlowComponent.GlowWhiteColor();
                    ringGlowComponent.StartGlow();
                }
            }
        }
    }

    /// <summary>
    /// The early return keeps this component to one borrowed display at a time. The manager may
    /// take the display from another plot showing something of lower priority.
    /// </summary>
    protected void RequestDisplay(GameEnums.ePlantStatusInGameDisplayType displayType) {
        if (m_PlantStatusDisplay != null) {
            return;
        }

        // Request Display
        GardenController gardenController = GardenController;
        if (gardenController != null) {
            PlantStatusInGameDisplay statusDisplay = gardenController.PlantStatusDisplayManager.RequestDisplay(displayType);

            // Has a successfully retrieve a display
            if (statusDisplay != null) {
                m_PlantStatusDisplay = statusDisplay;

                // Anchor Display Component
                m_PlantStatusDisplay.AttachToAnchor(DisplayAnchor, SoilComponent.SoilID, OnStatusDisplayForceDetached);
                // The event's add accessor removes the handler before adding it, so repeated
                // requests never double the subscription.
                m_PlantStatusDisplay.OnPlantStusDisplayelementButtonFired += OnDisplayElementButtonFired;
            }
        }
    }

    /// <summary>
    /// When the garden controller cannot be found, the display is not returned and the reference is
    /// kept.
    /// </summary>
    protected void ReturnStatusDisplay() {
        GardenController gardenController = GardenController;
        if (m_PlantStatusDisplay != null && gardenController != null) {
            gardenController.PlantStatusDisplayManager.ReturnDisplay(m_PlantStatusDisplay);
            m_PlantStatusDisplay.OnPlantStusDisplayelementButtonFired -= OnDisplayElementButtonFired;
            m_PlantStatusDisplay = null;
        }
    }

    /// <summary>
    /// Raised when the pool hands this display to another plot. Only the reference is cleared,
    /// because the display now belongs to its new owner and must not be returned from here.
    /// </summary>
    protected void OnStatusDisplayForceDetached(PlantStatusInGameDisplay plantStatusDisplay) {
        if (m_PlantStatusDisplay != null && m_PlantStatusDisplay == plantStatusDisplay) {
            m_PlantStatusDisplay.OnPlantStusDisplayelementButtonFired -= OnDisplayElementButtonFired;
            m_PlantStatusDisplay = null;
        }
    }

    /// <summary>
    /// The timer is restarted by hand after each poll, which makes the polling repeat.
    /// </summary>
    protected void OnUpdateTimerDone() {
        ProcessSoilPlantInformations();

        m_UpdateTimer.Start(UPDATE_TIME_INTERVAL);
    }

    /// <summary>
    /// With no plant, or while harvesting, any showing element is hidden and nothing else is
    /// checked. Harvest is checked before water. When the plant has yields, the method returns even
    /// if ShowDisplay was blocked by a higher priority, so the water check is skipped.
    /// </summary>
    protected void ProcessSoilPlantInformations() {
        SoilComponent soilComponent = SoilComponent;
        PlantComponent plantComponent = PlantComponent;

        if (plantComponent == null || (plantComponent != null && plantComponent.IsHarvesting)) {
            if (m_PlantStatusDisplay != null && m_PlantStatusDisplay.IsShowing) {
                m_PlantStatusDisplay.Hide(false);
            }

            return;
        }

        // Harvest Check
        if (plantComponent != null) {
            PlantStatsData plantStatsData = ApplicationServices.Instance.PlantEvolutionService.PlantStatsDataHandler.GetPlantStatsData(plantComponent.PlantType);
            if (plantStatsData != null) {
                // For example, 2 yields in the current state shows HARVEST; 0, or a state missing
                // from the stats, falls through to the water check.
                int yields = plantStatsData.GetYields(plantComponent.PlantContext.CurrentState.StateID);
                if (yields > 0) {
                    ShowDisplay(GameEnums.ePlantStatusInGameDisplayType.HARVEST, DEFAULT_AUTO_CLOSE_TIME_INTERVAL);
                    return;
                }
            }
        }

        // Water Check
        if (plantComponent != null) {
            // soilComponent is not null here because PlantComponent is reached through it. When
            // the soil is wet, or the plant is Rotten, a WATER prompt still on screen is hidden.
            if (!soilComponent.SoilContext.IsSoilWet && plantComponent.PlantContext.CurrentState.StateID != "Rotten") {
                ShowDisplay(GameEnums.ePlantStatusInGameDisplayType.WATER, DEFAULT_AUTO_CLOSE_TIME_INTERVAL);
                return;
            } else if (m_PlantStatusDisplay != null && m_PlantStatusDisplay.CurrentDisplayType == GameEnums.ePlantStatusInGameDisplayType.WATER) {
                m_PlantStatusDisplay.Hide(false);
            }
        }
    }

    /// <summary>
    /// Only a white glow (the one started for PLANTING) is turned off; glows in other colours are
    /// left alone.
    /// </summary>
    protected void StopRingGlow() {
        if (m_InteractiveObject != null) {
            RingGlowComponent ringGlowComponent = m_InteractiveObject.GetInteractiveComponent<RingGlowComponent>();
            if (ringGlowComponent != null && ringGlowComponent.IsVisible() && ringGlowComponent.CurrentColor == RingGlowComponent.eGlowColor.WHITE) {
                ringGlowComponent.StopGlow();
                ringGlowComponent.GlowNormalColor();
            }
        }
    }

    /// <summary>
    /// Only a showing display is closed. Restarting the poll with the longer 15 delay gives the
    /// prompt time before the next check.
    /// </summary>
    protected void OnAutoCloseTimerDone() {
        if (m_PlantStatusDisplay != null && m_PlantStatusDisplay.IsShowing) {
            m_PlantStatusDisplay.Hide(false);

            StopRingGlow();

            // ensures that info display not instantly return
            m_UpdateTimer.Start(RESTART_TIME_POST_AUTO_CLOSE_DURATION);
        }
    }

    /// <summary>
    /// The harvest element's button harvests and the planting element's button opens the seed tray
    /// for this soil. Presses from other types are ignored.
    /// </summary>
    protected void OnDisplayElementButtonFired() {
        if (m_PlantStatusDisplay != null) {
            if (m_PlantStatusDisplay.CurrentDisplayType == GameEnums.ePlantStatusInGameDisplayType.HARVEST) {
                if (PlantComponent != null) {
                    PlantComponent.ManualTriggerHarvesting();
                }
            } else if (m_PlantStatusDisplay.CurrentDisplayType == GameEnums.ePlantStatusInGameDisplayType.PLANTING && SoilComponent != null) {
                SoilComponent.OpenTrayForSoil();
            }
        }
    }
    #endregion
}
