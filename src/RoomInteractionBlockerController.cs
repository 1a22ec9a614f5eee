/*
 * Configures every listed room interaction blocker for the life event active when Initialize runs,
 * using NONE when the application services or their life event service are missing.
 */
using UnityEngine;
using Pelsavia.LifeEvents;
using System.Collections.Generic;

public class RoomInteractionBlockerController : MonoBehaviour
{
    [SerializeField]
    [Header("Room InteractionBlocker Controller - Parameters")]
    protected List<RoomInteractionBlockerData> m_RoomBlockerDatas = new List<RoomInteractionBlockerData>();

    //----------------------------------------
	// Methods
	//----------------------------------------
    public void Initialize()
    {
        SetupBlockerBasedInCurrentLifeEvents();
    }

    protected void SetupBlockerBasedInCurrentLifeEvents()
    {
        // Read once per call, so the blockers follow a later life event change only if Initialize
        // runs again.
        LifeEvent.LifeEventID _currentLifeEventID = GetCurrentLifeEventID();

        for( int i = 0; i < m_RoomBlockerDatas.Count; ++i )
        {
            m_RoomBlockerDatas[i].SetupBlocker( _currentLifeEventID );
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
