/*
 * Base tray data for clothing-style trays. It points item prefabs and icon visuals at a shared
 * resource folder, and it narrows the inherited item list by dropping exclusive items the player
 * cannot use.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class ClothingTrayData : TrayData
{
    protected const string PREFAB_PATH = "Prefabs/Gameplay/Characters/Customizations/";
    protected const string ICON_PATH = "Prefabs/Gameplay/Characters/Customizations/Visuals/";

    public override string GetPrefabPath()
    {
        return PREFAB_PATH;
    }

    public override string GetIconPath(string itemName)
    {
        return ICON_PATH + itemName;
    }

    public override List<WinnableObject> GetDataList()
    {
        List<WinnableObject> items = base.GetDataList();

        // filter out exclusive items that are not available
        for (int i = items.Count - 1; i >= 0; i--)
        {
            WinnableObject item = items[i];
            bool rejected = false;
            if (item.IsExclusiveContent)
            {
                // Subscription-exclusive items stay while either the subscription flag or the
                // unlock-all flag is on. Other exclusive items are dropped only when locked, and
                // non-exclusive items are kept.
                if (item.PackName == "SubscriptionExclusiveUnlock")
                {
                    rejected = !BDHPackAvailability.SubscriptionEnabled && !BDHPackAvailability.UnlockAllEnabled;
                }
                else if (item.IsLocked)
                {
                    rejected = true;
                }
            }

            // The list is walked from the end, so a removal does not shift the entries still to be
            // visited.
            if (rejected)
            {
                items.Remove(item);
            }
        }

        return items;
    }
}
