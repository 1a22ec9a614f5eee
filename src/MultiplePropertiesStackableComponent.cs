using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This component allows to add multiple types of stackable object on the same Stackable component.
/// Ex: Some stackable object could be stack only at certain anchor points and only accept few types of items.
/// </summary>
public class MultiplePropertiesStackableComponent : StackableComponent
{
    #region Private variables
    //--------------------------------------------------

    [SerializeField] protected List<AnchorProperties> m_PropertiesPerAnchors;

    #endregion

    #region Public Methods
    //--------------------------------------------------
    public override bool IsInteractiveObjectAcceptable(InteractiveObject interactiveObject, bool ignoreReceivingItemStatus = false)
    {
        // The per-anchor rules are checked first, and the base rules only if those pass.
        if (AllowStackableObject(interactiveObject))
        {
            return base.IsInteractiveObjectAcceptable(interactiveObject, ignoreReceivingItemStatus);
        }

        return false;
    }

    public override bool StackChild(StackableComponent newStackableComponent, bool snapChild = false, float customDuration = 0, int forcedAnchorIndex = -1, bool playSFX = true)
    {
        if (AllowStackableObject(newStackableComponent.InteractiveObject, forcedAnchorIndex))
        {
            // playSFX is not passed on, so the base always gets its default.
            return base.StackChild(newStackableComponent, snapChild, customDuration, forcedAnchorIndex);
        }

        return false;
    }
    //--------------------------------------------------
    #endregion

    #region Private Methods
    //--------------------------------------------------
    /// <summary>
    /// Each group of properties can allow a set of attributes and have a set of anchors associated
    /// see InteractiveObjectHelper.AttributeListIntersectionCheck for how multiple attributes are treated in a set
    /// </summary>
    protected bool AllowStackableObject(InteractiveObject obj, int forcedAnchorIndex = -1)
    {
        Transform closestAnchor = null;

        // With no forced anchor, the check uses the anchor nearest to the object.
        if(forcedAnchorIndex == -1)
        {
            closestAnchor = FindClosestAnchor(obj.transform.position, obj, false);
        }
        else
        {
            // A forced index must be inside the m_Anchors range.
            closestAnchor = m_Anchors[forcedAnchorIndex];
        }

        // Passes if any group that holds this anchor allows the object's attributes, so groups add
        // to each other.
        for (int i = 0; i < m_PropertiesPerAnchors.Count; i++)
        {
            if (m_PropertiesPerAnchors[i].m_AnchorsGroup.Contains(closestAnchor))
            {
                if (InteractiveObjectHelper.AttributeListIntersectionCheck(m_PropertiesPerAnchors[i].m_AttributesAllowed, obj.Attributes))
                {
                    return true;
                }
            }
        }
        // An anchor that is in no group rejects everything, and so does a null closest anchor.
        return false;
    }

    //--------------------------------------------------
    #endregion

    #region Structure
    //--------------------------------------------------
    [System.Serializable]
    protected struct AnchorProperties
    {
        /// <summary>
        /// Anchors can belong to more than one group.
        /// </summary>
        public List<Transform> m_AnchorsGroup;
        public List<GameEnums.eAttributes> m_AttributesAllowed;
    }

    //--------------------------------------------------
    #endregion
}
