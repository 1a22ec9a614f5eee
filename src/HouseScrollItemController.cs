/*
 * Fills a scroll list with one house tray data item per entry returned by the tray data, and
 * creates the draggable containers used to drag or tap those entries. PopulateScrollData clears
 * old items and containers and builds rows only for the single-row tray style. It then
 * reinitializes the scroll data so its layout fits the new children. Containers are created as
 * plain GameObjects configured from this controller's settings, and each is tracked both as a
 * GameObject and as a typed component.
 */
using UnityEngine;
using System.Collections.Generic;

public class HouseScrollItemController : BDHScrollItemController
{
    [Header("Scroll Data Item to Spawn")]
    [SerializeField]
    protected HouseTrayScrollDataItem m_DataItemPrefab;

    /// <summary>
    /// Typed view of the containers that CreateItemContainer also adds to m_ItemContainers.
    /// </summary>
    private List<HouseDraggableItemContainer> m_HouseItemContainers = new List<HouseDraggableItemContainer>();

    private TrayData m_CurrentTrayData;

    //####################### PROTECTED METHODS ##########################//

    protected override void OnDestroy()
    {
        ClearData(true);

        m_HouseItemContainers = null;

        base.OnDestroy();
        m_OnItemContainerTapped = null;
    }

    public override void PopulateScrollData(TrayData trayData)
    {
        ClearData(true);
        ResetScrollController();

        m_CurrentTrayData = trayData;
        
        ItemDataHolder itemDataHolder = trayData.GetGenericItemDataHolderResource();

        GameEnums.eTrayStyle trayStyle = trayData.GetTrayStyle();
        // Only the single-row style builds items. Any other style leaves the scroll list empty.
        switch (trayStyle)
        {
            case GameEnums.eTrayStyle.SINGLE_ROW_STYLE:
                PopulateSingleRowData(trayData, itemDataHolder);
                break;
        }

        // After generating all the items it is needed to rearange the container to fit the items
        m_ScrollData.Initialization(true);
        ResetScrollController();
    }

    /// <summary>
    /// Data items are always destroyed and their list emptied. Containers and both container lists
    /// are cleared only when clearContainers is true.
    /// </summary>
    public override void ClearData(bool clearContainers = false)
    {
        for (int i = 0; i < m_ScrollData.ComponentList.Count; i++)
        {
            Destroy(m_ScrollData.ComponentList[i].gameObject);
        }
        m_ScrollData.ComponentList.Clear();

        if (clearContainers)
        {
            for (int i = 0; i < m_ItemContainers.Count; i++)
            {
                Destroy(m_ItemContainers[i].gameObject);
            }
            m_ItemContainers.Clear();

            m_HouseItemContainers.Clear();
        }
    }

    protected override void CreateItemContainers()
    {
        // The typed list is emptied before the base pass, so containers added during it start from
        // an empty list.
        m_HouseItemContainers.Clear();
        base.CreateItemContainers();
    }

    protected override void CreateItemContainer(string itemContainerName)
    {
        GameObject newContainer = new GameObject(itemContainerName);

        HouseDraggableItemContainer itemContainer = null;
        itemContainer = newContainer.AddComponent<HouseDraggableItemContainer>();

        itemContainer.m_IsVertical = m_IsVertical;
        itemContainer.m_DragDeltaTolerance = m_ItemDragDeltaTolerance;
        itemContainer.ScrollController = this;
        itemContainer.ItemContainersManager = m_ItemContainersManager;
        itemContainer.TouchPriority = m_TouchPriority;
        itemContainer.m_AutoDestroy = m_AutoDestroyDraggableItemContainer;
        itemContainer.m_HandleTouchesOutOfBounds = m_HandleTouchesOutOfBounds;
        itemContainer.HandleMultipleTouch = m_HandleMultipleTouch;
        // AddOnItemTappedAction ignores a null handler and does not register the same handler
        // twice.
        itemContainer.AddOnItemTappedAction(m_OnItemContainerTapped);
        itemContainer.IsDraggable = m_ItemContainerIsDraggable;

        // Containers go under m_ItemContainersParent when it is set, and under this controller
        // otherwise. Each is placed at the parent's position with identity local rotation and
        // scale.
        GameObject parent = (m_ItemContainersParent != null) ? m_ItemContainersParent.gameObject : gameObject;
        newContainer.transform.parent = parent.transform;
        newContainer.transform.position = parent.transform.position;
        newContainer.transform.localEulerAngles = Vector3.zero;
        newContainer.transform.localScale = Vector3.one;

        // Each container gets its own BoxCollider, which is handed to the container through its
        // BoxCollider property.
        BoxCollider boxCollider = newContainer.AddComponent<BoxCollider>();
        itemContainer.BoxCollider = boxCollider;

        m_ItemContainers.Add(newContainer);
        m_HouseItemContainers.Add(itemContainer);
    }

    private void PopulateSingleRowData(TrayData trayData, ItemDataHolder genericDataHolder)
    {
        List<WinnableObject> generatedItems = trayData.GetDataList();

        for (int i = 0; i < generatedItems.Count; i++)
        {
            // Each entry is a fresh prefab instance, parented to the scroll data and registered in
            // its component list, which ClearData later destroys.
            HouseTrayScrollDataItem dataItem = Instantiate(m_DataItemPrefab);
            dataItem.InitializeSingleRow(trayData, generatedItems[i], genericDataHolder);
            dataItem.transform.SetParent(m_ScrollData.transform);
            m_ScrollData.ComponentList.Add(dataItem);
        }
    }
}
