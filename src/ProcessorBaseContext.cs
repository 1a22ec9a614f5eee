/*
 * Holds the state machine of a processor. Init enters IDLE, and it must run before BeginProcess or
 * CancelProcess, since both read the current state's id. Each of those two switches state only
 * when the machine is not already in the target state. Save returns null and Load does nothing
 * here. OnDestroy releases the state collection and the current state.
 */
using System.Collections;
using UnityEngine;
public class ProcessorBaseContext : Context
{

    public ProcessorBaseContext():base()
    {

    }


    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Guarded so that a second destroy, or a context that never built its states, does not
        // fail.
        if(m_States != null)
        {
            m_States.Clear();
            m_States = null;
        }

        m_CurrentState = null;
    }
    #region Static Methods
    #endregion
    #region Unity Methods
    #endregion
    #region Fields/Properties
    #endregion

    #region Main Methods

    public virtual Hashtable Save()
    {
        return null;
    }

    public virtual void Load(Hashtable content)
    {
    }


    public virtual void Init()
    {
        SetCurrentState(eProcessorStateID.IDLE);
    }

    public virtual void BeginProcess()
    {
        // Calling BeginProcess again while already in BEGIN does not re-enter the state.
        if (m_CurrentState.StateId != eProcessorStateID.BEGIN)
        {
            SetCurrentState(eProcessorStateID.BEGIN);
        }
    }

    public virtual void CancelProcess()
    {
        // As with BeginProcess, a repeated cancel leaves the current CANCEL state alone.
        if (m_CurrentState.StateId != eProcessorStateID.CANCEL)
        {
            SetCurrentState(eProcessorStateID.CANCEL);
        }
    }
    #endregion

    #region Classes/Structs/Enums
    #endregion
}
