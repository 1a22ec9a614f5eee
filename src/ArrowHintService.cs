/*
 * Plays arrow-hint animations on the interactive objects in the room that a dragged object is
 * over, and passes drag and drag-end notifications on to subscribers. On each OnDrag call, hints
 * that are already tracked are tried again first. Then each object in the current room whose
 * ArrowHintComponent reports a started animation is added to the tracking list. OnDragEnd stops
 * every tracked animation and empties the list. The class also wraps a pool of arrow-hint objects:
 * Init fills it, GetArrowHint and ReleaseArrowHint hand instances out and back, and CleanUp clears
 * the pool and the list and then nulls both.
 */
using System;
using System.Collections.Generic;
using TelraTia.Patterns.Pooling;
using TelraTia.Extensions;
using UnityEngine;

public class ArrowHintService : MonoBehaviour
{
    /// <summary>
    /// Number of instances the pool is filled with when Init runs.
    /// </summary>
    private const int DEFAULT_POOL_SIZE = 5;
    [SerializeField]
    private GameObjectPool m_ArrowHintsPool = null;
    private event Action<InteractiveObject> m_OnDragAction = null;
    private event Action m_OnDragEndAction = null;

    private List<ArrowHintComponent> m_ArrowHintComponents = new List<ArrowHintComponent>();

    #region Public Methods

    public event Action<InteractiveObject> OnDragAction
    {
        add
        {
            // Removing the handler before adding it keeps a repeated subscription from registering
            // it twice, so each handler runs once per event. OnDragEndAction uses the same
            // pattern.
            m_OnDragAction -= value;
            m_OnDragAction += value;
        }
        remove
        {
            m_OnDragAction -= value;
        }
    }

    public event Action OnDragEndAction
    {
        add
        {
            m_OnDragEndAction -= value;
            m_OnDragEndAction += value;
        }
        remove
        {
            m_OnDragEndAction -= value;
        }
    }

    public void OnDragBegin(InteractiveObject interactiveObject)
    {

    }

    public void OnDrag(InteractiveObject interactiveObject)
    {
        if (interactiveObject == null)
            return;

        Room room = GameServices.Instance.HouseService.GetRoomContainingPosition(interactiveObject.transform.position);

        if (room != null && m_ArrowHintComponents != null)
        {
            for (int i = 0; i < m_ArrowHintComponents.Count; i++)
            {
                if (m_ArrowHintComponents[i] != null)
                {
                    m_ArrowHintComponents[i].TryPlayAnimation(interactiveObject);
                }
            }

            //Get the Arrow Hint components for each object in the current room and track them for this drag action
            if (room.InteractiveObjects != null)
            {
                for (int i = 0; i < room.InteractiveObjects.Count; i++)
                {
                    if (room.InteractiveObjects[i] != null)
                    {
                        ArrowHintComponent arrowHintComponent = room.InteractiveObjects[i].GetInteractiveComponent<ArrowHintComponent>();

                        // The Contains check keeps a component from being added twice. Tracked
                        // components were already tried in the loop above, so they are not tried
                        // again here.
                        if ((arrowHintComponent != null) && (!m_ArrowHintComponents.Contains(arrowHintComponent)))
                        {
                            if (arrowHintComponent.TryPlayAnimation(interactiveObject))
                            {
                                //Arrow Hint for this object should be animating so we track it to stop after the drag action ends
                                m_ArrowHintComponents.Add(arrowHintComponent);
                            }
                        }
                    }
                }

            }
        }

        // Subscribers are notified even when no room contains the dragged object.
        if (m_OnDragAction != null)
        {
            m_OnDragAction(interactiveObject);
        }
    }

    public void OnDragEnd(InteractiveObject interactiveObject)
    {
        //Disable all Arrow Hint animations that have been played during this drag action
        if (m_ArrowHintComponents != null)
        {
            for (int i = 0; i < m_ArrowHintComponents.Count; i++)
            {
                if (m_ArrowHintComponents[i] != null)
                {
                    m_ArrowHintComponents[i].StopAnimation();
                }
            }

            // Clearing the list means the next drag starts with nothing tracked.
            m_ArrowHintComponents.Clear();
        }

        if (m_OnDragEndAction != null)
        {
            m_OnDragEndAction();
        }
    }

    public void Init()
    {
        if (m_ArrowHintsPool != null)
        {
            m_ArrowHintsPool.Fill(DEFAULT_POOL_SIZE);
        }
    }

    public BaseArrowHint GetArrowHint()
    {
        // Returns null if the pooled object has no BaseArrowHint component.
        return m_ArrowHintsPool.Get().GetComponent<BaseArrowHint>();
    }

    public void ReleaseArrowHint(BaseArrowHint baseArrowHint)
    {
        if (m_ArrowHintsPool != null && baseArrowHint != null)
        {
            // The instance is parented back under this service and its local transform values are
            // reset, so each instance goes back into the pool in the same state.
            baseArrowHint.transform.parent = this.transform;
            baseArrowHint.transform.ResetLocalValues();
            m_ArrowHintsPool.Release(baseArrowHint.gameObject);
        }
    }

    public void CleanUp()
    {
        if(m_ArrowHintsPool != null)
        {
            m_ArrowHintsPool.Clear();
            // After this, the null checks make Init, OnDrag, OnDragEnd and ReleaseArrowHint skip
            // their pool or list work.
            m_ArrowHintsPool = null;
        }
        if(m_ArrowHintComponents != null)
        {
            m_ArrowHintComponents.Clear();
            m_ArrowHintComponents = null;
        }
    }

    #endregion


}
