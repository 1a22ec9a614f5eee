/*
 * Carries one transformation between two transformation components: the initiator, the triggered
 * component, the action type, the transformation data and an optional output anchor. All five
 * values are set once by the constructor and are exposed only through read-only properties.
 * GetThisObject and GetOtherObject let either component resolve its own object or its partner's
 * object from the same instance, by comparing the caller with the two stored components.
 */
using System;
using UnityEngine;

/// <summary>
/// Used to send information about what the transformation script can do. 
/// e.g. When a transformation occurs between a object has attribute I with a object has attribute F. Transform them into object G
/// </summary>
[Serializable]
public class TransformationAnimationData
{
    #region Static Methods
    #endregion
    #region Unity Methods
    #endregion
    #region Fields/Properties
    private TransformationComponent m_InitiatorTransformationComponent;
    private TransformationComponent m_TriggeredTransformationComponent;
    private GameEnums.eActionType m_ActionType;
    /// <summary>
    /// Optional; left null when the constructor is given no anchor.
    /// </summary>
    private Transform m_OutputAnchor;
    private TransformationData m_TransformationData;
    #endregion

    #region Main Methods
    /// <summary>
    /// Nothing is validated here, so any of the components or the transformation data may be null.
    /// </summary>
    public TransformationAnimationData(TransformationComponent initiatorTransformationComponent, TransformationComponent triggeredTransformationComponent, GameEnums.eActionType actionType, TransformationData transformationData, Transform outputAnchor = null)
    {
        m_InitiatorTransformationComponent = initiatorTransformationComponent;
        m_TriggeredTransformationComponent = triggeredTransformationComponent;
        m_ActionType = actionType;
        m_OutputAnchor = outputAnchor;
        m_TransformationData = transformationData;
    }

    public TransformationComponent InitiatorTransformationComponent
    {
        get
        {
            return m_InitiatorTransformationComponent;
        }
    }

    public TransformationComponent TriggeredTransformationComponent
    {
        get
        {
            return m_TriggeredTransformationComponent;
        }
    }

    public GameEnums.eActionType ActionType
    {
        get
        {
            return m_ActionType;
        }
    }

    public Transform OutputAnchor
    {
        get
        {
            return m_OutputAnchor;
        }
    }

    public TransformationData TransformationData
    {
        get
        {
            return m_TransformationData;
        }
    }

    /// <summary>
    /// The initiator is compared first, then the triggered component. A component that matches
    /// neither gets null; for example, when A initiates with B, a third component C gets null.
    /// </summary>
    public InteractiveObject GetThisObject(TransformationComponent thisTransformationComponent)
    {
        if (m_InitiatorTransformationComponent == thisTransformationComponent)
        {
            return m_InitiatorTransformationComponent.InteractiveObject;
        }
        else if (m_TriggeredTransformationComponent == thisTransformationComponent)
        {
            return m_TriggeredTransformationComponent.InteractiveObject;
        }
        return null;
    }

    /// <summary>
    /// Returns the initiator's object whenever the caller is not the initiator. For example, with A
    /// initiating and B triggered, A gets B's object, B gets A's object, and an unrelated C also
    /// gets A's object. Null comes back only when both stored components are the caller.
    /// </summary>
    public InteractiveObject GetOtherObject(TransformationComponent thisTransformationComponent)
    {
        if (m_InitiatorTransformationComponent != thisTransformationComponent)
        {
            return m_InitiatorTransformationComponent.InteractiveObject;
        }
        else if (m_TriggeredTransformationComponent != thisTransformationComponent)
        {
            return m_TriggeredTransformationComponent.InteractiveObject;
        }
        return null;
    }
    #endregion
}
