using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An extension of RoomItemLoader that will decide it can load the item depending on the given tier.
/// </summary>
public class TierDependentRoomItemLoader : RoomItemLoader
{
    //--------------------------------------------------------------------------
    // DECLARATIONS

    [Header("TierDependent RIL - Parameters")]
    [SerializeField] protected List<BDHTierSystemService.eFeatureStatus> m_AcceptableFeatureStatuses = new List<BDHTierSystemService.eFeatureStatus>();

    //--------------------------------------------------------------------------
    // FUNCTION DEFINITIONS

    protected override bool CanLoadItem()
    {
        // The base check and the tier check must both pass; the tier status is read even when the
        // base already refused.
        bool canLoadItem = base.CanLoadItem();

        bool hasLoadableItem = false;

        // Without the service instance nothing loads, whatever the accepted statuses are.
        if (!ApplicationServices.IsInstanceNull)
        {
            BDHTierSystemService.eFeatureStatus tierStatus = ApplicationServices.Instance.BDHTierSystem.GetFeatureStatus(BDHTierSystemService.eFeatureID.ROOM_ITEM_LOADER_TIER);
            // An empty status list means the item never loads.
            hasLoadableItem = m_AcceptableFeatureStatuses.Contains(tierStatus);
        }
        return canLoadItem && hasLoadableItem;
    }
}
