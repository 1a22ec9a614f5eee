using UnityEngine;
/// <summary>
/// The last state after harvesting this state will allow the player to apply fertilizer to start the plant's growth cycle again while allowing the axe to remove it.
/// </summary>
public class TreeMatureLeavesState : PlantState
{

    public TreeMatureLeavesState() { }


    protected override GameEnums.eCropsState m_CropsState { get { return GameEnums.eCropsState.TREE_MATURE_LEAVES; } }

    /// <summary>
    /// Overrides the base class to define which Transformation Component Does what in the given Plant State
    /// </summary>
    /// <param name="otherTransformationComponent"></param>
    /// <param name="actionType"></param>
    /// <returns></returns>
    public override bool IsTransformationPossible(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType)
    {
        // The base check acts as a gate: a tool the base refuses is never allowed here, even the
        // fertilizer or axe.
        if(!base.IsTransformationPossible(otherTransformationComponent, actionType))
        {
            return false;
        }
        else if((otherTransformationComponent is FertilizerTransformationComponent && actionType == GameEnums.eActionType.DROPPED_ON) ||
            ((otherTransformationComponent is AxeTransformationComponent &&  actionType == GameEnums.eActionType.DROPPED_ON) ))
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
        base.ProcessTransformation(otherTransformationComponent, actionType);

        // The base transition has already run above, so fertilizer and axe handling come after
        // whatever the base does.
        if (otherTransformationComponent is FertilizerTransformationComponent && actionType == GameEnums.eActionType.DROPPED_ON)
        {
            // Fertilizer leaves the state unchanged and only updates the gardening context.
            CurrentPlantGardeningContext.ApplyFertilizer();
        }
       else if (otherTransformationComponent is AxeTransformationComponent && actionType == GameEnums.eActionType.DROPPED_ON)
        {
            //Use Axe
            m_NextState = m_DeleteSelfPlantState;
            // Setting the next state first matters because EndState moves to it.
            EndState();
        }
    }

    /// <summary>
    /// Override to add game specific logic to begin executing the plant state
    /// </summary>
    public override void StartState()
    {
        base.StartState();

        // The growth sound is skipped while the loading screen shows, so restoring a saved garden
        // does not play it for every tree.
        if(!ApplicationServices.Instance.LoadingScreenService.IsShowing)
        {
            AudioManager.Instance.PlaySFX("BDH_Garden_TreeGrow_2", false);
        }
    }

    /// <summary>
    /// No particle system is played for this state.
    /// </summary>
    protected override void PlayStartStateVFX()
    {
    }
}
