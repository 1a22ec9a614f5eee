/*
 * Reads the active life event ID once, or NONE when the application services or life event service
 * are missing, and passes it to SetupSurfaceComponent on each listed surface data in order.
 */
using UnityEngine;
using Pelsavia.LifeEvents;
using System.Collections.Generic;

public class RoomSurfaceController : MonoBehaviour 
{
    [Header("Room Surface Controller - Parameters")]
    [SerializeField]
    protected List<RoomSurfaceData> m_RoomSurfaceDatas = new List<RoomSurfaceData>();

    //----------------------------------------
	// Methods
	//----------------------------------------
    public void Initialize()
    {
        LifeEvent.LifeEventID _currentLifeEventID = GetCurrentLifeEventID();

        for( int i = 0; i < m_RoomSurfaceDatas.Count; ++i )
        {
            m_RoomSurfaceDatas[i].SetupSurfaceComponent( _currentLifeEventID );
        }
    }

    protected LifeEvent.LifeEventID GetCurrentLifeEventID()
    {
        if ( !ApplicationServices.IsInstanceNull && ApplicationServices.Instance.LifeEventService != null )
        {
            return ApplicationServices.Instance.LifeEventService.ActiveLifeEventID;
        }

        return LifeEvent.LifeEventID.NONE;
    }
}
