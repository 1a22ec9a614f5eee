/*
 * A record-player container that swaps its current item for a newly stacked one. When no base
 * anchor is free, StackChild unstacks the first child and remembers it. That object is then
 * refused for a few unpaused frames so it cannot be stacked straight back. The IsSwapping flag
 * records whether the last stack call displaced an item.
 */
using UnityEngine;
public class RecordPlayerStackableComponent : MovableContainerStackableComponent
{
    protected const int DENY_DELAY_FRAMES = 5;
    protected InteractiveObject m_LastDetachedInteractiveObject;
    protected StackableComponent m_LastDetached;
    protected int m_Frame;

    private bool m_IsSwapping = false;

    public bool IsSwapping
    {
        get { return m_IsSwapping; }
        set { m_IsSwapping = value; }
    }

    protected override void Update()
    {
        base.Update();

        // Counts only frames while the game is not paused and something has been detached. After
        // six such frames (more than DENY_DELAY_FRAMES) the remembered object is forgotten.
        if (!PauseManager.Instance.IsPaused && m_LastDetachedInteractiveObject != null)
        {
            m_Frame++;
            if (m_Frame > DENY_DELAY_FRAMES)
            {
                m_LastDetachedInteractiveObject = null;
                m_LastDetached = null;
                m_Frame = 0;
            }
        }
    }

    public override bool IsInteractiveObjectAcceptable(InteractiveObject interactiveObject, bool ignoreReceivingItemStatus = false)
    {
        // The object just swapped out is refused until the frame delay runs out.
        if (interactiveObject == m_LastDetachedInteractiveObject)
        {
            return false;
        }

        // A limit of 0 or less means no stack-size limit is checked here.
        if(m_AllowedStackSize > 0)
        {
            StackableComponent stackableComponent = interactiveObject.GetInteractiveComponent<StackableComponent>();
            if (stackableComponent != null)
            {
                int newSize = GetNewStackableStackSize(stackableComponent);

                if (newSize > m_AllowedStackSize)
                {
                    return false;
                }
            }
        }

        return base.IsInteractiveObjectAcceptable(interactiveObject, ignoreReceivingItemStatus);
    }

    public bool CustomUnStackChild(StackableComponent targetStackableComponent, bool force = false)
    {
        // The unstacked item is marked as able to receive items again before being detached, and
        // the swap flag is set.
        targetStackableComponent.IsReceivingItems = true;
        m_IsSwapping = true;
        return base.UnStackChild(targetStackableComponent, force);
    }

    public override bool StackChild(StackableComponent newStackableComponent, bool snapChild = false, float customDuration = 0, int forcedAnchorIndex = -1, bool playSFX = true)
    {
        // Stacking the item that was just detached is refused and counts as no swap.
        if (newStackableComponent == m_LastDetached)
        {
            m_IsSwapping = false;
            return false;
        }

        // Calls the base anchor check on purpose, because this class's override always reports a
        // free anchor.
        if (!base.HasAvailableAnchor(null) && m_ChildStackableComponents.Count > 0)
        {
            StackableComponent detachTarget = m_ChildStackableComponents[0];
            if (detachTarget != null)
            {
                InteractiveObject lastDetachedInteractiveObject = detachTarget.InteractiveObject;

                CustomUnStackChild(detachTarget);

                m_LastDetached = detachTarget;
                m_LastDetachedInteractiveObject = lastDetachedInteractiveObject;

                // Registers the ejected object with the interaction manager's spawned-object
                // buffer.
                GameServices.Instance.InteractionManagerService.RegisterToSpawnedObjectBuffer(lastDetachedInteractiveObject, false, 1.5f);
                m_IsSwapping = true;
            } else
            {
                m_IsSwapping = false;
            }
        } else
        {
            m_IsSwapping = false;
        }

        // A stacked child no longer receives items. The stack sound is always requested, whatever
        // playSFX says.
        newStackableComponent.IsReceivingItems = false;
        return base.StackChild(newStackableComponent, snapChild, customDuration, forcedAnchorIndex, true);
    }

    public override bool UnStackChild(StackableComponent targetStackableComponent, bool force = false)
    {
        targetStackableComponent.IsReceivingItems = true;
        return base.UnStackChild(targetStackableComponent, force);
    }

    protected override bool HasAvailableAnchor(InteractiveObject interactiveObject)
    {
        // Always true, so a full set of anchors is never a reason to refuse. StackChild makes room
        // by swapping instead.
        return true;
    }
}
