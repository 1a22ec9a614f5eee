using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Implementation of <see cref="GardeningContext"/> for <see cref="PlantComponent"/>
/// </summary>
public class PlantGardeningContext : GardeningContext 
{
    #region VARIABLES
    /// <summary>
    /// Default height offset for tree effects, which start above the ground at the canopy.
    /// </summary>
    private const float TREE_PARTICLE_EFFECTS_HEIGHT_ADJUSTMENT = 3.7f;

    protected PlantComponent m_PlantComponent;
    protected Material m_CacheMaterial;
    protected bool m_IsHarvesting;
    /// <summary>
    /// Starts true so ordinary state changes play start effects unless a caller turns them off.
    /// </summary>
    protected bool m_playStateStartVFX = true;
    #endregion

    #region PROPERTIES
    public bool PlayStateStartVFX
    {
        get { return this.m_playStateStartVFX; }
        set { this.m_playStateStartVFX = value; }
    }

    public PlantComponent PlantComponent
    {
        get { return this.m_PlantComponent; }
    }

    public bool IsHarvesting
    {
        get { return this.m_IsHarvesting; }
        set { this.m_IsHarvesting = value; }
    }
    #endregion

    #region FUNCTIONS
    /// <summary>
    /// Called when the context needs to be initialized.
    /// </summary>
    /// <param name="plantComponent">The <see cref="PlantComponent"/> using this <see cref="PlantGardeningContext"/>.</param>
    public void Initialize(PlantComponent plantComponent)
    {
        m_PlantComponent = plantComponent;
        // The component is assigned before base initialization, since entering the first state may
        // use it.
        base.Initialize();
    }

    /// <summary>
    /// Called when the context needs to be initialized to a certain state.
    /// </summary>
    /// <param name="plantComponent">The <see cref="PlantComponent"/> using this <see cref="PlantGardeningContext"/>.</param>
    /// <param name="state">The <see cref="PlantState"/> to initialize to.</param>
    public void Initialize(PlantComponent plantComponent, string state)
    {
        Initialize(plantComponent);
        // A null or empty state keeps the default state chosen by base initialization.
        if (!string.IsNullOrEmpty(state))
        {
            SetState(state);
        }
        
    }

    public void SetAnimationState(GameEnums.eCropsState cropsState)
    {
        m_PlantComponent.AnimateGrowth(cropsState);
    }

    #region TRANSFORMATION
    public override bool IsTransformationPossible(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType)
    {
        if (m_CurrentState != null)
        {
            return m_CurrentState.IsTransformationPossible(otherTransformationComponent, actionType);
        }
        return false;
    }

    public override void ProcessTransformation(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType)
    {
        if (m_CurrentState != null)
        {
            m_CurrentState.ProcessTransformation(otherTransformationComponent, actionType);
        }
    }

    public bool OnTapped()
    {
        if (m_CurrentState != null && m_CurrentState is PlantState)
        {
            return ((PlantState)m_CurrentState).OnTapped();
        }
        return false;
    }

    /// <summary>
    /// Gets the <see cref="GameEnums.ePlantType"/> of this Context.
    /// </summary>
    /// <returns></returns>
    public GameEnums.ePlantType GetPlantType()
    {
        return m_PlantComponent.PlantType;
    }

    /// <summary>
    /// Clean up self when this plant should no longer be needed.
    /// </summary>
    public void DeleteSelf()
    {
        // The soil is told first so it can release the plot before this object is torn down.
        if (m_PlantComponent.SoilComponent != null)
        {
            m_PlantComponent.SoilComponent.OnPlantRemoved();
        }
        AudioManager.Instance.PlaySFX("BDH_Garden_PlantPoof", false, 0f, 1f);
        Cleanup();
        m_PlantComponent.InteractiveObject.StartDestruction(false);
    }
    #endregion

