using System.Collections.Generic;
using static GameEnums;
using UnityEngine;

/// <summary>
/// Handler for the physical check reaction to interactions.
/// </summary>
public class CharacterRadiusHandler
{
    // radius are different depending on the axis (x and z), since we're rendering things in perspective.
    // we're mixing vector representation and viewport representation to make computations in both spaces, radius are vector3.
    private static readonly Vector3 ITEM_REACTION_NOTICE_RADIUS               = new Vector3(12.0f, 0.0f, 15.0f);
    /// <summary>
    /// Narrow on x (4.5) but deep on z (15), so social notice covers mostly what lies in depth
    /// rather than to the sides.
    /// </summary>
    private static readonly Vector3 SOCIAL_NOTICE_RADIUS                      = new Vector3(4.5f, 0.0f, 15.0f);
    private static readonly Vector3 ACTIVITY_HINT_NOTICE_RADIUS               = new Vector3(10.0f, 0.0f, 15.0f);

    /// <summary>
    /// Zero accepts any direction with a non-negative dot against right or left, so every direction
    /// passes.
    /// </summary>
    private const float ITEM_REACTION_DOT_PRODUCT_RANGE             =   0.0f;
    /// <summary>
    /// About cos 75°: a point must lie within roughly 75° of the left or right horizontal axis,
    /// excluding directions close to straight along z.
    /// </summary>
    private const float SOCIAL_NOTICE_DOT_PRODUCT_RANGE             =   0.259f;
    private const float ACTIVITY_HINT_DOT_PRODUCT_RANGE             =   0.0f;
    /// <summary>
    /// Initial capacities only; lists still grow past these sizes.
    /// </summary>
    private const int   LISTS_PRE_ALLOCATED_SPACE                   =   10;
    private const int   RAYCAST_RESULT_OBJECTS_PRE_ALLOCATED_SPACE =    300;
    /// <summary>
    /// Fixed collider buffer handed to the sphere cast; hits beyond this size are not stored.
    /// </summary>
    private const int   RAYCAST_COLLIDERS_SIZE                      =    300;


    private CharacterComponent m_CharacterComponent;
    /// <summary>
    /// Holds the character's own object so the sphere cast never returns the character itself.
    /// </summary>
    private List<InteractiveObject> m_RaycastExcludedObjects = new List<InteractiveObject>(LISTS_PRE_ALLOCATED_SPACE);


    // perf counter reduction, avoid new each time
    private Collider[] m_RaycastResultColliders = new Collider[RAYCAST_COLLIDERS_SIZE];
    private List<InteractiveObject> m_RaycastResultObjects = new List<InteractiveObject>(RAYCAST_RESULT_OBJECTS_PRE_ALLOCATED_SPACE);
    private List<InteractiveObject> m_RaycastResultObjectsWithinNoticeRange = new List<InteractiveObject>(RAYCAST_RESULT_OBJECTS_PRE_ALLOCATED_SPACE);


    /// <summary>
    /// Init constructor for bubbles.
    /// </summary>
    /// <param name="characterComponent"> Component owning the interactive object to track for within radius of interactions.</param>
    public CharacterRadiusHandler(CharacterComponent characterComponent)
    {
        m_CharacterComponent = characterComponent;
        // Excluding self here relies on InteractiveObject already being set when the handler is
        // built.
        m_RaycastExcludedObjects.Add(characterComponent.InteractiveObject);
    }


    /// <summary>
    /// The position where we want to project our radius check from.
    /// </summary>
    private Vector3 RadiusCenter
    {
        get
        {
            if (m_CharacterComponent != null && (m_CharacterComponent.InteractiveObject != null))
            {
                // Uses the initial bounds, not live bounds, so the center is stable against
                // animation changes in bounds.
                Vector3 center = m_CharacterComponent.InteractiveObject.GetInteractiveComponent<VisualBehaviourComponent>().InitialBoundsData.GetBounds().center;
                return center;
            }
            // Without a character or object, checks measure from the world origin.
            return Vector3.zero;
        }
    }


	/// <summary>
	/// Used to clean up all things in this object, anything that could hold a reference  to another object
    /// and keep that reference alive.
	/// </summary>
	public void CleanUp()
	{
        m_CharacterComponent = null;
        m_RaycastExcludedObjects.Clear();
        // After CleanUp every list is null, so any further query throws; call it only at end of
        // life.
        m_RaycastExcludedObjects = null;

        m_RaycastResultColliders = null;
        m_RaycastResultObjects.Clear();
        m_RaycastResultObjects = null;
        m_RaycastResultObjectsWithinNoticeRange.Clear();
        m_RaycastResultObjectsWithinNoticeRange = null;
    }

