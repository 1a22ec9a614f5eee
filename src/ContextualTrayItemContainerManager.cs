using UnityEngine;

/// <summary>
/// This manager will handle the cloning and resource releasing for
/// the clones. Meant to be used for the ContextualTray.
/// </summary>
public class ContextualTrayItemContainerManager : DraggableItemContainerManager
{
    private bool m_CanCloneNewItem = true;
    public bool CanCloneNewItem
    {
        get
        {
            return m_CanCloneNewItem;
        }
        set
        {
            m_CanCloneNewItem = value;
        }
    }

    public override GameObject Clone(GameObject objToClone)
    {
        GameObject clonedRow = null;
        // Fix position offset issue
        ContextualTrayItemContainer original = objToClone.GetComponent<ContextualTrayItemContainer>();
        ContextualTrayScrollDataItem scrollDataItem = original.ScrollDataItem as ContextualTrayScrollDataItem;
        // The original row drops its collider reference before cloning.
        scrollDataItem.DeReferenceColliderInfo();
        // The row container and visual are moved under the manager while base.Clone runs, so they
        // are not copied. Afterwards they are reparented to the clone, and the original gets a
        // fresh interactive object.
        scrollDataItem.RowContainer.transform.parent = transform;
        if (original.ItemContainerVisual != null)
        {
            original.ItemContainerVisual.transform.parent = transform;
        }

        // Continue with the clone
        clonedRow = base.Clone(objToClone);
        // Revert to old
        scrollDataItem.RowContainer.transform.parent = clonedRow.transform;
        if (original.ItemContainerVisual != null)
        {
            original.ItemContainerVisual.transform.parent = clonedRow.transform;
        }
        original.CreateInteractiveObject(scrollDataItem.TabTrayData);

        // Prevent to create more than one container
        CanCloneNewItem = false;
        return clonedRow;
    }
    protected override void OnClone(ItemContainer oldItemContainer, ItemContainer newItemContainer)
    {
        base.OnClone(oldItemContainer, newItemContainer);
        ContextualTrayItemContainer oldContainer = oldItemContainer as ContextualTrayItemContainer;
        ContextualTrayItemContainer newContainer = newItemContainer as ContextualTrayItemContainer;

        if (oldContainer.ItemContainerVisual != null)
        {
            // The clone shares the original's visual object rather than a copy, matching the
            // reparenting done in Clone.
            newContainer.ItemContainerVisual = oldContainer.ItemContainerVisual;
        }
    }
}
