/*
 * One stop in the camera chain walked by ShowcaseSnappingMode, which reads its settings read-only.
 * Its transform gives the camera pose when snapped, and the previous and next links name the
 * neighboring nodes. A null clip for a direction makes the mode hide that arrow and refuse the
 * move. The icon strings supply the room icon's sprite names.
 */
using UnityEngine;

public class SnappingNode : MonoBehaviour
{
    /// <summary>
    /// ShowcaseSnappingMode plays this clip backward from its end when moving to m_PreviousNode;
    /// m_ToNextNodeClip plays forward.
    /// </summary>
    [SerializeField] protected AnimationClip m_ToPreviousNodeClip;
    [SerializeField] protected AnimationClip m_ToNextNodeClip;
    [SerializeField] protected SnappingNode m_PreviousNode;
    [SerializeField] protected SnappingNode m_NextNode;
    [SerializeField] protected ShowcaseRoom m_ShowcaseRoom;
    [SerializeField] protected string m_RoomIconUpString;
    [SerializeField] protected string m_RoomIconDownString;
    [SerializeField, Header("Snapping Node - Zoom Parameters")] protected bool m_LookAtZoomAnchorDuringTransition;

    public AnimationClip ToPreviousNodeClip
    {
        get
        {
            return m_ToPreviousNodeClip;
        }
    }

    public AnimationClip ToNextNodeClip
    {
        get
        {
            return m_ToNextNodeClip;
        }
    }

    public SnappingNode PreviousNode
    {
        get
        {
            return m_PreviousNode;
        }
    }

    public SnappingNode NextNode
    {
        get
        {
            return m_NextNode;
        }
    }

    public ShowcaseRoom ShowcaseRoom
    {
        get
        {
            return m_ShowcaseRoom;
        }
    }

    public string RoomIconUpString
    {
        get
        {
            return m_RoomIconUpString;
        }
    }

    public string RoomIconDownString
    {
        get
        {
            return m_RoomIconDownString;
        }
    }

    public bool LookAtZoomAnchorDuringTransition
    {
        get { return m_LookAtZoomAnchorDuringTransition; }
    }
}
