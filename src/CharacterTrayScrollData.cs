/*
 * Builds and maintains the list of character items shown in the tray. The initial list is gathered
 * from child items, with Blissa removed unless subscription or unlock-all is enabled, then
 * reordered with unlocked items first. That reorder runs again after each successful purchase.
 * RefreshComponentList rebuilds the displayed list from it, optionally in a rotated saved order.
 * It keeps characters not currently in the frustum plus the item just added, and parents the
 * display object of every other item back under its item.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using TelraTia.StoreFront;

public class CharacterTrayScrollData : ScrollData
{
	/// <summary>
	/// Fetched once and cached for later reads.
	/// </summary>
	public CharacterTrayData CharacterTrayData
	{
		get
		{
			if (m_CharacterTrayData == null)
			{
				m_CharacterTrayData = TrayData.GetTrayData(GameEnums.eTrayType.CHARACTER_TRAY) as CharacterTrayData;
			}
			return m_CharacterTrayData;
		}
	}

	/// <summary>
	/// Lazily built; unlike Initialization, this getter does not sort it or subscribe to purchases.
	/// </summary>
	public List<ScrollDataItem> InitialScrollDataList
	{
		get
		{
			if (m_InitialScrollDataList == null)
			{
				CreateInitialScrollDataList();
			}
			return m_InitialScrollDataList;
		}
	}
	
	private CharacterTrayData m_CharacterTrayData;
    private List<ScrollDataItem> m_InitialScrollDataList;
    /// <summary>
    /// Kept between refreshes and replaced only when a usable order is passed in.
    /// </summary>
    private readonly List<string> m_ItemOrder = new List<string>();
    private List<ScrollDataItem> m_UnlockedScrollDataList = new List<ScrollDataItem>();
    private List<ScrollDataItem> m_LockedScrollDataList = new List<ScrollDataItem>();

    protected override void OnDestroy()
    {
        base.OnDestroy();

        m_UnlockedScrollDataList.Clear();
        m_UnlockedScrollDataList = null;
        m_LockedScrollDataList.Clear();
        m_LockedScrollDataList = null;

        if (!StoreFrontUnityIAPUtility.IsInstanceNull)
        {
            StoreFrontUnityIAPUtility.Instance.PurchaseSucceeded -= TrySortByUnlockedScollDataItem;
        }
    }

    public override void Initialization(bool forceInitialized = true)
    {
	    if (!m_IsInitialized || forceInitialized)
        {
            // Runs only while the list is still null; if the getter built it first, the sort and
            // subscription here are skipped.
            if (m_InitialScrollDataList == null)
            {
                CreateInitialScrollDataList();
                SortByUnlockedScrollDataItem();
                // It needs to unsubscribe to avoid double subscription
                StoreFrontUnityIAPUtility.Instance.PurchaseSucceeded -= TrySortByUnlockedScollDataItem;
                StoreFrontUnityIAPUtility.Instance.PurchaseSucceeded += TrySortByUnlockedScollDataItem;
            }
        }

        base.Initialization(forceInitialized);
    }

    public override void RefreshComponentList()
    {
        // By default, passing null as itemOrder will make the list refreshed with the initial ScrollDataItem order
        RefreshComponentList(null);
    }
    
    public void RefreshComponentList(List<string> itemOrder, bool useInitialOrder = true)
    {
        RefreshComponentList(string.Empty, itemOrder, useInitialOrder);
    }

    public void RefreshComponentList(string itemAdded, List<string> itemOrder, bool useInitialOrder = true)
    {
        // Rotate the order until it starts with the first displayed item; that item must be in the order or the loop never ends
        if (itemOrder != null && itemOrder.Count > 0 && m_ComponentList.Count > 0 && itemOrder.Contains(m_ComponentList[0].ItemId))
        {
            m_ItemOrder.Clear();

            // The caller's list is rotated in place. For example, order [A,B,C,D] with C displayed
            // first becomes [D,A,B,C] and then [C,D,A,B].
            while (itemOrder[0] != m_ComponentList[0].ItemId)
            {
                itemOrder.Insert(0, itemOrder[itemOrder.Count - 1]);
                itemOrder.RemoveAt(itemOrder.Count - 1);
            }

            m_ItemOrder.AddRange(itemOrder);
        }

        // Cleared after the rotation, since the guard above reads the first displayed item.
        m_ComponentList.Clear();

        // Sorts a copy, so the initial order stays intact for later refreshes.
        List<ScrollDataItem> currentCharacterTrayScrollDataList = new List<ScrollDataItem>(InitialScrollDataList);

        // The saved order is used only when useInitialOrder is false; the defaults keep the
        // initial order.
        if (!useInitialOrder && m_ItemOrder.Count > 0)
        {
            currentCharacterTrayScrollDataList.Sort(SortScrollDataItems);
        }

        for (int characterIndex = 0; characterIndex < currentCharacterTrayScrollDataList.Count; characterIndex++)
        {
            ScrollDataItem currentScrollDataItem = currentCharacterTrayScrollDataList[characterIndex];
            GameEnums.eCharacters characterType = CharacterTrayData.GetCharacterTypeWtihItemId(currentScrollDataItem.ItemId);

            // Keeps characters outside the frustum, and always keeps the item named by itemAdded.
            if (!ApplicationServices.Instance.CharactersService.IsCharacterInFrustrum(characterType) ||
                (!string.IsNullOrEmpty(itemAdded) && itemAdded.Equals(currentScrollDataItem.ItemId)))
            {
                m_ComponentList.Add(currentCharacterTrayScrollDataList[characterIndex]);

                CharacterTrayScrollDataItem characterScrollData = currentCharacterTrayScrollDataList[characterIndex] as CharacterTrayScrollDataItem;
                // A wish bubble is shown only for kept items that have a pending wish.
                if (characterScrollData != null && characterScrollData.ItemDataHolder.CharacterTrayWishBubble.Wish != null)
                {
                    characterScrollData.ItemDataHolder.CharacterTrayWishBubble.Show();
                }
            }
            else
            {
                // Each item that is not kept gets its display object back, placed at the item's
                // origin.
                currentCharacterTrayScrollDataList[characterIndex].m_ToBeDisplayed.transform.parent = currentCharacterTrayScrollDataList[characterIndex].transform;
                currentCharacterTrayScrollDataList[characterIndex].m_ToBeDisplayed.transform.localPosition = Vector3.zero;
            }
        }
    }

    private void CreateInitialScrollDataList()
    {
        // Passing true includes inactive children.
        m_InitialScrollDataList = GetComponentsInChildren<ScrollDataItem>(true).ToList();

        if (!BDHPackAvailability.SubscriptionEnabled && !BDHPackAvailability.UnlockAllEnabled)
        {
            m_InitialScrollDataList.RemoveAll(s=> s.ItemId.Equals("BlissaInteractiveObject"));
        }
    }

    private int SortScrollDataItems(ScrollDataItem a, ScrollDataItem b)
    {
        // IDs missing from the saved order get index -1 and sort first. For example, order [B,A]
        // with items A, B and X gives X, B, A. List.Sort is not stable, so ties may reorder.
        return m_ItemOrder.IndexOf(a.ItemId).CompareTo(m_ItemOrder.IndexOf(b.ItemId));
    }

    /// <summary>
    /// Adapts the purchase event signature and ignores the purchased item ID.
    /// </summary>
    private void TrySortByUnlockedScollDataItem(string item)
    {
        SortByUnlockedScrollDataItem();
    }

    /// <summary>
    /// Partitions the list into unlocked then locked, keeping relative order inside each group. For
    /// example, [A(locked), B, C(locked), D] becomes [B, D, A, C].
    /// </summary>
    private void SortByUnlockedScrollDataItem()
    {
        m_UnlockedScrollDataList.Clear();
        m_LockedScrollDataList.Clear();
        for (int i = 0; i < m_InitialScrollDataList.Count; i++)
        {
		    if (BDHHelper.IsItemUnlocked(m_InitialScrollDataList[i].ItemId))
		    {
		        m_UnlockedScrollDataList.Add(m_InitialScrollDataList[i]);
		    }
		    else
		    {
		        m_LockedScrollDataList.Add(m_InitialScrollDataList[i]);
		    }
        }
        m_InitialScrollDataList.Clear();
        m_InitialScrollDataList.AddRange(m_UnlockedScrollDataList);
        m_InitialScrollDataList.AddRange(m_LockedScrollDataList);
    }
}
