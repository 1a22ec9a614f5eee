/*
 * Runs the base tap handling for a tapped tray item, then plays a tray hint at the position of
 * that item's data holder, but only if hints are on and the item's winnable object exists and is
 * unlocked. Any touch that starts on an item or on the scroll cancels a running hint.
 */
using UnityEngine;

/// <summary>
/// ContextualTrayItemManager.
/// Adds contextual logic on the Item Tap.
/// </summary>
public class ContextualTrayItemManager : ItemManager
{
    /// <summary>
    /// Hints start enabled. Setting this to false stops taps from starting hints, but touches still
    /// cancel them.
    /// </summary>
    private bool m_TriggerHints = true;

    public bool TriggerHints
    {
        get { return m_TriggerHints; }
        set { m_TriggerHints = value; }
    }

    protected override void OnItemTouchTap(ItemContainer itemContainer)
    {
        base.OnItemTouchTap(itemContainer);
        ContextualTrayItemContainer containerItem = itemContainer as ContextualTrayItemContainer;
        WinnableObject winnableObject = ApplicationServices.Instance.WinnableObjectManagerService.GetWinnableObject(containerItem.m_ItemId);
        // The null check skips items that have no winnable object.
        if (m_TriggerHints && winnableObject != null && !winnableObject.IsLocked)
        {
            BDHScrollDataItem scrollDataItem = containerItem.ScrollDataItem as BDHScrollDataItem;
            ItemDataHolder itemDataHolder = scrollDataItem.GetItemDataHolder(containerItem.m_ItemId);
            // No hint is played when the item has no data holder in the scroll data.
            if (itemDataHolder != null)
            {
                GameServices.Instance.UIService.TrayHandler.TrayHintGenerator.PlayHint(itemDataHolder.transform.position, scrollDataItem.TrayData.GetTrayType(), null);
            }
        }
    }

    protected override void OnItemTouchBegin(ItemContainer itemContainer)
    {
        base.OnItemTouchBegin(itemContainer);
        GameServices.Instance.UIService.TrayHandler.TrayHintGenerator.CancelHint();
    }

    protected override void OnScrollTouchBegin(ScrollTouchController scrollTouchController)
    {
        base.OnScrollTouchBegin(scrollTouchController);
        GameServices.Instance.UIService.TrayHandler.TrayHintGenerator.CancelHint();
    }
}
