/*
 * Lets one interactive object own a list of other interactive objects whose destruction, drag
 * events and collider state follow the holder's. Drag begin, move and end are forwarded to every
 * component of each held object only when m_PropagateOnDragEvents is set. In that case, Initialize
 * also initializes the held objects. The holder's own interactive object is skipped in
 * destruction, drag forwarding and collider toggling, so those calls are not sent back to itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class InteractiveObjectHolderComponent : BaseInteractiveComponent
{
#region Inspector Fields
    [SerializeField]
    protected List<InteractiveObject> m_InteractiveObjects = null;

    [SerializeField]
    protected List<InteractionBlocker> m_InteractionBlockers = null;

    /// <summary>
    /// Gates both the initialization of held objects and the forwarding of drag events.
    /// </summary>
    [SerializeField]
    protected bool m_PropagateOnDragEvents = false;
#endregion //Inspector Fields

    public List<InteractiveObject> InteractiveObjectsHeld
    {
        get { return m_InteractiveObjects; }
    }

    public override void Initialize(InteractiveObject interactiveObject)
    {
        base.Initialize(interactiveObject);
        if (m_PropagateOnDragEvents)
        {
            for (int i = 0; i < m_InteractiveObjects.Count; i++)
            {
                m_InteractiveObjects[i].Initialize();
            }
        }
    }

    /// <summary>
    /// Held objects are destroyed before the base destruction runs. A self-reference is logged as
    /// an error and is not destroyed again through this loop.
    /// </summary>
    public override void StartDestruction(bool detachGameplayDependencies = false)
    {
        for (int i = 0; i < m_InteractiveObjects.Count; i++)
        {
            if (m_InteractiveObjects[i] == m_InteractiveObject)
            {
                Debug.LogErrorFormat("[InteractiveObjectHolderComponent Error] {0} 's HolderComponent should not contain a reference to its own InteractiveObject.", m_InteractiveObject);
            }
            else
            {
                m_InteractiveObjects[i].StartDestruction(detachGameplayDependencies);
            }
        }

        base.StartDestruction(detachGameplayDependencies);
    }

    /// <summary>
    /// The holder's own components get the event through base first, then the components of each
    /// held object, in list order.
    /// </summary>
    public override void OnDragBegin()
    {
        base.OnDragBegin();
        if (m_PropagateOnDragEvents)
        {
            for (int i = 0; i < m_InteractiveObjects.Count; i++)
            {
                if (m_InteractiveObjects[i] != m_InteractiveObject)
                {
                    List<BaseInteractiveComponent> holdeeComponents = m_InteractiveObjects[i].InteractiveComponents;
                    for (int j = 0; j < holdeeComponents.Count; j++)
                    {
                        holdeeComponents[j].OnDragBegin();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same ordering and self-skip as OnDragBegin, applied to drag movement.
    /// </summary>
    public override void OnDragMoved()
    {
        base.OnDragMoved();
        if (m_PropagateOnDragEvents)
        {
            for (int i = 0; i < m_InteractiveObjects.Count; i++)
            {
                if (m_InteractiveObjects[i] != m_InteractiveObject)
                {
                    List<BaseInteractiveComponent> holdeeComponents = m_InteractiveObjects[i].InteractiveComponents;
                    for (int j = 0; j < holdeeComponents.Count; j++)
                    {
                        holdeeComponents[j].OnDragMoved();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same ordering and self-skip as OnDragBegin, applied to the end of a drag.
    /// </summary>
    public override void OnDragEnd()
    {
        base.OnDragEnd();
        if (m_PropagateOnDragEvents)
        {
            for (int i = 0; i < m_InteractiveObjects.Count; i++)
            {
                if (m_InteractiveObjects[i] != m_InteractiveObject)
                {
                    List<BaseInteractiveComponent> holdeeComponents = m_InteractiveObjects[i].InteractiveComponents;
                    for (int j = 0; j < holdeeComponents.Count; j++)
                    {
                        holdeeComponents[j].OnDragEnd();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Toggles colliders on held objects other than the owner, then on every interaction blocker;
    /// both lists must be assigned.
    /// </summary>
    public void SetCollidersEnabled(bool enabled)
    {
        for (int i = 0; i < m_InteractiveObjects.Count; i++)
        {
            if (m_InteractiveObjects[i] != m_InteractiveObject)
            {
                m_InteractiveObjects[i].SetCollidersEnabled(enabled);
            }
        }

        for (int i = 0; i < m_InteractionBlockers.Count; i++)
        {
            m_InteractionBlockers[i].SetColliderEnabled(enabled);
        }
    }
}