    /// <summary>
    /// Applies the fertilizer on this plant.
    /// </summary>
    public void ApplyFertilizer()
    {
        GameEnums.ePlantCategory plantCategory = GameEnums.ePlantCategory.NONE;

        if (SeedDataAccesser.GetSeedData().HasDataForPlantType(m_PlantComponent.PlantType))
        {
            plantCategory = SeedDataAccesser.GetSeedData().GetDataForPlantType(m_PlantComponent.PlantType).PlantCategory;
        }

        // Only process plant states and fake leaves if there is a plant category
        if (plantCategory != GameEnums.ePlantCategory.NONE)
        {
            if (GameConstants.Garden.FERTILIZER_PLANT_CATEGORY_TO_STATE_SKIP_DICTIONARY.ContainsKey(plantCategory))
            {
                List<string> statesToSkipList = GameConstants.Garden.FERTILIZER_PLANT_CATEGORY_TO_STATE_SKIP_DICTIONARY[plantCategory];
                // Every state listed for the category is set to skip itself after a delay of 1, so
                // fertilizer fast-forwards through those stages.
                for (int i = 0; i < m_States.Count; ++i)
                {
                    if (statesToSkipList.Contains(m_States[i].StateID))
                    {
                        ((PlantState)m_States[i]).AutoSkipState = true;
                        ((PlantState)m_States[i]).DelayBeforeSkip = 1;
                    }
                }
                // Ending the current state starts progression right away, so the new skip flags
                // take effect without waiting.
                m_CurrentState.EndState();
            }
        }

        // The soil is notified even when no category is found and no states were skipped.
        m_PlantComponent.ApplyFertilizer();
    }

    /// <summary>
    /// Starts harvesting process
    /// </summary>
    public void StartHarvesting()
    {
        m_PlantComponent.StartHarvesting();
    }

    #region PLANT VFX
    public override void Cleanup()
    {
        base.Cleanup();
        if (m_CacheMaterial != null)
        {
            // The cached material belongs to this context, so it is destroyed here instead of left
            // behind.
            Object.Destroy(m_CacheMaterial);
            m_CacheMaterial = null;
        }
    }

    /// <summary>
    /// Play Leaves Mesh Sprout VFX
    /// </summary>
    /// <param name="yAdjustment">Optional, height Height adjustment for the effect.</param>
    public void LeavesMeshSproutVFX(float yAdjustment = 0f, float meshParticleSize = 0)
    {
        // Without a leaf mesh and material, the plain sprout effect is played, so plants without
        // leaf assets still show feedback.
        if (m_PlantComponent.PlantLeafMesh == null || m_PlantComponent.PlantLeafMaterial == null)
        {
            LeavesSproutVFX(yAdjustment);
            return;
        }

        ParticleSystem particleSystem = GameServices.Instance.GameVFXService.GetVFX("LeavesMeshSproutParticleSystem", true);
        if (particleSystem != null)
        {
            // Start size changes only above 0.1, so the default 0 keeps the pooled system's own
            // size.
            if (meshParticleSize > 0.1f)
            {
                ParticleSystem.MainModule particleSystemMain = particleSystem.main;
                particleSystemMain.startSize = meshParticleSize;
            }
            
            ParticleSystemRenderer renderer = particleSystem.gameObject.GetComponent<ParticleSystemRenderer>();
            renderer.mesh = m_PlantComponent.PlantLeafMesh;
            renderer.sharedMaterial = m_PlantComponent.PlantLeafMaterial;

            if (m_PlantComponent.PlantVFXHeightAdjustmentAnchor == null)
            {
                particleSystem.transform.position = transform.position + new Vector3(0, yAdjustment, 0);
            }
            else
            {
                // An anchor overrides yAdjustment, placing the effect 0.5 above the anchor's
                // height at the plant's x and z.
                particleSystem.transform.position = new Vector3(transform.position.x, m_PlantComponent.PlantVFXHeightAdjustmentAnchor.position.y + 0.5f, transform.position.z);
            }
            

            particleSystem.Play();
        }
    }

