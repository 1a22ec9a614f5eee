/*
 * Links a plant's interactive object to its gardening state machine and to the soil it may grow
 * in. Initialize sets up the context, restoring a loaded state ID when one is present, and
 * subscribes to its status updates, which are forwarded to the soil. StartPreDestruction undoes
 * both. Taps, transformations, fertilizer and harvest requests go either to the context, where the
 * current state decides, or to the soil. External growth data moves the context to a new state ID,
 * with or without start VFX, and a per-soil flag in SaveManager records whether rotten telemetry
 * was sent. SoilComponent is assigned through its property, and the methods that use SoilID or
 * call the soil without a check require it to be set.
 */
using System.Collections;

using UnityEngine;

/// <summary>
/// The interactive component for plants.
/// </summary>
public class PlantComponent : BaseInteractiveComponent
{
    #region VARIABLES
    [SerializeField] protected GameEnums.ePlantType m_PlantType;
    /// <summary>
    /// All state logic is delegated here; Initialize uses it without a null check, so it must be
    /// assigned.
    /// </summary>
    [SerializeField] protected PlantGardeningContext m_PlantGardeningContext;
    [SerializeField] protected PlantAnimationController m_PlantAnimationController;
    [Header("Plant Leaf Model")]
    [SerializeField] protected Mesh m_PlantLeafMesh;
    [SerializeField] protected Material m_PlantLeafMaterial;

    [Header("Plant VFX Height Adjustment Anchor")]
    [SerializeField] protected Transform m_PlantVFXHeightAdjustmentAnchor;

    [Header("Tool Adjustment Anchors")]
    [SerializeField] protected Transform m_ShearsAdjustmentAnchor;

    //Cache
    protected SoilComponent m_SoilComponent;
    /// <summary>
    /// Cached in Initialize; SetHighlight reads it.
    /// </summary>
    protected VisualBehaviourComponent m_VisualBehaviourComponent;

    //Save Data
    protected string m_LoadedState = string.Empty;
    protected string SAVE_CURRENT_STATE = "CURRENT_STATE";
    /// <summary>
    /// Filled with the soil's ID, for example soil ID 7 gives "SOIL_7_TELEMETRY_SENT", so the flag
    /// belongs to the soil slot rather than to this plant instance.
    /// </summary>
    protected string SAVE_TELEMETRY_ROTTEN_ALREADY_SENT_KEY_FORMAT = "SOIL_{0}_TELEMETRY_SENT";
    #endregion

    #region PROPERTIES
    public GameEnums.ePlantType PlantType
    {
        get { return this.m_PlantType; }
    }

    public SoilComponent SoilComponent
    {
        get { return this.m_SoilComponent; }
        set { this.m_SoilComponent = value; }
    }
    
    public PlantGardeningContext PlantContext
    {
        get { return this.m_PlantGardeningContext; }
    }

    public Mesh PlantLeafMesh
    {
        get { return this.m_PlantLeafMesh; }
    }

    public Material PlantLeafMaterial
    {
        get { return this.m_PlantLeafMaterial; }
    }

    public Transform ShearsAdjustmentAnchor
    {
        get { return this.m_ShearsAdjustmentAnchor; }
    }

    public Transform PlantVFXHeightAdjustmentAnchor
    {
        get { return this.m_PlantVFXHeightAdjustmentAnchor; }
    }

    public bool IsHarvesting
    {
        get { return this.m_PlantGardeningContext.IsHarvesting; }
    }
    #endregion

    #region FUNCTIONS
    public override void Initialize(InteractiveObject interactiveObject)
    {
        base.Initialize(interactiveObject);
        // An empty loaded state starts the context in its default state; otherwise the context is
        // moved to that state ID after initializing.
        if (string.IsNullOrEmpty(this.m_LoadedState))
        {
            this.m_PlantGardeningContext.Initialize(this);   
        }
        else
        {
            this.m_PlantGardeningContext.Initialize(this, m_LoadedState);
        }

        // Status updates are relayed to the soil through ProcessContextStatusChanged;
        // StartPreDestruction removes this handler.
        this.m_PlantGardeningContext.OnContextStatusUpdated += this.ProcessContextStatusChanged;
        this.m_VisualBehaviourComponent = m_InteractiveObject.GetInteractiveComponent<VisualBehaviourComponent>();
    }

