/*
 * Gives a stackable a position offset that applies only when its parent stackable is also an
 * OffsetStackableComponent carrying the same offset tag. The offset is the vector from this
 * object's anchor to the object's position.
 */
using UnityEngine;


public class OffsetStackableComponent : StackableComponent
{
    public enum eOffsetType
    {
        NONE,
        HANGING
    }

    [Tooltip("The offset tag, to match with parent and children stackables.")]
    [SerializeField]
    private eOffsetType m_OffsetType;
    public eOffsetType OffsetType {
        get{ return m_OffsetType; }
    }

    [Tooltip("The anchor specifying the offset with regards to the PARENT.")]
    [SerializeField]
    private Transform m_OffsetAnchor;

    /// <summary>
    /// No parent, or a parent of another stackable type, gives Vector3.zero.
    /// </summary>
    public override Vector3 GetModifiedOffset()
    {
        if (m_ParentStackableComponent != null && m_ParentStackableComponent is OffsetStackableComponent)
        {
            OffsetStackableComponent parent = m_ParentStackableComponent as OffsetStackableComponent;
            return GetOffsetForType(parent.OffsetType);
        }

        return Vector3.zero;
    }

    private Vector3 GetOffsetForType(eOffsetType type)
    {
        // A tag mismatch or a missing anchor gives Vector3.zero.
        if(type == m_OffsetType && m_OffsetAnchor != null)
        {
            // For example, an object at (0,2,0) with its anchor at (0,2.5,0) returns (0,-0.5,0).
            return InteractiveObject.transform.position - m_OffsetAnchor.position;
        }

        return Vector3.zero;
    }
}