    /// <summary>
    /// Play Tree Leaves Mesh Sprout VFX
    /// </summary>
    /// <param name="yAdjustment">Optional, heifht adjustment for the effect.</param>
    public void TreeLeavesMeshSproutVFX(float yAdjustment = TREE_PARTICLE_EFFECTS_HEIGHT_ADJUSTMENT, float meshParticleSize = 0)
    {
        // Same fallback as LeavesMeshSproutVFX, using the tree effect and its height offset.
        if (m_PlantComponent.PlantLeafMesh == null || m_PlantComponent.PlantLeafMaterial == null)
        {
            TreeLeavesSproutVFX(yAdjustment);
            return;
        }

        ParticleSystem particleSystem = GameServices.Instance.GameVFXService.GetVFX("TreeLeavesMeshSproutParticleSystem", true);
        if (particleSystem != null)
        {
            if (meshParticleSize > 0.1f)
            {
                ParticleSystem.MainModule particleSystemMain = particleSystem.main;
                particleSystemMain.startSize = meshParticleSize;
            }

            ParticleSystemRenderer renderer = particleSystem.gameObject.GetComponent<ParticleSystemRenderer>();
            renderer.mesh = m_PlantComponent.PlantLeafMesh;
            renderer.sharedMaterial = m_PlantComponent.PlantLeafMaterial;

            if (m_PlantComponent.PlantVFXHeightAdjustmentAnchor == null)
            {
                particleSystem.transform.position = transform.position + new Vector3(0, yAdjustment, 0);
            }
            else
            {
                particleSystem.transform.position = new Vector3(transform.position.x, m_PlantComponent.PlantVFXHeightAdjustmentAnchor.position.y + 0.5f, transform.position.z);
            }


            particleSystem.Play();
        }
    }

    /// <summary>
    /// Play Leaves Fallen VFX
    /// </summary>
    public void LeavesFallenVFX()
    {
        PlayVFX("LeavesFallenParticleSystem", 0f);
    }

    /// <summary>
    /// Play Sad Death VFX
    /// </summary>
    public void SadDeathVFX()
    {
        PlayVFX("PlantDisappearParticleSystem");
    }

    /// <summary>
    /// Play Sparkle Plant VFX
    /// </summary>
    /// <param name="yAdjustment">Optional, heifht adjustment for the effect.</param>
    public void SparklePlantVFX(float yAdjustment = 0f)
    {
        PlayVFX("WateredPlantSparkleVFX", yAdjustment);
    }
    #endregion

    /// <summary>
    /// Callback for when state changes.
    /// </summary>
    protected override void OnStateChanged()
    {
        // Base runs first so the soil sees the new state when notified.
        base.OnStateChanged();        
        if (m_PlantComponent != null &&
            m_PlantComponent.SoilComponent != null)
        {
            m_PlantComponent.SoilComponent.SoilContext.OnPlantStateChanged();
        }
    }

    #region PLANT VFX UTILITY FUNCTIONS
    /// <summary>
    /// Plays the leaves sprout VFX at the plants position without height adjustment.
    /// </summary>
    private void LeavesSproutVFX(float yAdjustment = 0f)
    {
        PlayVFX("LeavesSproutParticleSystem", yAdjustment);
    }

    /// <summary>
    /// Plays the tree leaves sprout VFX at the plants position with adjustment for tree
    /// </summary>
    private void TreeLeavesSproutVFX(float yAdjustment = TREE_PARTICLE_EFFECTS_HEIGHT_ADJUSTMENT)
    {
        PlayVFX("TreeLeavesSproutParticleSystem", yAdjustment);
    }

    /// <summary>
    /// A null pooled effect is skipped silently; positions are world-space, offset only on y.
    /// </summary>
    private void PlayVFX(string key, float yAdjustment = 0)
    {
        ParticleSystem particleSystem = GameServices.Instance.GameVFXService.GetVFX(key, true);
        if (particleSystem != null)
        {
            particleSystem.transform.position = transform.position + new Vector3(0, yAdjustment, 0);
            particleSystem.Play();
        }
    }
    #endregion
    #endregion
}
