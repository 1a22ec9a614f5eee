using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Contains all state definitions and handles state changes. The main API used to drive the context is SetState().
/// </summary>
public class GardeningContext : MonoBehaviour
{
    protected enum eUpdateType
    {
        UPDATE,
        LATE_UPDATE
    }

    // Shared state of the context
    #region Definitions
    [SerializeField]
    [Header("State Definitions")]
    protected List<GardeningState> m_States;
    [SerializeField]
    protected GardeningState m_InitialState;
    #endregion // Definitions

    #region Behaviors
    [SerializeField]
    [Header("Unity Behaviors")]
    protected bool m_InitializeOnStart;
    [SerializeField]
    protected bool m_ShowDebugMessages;
    [SerializeField]
    protected bool m_UseUnityUpdate = true;
    #endregion // Behaviors

    #region Variables
    protected GardeningState m_CurrentState;
    protected bool m_IsInitialized;
    protected bool m_HasDoneCleanup;
    protected Action m_OnContextStatusUpdated;
    private string m_previousStateID;
    #endregion // Variables

    #region Properties
    public bool ShowDebugMessages { get { return m_ShowDebugMessages; } }
    public GardeningState CurrentState { get { return m_CurrentState; } }
    public string PreviousStateID { get { return m_previousStateID; } }
    public event Action OnContextStatusUpdated
    {
        add
        {
            // Removing before adding keeps each listener subscribed at most once.
            m_OnContextStatusUpdated -= value;
            m_OnContextStatusUpdated += value;
        }
        remove
        {
            m_OnContextStatusUpdated -= value;
        }
    }
    #endregion // Properties

    #region Context Update
    protected virtual void Start()
    {
        if (m_InitializeOnStart)
        {
            // With this flag off, something else must call Initialize. Until then Update,
            // LateUpdate and SetState do nothing but log an error.
            Initialize();
        }
    }

    protected virtual void Update()
    {
        if (m_IsInitialized && m_UseUnityUpdate)
        {
            UpdateCurrentState(eUpdateType.UPDATE);
        }
    }

    protected virtual void LateUpdate()
    {
        if (m_IsInitialized && m_UseUnityUpdate)
        {
            UpdateCurrentState(eUpdateType.LATE_UPDATE);
        }
    }

    protected virtual void OnDestroy()
    {
        Cleanup();
    }
    #endregion // Context Update

