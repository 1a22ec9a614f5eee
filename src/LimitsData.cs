using System;
using System.Collections.Generic;
using UnityEngine;

//--------------------------------------------------------------
// LimitsData.cs
// 
// This is the data structure of the 4 anchors that make up the limit bounds for several expandable element classes.
// This was made to make an easy to use interface instead of storing 4 anchors at a time and passing those around together
// and allows for serialization inspection and saved anchor settings for easier debugging and a better integrated interface.
//
// To order the Limits Anchors they will always be Top, Bottom, Right and Left -- these anchors will be stored and passed
// within this class
//--------------------------------------------------------------
[Serializable]
public class LimitsData {
    //--------------------------------------------------------------
    // Enums
    //--------------------------------------------------------------
    public enum eAnchors{ TOP, BOTTOM, RIGHT, LEFT }

    //--------------------------------------------------------------
    // Serialized Members
    //--------------------------------------------------------------
    [SerializeField, Header("Limits Parameters")] protected Transform m_TopAnchor = null;
    [SerializeField] protected Transform m_BottomAnchor = null;
    /// <summary>
    /// Right and left anchors are kept separately; ExpandableLimitsData maps them swapped when
    /// choosing which anchor to move.
    /// </summary>
    [SerializeField] protected Transform m_RightAnchor = null;
    [SerializeField] protected Transform m_LeftAnchor = null;

    //--------------------------------------------------------------
    // Private Members
    //--------------------------------------------------------------
    protected Dictionary<eAnchors, Transform> m_AnchorReference;

    // ---------------------------------------------------------------------
    // Getters Setters
    // ---------------------------------------------------------------------
    public Transform TopAnchor{
        get { return m_TopAnchor; }
        set { m_TopAnchor = value; }
    }

    public Transform BottomAnchor{
        get { return m_BottomAnchor; }
        set { m_BottomAnchor = value; }
    }

    public Transform RightAnchor{
        get { return m_RightAnchor; }
        set { m_RightAnchor = value; }
    }

    public Transform LeftAnchor{
        get { return m_LeftAnchor; }
        set { m_LeftAnchor = value; }
    }
}
