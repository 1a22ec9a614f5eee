/*
 * Serializable settings for an expand or collapse motion: separate durations and eases, the anchor
 * to move and the direction. Every member is a plain field behind a get/set property, with no
 * logic.
 */
using UnityEngine;
using DG.Tweening;

[System.Serializable]
public class ExpandableParameters  {
    /// <summary>
    /// This enum is a different type from ExpandableLimitsData.eDirection despite the same name and
    /// values.
    /// </summary>
    public enum eDirection{ HORIZONTAL, VERTICAL }

    /// <summary>
    /// Both durations default to zero until set in the inspector or through the properties.
    /// </summary>
    [SerializeField] private float m_ExpandTime = 0f;
    [SerializeField] private float m_CollapseTime = 0f;
    /// <summary>
    /// Used by ExpandableLimitsData.GetAnchorToMove as the key into its anchor dictionary.
    /// </summary>
    [SerializeField] private LimitsData.eAnchors m_AnchorType;
    [SerializeField] private Ease m_ExpandEaseType = Ease.Linear;
    [SerializeField] private Ease m_CollapseEaseType = Ease.Linear;
    [SerializeField] private eDirection m_ExpandDirection =  eDirection.VERTICAL;

    //--------------------------------------------------------------
    // Getters Setters
    //--------------------------------------------------------------
    public LimitsData.eAnchors AnchorType{
        get{ return m_AnchorType; }
        set{ m_AnchorType = value; }
    }

    public Ease ExpandEaseType{
        get { return m_ExpandEaseType; }
        set { m_ExpandEaseType = value; }
    }

    public Ease CollapseEaseType{
        get { return m_CollapseEaseType; }
        set { m_CollapseEaseType = value; }
    }

    public float ExpandTime{
        get { return m_ExpandTime; }
        set { m_ExpandTime = value; }
    }

    public float CollapseTime{
        get { return m_CollapseTime; }
        set { m_CollapseTime = value; }
    }

    public eDirection ExpandDirection{
        get { return m_ExpandDirection; }
        set { m_ExpandDirection = value; }
    }
}
