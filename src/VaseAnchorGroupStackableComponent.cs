/*
 * A vase anchor group that records which anchor each stacked flower sits on and that flower's
 * formatted name. After a successful stack or unstack it updates those records, changes the visual
 * container layer and refits the bounds. When the group is not an interface stackable, it grows or
 * shrinks a foliage object depending on whether any flower remains. A rejected object also closes
 * the interface if the interface is open.
 */
using System;
using System.Collections.Generic;

using DG.Tweening;

using UnityEngine;

public class VaseAnchorGroupStackableComponent : BaseInterfaceAnchorGroupStackableComponent
{
    private const float SCALE_UP_TWEEN_TIME = 1f;
    private const float SCALE_DOWN_TWEEN_TIME = 0.5f;

    [SerializeField]
    private GameObject m_VaseFoliageOnStack;

    private readonly Vector3 SCALE_UP_FOLIAGE = Vector3.one;
    private readonly Vector3 SCALE_DOWN_FOLIAGE = Vector3.zero;

    /// <summary>
    /// Maps anchor index to the flower's cached formatted name. An empty map means no flowers,
    /// which is what the foliage logic checks.
    /// </summary>
    protected Dictionary<int, string> m_AnchorIndexToFlowerNameDictionary = new Dictionary<int, string>();

    [SerializeField]
    protected bool m_IsInterfaceAnchorGroupStackable = true;

    /// <summary>
    /// The foliage tween currently running. It is killed before a new one starts so two scale
    /// tweens never fight.
    /// </summary>
    private DG.Tweening.Tweener m_DOTweenHandler;
    protected override void OnDestroy()
    {
        base.OnDestroy();

        m_AnchorIndexToFlowerNameDictionary.Clear();
        m_AnchorIndexToFlowerNameDictionary = null;
    }

    public override bool IsInteractiveObjectAcceptable(InteractiveObject interactiveObject, bool ignoreReceivingItemStatus = false)
    {
        bool returnValue = base.IsInteractiveObjectAcceptable(interactiveObject, ignoreReceivingItemStatus);
        // Rejection closes an open interface.
        if(returnValue == false && m_InterfaceComponent != null && m_InterfaceComponent.IsEnabled)
        {
            m_InterfaceComponent.OnCloseButtonFired();
        }
        return returnValue;
    }

    public override bool StackChild(StackableComponent newStackableComponent, bool snapChild = false, float customDuration = 0, int forcedAnchorIndex = -1, bool playSFX = true)
    {
        // The anchor index is passed by reference, so the base call receives whatever index the
        // interface step chose.
        HandleResultToInterfaceIndex(ref forcedAnchorIndex, false);
        bool returnVal = base.StackChild(newStackableComponent, snapChild, customDuration, forcedAnchorIndex, playSFX);

        if(returnVal)
        {
            // Recording relies on the object already being parented to its anchor, which happens
            // in the base StackChild.
            AddFlowerToDictionaries(newStackableComponent);
            ChangeVisualContainerLayer(newStackableComponent);

            if(!m_IsInterfaceAnchorGroupStackable)
            {
                CheckForFlowersInVase();
            }

            if (!AudioManager.IsInstanceNull && AudioManager.Instance.CanPlayAudio())
            {
                AudioManager.Instance.PlaySFX("BDH_Garden_FlowerIN", false, 0f, 1f);
            }

            ResizeToFitBounds();
            
            // The event fires only while the interface is closed and more than one flower is
            // stacked.
            if(m_OnStackChild != null && m_InterfaceComponent != null && !m_InterfaceComponent.IsEnabled && StacksOnAnchorsCount > 1)
            {
                m_OnStackChild.Invoke();
            }
        }
        return returnVal;
    }

    public override bool UnStackChild(StackableComponent targetStackableComponent, bool force = false)
    {
        bool returnVal = base.UnStackChild(targetStackableComponent, force);
        if(returnVal)
        {
            RemoveFlowerFromListAndDictionaries(targetStackableComponent);
            ChangeVisualContainerLayer(targetStackableComponent);
            if (!m_IsInterfaceAnchorGroupStackable)
            {
                CheckForFlowersInVase();
            }
            ResizeToFitBounds();
        }
        return returnVal;
    }

