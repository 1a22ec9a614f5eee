/*
 * Answers store entitlement questions: a user counts as VIP with an active subscription or with
 * the unlock-all content owned, and the pack and item unlock checks build on that. Pack lookups go
 * through LockableItemIsPackUnlocked, which stores results per pack name after
 * SetUseCachedPackUnlockedValues(true) is called. Two session flags record subscribe and
 * resubscribe events, and nothing here sets them back to false.
 */
using UnityEngine;
using TelraTia.PackDefinitionModule;
using TelraTia.UnityIAP;
using System.Collections.Generic;
using System.Linq;
using System;
using GardeTro;

public static class BDHHelper
{
    private static readonly int CACHED_STORE_PACK_INITIAL_COUNT = 25;
    /// <summary>
    /// Owning every one of these packs counts the same as owning UnlockAll in IsUnlockAllPurchased.
    /// </summary>
    private static readonly HashSet<string> UNLOCK_ALL_CHILDREN = new HashSet<string>() {
        "PoolParty",
        "DanceParty",
        "HairSalon",
        "PuppyPack",
        "FashionPhotoshoot",
        "RockBand"
    };

    /// <summary>
    /// When true, LockableItemIsPackUnlocked reads and fills s_CachedStorePackUnlockStatuses
    /// instead of asking LockableItem each time.
    /// </summary>
    private static bool s_UseCachedValues = false;
    private static Dictionary<string, bool> s_CachedStorePackUnlockStatuses = new Dictionary<string, bool>(CACHED_STORE_PACK_INITIAL_COUNT);

    private static bool m_DidUserSubscribeThisSession = false;
    private static bool m_DidUserResubscribeThisSession = false;

    public static bool DidUserSubscribeThisSession { get { return m_DidUserSubscribeThisSession; } }
    public static bool DidUserResubscribeThisSession { get { return m_DidUserResubscribeThisSession; } }

    public static void SetUserSubscribeThisSession()
    {
        m_DidUserSubscribeThisSession = true;
    }

    public static void SetUserResubscribeThisSession()
    {
        m_DidUserResubscribeThisSession = true;
    }

    public static bool IsUserVIP()
    {
        return SubscriptionManager.Instance.IsSubscriptionActive || IsUnlockAllPurchased();
    }

    public static bool IsUnlockAllPurchased()
    {
        // Both lookups pass true to check child packs. Owning UnlockAll directly returns true at
        // once; otherwise all six listed packs must be unlocked, and the first locked one returns
        // false.
        if (LockableItem.IsPackUnlocked("UnlockAll", true))
        {
            return true;
        }

        foreach (string childPack in UNLOCK_ALL_CHILDREN)
        {
            if (!LockableItem.IsPackUnlocked(childPack, true))
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Walks a copy of every pack in the definition and returns true at the first one whose name
    /// StoreUtility reports as purchased. It returns false when none is, including when the list is
    /// empty.
    /// </summary>
    public static bool IsAnyNonSubscriptionPackPurchased()
    {
        List<Pack> packs = new List<Pack>(PackDefinition.Instance.Packs);

        for(int i = 0; i < packs.Count; ++i)
        {
            if(StoreUtility.IsProductPurchased(packs[i].Name))
            {
                return true;
            }
        }

        return false;
    }

    public static bool IsItemUnlocked(string itemId)
    {
        bool isUnlocked = false;
        // Characters listed as coming soon are reported locked, whatever the user owns.
        if (ApplicationServices.Instance.CharactersService.ComingSoonCharacters.Contains(itemId))
            return false;

        Pack pack = TelraTia.PackDefinitionModule.PackDefinition.Instance.GetPackForItem(itemId, false);
        // An item that belongs to no pack stays locked.
        if (pack != null)
        {
            isUnlocked = IsPackUnlocked(pack.Name);
        }

        return isUnlocked;
    }

    public static bool IsPackUnlocked(string packName)
    {
        bool unlocked = false;

        bool checkChildren = false;
        // For a VIP, the subscription-exclusive pack is redirected to UnlockAll, which the check
        // below answers with IsUserVIP, so the result is true. Any other pack listed in
        // UNIQUE_PACKS_TO_CHECK_CHILD_PACKS is checked together with its child packs.
        if(packName == "SubscriptionExclusiveUnlock" && IsUserVIP())
        {
            packName = "UnlockAll";
            checkChildren = true;
        }
        else
        {
            for (int i = 0; i < GameConstants.Store.UNIQUE_PACKS_TO_CHECK_CHILD_PACKS.Length; i++)
            {
                if (GameConstants.Store.UNIQUE_PACKS_TO_CHECK_CHILD_PACKS[i] == packName)
                {
                    checkChildren = true;
                    break;
                }
            }
        }

        if (packName == "UnlockAll")
        {
            return IsUserVIP();
        }

        // Every pack name that reaches this point is registered with the save manager before the
        // lookup.
        SaveManager.Instance.AddEncryptedKey(packName);
        bool isItemRewardUnlock = false;

        // && binds tighter than ||, so each linked-pack term is one condition: a pack in
        // UNLOCK_ITEMS_WHEN_BOUGHT_PACKS is also unlocked when its mapped pack is owned, checked
        // without children. Because IsUserVIP is part of the chain, a VIP gets true for every
        // pack.
        unlocked = LockableItemIsPackUnlocked(packName, checkChildren) ||
                   BDHHelper.IsUserVIP() ||
                   packName.Equals("SubscriptionExclusiveUnlock") && IsUserVIP() ||
                   WinnableObjectManagerService.UNLOCK_ITEMS_WHEN_BOUGHT_PACKS.Contains(packName) && LockableItemIsPackUnlocked(WinnableObjectManagerService.UNLOCK_ITEMS_PACK_TO_PACK_DICTIONARY[packName], false) ||
                   isItemRewardUnlock;

        return unlocked;
    }

    public static void SetUseCachedPackUnlockedValues(bool useCachedValues)
    {
        s_UseCachedValues = useCachedValues;
        // The cache is emptied both when it is turned on and when it is turned off, so a newly
        // enabled cache always starts from fresh lookups.
        s_CachedStorePackUnlockStatuses.Clear();
    }
    
    private static bool LockableItemIsPackUnlocked(string packName, bool checkChildren)
    {
        if(s_UseCachedValues)
        {
            // The cache key is the pack name alone. A later call for the same name with a
            // different checkChildren value gets back the first stored result.
            if(s_CachedStorePackUnlockStatuses.ContainsKey(packName))
            {
                return s_CachedStorePackUnlockStatuses[packName];
            }
            else
            {
                bool unlocked = LockableItem.IsPackUnlocked(packName, checkChildren);
                s_CachedStorePackUnlockStatuses[packName] = unlocked;
                return unlocked;
            }
        }
        else
        {
            return LockableItem.IsPackUnlocked(packName, checkChildren);
        }
    }
}
