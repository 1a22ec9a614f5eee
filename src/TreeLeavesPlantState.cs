using UnityEngine;
/// <summary>
/// A plant that can be used as decoration.
/// The following are the legal states that can occur from this instance.
/// 
/// eActionType.DROPPED_ON with Axe -> m_DeleteSelfPlantState
/// 
/// </summary>
public class TreeLeavesPlantState : LeavesPlantState
{
    public TreeLeavesPlantState() { }

    public override bool IsTransformationPossible(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType)
    {
        // Shears are refused before the base check, as on the blooming tree.
        if(otherTransformationComponent is ShearsTransformationComponent)
        {
            return false;
        }
        else if(base.IsTransformationPossible(otherTransformationComponent, actionType) ||
            (otherTransformationComponent is AxeTransformationComponent && actionType == GameEnums.eActionType.DROPPED_ON))
        {
            return true;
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
        if (otherTransformationComponent is ShearsTransformationComponent)
        {
            //Do nothing
        }
        else
        {
            base.ProcessTransformation(otherTransformationComponent, actionType);

            //Axe is now used on every possible stage to allow for the deleting of a plant
            if (otherTransformationComponent is AxeTransformationComponent && actionType == GameEnums.eActionType.DROPPED_ON)
            {
                m_NextState = m_DeleteSelfPlantState;
                EndState();
            }
        }
    }

    protected override void PlayStartStateVFX() { }
}
