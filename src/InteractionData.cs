/*
 * Holds one interaction's details in public fields that the constructor sets from optional
 * parameters, so callers name only what they know. The fields are never validated. The helpers
 * answer which GameObject the data stands for and whether it holds a given interactive object.
 */
using UnityEngine;

/// <summary>
/// One touched, dragged or raycasted interactive object with the touch and raycast details that
/// go with it, as kept in the interaction buffers and handed to the solvers.
/// </summary>
public class InteractionData
{
    /// <summary>
    /// May be null for blocker data; ReferencedGameObject then falls back to m_InteractionBlocker.
    /// </summary>
    public InteractiveObject m_InteractiveObject;
    public TouchEvent m_TouchEvent;
    public GameEnums.eTouchState m_TouchState;
    public bool m_IsSimulatedData;
    public bool m_VerticalCastOnly;
    public Vector3 m_SimulatedCameraPosition;
    public bool m_IsRaycastedBlocked;
    public RaycastHit m_RaycastHit;
    public bool m_IsInteractionBlockerRaycastData;
    public InteractionBlocker m_InteractionBlocker;
    public bool m_IgnoreRecevingItemStatus;
    /// <summary>
    /// Both custom radii default to -1 when the caller gives none.
    /// </summary>
    public float m_CustomOverlapSphereCastRadius;
    public float m_CustomMaxOverlapSphereCastRadius;

    public InteractionData(InteractiveObject interactiveObject, TouchEvent touchEvent = default(TouchEvent), GameEnums.eTouchState touchState = GameEnums.eTouchState.NONE,
        bool isSimulatedData = false, bool verticalCastOnly = false, Vector3 simulatedCameraPosition = default(Vector3), bool isRaycastedBlocked = false,
        RaycastHit hitResult = default(RaycastHit), bool isHitDataInteractionBlocked = false, InteractionBlocker hitDataInteractionBlocker = null,
        bool ignoreReceivingItemStatus = false, float customOverlapSphereCastRadius = -1f, float customMaxOverlapSphereCastRadius = -1f)
    {
        m_InteractiveObject = interactiveObject;
        m_TouchEvent = touchEvent;
        m_TouchState = touchState;
        m_IsSimulatedData = isSimulatedData;
        m_VerticalCastOnly = verticalCastOnly;
        m_SimulatedCameraPosition = simulatedCameraPosition;
        m_IsRaycastedBlocked = isRaycastedBlocked;
        m_RaycastHit = hitResult;
        m_IsInteractionBlockerRaycastData = isHitDataInteractionBlocked;
        m_InteractionBlocker = hitDataInteractionBlocker;
        m_IgnoreRecevingItemStatus = ignoreReceivingItemStatus;
        m_CustomOverlapSphereCastRadius = customOverlapSphereCastRadius;
        m_CustomMaxOverlapSphereCastRadius = customMaxOverlapSphereCastRadius;
    }

    /// <summary>
    /// The object this data stands for: the interactive object, or the blocker of blocker data.
    /// </summary>
    public GameObject ReferencedGameObject
    {
        get
        {
            // When both the interactive object and the blocker are set, the interactive object
            // wins.
            if (m_InteractiveObject != null) { return m_InteractiveObject.gameObject; }
            return m_InteractionBlocker != null ? m_InteractionBlocker.gameObject : null;
        }
    }

    public bool IsInteractiveObjectNull()
    {
        return m_InteractiveObject == null;
    }

    public bool ContainsInteractiveObject(InteractiveObject interactiveObject)
    {
        // A null argument gives false even when m_InteractiveObject is also null, so two nulls
        // never count as a match.
        return interactiveObject != null && m_InteractiveObject == interactiveObject;
    }
}
