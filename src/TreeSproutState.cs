using UnityEngine;
/// <summary>
/// A plant after the player has planted it
/// This is state after planting, you can Fertilize the plant.
/// The following are the legal states that can occur from this instance.
///  
/// eActionType.DRAGGING_OFF_OBJECT with Shears -> m_DeleteSelfPlantState
/// eActionType.DROPPED_ON with Shears -> m_DeleteSelfPlantState
/// 
/// eActionType.DROPPED_ON with Fertilizer -> m_CurrentState
/// 
/// </summary>
public class TreeSproutState : PlantState
{

    public TreeSproutState() { }

    protected override GameEnums.eCropsState m_CropsState { get { return GameEnums.eCropsState.TREE_SPROUT; } }

    /// <summary>
    /// Overrides the base class to define which Transformation Component Does what in the given Plant State
    /// </summary>
    /// <param name="otherTransformationComponent"></param>
    /// <param name="actionType"></param>
    /// <returns></returns>
    public override bool IsTransformationPossible(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType)
    {
        if (base.IsTransformationPossible(otherTransformationComponent, actionType))
        {
            // The base gate must pass first, then only shears on any action or fertilizer on a
            // drop are accepted.
            if (otherTransformationComponent is ShearsTransformationComponent ||
               (otherTransformationComponent is FertilizerTransformationComponent && actionType == GameEnums.eActionType.DROPPED_ON))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Overrides the base class to define the transitions between states once an action has occurred
    /// </summary>
    /// <param name="otherTransformationComponent"></param>
    /// <param name="actionType"></param>
    /// <returns></returns>
    public override void ProcessTransformation(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType)
    {
        base.ProcessTransformation(otherTransformationComponent, actionType);

        // Shears on a sprout remove it rather than harvest, because a sprout has no fruit.
        if (otherTransformationComponent is ShearsTransformationComponent)
        {
            //Destroy the plant with the delete self state
            m_NextState = m_DeleteSelfPlantState;
            EndState();
        }
        else if (otherTransformationComponent is FertilizerTransformationComponent && actionType == GameEnums.eActionType.DROPPED_ON)
        {
            CurrentPlantGardeningContext.ApplyFertilizer();
        }
    }

    protected override void PlayStartStateVFX() { }
}
