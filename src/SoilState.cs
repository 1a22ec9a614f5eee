/*
 * Acts as one soil-type state in the gardening state machine. On start it swaps its soil meshes
 * into the object's VisualBehaviourComponent. It then refuses transformations until a delay timer
 * of m_VisualUpdateAfterDelay seconds fires, and UpdateState advances that timer. Dropping a
 * watering can restarts the delay, marks the soil context wet and waters any plant. The next state
 * can be picked from m_PossibleNextStates by m_NextDestionationSoilType, which StartState resets
 * to NONE. Nothing else in this class sets it, so without a subclass doing so the base choice
 * stands.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoilState : GardeningState
{
    /// <summary>
    /// One inspector entry mapping a trigger soil type to the state to enter next.
    /// </summary>
    [System.Serializable]
    public class SoilStateTransition
    {
        [SerializeField] public GameEnums.eGardenSoilType m_SoilTriggerType;
        [SerializeField] public GardeningState m_DestinationState;
    }

    #region Members

    [Header("Soil State Additional Properties")]
    [SerializeField] protected GameEnums.eGardenSoilType m_SoilType;
    [SerializeField] protected List<SoilStateTransition> m_PossibleNextStates = new List<SoilStateTransition>();
    /// <summary>
    /// NONE leaves the next-state choice to the base class.
    /// </summary>
    protected GameEnums.eGardenSoilType m_NextDestionationSoilType;

    [Header("Soil Visuals")]
    [SerializeField] protected List<MeshFilter> m_SoilMeshFilters = new List<MeshFilter>();
    [SerializeField] protected List<MeshRenderer> m_SoilMeshRenderers = new List<MeshRenderer>();
    /// <summary>
    /// Seconds after a visual swap before transformations are accepted again. It is read only in
    /// Initialize, so a later change has no effect until Initialize runs again.
    /// </summary>
    [SerializeField] protected float m_VisualUpdateAfterDelay = 2.0f;
    protected bool m_IsVisualUpdateDone = false;
    /// <summary>
    /// Rebuilt in Initialize with the configured delay, so Initialize must run before StartState or
    /// UpdateState.
    /// </summary>
    private Timer m_VisualUpdateDelayTimer = new Timer(0, false);
    /// <summary>
    /// Set by ProcessWateringCan when a watering can is dropped. Every IsTransformationPossible
    /// call clears it first through UpdateIsProcessingWateringCanStatus.
    /// </summary>
    protected bool m_isProcessingWateringCan = false;

    private const float MAX_HUMIDITY_VALUE = 3600.0f;

    #endregion

    #region Getters

    public GameEnums.eGardenSoilType SoilType
    {
        get { return m_SoilType; }
    }

    public List<MeshFilter> SoilMeshFilters
    {
        get { return m_SoilMeshFilters; }
    }
    public List<MeshRenderer> SoilRenderers
    {
        get { return m_SoilMeshRenderers; }
    }

    public SoilContext CurrentSoilContext
    {
        // The as cast yields null if the context is not a SoilContext.
        get { return m_GardeningContext as SoilContext; }
    }

    #endregion

    #region GardenState

    public override void Initialize(GardeningContext gardeningContext)
    {
        base.Initialize(gardeningContext);

        m_VisualUpdateDelayTimer = new Timer(m_VisualUpdateAfterDelay, false);
        m_VisualUpdateDelayTimer.IsHandlingPauseManager = true;
        m_VisualUpdateDelayTimer.m_OnDone = OnUpdateVisualDelayDone;

        // Called with the default false, which disables every soil renderer until StartState swaps
        // the meshes in.
        ResetVisuals();
    }

    public override void CleanUp()
    {
        base.CleanUp();

        if (m_VisualUpdateDelayTimer != null)
        {
            m_VisualUpdateDelayTimer.Stop();
            m_VisualUpdateDelayTimer.m_OnDone = null;
        }
    }

    public override void StartState()
    {
        base.StartState();

        // reset
        m_NextDestionationSoilType = GameEnums.eGardenSoilType.NONE;

        m_IsVisualUpdateDone = false;
        UpdateVisuals();
    }

    public override void UpdateState()
    {
        base.UpdateState();

        // The timer advances only while the delay is pending.
        if (!m_IsVisualUpdateDone)
        {
            if (m_VisualUpdateDelayTimer.IsStarted)
            {
                m_VisualUpdateDelayTimer.Update();
            }
        }
    }

    public override bool IsTransformationPossible(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType)
    {
        // The watering flag is cleared before the gate is checked, even when the answer turns out
        // to be false.
        UpdateIsProcessingWateringCanStatus(otherTransformationComponent, actionType);
        // For example, within 2 s of entering this state or of a watering, this returns false
        // whatever the base would say.
        return m_IsVisualUpdateDone && base.IsTransformationPossible(otherTransformationComponent, actionType);
    }

    public override void ProcessTransformation(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType)
    {
        base.ProcessTransformation(otherTransformationComponent, actionType);
        // Runs after the base transformation, so the watering side effects apply on top of
        // whatever the base did.
        ProcessWateringCan(otherTransformationComponent, actionType);
    }

    /// <summary>
    /// Does nothing in this class; subclasses can override it to react to taps on the current
    /// state.
    /// </summary>
    public virtual void CurrentStateTapped()
    {
    }
    
    #endregion

    #region Visuals

    protected virtual void UpdateVisuals()
    {
        // The swap happens at once; only the acceptance of transformations waits for the delay.
        VisualSwapOnStateChange();

        // reset visual So it won't cut plant earlier
        m_IsVisualUpdateDone = false;
        // When the timer fires, OnUpdateVisualDelayDone sets m_IsVisualUpdateDone back to true.
        m_VisualUpdateDelayTimer.Start();
    }

    protected virtual void VisualSwapOnStateChange()
    {
        // If the object has no VisualBehaviourComponent nothing is swapped, but the delay still
        // runs.
        VisualBehaviourComponent visualBehaviourComponent = (m_GardeningContext as SoilContext).SoilComponent.InteractiveObject.GetInteractiveComponent<VisualBehaviourComponent>();
        if (visualBehaviourComponent != null)
        {
            // Clearing before adding drops the previous state's meshes, so only this state's set
            // is shown.
            visualBehaviourComponent.HideAllVisuals();
            visualBehaviourComponent.ClearAllMeshFiltersAndRenderers();

            // add Soil Meshes
            visualBehaviourComponent.AddMeshFilters(m_SoilMeshFilters);
            visualBehaviourComponent.AddMeshRenderers(m_SoilMeshRenderers);
            visualBehaviourComponent.ShowAllVisuals();
        }
    }

    #endregion

    #region Watering Can

    protected void ProcessWateringCan(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType)
    {
        // Only a watering can that was dropped on the soil, or acted on with no action type,
        // counts as watering.
        if (otherTransformationComponent is WateringCanTransformationComponent &&
            (actionType == GameEnums.eActionType.DROPPED_ON || actionType == GameEnums.eActionType.NONE))
        {
            ShowDebugMessage("Soil has been watered");

            m_IsVisualUpdateDone = false;
            // Blocks transformations again until the delay timer fires.
            m_VisualUpdateDelayTimer.Restart();

            m_isProcessingWateringCan = true;

            // set context
            CurrentSoilContext.SetWetSoilState(true);


            PlantComponent plantComponent = (m_GardeningContext as SoilContext).SoilComponent.PlantComponent;

            // Spit water onto the plant if there is one
            if (plantComponent != null)
            {
                plantComponent.ProcessWateringCan();
            }
        }
        else
        {
            // Any other tool or action clears the watering flag.
            m_isProcessingWateringCan = false;
        }
    }

    #endregion

    protected virtual void ResetVisuals(bool visualEnabled = false)
    {
        // reset to default
        for(int i = 0; i < m_SoilMeshRenderers.Count; i++)
        {
            MeshRenderer soilMeshRenderer = m_SoilMeshRenderers[i];
            // Each listed renderer must be non-null, since every entry is written without a check.
            soilMeshRenderer.enabled = visualEnabled;
        }
    }

    protected virtual void CreatePlantFromTransformation(TransformationComponent otherTransformationComponent)
    {
        // Only an object carrying a SeedComponent creates a plant; any other tool does nothing
        // here.
        SeedComponent seedComponent = otherTransformationComponent.InteractiveObject.GetInteractiveComponent<SeedComponent>();
        if (seedComponent != null)
        {
            // Telemetry records the planted type and the current total seed count, under VIP or
            // non-VIP event names and property keys.
            var seedCount = ApplicationServices.Instance.WinnableObjectManagerService.GetTotalSeedCount();
            if (BDHHelper.IsUserVIP())
            {
                Telemetry.Garden_Plots_VIP_Planted(seedComponent.PlantType.ToString());
                TelraTia.Telemetry.LandanoTelemetry.SetUserProperty(
                    "SeedsInventoryVIP",
                    seedCount.ToString()
                    );
            }
            else
            {
                Telemetry.Garden_Plots_NonVIP_Planted(seedComponent.PlantType.ToString());
                TelraTia.Telemetry.LandanoTelemetry.SetUserProperty(
                    "SeedsInventoryNonVIP",
                    seedCount.ToString()
                    );
            }
            // Pushes the property that was just set for the matching user group.
            TelraTia.Telemetry.LandanoTelemetry.UpdateUserProperties();

            (m_GardeningContext as SoilContext).SoilComponent.InstantiateNewPlant(seedComponent.PlantType);
        }
    }

    private void OnUpdateVisualDelayDone()
    {
        m_IsVisualUpdateDone = true;
    }

    protected override GardeningState GetNextState()
    {
        if (m_NextDestionationSoilType != GameEnums.eGardenSoilType.NONE)
        {
            // m_PossibleNextStates must hold an entry for every soil type this state can be sent
            // to, because Find returns null when no entry matches.
            m_NextState = m_PossibleNextStates.Find(x => x.m_SoilTriggerType == m_NextDestionationSoilType).m_DestinationState;
        }

        // The base makes the final choice, using m_NextState as it may have been overwritten
        // above.
        return base.GetNextState();
    }

    protected virtual void UpdateIsProcessingWateringCanStatus(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType)
    {
        // The base version always clears the flag; overriding it lets a subclass keep the flag for
        // its own checks.
        m_isProcessingWateringCan = false;
    }
}
