/*
 * Tree variant of the plant animation controller that plays node animations itself for two leaf
 * transitions and leaves every other state change to the base class.
 */
using UnityEngine;
using System.Collections.Generic;


public class TreePlantAnimationController : PlantAnimationController
{
    public TreePlantAnimationController() : base()
    {

    }

    //------------------------------------------------------------
    // Public Methods
    //------------------------------------------------------------
    public override void AnimateState(GameEnums.eCropsState state, bool alwaysSnap = false)
    {
        // Handles only RIPE to TREE_MATURE_LEAVES and TREE_OLD_RIPE to TREE_OLD_LEAVES, and only
        // when alwaysSnap is false. Each node for the new state is animated, then the visual
        // behaviour and m_CurrentState are updated.
        if( !alwaysSnap && 
            ((state == GameEnums.eCropsState.TREE_MATURE_LEAVES && m_CurrentState == GameEnums.eCropsState.RIPE) 
            || (state == GameEnums.eCropsState.TREE_OLD_LEAVES && m_CurrentState == GameEnums.eCropsState.TREE_OLD_RIPE)) ) 
        {
            List<PlantAnimationNode> _nodesToAnimate = GetAnimationNodesForState( state );
            for (int i = 0; i < _nodesToAnimate.Count; i++)
            {
                _nodesToAnimate[i].Animate();
            }
            _nodesToAnimate.Clear();
            UpdateVisualBehavior( state );
            m_CurrentState = state;
        }
        else
        {
            base.AnimateState(state, alwaysSnap);  
        }
        
    }
}
