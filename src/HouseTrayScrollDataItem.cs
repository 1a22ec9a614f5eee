/*
 * Scroll list entry for a house tray that builds one visual for one item. InitializeSingleRow
 * clears earlier content and creates a row container. It asks the tray data for a visual, falls
 * back to loading the icon prefab by path, and records a row info that links the item and its
 * holder. It then lets the tray data offset the visual and the lock icon.
 */
using UnityEngine;

public class HouseTrayScrollDataItem : BDHScrollDataItem
{
    /// <summary>
    /// Stays NONE until InitializeSingleRow runs.
    /// </summary>
    private GameEnums.eTrayStyle m_CurrentTrayStyle = GameEnums.eTrayStyle.NONE;

    private bool m_IsAvailableToClone = true;

    //####################### PROPERTIES ##########################//
    public bool IsAvailableToClone
    {
        get { return m_IsAvailableToClone; }
    }

    public GameEnums.eTrayStyle CurrentTrayStyle
    {
        get { return m_CurrentTrayStyle; }
    }

    //####################### PROTECTED METHODS ##########################//
    protected void OnDestroy()
    {
        TryClearItemDataHolderList();
        m_ItemDataHolders = null;

        TryCleanUpItemInfos();
        TryClearToBeDisplayedReference();
    }

    //####################### PRIVATE METHODS ##########################//
    private void Awake()
    {
        // This needs to be done to readjust for different aspect ratios
        transform.localScale *= GetItemScale(1f, IPHONE_ICON_SCALE_UP);
    }

    // These functions are used to populate the tray items given the type
    public void InitializeSingleRow(TrayData trayData, WinnableObject itemID, ItemDataHolder genericDataHolder)
    {
        // Clearing first lets the same entry be reinitialized without keeping earlier holders,
        // infos or display objects.
        TryClearItemDataHolderList();
        TryCleanUpItemInfos();
        TryClearToBeDisplayedReference();

        m_TrayData = trayData;

        GameObject container = new GameObject(ROW_CONTAINER_NAME);
        container.transform.parent = transform;
        m_ToBeDisplayed = container;

        m_ItemId = itemID.WinnableObjectName;

        ItemDataHolder holder = trayData.CreateVisual(genericDataHolder, itemID.WinnableObjectName);
        // When the tray data returns no visual, the icon prefab is loaded from GetIconPath and
        // instantiated. For clothing trays, that path is the visuals folder plus the item name.
        if (holder == null)
        {
            holder = Instantiate(Resources.Load<ItemDataHolder>(trayData.GetIconPath(itemID.WinnableObjectName)));
        }
            

        // localPosition is set before reparenting, and assigning Transform.parent keeps the world
        // position, so the final local position depends on where the container sits.
        holder.transform.localPosition = Vector3.zero;
        holder.transform.parent = container.transform;
        m_TrayData.TryApplyVisualOffset(holder);

        // Initializing 
        RowItemInfo rowItem = new RowItemInfo();
        rowItem.ItemDataHolder = holder;
        rowItem.ItemID = itemID.WinnableObjectName;
        rowItem.IsLocked = itemID.IsLocked;
        // The row info and the holder point at each other, so code holding either one can reach
        // the id and lock state.
        rowItem.ItemDataHolder.RowItemInfo = rowItem;
        holder.RowItemInfo = rowItem;
        m_RowItemInfoList.Add(rowItem);
        m_ItemDataHolders.Add(holder);
        holder.Initialize(true);
        holder.WinnableObjectName = itemID.WinnableObjectName;

        SetupVisualState(rowItem.IsLocked, holder);
        m_TrayData.TryApplyLockIconOffset(holder);
        m_CurrentTrayStyle = GameEnums.eTrayStyle.SINGLE_ROW_STYLE;
    }

    public void DeReferenceColliderInfo()
    {
        m_ItemCollider = null;
    }

    private void SetupVisualState(bool isLocked, ItemDataHolder item)
    {
        if (item.RowItemInfo != null && item.LockSprite != null)
        {
            string itemId = item.RowItemInfo.ItemID;

            if (string.IsNullOrEmpty(itemId) == false)
            {
                if (item.ComingSoonSprite != null &&
                    ApplicationServices.Instance.CharactersService.ComingSoonCharacters.Contains(itemId))
                {
                    item.LockSprite.gameObject.SetActive(false);
                    item.ComingSoonSprite.gameObject.SetActive(true);
                }
                else
                {
                    // A coming-soon item shows only that sprite. Otherwise the lock shows exactly
                    // when the item's pack is not unlocked. Nothing changes without both a row
                    // info and a lock sprite, or when the id is empty.
                    item.LockSprite.gameObject.SetActive(IsPackUnlockedForItem(itemId) == false ? true : false);
                }
            }
        }
    }
}