    public override void StartPreDestruction(bool detachGameplayDependencies = false)
    {
        base.StartPreDestruction(detachGameplayDependencies);
        // Detaches before cleaning up the context, mirroring the subscription in Initialize.
        this.m_PlantGardeningContext.OnContextStatusUpdated -= this.ProcessContextStatusChanged;
        this.m_PlantGardeningContext.Cleanup();
    }

    /// <summary>
    /// Save data logic for plant component.
    /// </summary>
    /// <returns>Hashtable containing the save data for plant component.</returns>
    public override Hashtable Save()
    {
        // The base may return null; an empty table is substituted so callers always get a table.
        // The plant adds no keys of its own.
        Hashtable saveHash = base.Save();
        if (saveHash == null)
        {
            saveHash = new Hashtable();
        }
        return saveHash;
    }

    /// <summary>
    /// Load data logic for plant component.
    /// </summary>
    /// <param name="content">Save data for plant component.</param>
    public override void Load(Hashtable content)
    {
        base.Load(content);
    }
    
    public bool IsRipe()
    {
        // True for RipePlantState or any subclass of it.
        return this.m_PlantGardeningContext.CurrentState is RipePlantState;
    }

    public bool IsPlantTransformationPossible(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType)
    {
        return this.m_PlantGardeningContext.IsTransformationPossible(otherTransformationComponent, actionType);
    }

    public void ProcessPlantTransformation(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType)
    {
        this.m_PlantGardeningContext.ProcessTransformation(otherTransformationComponent, actionType);
    }

    public void OnTapped()
    {
        // PerformTapAction's result is dropped here; callers who need it call PerformTapAction
        // directly.
        if (this.m_SoilComponent != null) // Must call OnTapped on Soil if Plant is a child of Soil
        {
            this.m_SoilComponent.OnTapped();
        }
        else
        {
            this.PerformTapAction();
        }
    }

    public bool PerformTapAction()
    {
        // Returns the current PlantState's answer, or false when there is no state or it is not a
        // PlantState.
        return this.m_PlantGardeningContext.OnTapped();
    }

    public void AnimateGrowth(GameEnums.eCropsState cropsState)
    {
        m_PlantAnimationController.AnimateState(cropsState, false);
    }

    public void DisablePlantComponents()
    {
        this.m_InteractiveObject.IsInteractable = false;
        this.m_InteractiveObject.IsIgnoredByInteractionManager = true;
    }

    public void EnablePlantComponents()
    {
        this.m_InteractiveObject.IsInteractable = true;
        this.m_InteractiveObject.IsIgnoredByInteractionManager = false;
    }
    
    /// <summary>
    /// Unlike IsPlantTransformationPossible, this asks the soil's TransformationComponent, passing
    /// false as the third argument; without a soil it returns false.
    /// </summary>
    public bool IsTransformationPossible(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType)
    {
        if (this.m_SoilComponent != null)
        {
            return this.m_SoilComponent.InteractiveObject.GetInteractiveComponent<TransformationComponent>().
                IsTransformationPossible(otherTransformationComponent, actionType, false);
        }
        return false;
    }

    /// <summary>
    /// Does nothing when the plant has no soil.
    /// </summary>
    public void ProcessTransformation(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType)
    {
        if (this.m_SoilComponent != null)
        {
            this.m_SoilComponent.InteractiveObject.GetInteractiveComponent<TransformationComponent>().
                ProcessTransformation(otherTransformationComponent, actionType, null);
        }
    }

    public void ProcessWateringCan()
    {
        // Zero height adjustment places the sparkle at the plant's own position.
        this.m_PlantGardeningContext.SparklePlantVFX(0f);
    }

    public void UpdateWithGrowthData(GrowthData growthData)
    {
        string currentStateID = this.m_PlantGardeningContext.CurrentState.StateID;
        string newStateID = growthData.PlantGrowthData.CurrentState;

        // Ignores data that matches the current state, and never moves a plant out of
        // "DeleteSelf". For example, current "DeleteSelf" with any new ID leaves the state
        // unchanged.
        if (newStateID != currentStateID
            && currentStateID != "DeleteSelf")
        {
            // Set before SetState so the entered state can read whether to play its start VFX.
            this.m_PlantGardeningContext.PlayStateStartVFX = true;
            this.m_PlantGardeningContext.SetState(newStateID);
        }
    }

