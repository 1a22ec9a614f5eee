/*
 * Builds each list slot as a bare GameObject with a DraggableItemContainer set from this
 * controller's settings, parents it under ItemContainersParent, adds a BoxCollider and records the
 * slot in m_ItemContainers.
 */
using UnityEngine;

/// <summary>
/// Scroll list whose containers can be dragged out of it.
/// </summary>
public class DraggableScrollItemController : ScrollItemController
{
	protected override void CreateItemContainer(string itemContainerName)
	{
		GameObject itemContainer = new GameObject(itemContainerName);
		DraggableItemContainer containerInfo = itemContainer.AddComponent<DraggableItemContainer>();
		containerInfo.m_IsVertical = m_IsVertical;
		containerInfo.m_DragDeltaTolerance = m_ItemDragDeltaTolerance;
		containerInfo.ScrollController = this;
		containerInfo.ItemContainersManager = m_ItemContainersManager;
		containerInfo.TouchPriority = m_TouchPriority;
		containerInfo.m_AutoDestroy = m_AutoDestroyDraggableItemContainer;
		containerInfo.m_HandleTouchesOutOfBounds = m_HandleTouchesOutOfBounds;
		containerInfo.HandleMultipleTouch = m_HandleMultipleTouch;
		// Passing false keeps the new object's default local position, rotation and scale under
		// the parent.
		itemContainer.transform.SetParent(ItemContainersParent.transform, false);
		itemContainer.AddComponent<BoxCollider>();
		m_ItemContainers.Add(itemContainer);
	}
}
