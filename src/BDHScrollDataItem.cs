using UnityEngine;
using System.Collections.Generic;
using TelraTia.Extensions;

/// <summary>
/// Overriden scroll data item with shared code for inserting into a scroll tray.
/// </summary>
public class BDHScrollDataItem: DraggableScrollDataItem
{
	#region Protected Vars
	protected TrayData m_TrayData;
	protected List<ItemDataHolder> m_ItemDataHolders = new List<ItemDataHolder>();
	protected List<RowItemInfo> m_RowItemInfoList = new List<RowItemInfo>();
	#endregion

	#region Protected Variables
	protected const string ROW_CONTAINER_NAME = "RowContainer";
	protected const float IPHONE_ICON_SCALE_UP = 1.55f;
	#endregion

	#region Properties
	public List<RowItemInfo> RowItemInfoList
	{
		get
		{
			return m_RowItemInfoList;
		}
	}

	public List<ItemDataHolder> ItemDataHolders
	{
		get
		{
			return m_ItemDataHolders;
		}
	}

	public TrayData TrayData
	{
		get
		{
			return m_TrayData;
		}
	}
	#endregion

	#region Public Functions
	/// <summary>
	/// Returns the item data holder from an item name.
	/// </summary>
	/// <returns>The item data holder.</returns>
	/// <param name="itemName">Item name.</param>
	public ItemDataHolder GetItemDataHolder(string itemName)
	{
		if(m_ItemDataHolders != null)
		{
			if(!string.IsNullOrEmpty(itemName))
			{
				for(int i = 0; i < m_ItemDataHolders.Count; i++)
				{
					ItemDataHolder itemDataHolder = m_ItemDataHolders[i];

					if(itemDataHolder != null)
					{
						// Matches by substring of the holder's name, so a short id can match a
						// longer name; the first match in list order wins.
						if(itemDataHolder.name.Contains(itemName))
						{
							return itemDataHolder;
						}
					}
				}
			}
		}

		return null;
	}

	/// <summary>
	/// Determines the Height & Width Row multiplier for the tray item hit area based device resolution
	/// </summary>
	public static float GetItemScale(float value = 1f, float multiplier = IPHONE_ICON_SCALE_UP)
	{
		bool isIPad = false;
		//Ipad do not need to scale up
		if(GenericFunctions.IsTabletSizedScreen(out isIPad))
		{
			if(isIPad)
			{
				return value;
			}
		}
		return (HardwareManager.Instance.ScreenRatio > 1.5f)? (value * multiplier) : (value);
	}

	public void GreyOutSprites(ItemDataHolder itemDataHolder = null)
	{
		if(itemDataHolder == null)
		{
			itemDataHolder = GetItemDataHolder(m_ItemId);
		}

		if(itemDataHolder != null)
		{
			itemDataHolder.GrayOutSprites(true);
		}
	}

	public void ResetItemColor(ItemDataHolder itemDataHolder = null)
	{
		if(itemDataHolder == null)
		{
			itemDataHolder = GetItemDataHolder(m_ItemId);
		}

		if(itemDataHolder != null)
		{
			// Items with a list of greyed parts restore each part's alpha; otherwise only the main
			// sprite is restored.
			if(itemDataHolder.GreyOutAlriLixs != null && itemDataHolder.GreyOutAlriLixs.Count > 0)
			{
				itemDataHolder.GreyOutAlriLixs.ForEach(vis => vis.Alpha = 1);
			}
			else
			{
				itemDataHolder.VisualSprite.Alpha = 1;
			}
		}
	}
	#endregion

	#region Protected Functions
	/// <summary>
	/// Determines whether this instance is pack unlocked for item the specified itemId.
	/// </summary>
	/// <returns><c>true</c> if this instance is pack unlocked for item the specified itemId; otherwise, <c>false</c>.</returns>
	/// <param name="itemId">Item identifier.</param>
	protected bool IsPackUnlockedForItem(string itemId)
	{
		return BDHHelper.IsItemUnlocked(itemId);
	}

	/// <summary>
	/// Cleans up item info list.
	/// Can't have scripts on a scroll data object or scroll items won't be reused(caching)
	/// We need to clean up our object by removing outfitItemDataHolders items part of the scroll data + cleaning up our rowInfo's gameObjects
	/// </summary>
	protected void TryClearItemDataHolderList()
	{
		if(m_ItemDataHolders != null && m_ItemDataHolders.Count > 0)
		{
			//Clear all datas
			for(int i = m_ItemDataHolders.Count - 1; i >= 0; i--)
			{
				if(m_ItemDataHolders[i] != null)
				{
					Destroy(m_ItemDataHolders[i].gameObject);
					m_ItemDataHolders.RemoveAt(i);
				}
			}
			m_ItemDataHolders.Clear();
		}
	}

	/// <summary>
	/// Cleans up infos.
	/// Can't have scripts on a scroll data object or scroll items won't be reused(caching)
	/// </summary>
	protected void TryCleanUpItemInfos()
	{
		for (int i = 0; i < m_RowItemInfoList.Count; i++)
		{
			RowItemInfo rowInfo = m_RowItemInfoList[i];
			if(rowInfo != null)
			{
				rowInfo.CleanUp();
				// This only clears the local copy; the list entry is removed by the Clear that
				// follows.
				rowInfo = null;
			}
		}
		m_RowItemInfoList.Clear();
	}

	/// <summary>
	/// Tries to clean up object reference.
	/// Destroy object referenced that is unecessary.
	/// </summary>
	protected void TryClearToBeDisplayedReference()
	{
		if(m_ToBeDisplayed != null)
		{
			Destroy(m_ToBeDisplayed.gameObject);
			m_ToBeDisplayed = null;
		}
	}
	#endregion

	#region RowItemInfo
	public class RowItemInfo
	{
		public ItemDataHolder ItemDataHolder;
		public string ItemID;
		public Bounds ItemBounds;
		public bool IsLocked;

		public void CleanUp()
		{
			if(ItemDataHolder != null)
			{
				Destroy(ItemDataHolder.gameObject);
			}
		}
	}
	#endregion
}
