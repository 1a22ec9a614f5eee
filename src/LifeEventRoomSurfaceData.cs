/*
 * Serializable inspector data that links a set of life event IDs with a surface-enabled flag and a
 * list of colliders for that surface. The properties hand out the lists themselves, so callers
 * that change them change this data.
 */
using UnityEngine;
using Pelsavia.LifeEvents;
using System.Collections.Generic;

//-------------------------------------------------------------
// LifeEventRoomSurfaceData
//-------------------------------------------------------------
[System.Serializable]
public class LifeEventRoomSurfaceData
{
    [SerializeField]
    protected bool m_SurfaceEnabled;
    [Header("LifeEvent RoomSurfaceData - Parameters")]
    [SerializeField]
    protected List<LifeEvent.LifeEventID> m_LifeEventIds = new List<LifeEvent.LifeEventID>();
    [SerializeField]
    protected List<Collider> m_DisabledSurfaceColliders = new List<Collider>();

    //----------------------------------------
	// Properties
	//----------------------------------------
    public List<LifeEvent.LifeEventID> LifeEventIds { get { return m_LifeEventIds; } }
    public bool SurfaceEnabled { get { return m_SurfaceEnabled; } }
    public List<Collider> DisabledSurfaceColliders { get { return m_DisabledSurfaceColliders; } }
}
