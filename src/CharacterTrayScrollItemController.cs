/*
 * Drives a scrolling character tray: it builds item containers, maps each container slot to an
 * entry of the scroll data's component list, and tracks which slot sits nearest the center point.
 * Three structures must stay aligned slot by slot: the ItemContainers list,
 * m_ScrollItemContainersOffset and m_ScrollItemReferenceIndex. RefreshTray drops inactive
 * containers from all three together, and GetSelectedComponent reads through the reference index
 * to reach the data. FindSelectedComponent updates the selection, records the current and previous
 * data indexes and notifies observers, while snapping and centering move the scroll behaviour and
 * then reset its scroll state.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class CharacterTrayScrollItemController : DraggableScrollItemController
{
    /// <summary>
    /// When left unassigned in the Inspector, the property below fills this lazily from a component
    /// on the same GameObject.
    /// </summary>
    [SerializeField]
    private CharacterTrayItemManager m_CharacterTrayItemManager = null;

    public CharacterTrayItemManager CharacterTrayItemManager
    {
        get
        {
            if(m_CharacterTrayItemManager == null)
            {
                m_CharacterTrayItemManager = GetComponent<CharacterTrayItemManager>();
            }
            return m_CharacterTrayItemManager;
        }
    }

    /// <summary>
    /// Compacts the tray after containers have been deactivated, then resets the scroll bounds and
    /// optionally snaps to itemId; an empty itemId skips the snap.
    /// </summary>
    public void RefreshTray(string itemId = "")
    {
        var indexesToRemove = new List<int>();

        // Walking backwards keeps the lower indexes valid while removing, and leaves
        // indexesToRemove sorted from highest to lowest.
        for (int i = ItemContainers.Count - 1; i >= 0; i--)
        {
            if(!ItemContainers[i].activeSelf)
            {
                ItemContainers.RemoveAt(i);
                indexesToRemove.Add(i);
            }
        }

        while (indexesToRemove.Count > 0)
        {

            // Takes the smallest remaining index first. Example: inactive slots 1 and 3 give [3,
            // 1]; slot 1 is shifted out, the pending 3 becomes 2 because its entry moved down, and
            // slot 2 is shifted out next, leaving the entries that were at 0, 2, 4 and onward at
            // the front.
            var index = indexesToRemove[indexesToRemove.Count - 1];
            indexesToRemove.RemoveAt(indexesToRemove.Count - 1);

            // Stops at Length - 1, so each later entry moves down one slot and the last entry keeps
            // its old value.
            for(int j = index; j < m_ScrollItemContainersOffset.Length - 1; j++)
            {
                m_ScrollItemContainersOffset[j] = m_ScrollItemContainersOffset[j + 1];
            }

            for (int j = index; j < m_ScrollItemReferenceIndex.Length - 1; j++)
            {
                m_ScrollItemReferenceIndex[j] = m_ScrollItemReferenceIndex[j + 1];
            }


            // Every pending index is larger than the one just removed, so each drops by one to
            // follow its entry after the shift.
            for(int j = 0; j < indexesToRemove.Count; j++)
            {
                indexesToRemove[j]--;
            }
        }

        // Bounds and scroll state are reset before the optional snap below, so the snap runs on
        // the compacted tray.
        m_ScrollBehaviour.ResetBounds();
        m_ScrollBehaviour.ResetScrollState();

        if (!string.IsNullOrEmpty(itemId))
            SnapToItem(itemId);

        // Clean up any remaining Item Containers - just in case
        var itemContainers = m_ItemContainersParent.GetComponentsInChildren<ItemContainer>(true);
        // The true argument includes inactive children, so deactivated containers that are no
        // longer in ItemContainers are found here; only those that are both inactive and untracked
        // are destroyed.
        for (int i = itemContainers.Length - 1; i >= 0; i--)
        {
            var tempGameObject = itemContainers[i].gameObject;
            if (!ItemContainers.Contains(tempGameObject) && !tempGameObject.gameObject.activeSelf)
            {
                Destroy(tempGameObject);
            }
        }
    }

    /// <summary>
    /// Returns the data item for the centered slot, or null when there is no data, no valid
    /// selection, or the slot's reference index falls outside the component list.
    /// </summary>
    public override ScrollDataItem GetSelectedComponent()
    {
        Initialize();

        if (m_SelectedIndex == -1)
        {
            FindSelectedComponent();
        }

        if (m_ScrollData == null || m_ScrollData.m_ComponentList == null || m_ScrollData.m_ComponentList.Count == 0)
        {
            return null;
        }

        if (m_SelectedIndex < 0 || m_SelectedIndex >= m_ScrollItemReferenceIndex.Length)
            return null;

        // Slot and data positions differ: the reference index maps slot m_SelectedIndex to its
        // position in m_ComponentList.
        var index = m_ScrollItemReferenceIndex[m_SelectedIndex];
        if (index < 0 || index >= m_ScrollData.m_ComponentList.Count)
        {
            return null;
        }

        return m_ScrollData.m_ComponentList[index];
    }

    /// <summary>
    /// selectedIndex is a slot index; for example, an item at slot 4 that is gone from the data
    /// makes the tray snap to slot 3.
    /// </summary>
    public void SnapTo(ScrollDataItem selectedItem, int selectedIndex)
    {
        //Make sure that the item in the tray is still there - try to snap to selected item
        if (m_ScrollData.GetIndex(selectedItem.ItemId) != -1)
        {
            SnapToItem(selectedItem.ItemId);
        }
        else
        {//If not - try to snap to the item that is to the left of the selected item
            SnapToItem(selectedIndex - 1);
        }
    }

    /// <summary>
    /// Adds one zero offset when there are more containers than offsets, e.g. 5 containers and 4
    /// offsets give 5 offsets; each call adds at most one entry, so a gap of two needs two calls.
    /// </summary>
    public void UpdateItemContainerOffsets()
    {
        if(m_ItemContainers.Count > m_ScrollItemContainersOffset.Length)
        {
            var containerOffsetList = m_ScrollItemContainersOffset.ToList();
            containerOffsetList.Add(Vector3.zero);
            m_ScrollItemContainersOffset = containerOffsetList.ToArray();
        }
    }

    /// <summary>
    /// Refreshes the data list before the base reset so the reset sees current data; the overload
    /// below lets callers skip the refresh.
    /// </summary>
    public override void ResetScrollController()
    {
        m_ScrollData.RefreshComponentList();
        base.ResetScrollController();
    }

    public void ResetScrollController(bool refreshComponentList)
    {
        if (refreshComponentList)
            m_ScrollData.RefreshComponentList();
        base.ResetScrollController();
    }

    /// <summary>
    /// Finds the center of the middle container or containers and scrolls the tray by its distance
    /// from CenterPoint along the scroll axis only.
    /// </summary>
    public void CenterItems()
    {
        var itemCenterPosition = Vector3.zero;
        if (ItemContainers.Count % 2 == 0) //Even
        {
            // Even count uses the two middle slots. Example: 4 containers give 2 and 3,
            // decremented to 1 and 2, mapped to container indexes, and their offsets are averaged.
            int startPrevIndex = ItemContainers.Count / 2;
            int startNextIndex = startPrevIndex + 1;

            startPrevIndex--;
            startNextIndex--;

            var containerPrevIndex = GetItemContainerIndex(startPrevIndex);
            var containerNextIndex = GetItemContainerIndex(startNextIndex);

            itemCenterPosition = Vector3.Lerp(m_ScrollItemContainersOffset[containerPrevIndex], m_ScrollItemContainersOffset[containerNextIndex], 0.5f);
        }
        else
        {
            // Odd count uses the single middle slot. Example: 5 containers give ceil(2.5) = 3,
            // minus 1 = 2, used directly as the offset index without GetItemContainerIndex.
            var startingIndex = Mathf.CeilToInt((float)ItemContainers.Count / 2);
            startingIndex--;

            itemCenterPosition = m_ScrollItemContainersOffset[startingIndex];
        }

        var point = CenterPoint.position;
        // diff points from the item center to CenterPoint; only its y part (vertical) or x part
        // (horizontal) is passed on, and its sign picks the move direction, with opposite mappings
        // for the two orientations.
        var diff = (point - itemCenterPosition);

        if (m_ScrollBehaviour != null)
        {
            if (IsVertical)
            {
                if (diff.y < 0)
                    m_ScrollBehaviour.MoveDownwards(new Vector3(IsVertical ? 0 : diff.x, IsVertical ? diff.y : 0, 0));
                else
                    m_ScrollBehaviour.MoveUpwards(new Vector3(IsVertical ? 0 : diff.x, IsVertical ? diff.y : 0, 0));
            }
            else
            {
                if (diff.x < 0)
                    m_ScrollBehaviour.MoveUpwards(new Vector3(IsVertical ? 0 : diff.x, IsVertical ? diff.y : 0, 0));
                else
                    m_ScrollBehaviour.MoveDownwards(new Vector3(IsVertical ? 0 : diff.x, IsVertical ? diff.y : 0, 0));
            }
        }

        m_ScrollBehaviour.ResetScrollState();
    }

    /// <summary>
    /// Selects the container closest to CenterPoint, measured on x only, and on a change records
    /// the current and previous data indexes before notifying observers.
    /// </summary>
    public override void FindSelectedComponent()
    {
        int oldSelectedIndex = m_SelectedIndex;

        // Clamps -1 to 0 and a stale index past the end to the last slot; with no containers the
        // index ends at -1 and the loop below does nothing.
        if (m_SelectedIndex == -1)
            m_SelectedIndex = 0;

        if (m_SelectedIndex > m_ItemContainers.Count - 1)
            m_SelectedIndex = m_ItemContainers.Count - 1;

        for (int i = 0; i < m_ItemContainers.Count; i++)
        {
            if (m_ItemContainers[i] != null)
            {
                // Strict less-than means a tie keeps the earlier candidate.
                if ((Mathf.Abs(m_ItemContainers[i].transform.position.x - CenterPoint.transform.position.x) < Mathf.Abs(m_ItemContainers[m_SelectedIndex].transform.position.x - CenterPoint.transform.position.x)))
                    m_SelectedIndex = i;
            }
        }

        // The old index is clamped the same way so both indexes can address m_ItemContainers; an
        // initial -1 becomes 0.
        if (oldSelectedIndex != m_SelectedIndex)
        {
            if(oldSelectedIndex == -1)
            {
                oldSelectedIndex = 0;
            }
            if (oldSelectedIndex > m_ItemContainers.Count - 1)
            {
                oldSelectedIndex = m_ItemContainers.Count - 1;
            }

            ItemContainer containerBeingUpdated = null;
            if(m_ItemContainers != null && m_ItemContainers.Count > 0)
            {
                containerBeingUpdated = m_ItemContainers[m_SelectedIndex].GetComponent<ItemContainer>();
            }

            ItemContainer previousContainer = null;
            if (m_ItemContainers != null && m_ItemContainers.Count > 0)
            {
                previousContainer = m_ItemContainers[oldSelectedIndex].GetComponent<ItemContainer>();
            }

            if (containerBeingUpdated != null)
            {
                // Container slots are turned into data indexes through each container's item id.
                m_CurrentDataItemIndex = m_ScrollData.GetIndex(containerBeingUpdated.m_ItemId);
            }

            if (previousContainer != null)
            {
                m_PreviousDataItemIndex = m_ScrollData.GetIndex(previousContainer.m_ItemId);
            }
        }

        // Uses the clamped old index, so a change from -1 to slot 0 compares 0 with 0 and sends no
        // notification, while a change from -1 to slot 2 notifies and can play a sound.
        if (oldSelectedIndex != m_SelectedIndex && m_SelectedIndex >= 0)
        {
            NotifyObservers(eNotifyState.ITEM_SELECTED);
            if (m_SFXSelectionItems.Count > 0 && oldSelectedIndex >= 0)
            {
                PlayRandomSelectionSFX();
            }
        }
    }

    /// <summary>
    /// Clears the containers before refreshing the data; the ResetScrollController call resolves to
    /// the override above, which refreshes the list once more.
    /// </summary>
    protected virtual void RefreshItemsInTray()
    {
        ClearScrollController();
        m_ScrollData.RefreshComponentList();
        ResetScrollController();
    }

    /// <summary>
    /// Builds a CharacterItemContainer configured from this controller's settings, parents it, and
    /// appends it to m_ItemContainers.
    /// </summary>
    override protected void CreateItemContainer(string itemContainerName)
    {
        GameObject itemContainer = null;

        if (itemContainer == null)
        {
            itemContainer = new GameObject(itemContainerName);
            CharacterItemContainer containerInfo = null;

            containerInfo = itemContainer.AddComponent<CharacterItemContainer>();
            containerInfo.m_IsVertical = m_IsVertical;
            containerInfo.m_DragDeltaTolerance = m_ItemDragDeltaTolerance;
            containerInfo.ScrollController = this;
            containerInfo.ItemContainersManager = m_ItemContainersManager;
            containerInfo.TouchPriority = m_TouchPriority;
            containerInfo.m_AutoDestroy = m_AutoDestroyDraggableItemContainer;
            containerInfo.m_HandleTouchesOutOfBounds = m_HandleTouchesOutOfBounds;
            containerInfo.HandleMultipleTouch = m_HandleMultipleTouch;

            // Parents under the containers manager when one is set, otherwise under this
            // controller; the local transform is then reset against that parent.
            var container = m_ItemContainersManager != null ? m_ItemContainersManager.gameObject : this.gameObject;
            itemContainer.transform.parent = container.transform;		//Make the task a child of the main scroller

            itemContainer.transform.localPosition = Vector3.zero;
            itemContainer.transform.localEulerAngles = Vector3.zero;
            itemContainer.transform.localScale = Vector3.one;

            itemContainer.AddComponent<BoxCollider>();

            // SetParent keeps the world pose by default, so the pose set against the first parent
            // carries over when regrouping.
            if (m_ItemContainersParent != null)      //If we want to group them under a container for easier organization
                containerInfo.transform.SetParent(m_ItemContainersParent.transform);	//Parent the item containers under this well nameList'd gameObject
        }

        // Applied after parenting, so the factor multiplies the final local scale.
        itemContainer.transform.localScale *= CharacterTrayScrollDataItem.GetCharacterItemScale();

        m_ItemContainers.Add(itemContainer);

    }
}