    public override void OnTransferToComplete()
    {
        // Runs after a transfer, and CheckForFlowersInVase itself still requires the non-interface
        // mode.
        CheckForFlowersInVase();
    }

    // Checks the dictionary to see if there are flowers in the vase
    private void CheckForFlowersInVase()
    {
        if(!m_IsInterfaceAnchorGroupStackable && m_VaseFoliageOnStack != null && m_AnchorIndexToFlowerNameDictionary != null)
        {
            // Grows the foliage when flowers are present and either the foliage is inactive or a
            // tween with a completion callback is still live. Only the shrink tween sets
            // OnComplete. Growing restarts from zero scale to one over 1 s with an overshoot ease.
            if(m_AnchorIndexToFlowerNameDictionary.Count > 0 && (!m_VaseFoliageOnStack.activeInHierarchy || (m_DOTweenHandler != null && m_DOTweenHandler.IsActive() && m_DOTweenHandler.onComplete != null)))
            {
                m_VaseFoliageOnStack.gameObject.SetActive(true);
                m_VaseFoliageOnStack.transform.localScale = Vector3.zero;
                if (m_DOTweenHandler != null) m_DOTweenHandler.Kill();
                m_DOTweenHandler = DOTween.To(() => m_VaseFoliageOnStack.transform.localScale, x => m_VaseFoliageOnStack.transform.localScale = x, SCALE_UP_FOLIAGE, SCALE_UP_TWEEN_TIME)
                    .SetEase(Ease.OutBack);
            } else if (m_AnchorIndexToFlowerNameDictionary.Count < 1)
            {
                // When the vase is empty the scale snaps to one, then shrinks to zero over 0.5 s,
                // and the object is deactivated when the shrink finishes.
                m_VaseFoliageOnStack.transform.localScale = Vector3.one;
                if (m_DOTweenHandler != null) m_DOTweenHandler.Kill();
                m_DOTweenHandler = DOTween.To(() => m_VaseFoliageOnStack.transform.localScale, x => m_VaseFoliageOnStack.transform.localScale = x, SCALE_DOWN_FOLIAGE, SCALE_DOWN_TWEEN_TIME)
                    .SetEase(Ease.InBack)
                    .OnComplete(() => m_VaseFoliageOnStack.gameObject.SetActive(false));
            }
        }
    }

    // Add the new item to our dictionaries. Used to keep track and marry the anchor to the flower
    private void AddFlowerToDictionaries(StackableComponent newStackableComponent)
    {
        for(int i = 0; i < m_Anchors.Count; i++)
        {
            // Flowers are matched to anchors by parent transform. A flower whose parent is not one
            // of the anchors is not recorded.
            if(m_Anchors[i] == newStackableComponent.InteractiveObject.transform.parent)
            {
                // Dictionary.Add throws if the same stackable is already recorded.
                m_StackToAnchorIndexDictionary.Add(newStackableComponent, i);
                AddToFlowersDictionary(newStackableComponent, i);
                break;
            }
        }
    }

    // Remove the targeted InteractiveObject from all the lists and dictionaries.
    private void RemoveFlowerFromListAndDictionaries(StackableComponent stackableComponent)
    {
        // Unknown stackables are ignored. The name entry is removed only when its stored value is
        // not null.
        if(m_StackToAnchorIndexDictionary.ContainsKey(stackableComponent))
        {
            int anchorIndex = m_StackToAnchorIndexDictionary[stackableComponent];
            if(m_AnchorIndexToFlowerNameDictionary.ContainsKey(anchorIndex))
            {
                string flowerElem = m_AnchorIndexToFlowerNameDictionary[anchorIndex];
                if(flowerElem != null)
                {
                    m_AnchorIndexToFlowerNameDictionary.Remove(anchorIndex);
                }
            }

            m_StackToAnchorIndexDictionary.Remove(stackableComponent);
        }
    }

    // Helper method to keep track of what flower is in which slot.
    private void AddToFlowersDictionary(StackableComponent newStackableComponent, int anchorIndex)
    {
        // Add throws if the anchor index already holds a name, so each anchor keeps at most one
        // flower entry.
        m_AnchorIndexToFlowerNameDictionary.Add(anchorIndex, newStackableComponent.InteractiveObject.CachedFormattedName);
    }
}
