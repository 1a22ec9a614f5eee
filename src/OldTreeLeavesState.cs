using UnityEngine;
/// <summary>
/// The last state after harvesting this state will allow the player to apply fertilizer to start the plant's growth cycle again while allowing the axe to remove it.
/// This is the plant's state once it has reached its maximum life span.
/// </summary>
public class OldTreeLeavesState : TreeMatureLeavesState
{
    public OldTreeLeavesState() { }

    /// <summary>
    /// Only the reported crop state differs from the mature leaves state, so the fertilizer and axe
    /// rules are inherited unchanged.
    /// </summary>
    protected override GameEnums.eCropsState m_CropsState
    {
        get
        {
            return GameEnums.eCropsState.TREE_OLD_LEAVES;
        }
    }

    /// <summary>
    /// No particle system is played for this state.
    /// </summary>
    protected override void PlayStartStateVFX()
    {
    }
}
