/*
 * Decides how one interaction blocker is set up for the active life event. SetupBlocker first
 * resets the blocker to collider-on at the fallback anchor. It then applies the first life-event
 * entry whose ID list contains the event, or the fallback settings when no entry matches. An entry
 * can switch the collider and, if it has its own anchor, move the blocker; without an anchor the
 * blocker stays where the reset put it.
 */
using UnityEngine;
using Pelsavia.LifeEvents;
using System.Collections.Generic;

//-------------------------------------------------------------
// LifeEventRoomInteractionBlockerData
//-------------------------------------------------------------
[System.Serializable]
public class LifeEventRoomInteractionBlockerData
{
    /// <summary>
    /// False by default, so a matched entry that was never edited disables the blocker's collider.
    /// </summary>
    [SerializeField]
    protected bool m_Enabled = false;
    [SerializeField]
    protected Transform m_OverridePositionAnchor = null;
    [Header("LifeEvent RoomInteractionBlockerData - Parameters")]
    [SerializeField]
    protected List<LifeEvent.LifeEventID> m_LifeEventIds = new List<LifeEvent.LifeEventID>();

    //----------------------------------------
    // Properties
    //----------------------------------------
    public List<LifeEvent.LifeEventID> LifeEventIds { get { return m_LifeEventIds; } }
    public bool Enabled { get { return m_Enabled; } }
    public Transform OverridePositionAnchor { get { return m_OverridePositionAnchor; } }
}
//-------------------------------------------------------------
// RoomInteractionBlockerData
//-------------------------------------------------------------
public class RoomInteractionBlockerData : MonoBehaviour
{
    [SerializeField]
    [Header("Room InteractionBlocker Data - Parameters")]
    protected InteractionBlocker m_InteractionBlocker;
    [SerializeField]
    protected bool m_FallbackEnabled;
    [SerializeField]
    protected Transform m_FallBackPositionAnchor = null;
    [SerializeField]
    protected List<LifeEventRoomInteractionBlockerData> m_LifeEventBlockerDatas = new List<LifeEventRoomInteractionBlockerData>();

    //----------------------------------------
	// Methods
	//----------------------------------------
    public void SetupBlocker( LifeEvent.LifeEventID currentLifeEventID )
    {
        // Resetting first re-enables the collider and, when a fallback anchor exists, moves the
        // blocker back there, so settings from an earlier call do not carry over.
        ResetBlocker();

        LifeEventRoomInteractionBlockerData _currentLifeEventData = GetCurrentLifeEventData( currentLifeEventID );
        if( _currentLifeEventData != null )
        {
            ApplyLifeEventData( _currentLifeEventData );
        }
        else
        {
            ApplyFallbackData();
        }
    }

    protected void ResetBlocker()
    {
        m_InteractionBlocker.SetColliderEnabled(true);
        if( m_FallBackPositionAnchor != null )
        {
            m_InteractionBlocker.transform.position = m_FallBackPositionAnchor.position;
        }
    }

    /// <summary>
    /// Linear search in list order: when several entries list the same ID, the first one wins, and
    /// null is returned when none matches, including for an empty list.
    /// </summary>
    protected LifeEventRoomInteractionBlockerData GetCurrentLifeEventData( LifeEvent.LifeEventID currentLifeEventID )
    {
        for( int i = 0; i < m_LifeEventBlockerDatas.Count; ++i)
        {
            LifeEventRoomInteractionBlockerData _contextLifeEventData = m_LifeEventBlockerDatas[i];
            if( _contextLifeEventData.LifeEventIds.Contains( currentLifeEventID ) )
            {
                return _contextLifeEventData;
            }
        }

        return null;
    }
    protected void ApplyLifeEventData(LifeEventRoomInteractionBlockerData lifeEventBlockerData)
    {
        m_InteractionBlocker.SetColliderEnabled(lifeEventBlockerData.Enabled);
        if (lifeEventBlockerData.OverridePositionAnchor != null )
        {
            m_InteractionBlocker.transform.position = lifeEventBlockerData.OverridePositionAnchor.position;
        }
    }
    /// <summary>
    /// Used whenever no entry matches, which includes LifeEventID.NONE unless some entry lists it.
    /// </summary>
    protected void ApplyFallbackData()
    {
        m_InteractionBlocker.SetColliderEnabled(m_FallbackEnabled);
        if( m_FallBackPositionAnchor != null )
        {
            m_InteractionBlocker.transform.position = m_FallBackPositionAnchor.position;
        }
    }
}
