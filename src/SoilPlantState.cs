/*
 * Handles the planted soil stage, where the soil passes most decisions to the PlantComponent
 * growing in it. That plant component accepts and processes transformations, while this state
 * shows or hides a destroy icon for tools that would remove the plant. When the plant is removed,
 * the state ends with CLEAN as the next soil type. PlantStatusChanged repositions foliage objects
 * and swaps visuals as the plant changes. A watering can counts only while a plant that is not in
 * its Rotten state is present.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class SoilPlantState : SoilState
{
    #region Constants
    /// <summary>
    /// A fraction p maps linearly between MIN and MAX: p = 0 gives -0.3, p = 1 gives -0.146, and p
    /// = 0.5 gives -0.3 + 0.5 × 0.154 = -0.223.
    /// </summary>
    protected const float FOLLIAGE_HEIGHT_MAX = -0.146f;
    protected const float FOLLIAGE_HEIGHT_MIN = -0.3f;

    /// <summary>
    /// The leaves use the same mapping over their own range: p = 0.5 gives -1.4 + 0.5 × 0.9 =
    /// -0.95.
    /// </summary>
    protected const float FOLLIAGE_LEAVES_HEIGHT_MIN = -1.4f;
    protected const float FOLLIAGE_LEAVES_HEIGHT_MAX = -0.5f;

    protected const float LEAVES_PERCENT = 0.4f;
    protected const float BLOOMING_PERCENT = 0.66f;
    protected const float RIPE_PERCENT = 1f;

    protected const float TWEEN_DURATION = 0.5f;
    #endregion // constants

    #region Variables
    [Header("SoilPlantState")]
    [SerializeField]
    protected VisualBehaviourComponent m_VisualBehaviorComponent;
    [SerializeField]
    protected GameObject m_DestroyIcon;
    [SerializeField]
    protected GameObject m_GardenFolliage;
    [SerializeField]
    protected GameObject m_GardenFolliageLeaves;
    [SerializeField]
    protected List<MeshFilter> m_FolliageSoilMeshFilters = new List<MeshFilter>();
    [SerializeField]
    protected List<MeshRenderer> m_FolliageSoilMeshRenderers = new List<MeshRenderer>();

    protected Sequence m_Sequence;
    #endregion // variables

    #region properties
    /// <summary>
    /// Resolved through the soil context on every access. It is null when no plant is in the soil,
    /// so the callers below check it.
    /// </summary>
    private PlantComponent CurrentPlantComponent { get { return CurrentSoilContext.SoilComponent.PlantComponent; } }
    #endregion // properties

    #region MonoBehavior fucntion
    protected void OnDestroy()
    {
        m_Sequence.Destroy();
    }
    #endregion // MonoBehavior function

    #region state methods
    public override void StartState()
    {
        base.StartState();

        // Only play sound when not initializing the state
        if (!ApplicationServices.Instance.LoadingScreenService.IsShowing)
        {
            AudioManager.Instance.PlaySFX("TORROFEN_Garden_TreeGrow_1", false, 0f, 1f);
        }
    }

    public override void EndState()
    {
        // The base call already moves the context to the next state, so the destroy icon is hidden
        // after the switch.
        base.EndState();

        if (m_DestroyIcon != null)
        {
            m_DestroyIcon.SetActive(false);
        }
    }

    public override bool IsTransformationPossible(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType)
    {
        if (!base.IsTransformationPossible(otherTransformationComponent, actionType))
        {
            return false;
        }

        if(m_isProcessingWateringCan)
        {
            return true;
        }

        // The plant component decides whether the tool and action apply. When it refuses, false is
        // returned and the icon is left untouched.
        if (CurrentPlantComponent != null
            && CurrentPlantComponent.IsPlantTransformationPossible(otherTransformationComponent, actionType))
        {
            if (m_VisualBehaviorComponent != null && m_VisualBehaviorComponent.IsHighlightActivated)
            {
                // The icon appears only while highlighting is active, for a tool that would remove
                // the plant: an axe on a tree, shears on a tree not in RipePlantState, or shears
                // on any other category. Any other tool leaves the icon as it was; with
                // highlighting off, the icon is hidden.
                GameEnums.ePlantCategory plantCategory = SeedDataAccesser.GetSeedData().GetDataForPlantType(CurrentPlantComponent.PlantType).PlantCategory;

                if ((plantCategory == GameEnums.ePlantCategory.TREES && otherTransformationComponent is AxeTransformationComponent) || 
                    (plantCategory == GameEnums.ePlantCategory.TREES && otherTransformationComponent is ShearsTransformationComponent && !(CurrentPlantComponent.PlantContext.CurrentState is RipePlantState)) || 
                    (plantCategory != GameEnums.ePlantCategory.TREES && otherTransformationComponent is ShearsTransformationComponent))
                {
                    if (m_DestroyIcon != null)
                    {
                        m_DestroyIcon.SetActive(true);
                    }
                }
            }
            else if (m_DestroyIcon != null)
            {
                m_DestroyIcon.SetActive(false);
            }

            // True is returned whenever the plant component accepts, whether or not the icon was
            // shown.
            return true;
        }

        return false;
    }

    public override void ProcessTransformation(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType)
    {
        base.ProcessTransformation(otherTransformationComponent, actionType);
        // A watering-can interaction stops here, before reaching the plant component and before
        // the icon is hidden.
        if (m_isProcessingWateringCan)
        {
            return;
        }
        if (CurrentPlantComponent != null)
        {
            CurrentPlantComponent.ProcessPlantTransformation(otherTransformationComponent, actionType);
        }

        // Once the transformation has been passed on, the icon is hidden whatever its outcome.
        if (m_DestroyIcon != null)
        {
            m_DestroyIcon.SetActive(false);
        }
    }
    #endregion // state methods

    public void OnPlantRemoved()
    {
        ShowDebugMessage("Plant has been removed");
        // Removal sends the soil back to CLEAN. The value is stored before EndState moves the
        // context on.
        m_NextDestionationSoilType = GameEnums.eGardenSoilType.CLEAN;
        EndState();
    }

    public void PlantStatusChanged(PlantComponent plant, string plantState)
    {
        // Update garden folliage position
        if(m_GardenFolliage != null)
        {
            // The category stays NONE when the plant is null or its type is missing from the map,
            // which leads to the reset branch below.
            GameEnums.ePlantCategory plantCategory = GameEnums.ePlantCategory.NONE;
            if (plant != null && GameConstants.Garden.PLANT_TYPE_TO_CATEGORY.ContainsKey(plant.PlantType))
            {
                plantCategory = GameConstants.Garden.PLANT_TYPE_TO_CATEGORY[plant.PlantType];
            }

            // Only crops and flowers get a tween sequence. Any other category, or a null plant,
            // sets the foliage to its minimum heights.
            if(plant != null && (plantCategory == GameEnums.ePlantCategory.CROPS || plantCategory == GameEnums.ePlantCategory.FLOWERS))
            {
                // Cancel current sequence
                m_Sequence.Destroy();

                m_Sequence = DOTween.Sequence();

                float percent = 0f;

                if (percent > 0)
                {
                    float newHeight = (percent * (FOLLIAGE_HEIGHT_MAX - FOLLIAGE_HEIGHT_MIN)) + FOLLIAGE_HEIGHT_MIN;
                    float leavesNewHeight = (percent * (FOLLIAGE_LEAVES_HEIGHT_MAX - FOLLIAGE_LEAVES_HEIGHT_MIN)) + FOLLIAGE_LEAVES_HEIGHT_MIN;

                    m_Sequence.Append(m_GardenFolliage.transform.DOLocalMoveY(newHeight, TWEEN_DURATION));
                    if (m_GardenFolliageLeaves != null)
                    {
                        m_Sequence.Join(m_GardenFolliageLeaves.transform.DOLocalMoveY(leavesNewHeight, TWEEN_DURATION));
                    }

                    SwapVisualWithFolliage();
                }           
                else
                {
                    // Heights are set directly here rather than tweened, and only the Y of each
                    // local position changes.
                    if (m_GardenFolliageLeaves != null)
                    {
                        m_GardenFolliageLeaves.transform.localPosition = new Vector3(m_GardenFolliageLeaves.transform.localPosition.x, FOLLIAGE_LEAVES_HEIGHT_MIN, m_GardenFolliageLeaves.transform.localPosition.z);
                    }

                    m_GardenFolliage.transform.localPosition = new Vector3(m_GardenFolliage.transform.localPosition.x, FOLLIAGE_HEIGHT_MIN, m_GardenFolliage.transform.localPosition.z);
                    VisualSwapOnStateChange();
                }
            }
            else
            {
                if (m_GardenFolliageLeaves != null)
                {
                    m_GardenFolliageLeaves.transform.localPosition = new Vector3(m_GardenFolliageLeaves.transform.localPosition.x, FOLLIAGE_LEAVES_HEIGHT_MIN, m_GardenFolliageLeaves.transform.localPosition.z);
                }

                m_GardenFolliage.transform.localPosition = new Vector3(m_GardenFolliage.transform.localPosition.x, FOLLIAGE_HEIGHT_MIN, m_GardenFolliage.transform.localPosition.z);
                VisualSwapOnStateChange();
            }
        }
    }

    protected override void ResetVisuals(bool visualEnabled = false)
    {
        base.ResetVisuals(visualEnabled);
        // Each foliage soil renderer gets the same enabled value passed to the base. With the
        // default argument, they are all hidden.
        for (int i = 0; i < m_FolliageSoilMeshRenderers.Count; ++i)
        {
            MeshRenderer meshRenderer = m_FolliageSoilMeshRenderers[i];
            meshRenderer.enabled = visualEnabled;
        }
    }

    protected void SwapVisualWithFolliage()
    {
        // The owning context must be a SoilContext, because it is cast before its soil component
        // is read.
        VisualBehaviourComponent visualBehaviourComponent = (m_GardeningContext as SoilContext).SoilComponent.InteractiveObject.GetInteractiveComponent<VisualBehaviourComponent>();
        if(visualBehaviourComponent != null) 
        {
            // The old visuals are hidden while still registered, the lists are replaced with the
            // foliage soil meshes, and only then are the visuals shown again.
            visualBehaviourComponent.HideAllVisuals();
            visualBehaviourComponent.ClearAllMeshFiltersAndRenderers();
            visualBehaviourComponent.AddMeshFilters(m_FolliageSoilMeshFilters);
            visualBehaviourComponent.AddMeshRenderers(m_FolliageSoilMeshRenderers);
            visualBehaviourComponent.ShowAllVisuals();
        }
    }

    protected override void UpdateIsProcessingWateringCanStatus(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType)
    {
        var plantInCrop = CurrentSoilContext.SoilComponent.PlantComponent;
        // The flag starts true only for a watering can with DROPPED_ON or DRAG_OVER.
        m_isProcessingWateringCan =
            otherTransformationComponent is WateringCanTransformationComponent
            && (actionType == GameEnums.eActionType.DROPPED_ON || actionType == GameEnums.eActionType.DRAG_OVER);

        // The flag is then cleared unless a plant is present and its plant state ID is not Rotten.
        // The null test runs first, so a missing plant never reaches PlantContext. For example, a
        // watering can dropped on a rotten plant leaves the flag false, so
        // IsTransformationPossible falls through to the plant component check.
        m_isProcessingWateringCan &= plantInCrop != null && plantInCrop.PlantContext.CurrentState.StateID != "Rotten";
    }
}
