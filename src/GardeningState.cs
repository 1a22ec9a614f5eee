using System;
using UnityEngine;

/// <summary>
/// Represents a state in a GardeningContext.
/// At any given time, a <see cref="GardeningContext"/> can be in a given state.
/// </summary>
public class GardeningState : MonoBehaviour
{
    #region Properties
    /// <summary>
    /// This ID is what GardeningContext.SetState(string) and GetState look up, so it should be
    /// unique within a context.
    /// </summary>
    [SerializeField]
    [Header("Properties")]
    protected string m_StateID;
    [SerializeField]
    protected GardeningState m_NextState;
    #endregion // Properties

    #region Behaviors
    [SerializeField]
    [Header("Behaviors")]
    protected bool m_AutoEndStateOnLateUpdate;
    #endregion // Behaviors

    #region Variables
    protected GardeningContext m_GardeningContext;
    protected bool m_IsStateActive;
    protected event Action m_OnStateEnded;
    #endregion // Variables

    #region Properties
    public virtual string StateID { get { return m_StateID; } }
    public bool IsStateActive { get { return m_IsStateActive; } }
    public event Action OnStateEnded
    {
        add
        {
            // Removing before adding keeps each handler subscribed at most once, so registering
            // the same handler twice still fires it only once per state end.
            m_OnStateEnded -= value;
            m_OnStateEnded += value;
        }
        remove
        {
            m_OnStateEnded -= value;
        }
    }
    #endregion // Properties

    #region State Methods
    public virtual void Initialize(GardeningContext gardeningContext)
    {
        m_GardeningContext = gardeningContext;
    }

    /// <summary>
    /// This method is called when the Context's state is set to this state.
    /// </summary>
    public virtual void StartState()
    {
        m_IsStateActive = true;
        ShowDebugMessage("Start State");
        m_GardeningContext.TriggerStatusUpdatedCallback();
    }

    /// <summary>
    /// Update the current state
    /// </summary>
    public virtual void UpdateState()
    {
        ShowDebugMessage("Update State");
    }

    /// <summary>
    /// Late update the current state
    /// </summary>
    public virtual void LateUpdateState()
    {
        ShowDebugMessage("Late Update State");

        // When the flag is set, the state finishes one frame after it starts, in LateUpdate, and
        // hands control to the next state.
        if (m_AutoEndStateOnLateUpdate)
        {
            EndState();
        }
    }

    /// <summary>
    /// Cancel the state. Called directly when a <see cref="GardeningContext"/> state is set to something else.
    /// </summary>
    public virtual void CancelState()
    {
        m_IsStateActive = false;
        ShowDebugMessage("Cancel State");
    }

    /// <summary>
    /// End the current state
    /// </summary>
    public virtual void EndState()
    {
        m_IsStateActive = false;
        ShowDebugMessage("End State");
        SetNextState();
    }

    /// <summary>
    /// Executed when the <see cref="GardeningContext"/> using this state is removed
    /// </summary>
    public virtual void CleanUp()
    {
        ShowDebugMessage("Clean Up");
    }
    #endregion // State Methods

    /// <summary>
    /// Request the next state to be set in the <see cref="GardeningContext"/>
    /// </summary>
    protected virtual GardeningState GetNextState()
    {
        return m_NextState;
    }

    /// <summary>
    /// Call the <see cref="GardeningContext"/> and move on to the next state
    /// </summary>
    protected virtual void SetNextState()
    {
        // Listeners run before the context switches, so while they run, this state is still the
        // context's current state.
        if (m_OnStateEnded != null) m_OnStateEnded();

        GardeningState nextState = GetNextState();

        if (m_GardeningContext != null)
        {
            // The context switches to the GetNextState result.
            // So an override of GetNextState changes where the context goes.
            m_GardeningContext.SetState(nextState);
        }
    }

    /// <summary>
    /// Used to see if a state can process a tansformation
    /// </summary>
    /// <param name="otherTransformationComponent">The other transformation component.</param>
    /// <param name="actionType">Action.</param>
    public virtual bool IsTransformationPossible(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType)
    {
        return true;
    }

    /// <summary>
    /// Processes a transformation
    /// </summary>
    /// <param name="otherTransformationComponent">The transformation component of the moving item</param>
    /// <param name="actionType">Action.</param>
    public virtual void ProcessTransformation(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType)
    {

    }

    /// <summary>
    /// Shows the debug message.
    /// </summary>
    /// <param name="message">Message.</param>
    protected virtual void ShowDebugMessage(string message)
    {
        // Logging needs a context, so nothing is logged before Initialize has been called.
        if (m_GardeningContext != null && m_GardeningContext.ShowDebugMessages)
        {
            Debug.Log("State : " + m_StateID + " : " + message);
        }
    }
}
