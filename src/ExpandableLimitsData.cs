using UnityEngine;
using System.Collections.Generic;

//--------------------------------------------------------------
// ExpandableLimitsData.cs
// 
// This file builds ontop of the LimitsData class we made by extending that file, it contains the 4 direction anchors
// as well as relative settings for the expandable objects' expanded direction and rate.
//
// This has been written in such a way that the top, bottom, left and right anchrs are expected to stay relative to each other
// so before you make this an expandable limit card, make sure it is set up correctly limits bounds
//--------------------------------------------------------------

[System.Serializable]
public class ExpandableLimitsData : LimitsData{
    public enum eDirection{ HORIZONTAL, VERTICAL }

    //--------------------------------------------------------------
    // Serialized Members
    //--------------------------------------------------------------
    [SerializeField] protected ExpandableParameters m_ExpandableParameters = null;

    //--------------------------------------------------------------
    // Getters Setters
    //--------------------------------------------------------------
    public ExpandableParameters ExpandableParameters{
        get { return m_ExpandableParameters; }
        set { m_ExpandableParameters = value; }
    }

    //--------------------------------------------------------------
    // Public Helper Functions
    //--------------------------------------------------------------
    public Transform GetAnchorToMove(){
        // The lookup is built once and keeps the anchor Transforms present on that first call;
        // assigning anchors afterwards does not update it.
        if(m_AnchorReference == null){
            // RIGHT maps to the left anchor and LEFT to the right anchor, so AnchorType picks from
            // the opposite side.
            m_AnchorReference = new Dictionary<LimitsData.eAnchors, Transform>{
                { LimitsData.eAnchors.TOP,  this.TopAnchor },
                { LimitsData.eAnchors.BOTTOM,  this.BottomAnchor },
                { LimitsData.eAnchors.RIGHT,  this.LeftAnchor },
                { LimitsData.eAnchors.LEFT,  this.RightAnchor }
            };
        }

        // Throws if ExpandableParameters is null.
        return m_AnchorReference[ m_ExpandableParameters.AnchorType ];
    }
}
