/*
 * Defines processor state identifiers as static instances of a type-safe enum, plus a state
 * component whose current and next state IDs are picked in the inspector as strings and copied
 * into the base State fields in Awake.
 */
using UnityEngine;

#region public enums

/// <summary>
/// Each identifier is a distinct static instance; the CDA_ groups add carpet and dance-floor phases
/// alongside the generic values NONE through CANCEL.
/// </summary>
public class eProcessorStateID: TypeSafeEnum{
    public eProcessorStateID(){}
    public static readonly eProcessorStateID NONE               = new eProcessorStateID();
    public static readonly eProcessorStateID IDLE               = new eProcessorStateID();
    public static readonly eProcessorStateID BEGIN              = new eProcessorStateID();
    public static readonly eProcessorStateID PROCESS            = new eProcessorStateID();
    public static readonly eProcessorStateID END                = new eProcessorStateID();
    public static readonly eProcessorStateID CANCEL             = new eProcessorStateID();

    public static readonly eProcessorStateID CDA_INITIALIZATION = new eProcessorStateID();
    public static readonly eProcessorStateID CDA_CARPET_SHOW    = new eProcessorStateID();
    public static readonly eProcessorStateID CDA_CARPET_SHOW_IMMEDIATE = new eProcessorStateID();
    public static readonly eProcessorStateID CDA_CARPET         = new eProcessorStateID();
    public static readonly eProcessorStateID CDA_CARPET_HIDE    = new eProcessorStateID();

    public static readonly eProcessorStateID CDA_DANCE_FLOOR_SHOW = new eProcessorStateID();
    public static readonly eProcessorStateID CDA_DANCE_FLOOR_SHOW_IMMEDIATE = new eProcessorStateID();
    public static readonly eProcessorStateID CDA_DANCE_FLOOR = new eProcessorStateID();
    public static readonly eProcessorStateID CDA_DANCE_FLOOR_HIDE = new eProcessorStateID();

    /// <summary>
    /// Turns a string into an identifier through the base ImplicitOperator; the `as` cast yields
    /// null if the result is not an eProcessorStateID.
    /// </summary>
    public static implicit operator eProcessorStateID(string value) {
        return ImplicitOperator(value) as eProcessorStateID;
    }
}
#endregion

public class ProcessorBaseState : State {

    #region inspector data
    [TypeSafeEnumAttribute(typeof(eProcessorStateID))]
    public string m_ProcessorStateID;

    [TypeSafeEnumAttribute(typeof(eProcessorStateID))]
    public string m_NextProcessorStateID;
	#endregion

    #region public functionality
    /// <summary>
    /// Null when the current context is missing or is not a ProcessorBaseContext.
    /// </summary>
    public virtual ProcessorBaseContext ProcessorBaseContext
    {
        get
        {
            return m_CurrentContext as ProcessorBaseContext;
        }
    }
    #endregion

    #region MonoBehaviour functionality

    /// <summary>
    /// StateId and m_NextStateID hold the inspector-chosen values only once Awake has run.
    /// </summary>
    protected virtual void Awake() {
        StateId = m_ProcessorStateID;
        m_NextStateID = m_NextProcessorStateID;
    }
    #endregion
}
