/*
 * Runs one garden soil patch: it keeps a SoilContext state machine, spawns and stacks at most one
 * plant on itself, and passes tool and seed interactions to the current soil state. Initialize
 * fetches the sibling components and subscribes to context updates, and InitializeDependencies
 * then starts the context. Growth data later sets the soil state, wetness and plant.
 * Transformation checks also drive a timed red X hint, and they watch the dragged object until it
 * lands or is destroyed. Taps open the garden shed tray on a tab chosen from the soil state, and
 * changes to soil or plant are pushed to the plant evolution service under m_SoilID.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

/// <summary>
/// Current state of the soil.
/// </summary>
public class SoilComponent : BaseInteractiveComponent
{
    #region Consts
    private const string SAVE_SOIL_STATE_KEY = "SoilStateValue";
    /// <summary>
    /// Joined to the name of a plant type enum value to build the tray item ids that
    /// PlayHintForSeedCategories highlights.
    /// </summary>
    private const string SEED_PREFIX = "GardenSeed_";

    /// <summary>
    /// Length given to m_XHintTimer; every failed check within range restarts it, so the red X
    /// stays up while the object hovers and hides once checks stop for this long.
    /// </summary>
    private const float RED_X_HINT_TIMER = 0.1f;
    /// <summary>
    /// Compared against the straight-line distance between the other transformation component and
    /// this soil, so an object 1.2 units away shows the red X and one 2.0 away does not.
    /// </summary>
    private const float RED_X_MIN_DISTANCE = 1.5f;
    #endregion

    #region Protected Vars
    /// <summary>
    /// Drives the tree-only tray tab, the seed hint filter, the wrong-plot tree voice over and
    /// IsPlantCategoryAcceptable.
    /// </summary>
    [HeaderAttribute("Soil Component - Parameters")]
    [SerializeField]
    protected List<GameEnums.ePlantCategory> m_AcceptablePlantCategories = new List<GameEnums.ePlantCategory>();
    /// <summary>
    /// Maps tool types to animation anchors; GetToolAnimationAdjustmentAnchor returns the first
    /// match, and the plant's shears anchor is appended when a plant is stacked.
    /// </summary>
    [SerializeField]
    [HeaderAttribute("Tool Adjustments")]
    protected List<ToolAnimationAdjustment> m_ToolAnimationAdjustments = new List<ToolAnimationAdjustment>();
    /// <summary>
    /// Optional; every toggle goes through SetRedXHint, which null-checks it.
    /// </summary>
    [SerializeField]
    protected GameObject m_RedX;

    /// <summary>
    /// Must be assigned: Update, Initialize and most methods dereference it without a null check.
    /// </summary>
    [SerializeField]
    [HeaderAttribute("Soil State Context")]
    protected SoilContext m_SoilContext;

    protected Hashtable m_SaveSoilStateTable = new Hashtable();
    protected string m_InitialSoilStateID = string.Empty;

    // Services
    protected VisualBehaviourComponent m_VisualBehaviourComponent;
    /// <summary>
    /// Fetched from the same interactive object in Initialize; InstantiateNewPlant does nothing
    /// while it is null.
    /// </summary>
    protected StackableComponent m_StackableComponent;
    /// <summary>
    /// Fetched in Initialize alongside the other sibling components.
    /// </summary>
    protected SoilTransformationComponent m_TransformationComponent;

    // Objects and Data
    protected PlantComponent m_PlantComponent;

    // Callbacks
    protected System.Action m_OnSoilTapped;
    /// <summary>
    /// Invoked by StartHavestingOnSoil after the harvest request reaches the evolution service.
    /// </summary>
    protected System.Action m_OnSoilHarvested;

    /// <summary>
    /// Ticked by hand in Update; OnRedXTimerDone runs when it completes.
    /// </summary>
    protected Timer m_XHintTimer = new Timer(RED_X_HINT_TIMER, false);
    /// <summary>
    /// At most one object is watched at a time, because RemoveInteractiveObjectCallback always runs
    /// before a new registration.
    /// </summary>
    protected InteractiveObject m_CurrentInteractiveObjectRegisteredTo;
    #endregion

    #region Protected Vars

    /// <summary>
    /// Key for every evolution service call; set from growth data or by FTUXSetSoilGUID.
    /// </summary>
    protected string m_SoilID = string.Empty;
    #endregion

    #region Properties
    public SoilContext SoilContext
    {
        get { return m_SoilContext; }
    }

    public PlantComponent PlantComponent
    {
        get { return m_PlantComponent; }
    }

    public string SoilID
    {
        get { return m_SoilID; }
    }

    /// <summary>
    /// Looks up the stats for the plant's type and reports true when its current state yields more
    /// than zero; with no plant it is false.
    /// </summary>
    public bool CanBeHarvested
    {
        get
        {
            if (m_PlantComponent != null)
            {
                PlantStatsData plantData = ApplicationServices.Instance.PlantEvolutionService.PlantStatsDataHandler.GetPlantStatsData(m_PlantComponent.PlantType);
                int numberOfYields = plantData.GetYields(m_PlantComponent.PlantContext.CurrentState.StateID);
                return numberOfYields > 0;
            }

            return false;
        }
    }

    /// <summary>
    /// True only when a context exists and the soil is not already wet.
    /// </summary>
    public bool CanBeWatered
    {
        get
        {
            if (m_SoilContext != null)
            {
                return !m_SoilContext.IsSoilWet;
            }

            return false;
        }
    }
    #endregion

    #region MonoBehavior Methods
    /// <summary>
    /// The timer's done handler is hooked here and unhooked in OnDestroy.
    /// </summary>
    protected override void Start()
    {
        base.Start();

        // Set up timer for RedX to hide.
        m_XHintTimer.m_OnDone += OnRedXTimerDone;
        m_XHintTimer.IsHandlingPauseManager = true;
    }

    /// <summary>
    /// The timer is ticked before the context so a timeout hides the X in the same frame.
    /// </summary>
    protected override void Update()
    {
        base.Update();

        m_XHintTimer.Update();

        m_SoilContext.UpdateContext();
    }

    /// <summary>
    /// Undoes the subscriptions this component may still hold: the tray listener from a tap whose
    /// tray never finished opening, the timer handler and any watched dragged object.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();

        // Skipped when the GameServices instance is null, since the tray is reached through it.
        if (!GameServices.IsInstanceNull)
        {
            GameServices.Instance.UIService.TrayHandler.CurrentContextualTray.OnTrayAnimationComplete -= TrayOpened;
        }

        m_OnSoilTapped = null;

        m_XHintTimer.Stop();
        m_XHintTimer.m_OnDone -= OnRedXTimerDone;

        RemoveInteractiveObjectCallback();
    }
    #endregion

    #region Object Implementation
    /// <summary>
    /// Sibling components are resolved here and not in Start, so they exist before
    /// InitializeDependencies and growth data are applied.
    /// </summary>
    public override void Initialize(InteractiveObject interactiveObject)
    {
        base.Initialize(interactiveObject);
        m_VisualBehaviourComponent = m_InteractiveObject.GetInteractiveComponent<VisualBehaviourComponent>();
        m_StackableComponent = m_InteractiveObject.GetInteractiveComponent<StackableComponent>();
        m_TransformationComponent = m_InteractiveObject.GetInteractiveComponent<SoilTransformationComponent>();

        // Each context status update is forwarded to the plant evolution service;
        // StartPreDestruction removes this handler.
        m_SoilContext.OnContextStatusUpdated += UpdateToEvolutionService;
    }

    public override void InitializeDependencies()
    {
        base.InitializeDependencies();

        // The context gets this component and the initial state id; the later growth data calls
        // may switch the state again.
        m_SoilContext.Initialize(this, m_InitialSoilStateID);
    }

    /// <summary>
    /// Reverses Initialize: unsubscribes and cleans up the context, drops the tool adjustment list
    /// and releases any watched dragged object.
    /// </summary>
    public override void StartPreDestruction(bool detachGameplayDependencies = false)
    {
        base.StartPreDestruction(detachGameplayDependencies);

        m_SoilContext.OnContextStatusUpdated -= UpdateToEvolutionService;
        m_SoilContext.Cleanup();

        if (m_ToolAnimationAdjustments != null)
        {
            m_ToolAnimationAdjustments.Clear();
            m_ToolAnimationAdjustments = null;
        }

        RemoveInteractiveObjectCallback();
    }

    #endregion

    #region ISavable Implementation
    public override void Load(Hashtable content)
    {
        base.Load(content);
    }

    public override Hashtable Save()
    {
        return null;
    }
    #endregion

    #region Transformation Methods
    /// <summary>
    /// Asks the current soil state whether the transformation is valid and has side effects either
    /// way. Valid hides the red X and stops its timer. Invalid within RED_X_MIN_DISTANCE starts the
    /// timer, shows the X and watches the dragged object on the first failure, and only restarts
    /// the timer on later failures. Invalid and farther away changes nothing. CanPlayArrowHint
    /// calls it too, so the same effects occur there.
    /// </summary>
    public bool IsTransformationPossible(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType)
    {
        if (m_SoilContext.CurrentState.IsTransformationPossible(otherTransformationComponent, actionType))
        {
            // If a valid transformation happened, hide red X hint.
            if (m_RedX != null && m_RedX.activeSelf)
            {
                SetRedXHint(false);
                m_XHintTimer.Stop();
            }

            return true;
        }
        else
        {
            // Get distance and show red hint
            float distanceSquare = Vector3.Distance(otherTransformationComponent.transform.position, this.transform.position);
            if (distanceSquare <= RED_X_MIN_DISTANCE)
            {
                if (m_XHintTimer.IsStarted)
                {
                    m_XHintTimer.Restart();
                }
                else
                {
                    m_XHintTimer.Start();
                    SetRedXHint(true);
                    // The old watch is dropped first so that a single object's callbacks are held.
                    RemoveInteractiveObjectCallback();
                    // We only want to do that if the seed is being dragged. As it will auto destroy in case of wrong zone
                    if (otherTransformationComponent.InteractiveObject != null)
                    {
                        m_CurrentInteractiveObjectRegisteredTo = otherTransformationComponent.InteractiveObject;
                        m_CurrentInteractiveObjectRegisteredTo.AddOnMoveToSurfaceAction(OnSeedDropped);
                        m_CurrentInteractiveObjectRegisteredTo.AddOnObjectDestroyedAction(OnRegisteredSeedDestruction);
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Same as IsTransformationPossible, but for a watering can the arrow is suppressed with no
    /// plant, with a ripe or old ripe plant, or on wet soil.
    /// </summary>
    public bool CanPlayArrowHint(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType)
    {
        bool transformationPossible = IsTransformationPossible(otherTransformationComponent, actionType);

        if (transformationPossible)
        {
            if (otherTransformationComponent is WateringCanTransformationComponent)
            {
                if (m_PlantComponent == null
                    || m_PlantComponent.PlantContext.CurrentState.StateID == GameConstants.Garden.States.RIPE
                    || m_PlantComponent.PlantContext.CurrentState.StateID == GameConstants.Garden.States.OLD_RIPE)
                {
                    transformationPossible = false;
                }

                if (m_SoilContext.IsSoilWet)
                {
                    transformationPossible = false;
                }
            }
        }

        return transformationPossible;
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// Applies saved growth data in order: soil state, soil id, wetness, then the plant. State ids
    /// are compared to the soil type enum's name, so they must match those names. The plant is
    /// spawned only for a type other than NONE, and the plant state from the data is then handed to
    /// a SoilPlantState.
    /// </summary>
    public void ApplyGrowthDataAfterInitialization(GrowthData growthData)
    {
        string currentState = m_SoilContext.CurrentState.StateID;
        string stateFromLoad = growthData.SoilGrowthData.GardenSoilType.ToString();

        if (currentState != stateFromLoad)
        {
            m_SoilContext.SetState(stateFromLoad);
        }

        m_SoilID = growthData.SoilID;

        m_SoilContext.SetWetSoilState(growthData.IsInWateringState, false, false);

        // Call InstantiateNewPlant
        if (growthData.PlantGrowthData.PlantType != GameEnums.ePlantType.NONE)
        {
            // Returns early when a plant already exists, so reapplying data does not create a
            // second plant.
            InstantiateNewPlant(growthData.PlantGrowthData.PlantType);
            if (m_PlantComponent != null)
            {
                m_PlantComponent.ApplyGrowthDataAfterInitialization(growthData);
            }

            if (m_SoilContext.CurrentState is SoilPlantState)
            {
                ((SoilPlantState)m_SoilContext.CurrentState).PlantStatusChanged(m_PlantComponent, growthData.PlantGrowthData.CurrentState);
            }
        }
    }

    public void FTUXSetSoilGUID(string guid)
    {
        m_SoilID = guid;
    }

    /// <summary>
    /// Sets soil state and wetness directly from the given values; a plant is spawned only when
    /// none exists, and a fake growth state is applied only when one is given.
    /// </summary>
    public void FTUXApplyFTUXGrowthData(GameEnums.eGardenSoilType soilState, bool watered, GameEnums.ePlantType plantType = GameEnums.ePlantType.NONE, GameEnums.eCropsState plantState = GameEnums.eCropsState.NONE)
    {
        m_SoilContext.SetState(soilState.ToString());
        m_SoilContext.SetWetSoilState(watered, false, false);

        if (plantType != GameEnums.ePlantType.NONE)
        {
            if (m_PlantComponent == null)
            {
                InstantiateNewPlant(plantType);
            }

            if (plantState != GameEnums.eCropsState.NONE)
            {
                m_PlantComponent.FTUXApplyFakeGrowthData(plantState);
            }
        }
    }

    /// <summary>
    /// Any garden tool other than the watering can, or the watering can with DROPPED_ON, plays its
    /// animation on this soil. The watering can with any other action wets the soil straight away
    /// and notifies the plant, with no animation. Objects that are not garden tools do nothing
    /// here.
    /// </summary>
    public void ProcessTransformationPreToolAnimation(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType)
    {
        GardenToolTransformationComponent toolTransformationComponent = otherTransformationComponent as GardenToolTransformationComponent;

        if (toolTransformationComponent != null)
        {
            if ((otherTransformationComponent is WateringCanTransformationComponent) == false || actionType == GameEnums.eActionType.DROPPED_ON)
            {
                toolTransformationComponent.PlayAnimation(this, otherTransformationComponent, actionType);
            }
            else if (otherTransformationComponent is WateringCanTransformationComponent)
            {
                m_SoilContext.SetWetSoilState(true, true, true);

                if (m_PlantComponent != null)
                {
                    m_PlantComponent.ProcessWateringCan();
                }
            }
        }
    }

    public void ProcessTransformation(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType)
    {
        // The state that is current at call time decides the outcome.
        m_SoilContext.CurrentState.ProcessTransformation(otherTransformationComponent, actionType);
    }

    /// <summary>
    /// Does nothing without a stackable component or when a plant already exists. The plant prefab
    /// is named by the seed data for this type, and it is marked unsavable by the room so that the
    /// soil owns it. It is stacked at the anchor closest to this soil.
    /// </summary>
    public void InstantiateNewPlant(GameEnums.ePlantType plantType)
    {
        if (m_StackableComponent == null || m_PlantComponent != null)
        {
            return;
        }

        InteractiveObject plantObject = null;
        SeedData seedData = SeedDataAccesser.GetSeedData();
        if (seedData != null && seedData.HasDataForPlantType(plantType))
        {
            plantObject = HouseItemLoader.LoadInteractiveObject(seedData.GetDataForPlantType(plantType).PlantNameToInstantiate, "Prefabs/Gameplay/Gardening/Plants/", false);
        }

        if (plantObject != null)
        {
            bool canStack = false;
            plantObject.Initialize();
            plantObject.IsSavableByRoom = false;
            m_PlantComponent = plantObject.GetInteractiveComponent<PlantComponent>();

            // Stack the plant so it is parented with this soil.
            if (m_PlantComponent != null)
            {
                m_PlantComponent.SoilComponent = this;
                Vector3 soilStackPosition = m_StackableComponent.GetClosestAnchorPosition(this.transform.position);

                // A default-valued vector means no anchor was found, and the plant is then
                // destroyed below.
                if (soilStackPosition != GameConstants.Common.DEFAULT_VECTOR_3_VALUE)
                {
                    plantObject.transform.position = soilStackPosition;
                    StackableComponent plantStackableComponent = plantObject.GetInteractiveComponent<StackableComponent>();

                    if (plantStackableComponent != null)
                    {
                        m_StackableComponent.StackChild(plantStackableComponent);
                        canStack = true;
                        // The plant's shears anchor becomes usable for tool animations on this
                        // soil only once stacking has succeeded.
                        AttachPlantToolAdjustmentAnchorsToSoilComponent();
                    }
                }
            }

            // Remove worst case scenario.
            if (canStack == false)
            {
                plantObject.StartDestruction(false);
                plantObject = null;
                m_PlantComponent = null;
            }
        }

    }

    /// <summary>
    /// A tap first goes to the plant, and a harvest ends it there. Otherwise the plant status
    /// display is shown. During the garden FTUX it stops before the tray, the tap callbacks and the
    /// state's tap handling; outside the FTUX all three run in that order.
    /// </summary>
    public void OnTapped()
    {
        if (m_PlantComponent != null)
        {
            bool harvested = m_PlantComponent.PerformTapAction();
            if (harvested)
            {
                return;
            }
        }

        if (m_PlantComponent != null)
        {
            PlantStatusDisplayComponent plantStatus = m_InteractiveObject.GetInteractiveComponent<PlantStatusDisplayComponent>();
            if (plantStatus != null)
            {
                plantStatus.ProcessPlantTapped(m_PlantComponent);
            }
        }

        if (GameServices.Instance.FTUXService.IsGardenFTUXEnabled())
        {
            return;
        }

        OpenTrayForSoil();

        // Callback
        if (m_OnSoilTapped != null)
        {
            m_OnSoilTapped();
        }

        SoilChangeOnTapped();
    }

    /// <summary>
    /// A planted soil opens the garden tools tab, except when the plant is ripe or old ripe, where
    /// no tray opens. Hole, dirty and clean soil open a seed tab; any other state opens nothing.
    /// TrayOpened is subscribed before each show so the hint can play when the animation completes.
    /// </summary>
    public void OpenTrayForSoil()
    {
        if (m_SoilContext.CurrentState is SoilPlantState)
        {
            if (m_PlantComponent != null)
            {
                string plantStateId = m_PlantComponent.PlantContext.CurrentState.StateID;
                if (plantStateId == GameConstants.Garden.States.RIPE
                  || plantStateId == GameConstants.Garden.States.OLD_RIPE)
                {
                    return;
                }
            }

            GameServices.Instance.UIService.TrayHandler.CurrentContextualTray.OnTrayAnimationComplete += TrayOpened;
            GameServices.Instance.UIService.TrayHandler.ShowContextualTray(GameEnums.eContextualTray.GARDEN_SHED, GameEnums.eTrayType.GARDEN_TOOLS);
        }
        else if (m_SoilContext.CurrentState is SoilHoleState || m_SoilContext.CurrentState is SoilDirtyState || m_SoilContext.CurrentState is SoilCleanState)
        {
            ContextualTrayData trayData = ContextualTrayData.GetTrayData(GameEnums.eContextualTray.GARDEN_SHED);
            GameEnums.eTrayType trayTypeToOpen = trayData.GetDefaultTabToOpen();
            // The default tab is kept when it is flower seeds; any other default becomes crop
            // seeds.
            GameEnums.eTrayType typeToChangeTo = trayTypeToOpen == GameEnums.eTrayType.FLOWER_SEEDS ? GameEnums.eTrayType.FLOWER_SEEDS : GameEnums.eTrayType.CROP_SEEDS;

            // Soil that accepts trees always opens tree seeds, whatever the default tab.
            if (m_AcceptablePlantCategories.Contains(GameEnums.ePlantCategory.TREES))
            {
                typeToChangeTo = GameEnums.eTrayType.TREE_SEEDS;
            }
            else if (typeToChangeTo == GameEnums.eTrayType.CROP_SEEDS)
            {
                // Switches to flowers when no crop seed has stock but some flower seed does; with
                // neither in stock it stays on crops.
                bool cropSeedEmpty = !ApplicationServices.Instance.WinnableObjectManagerService.WinnableSeedObjectList.Exists(w => w != null && w.TrayType == GameEnums.eTrayType.CROP_SEEDS && w.AmountAvailableInTray > 0);
                bool flowerSeedEmpty = !ApplicationServices.Instance.WinnableObjectManagerService.WinnableSeedObjectList.Exists(w => w != null && w.TrayType == GameEnums.eTrayType.FLOWER_SEEDS && w.AmountAvailableInTray > 0);

                if (cropSeedEmpty && !flowerSeedEmpty)
                {
                    typeToChangeTo = GameEnums.eTrayType.FLOWER_SEEDS;
                }
            }

            GameServices.Instance.UIService.TrayHandler.CurrentContextualTray.OnTrayAnimationComplete += TrayOpened;
            GameServices.Instance.UIService.TrayHandler.ShowContextualTray(GameEnums.eContextualTray.GARDEN_SHED, typeToChangeTo);
        }
    }

    /// <summary>
    /// Removing before adding keeps a callback from being subscribed twice; two calls with the same
    /// action still invoke it once.
    /// </summary>
    public void AddOnItemTappedAction(System.Action action)
    {
        if (action != null)
        {
            m_OnSoilTapped -= action;
            m_OnSoilTapped += action;
        }
    }

    public void RemoveOnItemTappedAction(System.Action action)
    {
        if (action != null)
        {
            m_OnSoilTapped -= action;
        }
    }

    /// <summary>
    /// Same remove-then-add guard as AddOnItemTappedAction, for harvest callbacks.
    /// </summary>
    public void AddOnHarvestedAction(System.Action action)
    {
        if (action != null)
        {
            m_OnSoilHarvested -= action;
            m_OnSoilHarvested += action;
        }
    }

    public void RemoveOnHarvestedAction(System.Action action)
    {
        if (action != null)
        {
            m_OnSoilHarvested -= action;
        }
    }

    /// <summary>
    /// Forwards the plant's current state id to a SoilPlantState, then pushes to the evolution
    /// service even when nothing was forwarded.
    /// </summary>
    public void ProcessPlantStateChanged()
    {
        if (m_PlantComponent != null && m_SoilContext.CurrentState is SoilPlantState)
        {
            ((SoilPlantState)m_SoilContext.CurrentState).PlantStatusChanged(m_PlantComponent, m_PlantComponent.PlantContext.CurrentState.StateID);
        }

        // Note - The state does not change from just a plant apply, so we need to force update here.
        UpdateToEvolutionService();
    }

    /// <summary>
    /// Unlike ApplyGrowthDataAfterInitialization, this never spawns a plant or changes m_SoilID; it
    /// skips the plant state when PlantGrowthData is null and sets wetness last.
    /// </summary>
    public void UpdateWithGrowthData(GrowthData growthData)
    {
        string currentState = m_SoilContext.CurrentState.StateID;
        string stateFromLoad = growthData.SoilGrowthData.GardenSoilType.ToString();

        if (currentState != stateFromLoad)
        {
            m_SoilContext.SetState(stateFromLoad);
        }

        if (m_PlantComponent != null)
        {
            m_PlantComponent.UpdateWithGrowthData(growthData);

            if (m_SoilContext.CurrentState is SoilPlantState && growthData.PlantGrowthData != null)
            {
                ((SoilPlantState)m_SoilContext.CurrentState).PlantStatusChanged(m_PlantComponent, growthData.PlantGrowthData.CurrentState);
            }
        }

        m_SoilContext.SetWetSoilState(growthData.IsInWateringState, false, false);
    }

    /// <summary>
    /// The soil outline changes only when it differs from the requested status, and switching it
    /// off also hides the red X. With setPlant and an existing plant, the red X follows status and
    /// the plant is highlighted too.
    /// </summary>
    public void SetHighlight(bool status, bool setPlant)
    {
        if (status == true && m_VisualBehaviourComponent.IsHighlightActivated == false)
        {
            m_VisualBehaviourComponent.SetHighLightMode(true, GameEnums.eVisualHighlightType.MESH_OUTLINE, InteractiveObjectHighlight.eHighlightType.DEFAULT);
        }
        else if (status == false && m_VisualBehaviourComponent.IsHighlightActivated == true)
        {
            m_VisualBehaviourComponent.SetHighLightMode(false, GameEnums.eVisualHighlightType.NONE, InteractiveObjectHighlight.eHighlightType.DEFAULT);
            SetRedXHint(false);
        }

        if (setPlant && m_PlantComponent != null)
        {
            SetRedXHint(status);
            m_PlantComponent.SetHighlight(status);
        }
    }

    /// <summary>
    /// The soil state is told about the plant, the context is notified and the service is updated.
    /// </summary>
    public void OnPlantRemoved()
    {
        // Force a state change so we do not have to worry about references being dead in the future.
        m_PlantComponent = null;

        // m_PlantComponent is already null here, so the state receives a null plant and an empty
        // state id.
        if (m_SoilContext.CurrentState is SoilPlantState)
        {
            ((SoilPlantState)m_SoilContext.CurrentState).PlantStatusChanged(m_PlantComponent, string.Empty);
        }

        m_SoilContext.OnPlantRemoved();

        // Note - The state does not change from just a plant apply, so we need to force update here.
        UpdateToEvolutionService();
    }

    public void ApplyFertilizer()
    {
        // Requests go to the evolution service by soil id, so m_SoilID must be set first.
        ApplicationServices.Instance.PlantEvolutionService.ApplyFertilizerOnSoilPatch(m_SoilID);
    }

    public void ApplyWateringCan()
    {
        // Same id-based request as ApplyFertilizer, for watering.
        ApplicationServices.Instance.PlantEvolutionService.ApplyWateringOnSoiPatch(m_SoilID);
    }

    /// <summary>
    /// Returns the first anchor matching the tool type, or null when none matches.
    /// </summary>
    public Transform GetToolAnimationAdjustmentAnchor(GameEnums.eGardenToolType toolType)
    {
        Transform adjustmentTransform = null;

        for (int i = 0; i < m_ToolAnimationAdjustments.Count; ++i)
        {
            if (m_ToolAnimationAdjustments[i].m_ToolType == toolType)
            {
                return m_ToolAnimationAdjustments[i].m_AdjustmentAnchor;
            }
        }

        return adjustmentTransform;
    }

    /// <summary>
    /// The harvest request is sent before the harvest callbacks run.
    /// </summary>
    public void StartHavestingOnSoil()
    {
        ApplicationServices.Instance.PlantEvolutionService.StartHarvestOnSoilPatch(m_SoilID);

        if (m_OnSoilHarvested != null)
        {
            m_OnSoilHarvested();
        }
    }

    public bool IsPlantCategoryAcceptable(GameEnums.ePlantCategory plantCategory)
    {
        return m_AcceptablePlantCategories.Contains(plantCategory);
    }

    public void SetRedXHint(bool state)
    {
        if (m_RedX != null)
        {
            m_RedX.SetActive(state);
        }
    }

    /// <summary>
    /// Runs when the watched object lands on a surface. It drops the watch first, then plays the
    /// wrong-plot voice over only when this soil does not accept trees and the dropped seed is a
    /// tree seed.
    /// </summary>
    protected void OnSeedDropped(InteractiveObject interactiveObject)
    {
        RemoveInteractiveObjectCallback();
        // VO only for Trees, there is already one for other plants
        if (!m_AcceptablePlantCategories.Contains(GameEnums.ePlantCategory.TREES) && interactiveObject != null)
        {
            SeedComponent seed = interactiveObject.GetInteractiveComponent<SeedComponent>();
            if (seed != null && SeedDataAccesser.GetSeedData().GetDataForPlantType(seed.PlantType).PlantCategory == GameEnums.ePlantCategory.TREES)
            {
                VOController.PlayVoiceOver("GARDEN_TREE_WRONG_PLOT");
            }
        }
    }
    #endregion

    #region Protected Methods
    /// <summary>
    /// Can be called repeatedly; it does nothing when no object is watched.
    /// </summary>
    protected void RemoveInteractiveObjectCallback()
    {
        if (m_CurrentInteractiveObjectRegisteredTo != null)
        {
            m_CurrentInteractiveObjectRegisteredTo.RemoveOnMoveToSurfaceAction(OnSeedDropped);
            m_CurrentInteractiveObjectRegisteredTo.RemoveOnObjectDestroyedAction(OnRegisteredSeedDestruction);
            m_CurrentInteractiveObjectRegisteredTo = null;
        }
    }

    /// <summary>
    /// The destroyed object's callbacks and reference are released so none are kept.
    /// </summary>
    protected void OnRegisteredSeedDestruction(InteractiveObject interactiveObject)
    {
        RemoveInteractiveObjectCallback();
    }

    /// <summary>
    /// Fires for every tray animation, and hidden completions are ignored. The handler unsubscribes
    /// on the first shown completion, so each tap plays one hint: fertilizer for planted soil,
    /// seeds for hole, dirty or clean soil.
    /// </summary>
    protected void TrayOpened(bool isHidden, TrayData trayData)
    {
        if (!isHidden)
        {
            GameServices.Instance.UIService.TrayHandler.CurrentContextualTray.OnTrayAnimationComplete -= TrayOpened;

            if (m_SoilContext.CurrentState is SoilPlantState)
            {
                PlayHintForSpecificItem("GardenFertilizer");
            }
            else if (m_SoilContext.CurrentState is SoilHoleState || m_SoilContext.CurrentState is SoilDirtyState || m_SoilContext.CurrentState is SoilCleanState)
            {
                PlayHintForSeedCategories();
            }
        }
    }

    protected void SoilChangeOnTapped()
    {
        // Assumes the current state is a SoilState; any other type makes newState null.
        SoilState newState = m_SoilContext.CurrentState as SoilState;
        newState.CurrentStateTapped();
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// Hides the X only when it is showing, and then also releases the watched object.
    /// </summary>
    private void OnRedXTimerDone()
    {
        // Hide red X
        if (m_RedX != null && m_RedX.activeSelf)
        {
            SetRedXHint(false);
            RemoveInteractiveObjectCallback();
        }
    }

    private void AttachPlantToolAdjustmentAnchorsToSoilComponent()
    {
        // Pruning null entries clears anchors that were destroyed along with a previous plant
        // before the new one is added.
        m_ToolAnimationAdjustments.RemoveAll(a => a == null || a.m_AdjustmentAnchor == null);
        if (m_PlantComponent != null && m_PlantComponent.ShearsAdjustmentAnchor != null)
        {
            // A SHEARS entry earlier in the list still takes precedence, since the lookup returns
            // the first match.
            m_ToolAnimationAdjustments.Add(new ToolAnimationAdjustment(GameEnums.eGardenToolType.SHEARS, m_PlantComponent.ShearsAdjustmentAnchor));
        }
    }

    private void PlayHintForSpecificItem(string item)
    {
        // Every container with this id and a visual is highlighted, not only the first.
        List<ContextualTrayItemContainer> containers = GameServices.Instance.UIService.TrayHandler.CurrentContextualTray.ContextualTrayScrollItemController.ContextualTrayItemContainers;

        for (int i = 0; i < containers.Count; i++)
        {
            if (containers[i].m_ItemId == item && containers[i].ItemContainerVisual != null)
            {
                containers[i].ItemContainerVisual.PlayHighlightHint();
            }
        }
    }

    private void PlayHintForSeedCategories()
    {
        List<string> itemStrings = new List<string>();

        // Collects every seed type whose category this soil accepts and turns each into an id of
        // the seed prefix plus the plant type's enum name.
        List<SeedData.SeedTypeToSeedData> seedTypeData = SeedDataAccesser.GetSeedData().SeedTypeToData.FindAll(x => m_AcceptablePlantCategories.Contains(x.PlantCategory));
        for (int i = 0; i < seedTypeData.Count; ++i)
        {
            itemStrings.Add(SEED_PREFIX + seedTypeData[i].PlantType);
        }

        List<ContextualTrayItemContainer> containers = GameServices.Instance.UIService.TrayHandler.CurrentContextualTray.ContextualTrayScrollItemController.ContextualTrayItemContainers;

        for (int i = 0; i < containers.Count; i++)
        {
            if (itemStrings.Contains(containers[i].m_ItemId) && containers[i].ItemContainerVisual != null)
            {
                containers[i].ItemContainerVisual.PlayHighlightHint();
            }
        }
    }

    private void UpdateToEvolutionService()
    {
        // Called on context status updates and after plant changes, so the evolution service can
        // read this soil's current data.
        ApplicationServices.Instance.PlantEvolutionService.UpdateDataFromSoilComponent(this);
    }
    #endregion

    #region Sub Classes
    /// <summary>
    /// Serializable so entries can be edited in the inspector, and constructible so plant anchors
    /// can be added at runtime.
    /// </summary>
    [Serializable]
    public class ToolAnimationAdjustment
    {
        [SerializeField]
        public GameEnums.eGardenToolType m_ToolType;

        [SerializeField]
        public Transform m_AdjustmentAnchor;

        public ToolAnimationAdjustment(GameEnums.eGardenToolType toolType, Transform adjustmentAnchor)
        {
            m_ToolType = toolType;
            m_AdjustmentAnchor = adjustmentAnchor;
        }
    }
    #endregion
}