    /// <summary>
    /// Checks if a point is within the character's radius.
    /// </summary>
    /// <param name="targetPosition"> The point we want to target. </param>
    /// <param name="noticeType"> Type of notification we are doing the state check for (item reaction, social). </param>
    /// <returns> Whether or not it is within our circle. </returns>
	public bool IsPointWithinNoticeRadius(Vector3 targetPosition, eCharacterNotificationRadiusType noticeType)
    {
        switch (noticeType)
        {
            case eCharacterNotificationRadiusType.ITEMS_REACTION:
                return IsPointWithinRadius(targetPosition, ITEM_REACTION_NOTICE_RADIUS, ITEM_REACTION_DOT_PRODUCT_RANGE);
            case eCharacterNotificationRadiusType.SOCIAL:
                return IsPointWithinRadius(targetPosition, SOCIAL_NOTICE_RADIUS, SOCIAL_NOTICE_DOT_PRODUCT_RANGE);
            case eCharacterNotificationRadiusType.ACTIVITY_ARROW_HINT:
                return IsPointWithinRadius(targetPosition, ACTIVITY_HINT_NOTICE_RADIUS, ACTIVITY_HINT_DOT_PRODUCT_RANGE);
            default:
                return false;
        }
    }

    /// <summary>
    /// Get the interactive object within the range of the character.
    /// </summary>
    /// <param name="noticeType"> Type of notification we are doing the state check for (item reaction, social). </param>
    /// <returns> The list of components within the radius. The list is a reference compared to a copy, please handle those safely. </returns>
    public List<InteractiveObject> InteractionDatasWithinRadius(eCharacterNotificationRadiusType noticeType)
    {
        Vector3 radiusNotice = GetNoticeRadius(noticeType);
        // The sphere uses the rectangle's half-diagonal so it encloses the whole
        // rectangle, corners included; the finer rectangular and angle tests follow.
        float radiusCheck = radiusNotice.magnitude;
        // Fills the shared buffers in place; results depend on the previous contents being
        // overwritten by the helper.
        GeneralRaycastHelper.StationarySphereCastAtPosition(RadiusCenter, m_RaycastExcludedObjects, ref m_RaycastResultColliders, radiusCheck, false, m_RaycastResultObjects);
        
        // The returned list is reused, so a second call overwrites what an earlier caller still
        // holds.
        m_RaycastResultObjectsWithinNoticeRange.Clear();
        // Reverse iteration gives results in reverse of cast order.
        for (int i = m_RaycastResultObjects.Count -1; i >= 0; i--)
        {
            InteractiveObject interactiveObject = m_RaycastResultObjects[i];
            if (IsPointWithinNoticeRadius(interactiveObject.transform.position, noticeType))
            {
                m_RaycastResultObjectsWithinNoticeRange.Add(interactiveObject);
            }
        }

        // Returns the internal list, not a copy.
        return m_RaycastResultObjectsWithinNoticeRange;
    }

    /// <summary>
    /// Check if a point is within the specified rect ranges.
    /// </summary>
    /// <param name="targetPosition"> Position to run check. </param>
    /// <param name="reactionRadius"> The notice radius to use on x/z axis. </param>
    /// <param name="reactionAngleRange"> The angle range (dot product range) allowed to be considered within radius. </param>
    /// <returns> Whether or not the point is within range. </returns>
    private bool IsPointWithinRadius(Vector3 targetPosition, Vector3 reactionRadius, float reactionAngleRange)
    {
        // get position relative to the center
        Vector3 pos = targetPosition - RadiusCenter;

        // if the position is within our rect ranges...
        if (Mathf.Abs(pos.x) <= reactionRadius.x && Mathf.Abs(pos.z) <= reactionRadius.z)
        {
            // check direction to make sure we're facing the right way
            Vector2 normalizedDirection = new Vector2(pos.x, pos.z);
            // A point exactly at the center gives a zero vector; it normalizes to zero, both dots
            // are 0, and it passes only when the range is 0.
            normalizedDirection.Normalize();
            float dotRight = Vector2.Dot(normalizedDirection, Vector2.right);
            float dotLeft = Vector2.Dot(normalizedDirection, Vector2.left);

            // Left or right are tested together, so the range is symmetric about the character and
            // facing direction is not used.
            if (dotRight >= reactionAngleRange || dotLeft >= reactionAngleRange)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Get the notice radius depending on the state type.
    /// </summary>
    /// <param name="noticeType"> Type of notification we are doing the state check for (item reaction, social). </param>
    /// <returns> A vector3 with the notice radius values. </returns>
    private Vector3 GetNoticeRadius(eCharacterNotificationRadiusType noticeType)
    {
        switch (noticeType)
        {
            case eCharacterNotificationRadiusType.ITEMS_REACTION:
                return ITEM_REACTION_NOTICE_RADIUS;
            case eCharacterNotificationRadiusType.SOCIAL:
                return SOCIAL_NOTICE_RADIUS;
            case eCharacterNotificationRadiusType.ACTIVITY_ARROW_HINT:
                return ACTIVITY_HINT_NOTICE_RADIUS;
            default:
                // Unknown types give radius zero, which with the default case in
                // IsPointWithinNoticeRadius means nothing is found.
                return Vector3.zero;
        }
    }

    /// <summary>
    /// Hook for drawing gizmos; draws nothing.
    /// </summary>
    public void DrawGizmos()
    {
    }
}
