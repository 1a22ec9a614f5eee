using UnityEngine;
/// <summary>
/// Old version of the of a plant that can be harvested for its fruit.
/// The following are the legal states that can occur from this instance.
/// 
/// eActionType.DRAGGING_OFF_OBJECT with Shears -> m_LeavesPlantState
/// eActionType.DROPPED_ON with Shears -> m_LeavesPlantState
/// 
/// </summary>
public class OldTreeRipePlantState : TreeRipePlantState
{
    public OldTreeRipePlantState() { }

    protected override GameEnums.eCropsState m_CropsState { get { return GameEnums.eCropsState.TREE_OLD_RIPE; } }

    /// <summary>
    /// Overrides the base class to define which Transformation Component Does what in the given Plant State
    /// </summary>
    /// <param name="otherTransformationComponent"></param>
    /// <param name="actionType"></param>
    /// <returns></returns>
    public override bool IsTransformationPossible(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType)
    {
        // Fertilizer is refused outright for an old ripe tree, whatever the base ripe rules would
        // allow.
        if (otherTransformationComponent is FertilizerTransformationComponent)
        {
            return false;
        }
        else
        {
            return base.IsTransformationPossible(otherTransformationComponent, actionType);
        }
    }

    /// <summary>
    /// Overrides the base class to define the transitions between states once an action has occurred
    /// </summary>
    /// <param name="otherTransformationComponent"></param>
    /// <param name="actionType"></param>
    /// <returns></returns>
    public override void ProcessTransformation(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType)
    {
        // This mirrors the check above, so fertilizer that still reaches here is ignored rather
        // than passed to the ripe harvest logic.
        if(otherTransformationComponent is FertilizerTransformationComponent)
        {
            //Do nothing, these aren't necessarily needed
        }
        else
        {
            base.ProcessTransformation(otherTransformationComponent, actionType);
        }
    }

    /// <summary>
    /// Override to add game specific logic to begin executing the plant state
    /// </summary>
    public override void StartState()
    {
        base.StartState();

        // Silent while loading, the same as the mature leaves sound.
        if (!ApplicationServices.Instance.LoadingScreenService.IsShowing)
        {
            AudioManager.Instance.PlaySFX("BDH_Garden_TreeGrow_3", false);
        }
    }

    protected override void PlayStartStateVFX() { }
}