    /// <summary>
    /// This should not be called, unless it has to be called after Initialize. 
    /// Normal update growth should be used. This just ignores VFX.
    /// </summary>
    /// <param name="growthData"></param>
    public void ApplyGrowthDataAfterInitialization(GrowthData growthData)
    {
        string currentStateID = this.m_PlantGardeningContext.CurrentState.StateID;
        string newStateID = growthData.PlantGrowthData.CurrentState;

        // Same comparison as UpdateWithGrowthData, but the state's start VFX are turned off.
        if (newStateID != currentStateID)
        {
            this.m_PlantGardeningContext.PlayStateStartVFX = false;
            this.m_PlantGardeningContext.SetState(newStateID);
        }
    }

    public void SaveRottenTelemetrySent()
    {
        // Stores true under this soil's key; requires a soil, because the key is built from its
        // SoilID.
        SaveManager.Instance.Save(string.Format(this.SAVE_TELEMETRY_ROTTEN_ALREADY_SENT_KEY_FORMAT, this.m_SoilComponent.SoilID), true);
    }

    public void ResetRottenTelemetrySent()
    {
        SaveManager.Instance.Save(string.Format(this.SAVE_TELEMETRY_ROTTEN_ALREADY_SENT_KEY_FORMAT, this.m_SoilComponent.SoilID), false);
    }

    public bool WasRottenTelemetrySent()
    {
        // Returns false when nothing has been saved under the key yet.
        return SaveManager.Instance.Load(string.Format(this.SAVE_TELEMETRY_ROTTEN_ALREADY_SENT_KEY_FORMAT, this.m_SoilComponent.SoilID), false);
    }

    /// <summary>
    /// Override current state with a hardcoded fake one for FTUX requirements
    /// </summary>
    /// <param name="currentState"></param>
    public void FTUXApplyFakeGrowthData(GameEnums.eCropsState currentState)
    {
        // Maps the crop-state enum to a state ID through the constant table; PlayStateStartVFX
        // keeps whatever value it was last given.
        this.m_PlantGardeningContext.SetState(GameConstants.Garden.CROPS_STATE_TO_STATE_ID[currentState]);
    }

    /// <summary>
    /// Sets status for highlighting/outlining this plant or not
    /// </summary>
    public void SetHighlight(bool status)
    {
        // Compares with the current highlight, so a call that would not change anything does
        // nothing; true applies a mesh outline, false clears it.
        if (status && !this.m_VisualBehaviourComponent.IsHighlightActivated)
        {
            this.m_VisualBehaviourComponent.SetHighLightMode(true, GameEnums.eVisualHighlightType.MESH_OUTLINE, InteractiveObjectHighlight.eHighlightType.DEFAULT);
        }
        else if (!status && this.m_VisualBehaviourComponent.IsHighlightActivated)
        {
            this.m_VisualBehaviourComponent.SetHighLightMode(false, GameEnums.eVisualHighlightType.NONE, InteractiveObjectHighlight.eHighlightType.DEFAULT);
        }
    }

    public void ApplyFertilizer()
    {
        // Goes straight to the soil; the context's ApplyFertilizer marks states to skip and then
        // calls this.
        this.m_SoilComponent.ApplyFertilizer();
    }

    public void StartHarvesting()
    {
        this.m_SoilComponent.StartHavestingOnSoil();
    }

    public void ManualTriggerHarvesting()
    {
        // Only a ripe state can be harvested manually; in any other state the call does nothing.
        RipePlantState ripePlantState = this.m_PlantGardeningContext.CurrentState as RipePlantState;
        if (ripePlantState != null)
        {
            ripePlantState.ManualTriggerHarvesting();
        }
    }

    /// <summary>
    /// Processing for logic here. Update non context related logic as needed here.
    /// </summary>
    protected void ProcessContextStatusChanged()
    {
        // Forwards context status changes to the soil when the plant has one.
        if (m_SoilComponent != null)
        {
            m_SoilComponent.ProcessPlantStateChanged();
        }
    }
    #endregion
}