    #region Public Methods
    /// <summary>
    /// Initializes the context.
    /// It's important to make sure all states assigned to this context have been self-initialized before calling this method.
    /// </summary>
    public virtual void Initialize()
    {
        if (!m_IsInitialized)
        {
            // Every state gets its context reference before the initial state starts, because
            // StartState calls back into the context.
            for (int i = 0, count = m_States.Count; i < count; ++i)
            {
                m_States[i].Initialize(this);
            }

            // The flag must be set before SetState, otherwise ValidateInitialization rejects the
            // initial state.
            m_IsInitialized = true;

            SetState(m_InitialState);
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
    /// Save the state
    /// </summary>
    public virtual Hashtable Save()
    {
        return null;
    }

    /// <summary>
    /// Load from a saved state
    /// </summary>
    /// <param name="loadData">The 'Hashtable' to load from</param>
    public virtual void Load(Hashtable loadData)
    {

    }

    /// <summary>
    /// Force a state from outside the context using the state ID.
    /// </summary>
    /// <param name="stateID">The ID of the state to change to.</param>
    public void SetState(string stateID)
    {
        // GetStateByID returns null for an unknown ID. In that case null is passed on to SetState.
        GardeningState newState = GetStateByID(stateID);

        // Don't change to the same state
        if (m_CurrentState != null
            && newState != null
            && m_CurrentState.StateID == newState.StateID)
        {
            return;
        }

        SetState(newState);
    }

    /// <summary>
    /// Force a state from outside the context.
    /// </summary>
    /// <param name="state">The state to change to.</param>
    public virtual void SetState(GardeningState state)
    {
        // Don't change to the same state
        if (m_CurrentState != null
            && m_CurrentState == state)
        {
            return;
        }

        if (ValidateInitialization())
        {
            if (m_CurrentState != null)
            {
                // The outgoing ID is stored even when the state already ended on its own. Only a
                // state that is still active is cancelled, so a state that called EndState is not
                // cancelled a second time.
                m_previousStateID = m_CurrentState.StateID;
                if (m_CurrentState.IsStateActive)
                {
                    m_CurrentState.CancelState();
                }
            }

            // Passing null leaves the context with no current state. Updates then do nothing until
            // another state is set.
            m_CurrentState = null;

            if (state != null)
            {
                m_CurrentState = state;
                // StartState raises the status-updated callback before OnStateChanged runs.
                m_CurrentState.StartState();
                OnStateChanged();
            }
        }
    }

    /// <summary>
    /// Returns a state by it's string ID.
    /// </summary>
    /// <returns>The state.</returns>
    /// <param name="state">The desired state by it's ID.</param>
    public GardeningState GetState(string state)
    {
        return GetStateByID(state);
    }

    /// <summary>
    /// Update state of the context.
    /// </summary>
    public void UpdateContext()
    {
        UpdateCurrentState(eUpdateType.UPDATE);
    }

    /// <summary>
    /// Update the state of the context at the end of a frame.
    /// </summary>
    public void LateUpdateContext()
    {
        UpdateCurrentState(eUpdateType.LATE_UPDATE);
    }

    /// <summary>
    /// Executes a clean for each state in the states list.
    /// </summary>
    public virtual void Cleanup()
    {
        // This guard makes Cleanup safe to call more than once, for example explicitly and then
        // again from OnDestroy. Listeners are dropped on every call.
        if (!m_HasDoneCleanup)
        {
            if (m_CurrentState != null)
            {
                m_CurrentState.CancelState();
                m_CurrentState = null;
            }

            for (int i = 0; m_States != null && i < m_States.Count; ++i)
            {
                m_States[i].CleanUp();
            }

            m_HasDoneCleanup = true;
        }

        m_OnContextStatusUpdated = null;
    }

    /// <summary>
    /// Trigger Status Update of the GardeningContext. 
    /// States inside a Gardening Context object may be modified to match a given behavior.
    /// Eg. Rotten vs Normal flower visual states. So we must make sure to trigger these updates to controllers or any listeners that might need it.
    /// </summary>
    public void TriggerStatusUpdatedCallback() { m_OnContextStatusUpdated.SafeInvoke(); }
    #endregion // Public Methods

    /// <summary>
    /// Called when the state has changed.
    /// </summary>
    protected virtual void OnStateChanged()
    {
    }

    /// <summary>
    /// Calls update on the current state.
    /// </summary>
    /// <param name="updateType">The type of update to perform.</param>
    protected void UpdateCurrentState(eUpdateType updateType)
    {
        if (m_CurrentState != null)
        {
            switch (updateType)
            {
                case eUpdateType.UPDATE:
                    m_CurrentState.UpdateState();
                    break;

                case eUpdateType.LATE_UPDATE:
                    m_CurrentState.LateUpdateState();
                    break;
            }
        }
    }

    /// <summary>
    /// Gets a state from the context by the state's ID.
    /// </summary>
    /// <returns>The desired state.</returns>
    /// <param name="id">ID of the desired state.</param>
    protected GardeningState GetStateByID(string id)
    {
        for (int i = 0; m_States != null && i < m_States.Count; i++)
        {
            // The first match wins if two states share an ID.
            if (m_States[i].StateID == id)
            {
                return m_States[i];
            }
        }

        return null;
    }

    #region Validation
    /// <summary>
    /// Validates that the context has been initialized.
    /// </summary>
    protected bool ValidateInitialization()
    {
        if (!m_IsInitialized)
        {
            Debug.LogError("Gardening state machine : " + gameObject.name + " isn't initialized");
        }

        return m_IsInitialized;
    }
    #endregion // Validation
}
