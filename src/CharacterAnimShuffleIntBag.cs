/*
 * Draws idle animation indices from the shuffle bag while skipping entries listed for an object
 * held in the left or right hand. NextAnimIndex picks the list by eExclusionType and passes it to
 * Next, which removes those entries from the current bag before drawing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


[Serializable]
public class CharacterAnimShuffleIntBag : ShuffleIntBag
{
    public enum eExclusionType
    {
        NONE,
        LEFT_HAND,
        RIGHT_HAND
    }


    [SerializeField]
    protected List<int> m_SpecialIdleExcludedWhenObjectInLeftHand = new List<int>();

    [SerializeField]
    protected List<int> m_SpecialIdleExcludedWhenObjectInRightHand = new List<int>();


    public int NextAnimIndex(eExclusionType exclusionType)
    {
        // Stays -1 only for a value outside the three enum cases.
        int nextAnimIndex = -1;

        switch(exclusionType)
        {
            case eExclusionType.NONE:
                nextAnimIndex = Next(null);
                break;
            case eExclusionType.LEFT_HAND:
                nextAnimIndex = Next(m_SpecialIdleExcludedWhenObjectInLeftHand);
                break;
            case eExclusionType.RIGHT_HAND:
                nextAnimIndex = Next(m_SpecialIdleExcludedWhenObjectInRightHand);
                break;
        }
        
        return nextAnimIndex;
    }
}
