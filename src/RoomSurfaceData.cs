/*
 * Configures a room's SurfaceComponent for a given life event. SetupSurfaceComponent first clears
 * the component's disabled-collider list and disables every collider in the all-disabled list. It
 * then applies the first life-event entry whose IDs contain the given ID, or the fallback settings
 * when none does. Enabled settings make the surface receive items, enable their listed colliders
 * and add them to the component's list; otherwise the surface stops receiving items.
 */
using Pelsavia.LifeEvents;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Provides surface info per life event for a room.
/// </summary>
[System.Serializable]
public class RoomSurfaceData : MonoBehaviour
{
    [Header("Room Surface Data - Parameters")]
    [SerializeField] protected SurfaceComponent m_SurfaceComponent;
    /// <summary>
    /// Used only when no life-event entry matches.
    /// </summary>
    [SerializeField] protected bool m_FallbackSurfaceEnabled;
    [SerializeField] protected List<Collider> m_FallbackDisabledSurfaceColliders = new List<Collider>();
    /// <summary>
    /// The reset disables only these colliders. A collider enabled by an earlier setup stays
    /// enabled unless it is listed here.
    /// </summary>
    [SerializeField] protected List<Collider> m_AllDisabledSurfaceColliders = new List<Collider>();
    [SerializeField] protected List<LifeEventRoomSurfaceData> m_LifeEventDatas = new List<LifeEventRoomSurfaceData>();

    public void SetupSurfaceComponent(LifeEvent.LifeEventID currentLifeEventID)
    {
        ResetAllDisabledSurfaceColliders();

        LifeEventRoomSurfaceData currentLifeEventData = GetCurrentLifeEventData(currentLifeEventID);
        if (currentLifeEventData != null)
        {
            ApplyLifeEventSurfaceData(currentLifeEventData);
        }
        else
        {
            ApplyFallbackData();
        }
    }

    protected LifeEvent.LifeEventID GetCurrentLifeEventID()
    {
        if (!ApplicationServices.IsInstanceNull
            && ApplicationServices.Instance.LifeEventService != null)
        {
            return ApplicationServices.Instance.LifeEventService.ActiveLifeEventID;
        }

        // Returns NONE when the service is unavailable.
        return LifeEvent.LifeEventID.NONE;
    }

    protected LifeEventRoomSurfaceData GetCurrentLifeEventData(LifeEvent.LifeEventID currentLifeEventId)
    {
        // List order decides the result: the first non-null entry containing the ID wins.
        for (int i = 0; i < m_LifeEventDatas.Count; i++)
        {
            LifeEventRoomSurfaceData surfaceData = m_LifeEventDatas[i];
            if (surfaceData != null
                && surfaceData.LifeEventIds.Contains(currentLifeEventId))
            {
                return surfaceData;
            }
        }

        return null;
    }

    protected void ResetAllDisabledSurfaceColliders()
    {
        m_SurfaceComponent.DisabledSurfaceColliders.Clear();
        for (int i = 0; i < m_AllDisabledSurfaceColliders.Count; i++)
        {
            Collider col = m_AllDisabledSurfaceColliders[i];
            col.enabled = false;
        }
    }

    protected void ApplyLifeEventSurfaceData(LifeEventRoomSurfaceData lifeEventSurfaceData)
    {
        if (lifeEventSurfaceData.SurfaceEnabled)
        {
            m_SurfaceComponent.IsReceivingItems = true;
            for (int i = 0; i < lifeEventSurfaceData.DisabledSurfaceColliders.Count; i++)
            {
                Collider changingCollider = lifeEventSurfaceData.DisabledSurfaceColliders[i];
                changingCollider.enabled = true;
            }

            // The colliders were enabled above and are then recorded on the component.
            m_SurfaceComponent.DisabledSurfaceColliders.AddRange(lifeEventSurfaceData.DisabledSurfaceColliders);
        }
        else
        {
            m_SurfaceComponent.IsReceivingItems = false;
        }
    }

    protected void ApplyFallbackData()
    {
        if (m_FallbackSurfaceEnabled)
        {
            m_SurfaceComponent.IsReceivingItems = true;
            for (int i = 0; i < m_FallbackDisabledSurfaceColliders.Count; i++)
            {
                Collider changingCollider = m_FallbackDisabledSurfaceColliders[i];
                changingCollider.enabled = true;
            }

            m_SurfaceComponent.DisabledSurfaceColliders.AddRange(m_FallbackDisabledSurfaceColliders);
        }
        else
        {
            m_SurfaceComponent.IsReceivingItems = false;
        }
    }
}
