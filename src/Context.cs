using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// State machine over the State components on this object and its children: SetCurrentState
/// ends the running state and begins the one with the given id; Update ticks the running state
/// and follows its next id once it is done.
/// </summary>
public class Context : MonoBehaviour
{
    protected List<State> m_States;
    protected State m_CurrentState;

    public State CurrentState { get { return m_CurrentState; } }

    /// <summary>
    /// The states are gathered on Awake, so a subclass's Init can read them before the first state begins.
    /// </summary>
    protected virtual void Awake()
    {
        m_States = new List<State>(GetComponentsInChildren<State>(true));
    }

    /// <summary>
    /// An id that no state holds leaves the running state as it is.
    /// </summary>
    public virtual void SetCurrentState(string stateId)
    {
        if (m_States == null)
            m_States = new List<State>(GetComponentsInChildren<State>(true));

        State nextState = m_States.Find(state => state.StateId == stateId);
        if (nextState == null)
        {
            Debug.LogWarning("[Context] No state with id " + stateId + " on " + name);
            return;
        }

        if (m_CurrentState != null)
            m_CurrentState.OnEnd();

        m_CurrentState = nextState;
        nextState.Begin(this);
    }

    protected virtual void Update()
    {
        if (m_CurrentState == null)
            return;

        if (m_CurrentState.IsDone)
            SetCurrentState(m_CurrentState.GetNextStateId());
        else
            m_CurrentState.UpdateState();
    }

    protected virtual void OnDestroy()
    {
    }
}
