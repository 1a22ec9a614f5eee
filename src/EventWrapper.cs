/*
 * Wraps at most one event interaction so it can be bound, driven and released. Initialize binds an
 * interaction and subscribes to its completion, and the forwarding methods pass lifecycle calls
 * and object or character notifications straight to it. Completion is re-raised through
 * m_OnCompleted with the wrapper itself as the argument. Reset detaches the interaction and calls
 * TryCleanUp on it, leaving the wrapper available for a new Initialize; CleanUp also clears the
 * completion listener.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class EventWrapper
{
    /// <summary>
    /// Receives the wrapper rather than the interaction, so a listener can tell which wrapper
    /// finished.
    /// </summary>
    public Action<EventWrapper> m_OnCompleted = null;
    protected BaseEventInteraction m_BaseEventInteraction;

    #region Properties
    /// <summary>
    /// True only while no interaction is bound, that is before Initialize or after Reset or
    /// CleanUp.
    /// </summary>
    public bool IsAvailable
    {
        get
        {
            return (m_BaseEventInteraction == null);
        }
    }
    #endregion Properties

    /// <summary>
    /// Unlike Reset, this calls CleanUp rather than TryCleanUp and does not unsubscribe from the
    /// interaction's completion callback; it also drops the wrapper's own listener.
    /// </summary>
    public void CleanUp()
    {
        if (m_BaseEventInteraction != null)
        {
            m_BaseEventInteraction.CleanUp();
            m_BaseEventInteraction = null;
        }

        m_OnCompleted = null;
    }

    /// <summary>
    /// Must receive a non-null interaction; the subscription made here is the one Reset removes.
    /// </summary>
    public void Initialize(BaseEventInteraction givenBaseEventInteraction)
    {
        m_BaseEventInteraction = givenBaseEventInteraction;
        m_BaseEventInteraction.m_OnCompleted += OnEventInteractionCompleted;
    }

    public void Reset()
    {
        if (m_BaseEventInteraction != null)
        {
            m_BaseEventInteraction.m_OnCompleted -= OnEventInteractionCompleted;
            m_BaseEventInteraction.TryCleanUp();
            m_BaseEventInteraction = null;
        }
    }

    #region EventInteraction Functions
    /// <summary>
    /// Every forwarding method below dereferences the bound interaction, so each needs Initialize
    /// to have run and throws a NullReferenceException while the wrapper is available.
    /// </summary>
    public void StartEvent()
    {
        m_BaseEventInteraction.StartEvent();
    }

    public void StopEvent()
    {
        m_BaseEventInteraction.StopEvent();
    }

    public void PauseEvent()
    {
        m_BaseEventInteraction.PauseEvent();
    }

    public void ResumeEvent()
    {
        m_BaseEventInteraction.ResumeEvent();
    }

    public void CancelEvent()
    {
        m_BaseEventInteraction.CancelEvent();
    }

    public void UpdateEvent()
    {
        m_BaseEventInteraction.UpdateEvent();
    }
    #endregion

    #region Character and Object FSM Interaction Functions
    public BaseEventInteraction GetBaseEvent()
    {
        return m_BaseEventInteraction;
    }

    public void ProcessObjectAdded(InteractiveObject objectAdded)
    {
        m_BaseEventInteraction.OnObjectAdded(objectAdded);
    }

    public List<CharacterComponent> GetCharactersInBEI()
    {
        return m_BaseEventInteraction.CharactersInBEI;
    }

    public void ProcessObjectRemoved(InteractiveObject objectRemoved)
    {
        m_BaseEventInteraction.ProcessObjectRemoved(objectRemoved);
    }

    public void ProcessCharacterOutOfTray(InteractiveObject characterObject)
    {
        m_BaseEventInteraction.ProcessCharacterOutOfTray(characterObject);
    }

    public void ProcessObjectTapped(InteractiveObject objectTapped)
    {
        m_BaseEventInteraction.ProcessObjectTapped(objectTapped);
    }

    public void ProcessCharacterWishCompleted(InteractiveObject characterObject)
    {
        m_BaseEventInteraction.ProcessCharacterWishCompleted(characterObject);
    }

    public void ProcessObjectInHandsAdded(string handModifiedKey, InteractiveObject characterObject, InteractiveObject objectAdded)
    {
        m_BaseEventInteraction.ProcessObjectInHandsAdded(handModifiedKey, characterObject, objectAdded);
    }

    public void ProcessObjectInHandsRemoved(string handModifiedKey, InteractiveObject characterObject)
    {
        m_BaseEventInteraction.ProcessObjectInHandsRemoved(handModifiedKey, characterObject);
    }

    public void ProcessObjectAddedToStack(InteractiveObject objectAdded)
    {
        m_BaseEventInteraction.ProcessObjectAddedToStack(objectAdded);
    }

    public void ProcessObjectRemovedFromStack(InteractiveObject objectAdded)
    {
        m_BaseEventInteraction.ProcessObjectRemovedFromStack(objectAdded);
    }

    public void ProcessSpecialParameters(Dictionary<string, object> parameters)
    {
        m_BaseEventInteraction.ProcessSpecialParameters(parameters);
    }
    #endregion

    #region DrawGizmos
    public void DrawGizmos()
    {

    }
    #endregion

    #region Protected Functions
    /// <summary>
    /// Invoked by the bound interaction on completion; with no listener set it does nothing.
    /// </summary>
    protected void OnEventInteractionCompleted()
    {
        if (m_OnCompleted != null)
        {
            m_OnCompleted(this);
        }
    }
    #endregion
}
