using UnityEngine;
/// <summary>
/// A blooming tree. Shears have no effect on it, while the axe removes it.
/// </summary>
public class TreeBloomingPlantState : BloomingPlantState
{

    /// <summary>
    /// Constructor
    /// </summary>
    public TreeBloomingPlantState()
    {

    }

    /// <summary>
    /// Overrides the base class to define which Transformation Component Does what in the given Plant State
    /// </summary>
    /// <param name="otherTransformationComponent"></param>
    /// <param name="actionType"></param>
    /// <returns></returns>
    public override bool IsTransformationPossible(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType)
    {
        // Shears are rejected before the base check, so a blooming tree never passes shears on to
        // the base rules even if the base would accept them.
        if(otherTransformationComponent is ShearsTransformationComponent)
        {
            return false;
        }
        else if(base.IsTransformationPossible(otherTransformationComponent, actionType) ||
            (otherTransformationComponent is AxeTransformationComponent && actionType == GameEnums.eActionType.DROPPED_ON))
        {
            // The axe is accepted here even when the base refuses it, so a blooming tree can
            // always be felled by a drop.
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
        else if (otherTransformationComponent is AxeTransformationComponent && actionType == GameEnums.eActionType.DROPPED_ON)
        {
            // The axe skips the base transition and goes straight to the delete state; EndState
            // then moves to it.
            m_NextState = m_DeleteSelfPlantState;
            EndState();
        }
        else
        {
            // Any tool other than shears or a dropped axe follows the base blooming rules.
            base.ProcessTransformation(otherTransformationComponent, actionType);
        }
    }

    protected override void PlayStartStateVFX() { }
}
