/*
 * Tracks which flower sits on which anchor of a bouquet. StackChild and UnStackChild call the base
 * anchor-group logic and, only on success, update two maps: one from stackable to anchor index,
 * and one from anchor index to the flower's CachedFormattedName. On success they also change the
 * child's visual layer, resize the bouquet to fit its bounds and toggle the child's
 * IsInteractable, off while stacked and back on when removed. Finding a free or closest anchor
 * relies on the first anchor group.
 */
using System.Collections.Generic;
using UnityEngine;

public class BouquetInteractiveObjectGroupStackableComponent : BaseInterfaceAnchorGroupStackableComponent
{
    #region Member Variables

    protected Dictionary<int, string> m_AnchorIndexToFlowerNameDictionary = new Dictionary<int, string>();

    #endregion

    #region Public, protected & private methods

    public override bool StackChild(StackableComponent newStackableComponent, bool snapChild = false, float customDuration = 0, int forcedAnchorIndex = -1, bool playSFX = true)
    {
        // The forced index is passed by reference so HandleResultToInterfaceIndex can rewrite it
        // before the base call uses it.
        HandleResultToInterfaceIndex(ref forcedAnchorIndex);
        bool success = base.StackChild(newStackableComponent, snapChild, customDuration, forcedAnchorIndex, playSFX);
        if (success)
        {
            AddFlowerToDictionaries(newStackableComponent);

            ChangeVisualContainerLayer(newStackableComponent);
            ResizeToFitBounds();
            // Flowers inside the bouquet are made non-interactable; UnStackChild turns this back
            // on for a removed flower.
            newStackableComponent.InteractiveObject.IsInteractable = false;
        }

        return success;
    }

    public override bool UnStackChild(StackableComponent targetStackableComponent, bool force = false)
    {
        bool success = base.UnStackChild(targetStackableComponent, force);

        if (success)
        {
            RemoveFlowerFromListAndDictionaries(targetStackableComponent);
            
            ChangeVisualContainerLayer(targetStackableComponent);
            ResizeToFitBounds();
            targetStackableComponent.InteractiveObject.IsInteractable = true;
        }

        return success;
    }

    /// <summary>
    /// Returns the free anchor of the first group that is nearest to targetPosition.
    /// ignoreAttachedItem is not used here, and a null object or an empty group list gives null.
    /// </summary>
    protected override Transform FindClosestAnchor(Vector3 targetPosition, InteractiveObject interactiveObject, bool ignoreAttachedItem = false)
    {
        if (interactiveObject != null && m_AnchorGroups != null && m_AnchorGroups.Count > 0)
        {
            var closestAnchor = m_AnchorGroups[0].FindClosestAvailableAnchor(targetPosition);
            return closestAnchor;
        }

        return null;
    }

    /// <summary>
    /// When the first group exists it decides alone: the result is true only if it accepts the
    /// object's attributes and still has a free anchor. The loop over all groups is reached only
    /// when that first group is missing.
    /// </summary>
    protected override bool HasAvailableAnchor(InteractiveObject interactiveObject)
    {
        if (m_AnchorGroups != null && m_AnchorGroups.Count > 0 && m_AnchorGroups[0] != null)
        {
            return m_AnchorGroups[0].ObjectAttributesCheck(interactiveObject) && m_AnchorGroups[0].GetAvailableAnchor() != null;
        }
        else
        {
            for (int i = 0; i < m_AnchorGroups.Count; i++)
            {
                if (m_AnchorGroups[i].ObjectAttributesCheck(interactiveObject) && m_AnchorGroups[i].GetAvailableAnchor() != null)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Finds the anchor by matching the child's parent transform against m_Anchors, so it relies on
    /// the base StackChild having parented the child to its anchor. If no anchor matches, nothing
    /// is recorded. Dictionary.Add throws if the same stackable is already mapped.
    /// </summary>
    private void AddFlowerToDictionaries(StackableComponent newStackableComponent)
    {
        for (int i = 0; i < m_Anchors.Count; i++)
        {
            if (m_Anchors[i] == newStackableComponent.InteractiveObject.transform.parent)
            {
                m_StackToAnchorIndexDictionary.Add(newStackableComponent, i);
                AddToFlowersDictionary(newStackableComponent, i);
                break;
            }
        }
    }

    /// <summary>
    /// Undoes AddFlowerToDictionaries: drops the flower name stored at that anchor, then the
    /// stackable's index entry. A stackable that was never mapped is ignored.
    /// </summary>
    private void RemoveFlowerFromListAndDictionaries(StackableComponent stackableComponent)
    {
        if (m_StackToAnchorIndexDictionary.ContainsKey(stackableComponent))
        {
            int anchorIndex = m_StackToAnchorIndexDictionary[stackableComponent];

            if (m_AnchorIndexToFlowerNameDictionary.ContainsKey(anchorIndex))
            {
                string aux = m_AnchorIndexToFlowerNameDictionary[anchorIndex];

                if (aux != null)
                {
                    m_AnchorIndexToFlowerNameDictionary.Remove(anchorIndex);
                }
            }

            m_StackToAnchorIndexDictionary.Remove(stackableComponent);
        }
    }

    /// <summary>
    /// Overwrites any name already stored at this anchor; for example, placing a second flower at
    /// anchor 2 leaves only its name under key 2.
    /// </summary>
    private void AddToFlowersDictionary(StackableComponent newStackableComponent, int anchorIndex)
    {
        if (m_AnchorIndexToFlowerNameDictionary != null)
        {
            if (m_AnchorIndexToFlowerNameDictionary.ContainsKey(anchorIndex))
            {
                m_AnchorIndexToFlowerNameDictionary[anchorIndex] = newStackableComponent.InteractiveObject.CachedFormattedName;
            }
            else
            {
                m_AnchorIndexToFlowerNameDictionary.Add(anchorIndex, newStackableComponent.InteractiveObject.CachedFormattedName);
            }
        }
    }
    
    #endregion
}
