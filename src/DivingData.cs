/*
 * Holds the designer-set timing, easing, attribute requirements and waypoint transforms for one
 * diving move, and exposes them read-only to whatever drives the dive tween. In Start it copies
 * each of the three waypoint lists into a Vector3 array of world positions. Callers can then use
 * the arrays directly, but only after Start has run; before that they are null. IsObjectAcceptable
 * filters which objects may use the dive by requiring every listed attribute.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

// Diving Furniture.
public class DivingData : MonoBehaviour
{
    // CONSTANTS
    private const float DEFAULT_HIT_SURFACE_SEQUENCE_DURATION = 0.65f;
    
    // VARIABLES
    // PARAMETERS
    [SerializeField]
    [Header("Diving Data - Parameters")]
    private float m_DiveBlendValue;
    [SerializeField]
    private float m_StartJumpingAnimationTime;
    [SerializeField]
    private float m_HitWaterAnimationtime;
    [SerializeField]
    private Ease m_StartToHitSurfaceEaseType = Ease.Linear;
    [SerializeField]
    private Ease m_PostHitSurfaceEaseType = Ease.OutQuad;
    [SerializeField]
    private float m_PostHitSurfaceDuration = DEFAULT_HIT_SURFACE_SEQUENCE_DURATION;
    [SerializeField]
    private List<GameEnums.eAttributes> m_RequiredAttributes = new List<GameEnums.eAttributes>();

    // COMPONENTS
    [SerializeField]
    [Header("Diving Data - Components")]
    private List<Transform> m_TotalWaypoints = new List<Transform>();
    [SerializeField]
    private List<Transform> m_StartToHitSurfaceWaypoints = new List<Transform>();
    [SerializeField]
    private List<Transform> m_PostHitSurfaceWaypoints = new List<Transform>();

    // CACHED
    private Vector3[] m_CachedStartToHitSurfaceWaypointsArray;
    private Vector3[] m_CachedPostHitSurfaceWaypointsArray;
    private Vector3[] m_CachedTotalWaypointsArray;

    // PROPERTIES
    public float DiveAnimationBlendValue { get { return m_DiveBlendValue; } }
    public float StartJumpingAnimationtime { get { return m_StartJumpingAnimationTime; } }
    public Ease StartToHitSurfaceEaseType { get { return m_StartToHitSurfaceEaseType; } }
    public Ease PostHitSurfaceEaseType { get { return m_PostHitSurfaceEaseType; } }
    public float PostHitSurfaceDuration { get { return m_PostHitSurfaceDuration; } }
    public List<Transform> TotalWaypoints { get { return m_TotalWaypoints; } }
    public List<Transform> StartToHitSurfaceWaypoints { get { return m_StartToHitSurfaceWaypoints; } }
    public List<Transform> PostHitSurfaceWaypoints { get { return m_PostHitSurfaceWaypoints; } }
    /// <summary>
    /// Length of the jump-to-water phase, e.g. hit time 1.2 minus start time 0.4 gives 0.8.
    /// </summary>
    public float StartToHitWaterSequenceDuration { get { return m_HitWaterAnimationtime - m_StartJumpingAnimationTime; } }
    public Vector3[] TotalWaypointsArray { get { return m_CachedTotalWaypointsArray; } }
    public Vector3[] StartToHitSurfaceWaypointsArray { get { return m_CachedStartToHitSurfaceWaypointsArray; } }
    public Vector3[] PostHitSurfaceWaypointsArray { get { return m_CachedPostHitSurfaceWaypointsArray; } }
    
    // Use this for initialization
    void Start()
    {
        // Positions are read once here, so moving a waypoint transform later does not change the
        // cached arrays.
        m_CachedStartToHitSurfaceWaypointsArray = GenerateWaypointArrays(m_StartToHitSurfaceWaypoints);
        m_CachedPostHitSurfaceWaypointsArray = GenerateWaypointArrays(m_PostHitSurfaceWaypoints);
        m_CachedTotalWaypointsArray = GenerateWaypointArrays(m_TotalWaypoints);
    }

    /// <summary>
    /// Returns true only when the object carries every required attribute; an empty requirement
    /// list accepts any object.
    /// </summary>
    public bool IsObjectAcceptable(InteractiveObject interactiveObject)
    {
        for (int i = 0; i < m_RequiredAttributes.Count; i++)
        {
            if (!InteractiveObjectHelper.IsAttributeContainedInList(interactiveObject.Attributes, m_RequiredAttributes[i]))
            {
                return false;
            }
        }

        return true;
    }

    // PRIVATE METHODS
    private Vector3[] GenerateWaypointArrays(List<Transform> givenWaypointsList)
    {
        // The array has the same length and order as the list, so index i matches the i-th
        // transform.
        Vector3[] resultArray = new Vector3[givenWaypointsList.Count];
        for (int i = 0; i < givenWaypointsList.Count; i++)
        {
            resultArray[i] = givenWaypointsList[i].position;
        }

        return resultArray;
    }
}
