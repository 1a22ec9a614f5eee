/*
 * Holds the runtime state of one winnable item. Some flags live only in fields, while others are
 * persisted through SaveManager under keys made from the item name plus a suffix. A constructor
 * sets the name, the lock flag and the status, and Initialize must then run to load the saved
 * lock, daily-gift, new-item and max-amount values. Initialize also computes the tray amount,
 * resolves the owning pack and derives the store lock. OnPackUnlocked refreshes the store lock and
 * may then grant the item through the manager service.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using static GameEnums;
using TelraTia.PackDefinitionModule;

public class WinnableObject
{
	/// <summary>
	/// Each save key is WinnableObjectName plus one of these suffixes, for example "Hat" +
	/// NEW_ITEM_SUFFIX gives "Hat_NewItem".
	/// </summary>
	public const string MAX_AMOUNT_DEFAULT_SUFFIX = "_MaxAmountDefault";
	public const string MAX_AMOUNT_PLAYER_PROGRESSION_SUFFIX = "_MaxAmountPlayerProgression";
	public const string REVEAL_IN_PAYOFF_SUFFIX = "_RevealInPayoff";
	public const string NEW_ITEM_SUFFIX = "_NewItem";
	public const string ADVERTISED_AS_DAILY_GIFT_SUFFIX = "_AdvertisedAsDailyGift";

	public string WinnableObjectName { get; set; }
	public string PackName { get; private set; }

	public bool IsLocked { get; set; }
	public bool IsStorePackLocked { get; set; }
	public bool IsExclusiveContent { get; set; }
	public int MaxAmountDefault { get; set; }
	public int MaxAmountPlayerProgression { get; set; }
	public eWinnableObjectStatus Status { get; private set; }
	public eTrayType TrayType { get; set; }
	public eContextualTray ContextualTrayType { get; set; }

	private int m_ExtraAvailableQuantity;

	public int ExtraAvailableQuantity
	{
		get
		{
			return m_ExtraAvailableQuantity;
		}
		set
		{
			m_ExtraAvailableQuantity = value;
		}
	}

	private int m_AmountAvailableInTray;

	public int AmountAvailableInTray
	{
		get
		{
			return m_AmountAvailableInTray;
		}
		set
		{
			// Negative values are clamped, so assigning -3 stores 0.
			m_AmountAvailableInTray = Mathf.Max(value, 0);
		}
	}


	public bool RevealInNextPayoff
	{
		get
		{
			// The saved value is never read; the key's mere presence means true.
			return SaveManager.Instance.ContainsKey(WinnableObjectName + REVEAL_IN_PAYOFF_SUFFIX);
		}
		set
		{
			// False removes the key rather than saving false, which keeps the ContainsKey getter
			// consistent.
			if (value)
			{
				SaveManager.Instance.Save(WinnableObjectName + REVEAL_IN_PAYOFF_SUFFIX, true);
			}
			else
			{
				SaveManager.Instance.Remove(WinnableObjectName + REVEAL_IN_PAYOFF_SUFFIX);
			}
		}
	}

	private bool m_IsNewItem;
	
	public bool IsNewItem
	{
		get
		{
			// The field is loaded only in Initialize, so it reads false before that even if the
			// key is saved.
			return m_IsNewItem;
		}
		set
		{
			if (value)
			{
				m_IsNewItem = true;
				SaveManager.Instance.Save(WinnableObjectName + NEW_ITEM_SUFFIX, true);
			}
			else
			{
				m_IsNewItem = false;
				SaveManager.Instance.Remove(WinnableObjectName + NEW_ITEM_SUFFIX);
			}
		}
	}

	private bool m_IsAdvertisedAsDailyGift;
	
	public bool IsAdvertisedAsDailyGift
	{
		get
		{
			return m_IsAdvertisedAsDailyGift;
		}
		set
		{
			if (value)
			{
				m_IsAdvertisedAsDailyGift = true;
				SaveManager.Instance.Save(WinnableObjectName + ADVERTISED_AS_DAILY_GIFT_SUFFIX, true);
			}
			else
			{
				m_IsAdvertisedAsDailyGift = false;
				SaveManager.Instance.Remove(WinnableObjectName + ADVERTISED_AS_DAILY_GIFT_SUFFIX);
			}
		}
	}
	
	public bool IsPaintableObject
	{
		get
		{
			return TrayType == eTrayType.TEXTURE_TRAY || TrayType == eTrayType.COLOR_TRAY;
		}
	}

	public bool IsNumbered
	{
		get
		{
			// Initialize uses this to unlock LIMITED or CONSUMABLE items that have a stock.
			return Status == eWinnableObjectStatus.LIMITED || Status == eWinnableObjectStatus.CONSUMABLE;
		}
	}

	private bool m_HideInTrayIfZeroQuantity;
	
	public bool HideInTrayIfZeroQuantity
	{
		get
		{ 
			return m_HideInTrayIfZeroQuantity; 
		}
		set
		{
			m_HideInTrayIfZeroQuantity = value;
		}
	}

	private int m_AmountInRestockSaveFiles;
	
	public int AmountInRestockSaveFiles
	{
		get
		{ 
			return m_AmountInRestockSaveFiles;
		}
		set
        {
            m_AmountInRestockSaveFiles = value;
        }
	}
	
	/// <summary>
	/// The bool parameter sets IsLocked. TrayType keeps its default until Initialize assigns it.
	/// </summary>
	public WinnableObject(string name, bool isInited, eWinnableObjectStatus status = eWinnableObjectStatus.PERMANENT)
	{
		WinnableObjectName = name;
		IsLocked = isInited;
		Status = status;
	}

	/// <summary>
	/// Chains to the constructor above, then sets the extra quantity and the hide-at-zero flag.
	/// </summary>
	public WinnableObject(string name, bool isLocked, eWinnableObjectStatus status, int extraAvailableQuantity, bool hideInTrayIfZeroQuantity = false)
		: this(name, isLocked, status)
	{
		m_ExtraAvailableQuantity = extraAvailableQuantity;
		m_HideInTrayIfZeroQuantity = hideInTrayIfZeroQuantity;
	}

	/// <summary>
	/// Initialize later overwrites TrayType with its own argument, which defaults to NONE.
	/// </summary>
	public WinnableObject(string name, bool isLocked, eTrayType trayType, eWinnableObjectStatus status = eWinnableObjectStatus.PERMANENT)
	{
		WinnableObjectName = name;
		TrayType = trayType;
		IsLocked = isLocked;
		Status = status;
	}

	public void Initialize(eTrayType trayType = eTrayType.NONE, eContextualTray contextualTray = eContextualTray.NONE)
	{
		TrayType = trayType;
		ContextualTrayType = contextualTray;

		// Only items constructed as locked consult the save, under the bare item name. The default
		// of true keeps them locked when no key exists.
		if (IsLocked)
		{
			IsLocked = SaveManager.Instance.Load(WinnableObjectName, true);
		}

		// Like the new-item flag, it is read back only when its key was saved.
		if (SaveManager.Instance.ContainsKey(WinnableObjectName + ADVERTISED_AS_DAILY_GIFT_SUFFIX))
		{
			// Assigning through the property saves the key again, or removes it if the loaded
			// value is false.
			IsAdvertisedAsDailyGift = SaveManager.Instance.Load(WinnableObjectName + ADVERTISED_AS_DAILY_GIFT_SUFFIX, true);
		}

		// Written to the field directly, so the existing key is not saved again.
		m_IsNewItem = SaveManager.Instance.ContainsKey(WinnableObjectName + NEW_ITEM_SUFFIX);

		MaxAmountDefault = SaveManager.Instance.Load(WinnableObjectName + MAX_AMOUNT_DEFAULT_SUFFIX, 0);
		MaxAmountPlayerProgression = SaveManager.Instance.Load(WinnableObjectName + MAX_AMOUNT_PLAYER_PROGRESSION_SUFFIX, 0);

		// Example: a default of 2 and a progression of 3 give 5. A negative sum is clamped to 0 by
		// the setter.
		AmountAvailableInTray = MaxAmountDefault + MaxAmountPlayerProgression;

		// A default of 2 with a progression of -5 yields a tray amount of 0, but MaxAmountDefault
		// > 0 still unlocks a numbered item. PERMANENT items are never unlocked here.
		if (AmountAvailableInTray > 0 || MaxAmountDefault > 0)
		{
			if (IsNumbered)
			{
				IsLocked = false;
			}
		}

		// PackName stays unset when no pack is found, and UpdateStoreLockedStatus then treats the
		// item as store-unlocked.
		Pack pack = PackDefinition.Instance.GetPackForItem(WinnableObjectName, false);
		if (pack != null)
		{
			PackName = pack.Name;
		}

		// Must run after PackName is resolved, because it reads PackName.
		UpdateStoreLockedStatus();
	}

	public void OnPackUnlocked()
	{
		// The store lock is refreshed before the grant check runs.
		UpdateStoreLockedStatus();
		UpdateLockedStatus();
	}

    private void UpdateLockedStatus()
    {
        // The lock check reads the instance held by the manager under this name, which may not be
        // this object.
        WinnableObject winnableObject = ApplicationServices.Instance.WinnableObjectManagerService.GetWinnableObject(WinnableObjectName);
        if (!string.IsNullOrEmpty(PackName) && winnableObject.IsLocked)
        {
            string parentPack;
            // && binds tighter than ||. The item is granted when its pack is in the bought-pack
            // list and its mapped parent pack is unlocked, or when it belongs to the subscription
            // pack and the user is VIP.
            if (WinnableObjectManagerService.UNLOCK_ITEMS_WHEN_BOUGHT_PACKS.Contains(PackName) && WinnableObjectManagerService.UNLOCK_ITEMS_PACK_TO_PACK_DICTIONARY.TryGetValue(PackName, out parentPack) && LockableItem.IsPackUnlocked(parentPack, false)
                || PackName.Equals(WinnableObjectManagerService.UNLOCK_ITEMS_WHEN_SUBSCRIBED_PACK) && BDHHelper.IsUserVIP())
            {
                ApplicationServices.Instance.WinnableObjectManagerService.GainWinnableObject(winnableObject, 1);
            }
        }
    }
	
	private void UpdateStoreLockedStatus()
	{
		// Starts true so that items with no pack are never store-locked.
		bool isPackUnlocked = true;
		if (!string.IsNullOrEmpty(PackName))
		{
			isPackUnlocked = BDHHelper.IsPackUnlocked(PackName);
			// Marked exclusive for the six named packs, or for packs in the A/B list when the user
			// is VIP. The flag is left untouched when PackName is empty.
			IsExclusiveContent = PackName.Equals("SubscriptionExclusive") || PackName.Equals("SubscriptionExclusiveUnlock") || PackName.Equals("PainterBox") || PackName.Equals("PainterBoxUnlock") || PackName.Equals("DecoratorBox") || PackName.Equals("DecoratorBoxUnlock") || (WinnableObjectManagerService.EXCLUSIVE_PACKS_IF_SUBSCRIPTION_AB_ENABLED.Contains(PackName) && BDHHelper.IsUserVIP());
		}	
		IsStorePackLocked = !isPackUnlocked;
	}
}
