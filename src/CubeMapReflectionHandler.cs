/*
 * Keeps the floor material's cubemap reflections matched to the room. UpdateReflectionCubeMap
 * renders m_RenderCamera into m_RoomCubeMap, then passes the floor shader an axis-aligned room box
 * and the box center as _EnviCubeMapPos. It runs every frame when m_UpdateInRealTime is set, or on
 * demand through UpdateReflections.
 */
using UnityEngine;

public class CubeMapReflectionHandler : MonoBehaviour
{
    protected enum eReflectionType
    {
        LOCAL_CUBE_MAP,
        REFLECTION_PROBE,
    }

    [SerializeField,Header("Properties")] protected bool m_UpdateInRealTime;
    [SerializeField, Header("Reflection Probe")] protected ReflectionProbe m_ReflectionProbe;
    [SerializeField, Header("CubeMap")] protected Cubemap m_RoomCubeMap;
    [SerializeField, Header("Render Camera")] protected Camera m_RenderCamera;
    [SerializeField, Header("Room Bounds")] protected Transform m_RoomBounds;
    [SerializeField] protected BoxCollider m_RoomBoundsCollider;
    [SerializeField, Header("Material List")] protected Material m_Floor;

    protected bool m_IsInitialized;
    protected Vector3 m_RoomPosition;

    protected virtual void Update()
    {
        if (m_UpdateInRealTime)
        {
            UpdateReflectionCubeMap();
        }
    }

    public void Initialize(Vector3 roomPosition)
    {

    }

    public void UpdateReflections()
    {
        UpdateReflectionCubeMap();
    }

    protected virtual void UpdateReflectionCubeMap()
    {
        m_RenderCamera.RenderToCubemap(m_RoomCubeMap);
        
        Vector3 localBoundsSize = m_RoomBoundsCollider.bounds.size;
        Vector3 localBoundsCenter = m_RoomBounds.position;

        // The box is centered on m_RoomBounds' position, not the collider center, and sized by the
        // collider's world bounds. Size (10,4,8) at (0,2,0) gives min (-5,0,-4) and max (5,4,4).
        Vector3 boxMin = localBoundsCenter - localBoundsSize / 2;
        Vector3 boxMax = localBoundsCenter + localBoundsSize / 2;

        m_Floor.SetVector("_BBoxMin", boxMin);
        m_Floor.SetVector("_BBoxMax", boxMax);
        m_Floor.SetVector("_EnviCubeMapPos", localBoundsCenter);
    }
}
