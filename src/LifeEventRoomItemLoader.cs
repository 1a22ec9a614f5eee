/*
 * Specializes RoomItemLoader so that whether an item loads, and where, follows the active life
 * event. The event ID comes from ApplicationServices and is matched against the serialized
 * RoomItemLoaderLifeEventData entries in list order. The first entry that lists the ID supplies
 * the load flag, anchor overrides and default anchor. GetLoadAnchorTransform swaps the inherited
 * anchor list on each call before deferring to the base lookup. The two serializable classes at
 * the end hold the per-event data and the per-screen-ratio anchors.
 */
using System.Collections.Generic;
using UnityEngine;
using Pelsavia.LifeEvents;

/// <summary>
/// An extension of RoomItemLoader that will decide it can load the item based on the game's event type.
/// New loaders can't be created using this class since it requires specific serialized values, so it will
/// function only as an inherited functionality desribed by a base class.
/// </summary>
public class LifeEventRoomItemLoader : RoomItemLoader
{
    //--------------------------------------------------------------------------
    // DECLARATIONS

    [Header("Life Event RIL - Parameters")]

    [Tooltip("This is the general fallback behaviour, if the current life event type is not in the list of life event datas")]
    [SerializeField] protected bool m_FallbackLoadEnabled = false;

    /// <summary>
    /// Order matters: when an event ID appears in several entries, only the first of those entries
    /// is used.
    /// </summary>
    [SerializeField] protected List<RoomItemLoaderLifeEventData> m_LifeEventDatas = new List<RoomItemLoaderLifeEventData>();

    /// <summary>
    /// Holds the anchor list this loader had before any override was applied, so the list can be
    /// restored.
    /// </summary>
    private List<AnchorByResolutionData> m_BaseAnchorByResolutionDatas = null;
    private bool m_BaseAnchorDatasStored = false;

    //--------------------------------------------------------------------------
    // FUNCTION DEFINITIONS

    protected override bool CanLoadItem()
    {
        bool hasLoadableItem = false;

        RoomItemLoaderLifeEventData lifeEventRILData = GetCurrentLifeEventData();

        if (lifeEventRILData != null)
        {
            // A matching entry decides on its own; the fallback flag and base.CanLoadItem are not
            // consulted.
            return lifeEventRILData.LoadEnabled;
        }
        
        hasLoadableItem = m_FallbackLoadEnabled;
        return hasLoadableItem;
    }

    protected override Transform GetLoadAnchorTransform()
    {
        RoomItemLoaderLifeEventData lifeEventRILData = GetCurrentLifeEventData();

        // Replaces the base anchor list for this instance, and puts the loader's own list back
        // when the active life event has no overrides.
        if (!m_BaseAnchorDatasStored)
        {
            // Captured on the first call only, while the field still holds the loader's own list;
            // later calls would see an override instead.
            m_BaseAnchorByResolutionDatas = m_AnchorByResolutionDatas;
            m_BaseAnchorDatasStored = true;
        }

        // An empty override list counts as no override, so the original anchors are restored.
        if (lifeEventRILData != null && lifeEventRILData.AnchorDataOverrides != null && lifeEventRILData.AnchorDataOverrides.Count > 0)
        {
            m_AnchorByResolutionDatas = lifeEventRILData.AnchorDataOverrides;
        }
        else
        {
            m_AnchorByResolutionDatas = m_BaseAnchorByResolutionDatas;
        }

        Transform stageAnchorTransform = base.GetLoadAnchorTransform();

        // When base.GetLoadAnchorTransform returns this loader's own transform, the matching
        // entry's default anchor is used instead, if one is set.
        if (stageAnchorTransform == transform && lifeEventRILData != null && lifeEventRILData.DefaultAnchorOverride != null)
            stageAnchorTransform = lifeEventRILData.DefaultAnchorOverride;

        return stageAnchorTransform;
    }

    protected RoomItemLoaderLifeEventData GetCurrentLifeEventData()
    {
        LifeEvent.LifeEventID currentLifeEventId = GetCurrentLifeEventId();

        // Linear scan, returning the first entry whose ID list contains the active ID. If none
        // matches, null is returned and callers fall back.
        for (int i = 0; i < m_LifeEventDatas.Count; ++i)
        {
            RoomItemLoaderLifeEventData lifeEventData = m_LifeEventDatas[i];

            if (lifeEventData.LifeEventIds.Contains(currentLifeEventId))
            {
                return lifeEventData;
            }
        }
        return null;
    }

    protected LifeEvent.LifeEventID GetCurrentLifeEventId()
    {
        if (!ApplicationServices.IsInstanceNull && ApplicationServices.Instance.LifeEventService != null)
        {
            return ApplicationServices.Instance.LifeEventService.ActiveLifeEventID;
        }
        // Without services the ID is NONE. An entry that lists NONE therefore applies when no life
        // event service is available.
        return LifeEvent.LifeEventID.NONE;
    }
}

/// <summary>
/// Per-event settings edited in the Inspector and read through read-only properties.
/// </summary>
[System.Serializable]
public class RoomItemLoaderLifeEventData
{
    [SerializeField] protected bool m_LoadEnabled = false;
    [SerializeField] protected Transform m_DefaultAnchorOverride = null;

    [Header("RIL Life Event Data - Parameters")]
    [SerializeField] protected List<LifeEvent.LifeEventID> m_LifeEventIds = new List<LifeEvent.LifeEventID>();
    /// <summary>
    /// Used only when non-empty; then it replaces the loader's anchor list.
    /// </summary>
    [SerializeField] protected List<AnchorByResolutionData> m_AnchorDataOverrides = new List<AnchorByResolutionData>();

    public List<LifeEvent.LifeEventID> LifeEventIds { get { return m_LifeEventIds; } }
    public bool LoadEnabled { get { return m_LoadEnabled; } }
    public Transform DefaultAnchorOverride { get { return m_DefaultAnchorOverride; } }
    public List<AnchorByResolutionData> AnchorDataOverrides { get { return m_AnchorDataOverrides; } }
}

/// <summary>
/// One anchor choice: a target transform, an optional object to load, and the screen ratios it
/// applies to.
/// </summary>
[System.Serializable]
public class AnchorByResolutionData
{
    public Transform m_Transform;
    public GameObject m_SpecialObjectToLoad;
    public List<GameEnums.eScreenRatio> m_ScreenRatios = new List<GameEnums.eScreenRatio>();
}
