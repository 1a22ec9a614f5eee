using System;
using System.Collections.Generic;

/// <summary>
/// This ScrollItemController has the responsibility of spawning ScrollDataItems and the containers/backings representing the
/// background of the clipping mask. ScrollDataItems can be considered a group of tray items containers and the item for display.
/// All the scrolling and snapping is handled by the base class.
/// </summary>
public class BDHScrollItemController : DraggableScrollItemController
{
    #region Variables
    protected Action<BDHItemContainer, string> m_OnItemContainerTapped;
    #endregion
    public virtual void PopulateScrollData(TrayData trayData) { }

    public virtual void ClearData(bool clearContainers = false) { }

    public void AddOnItemContainerTappedAction(Action<BDHItemContainer, string> action)
    {
        // Null is ignored so callers can pass a handler without checking it first.
        if (action != null)
        {
            m_OnItemContainerTapped += action;
        }
    }

    public void RemoveOnItemContainerTappedAction(Action<BDHItemContainer, string> action)
    {
        if (action != null)
        {
            m_OnItemContainerTapped -= action;
        }
    }

    public List<BDHScrollDataItem> GetVisibleDataItems()
    {
        List<BDHScrollDataItem> visibleDataItems = new List<BDHScrollDataItem>();
        foreach (ScrollDataItem dataItem in ScrollData.ComponentList)
        {

            // Vertical trays keep items between the begin and end points on y, with begin on top;
            // horizontal trays check x only. In the horizontal branch the activeSelf test does not
            // apply.
            if (!((dataItem.m_ToBeDisplayed.activeSelf && IsVertical &&
                   (dataItem.m_ToBeDisplayed.transform.position.y <= BeginClippingPoint.position.y && dataItem.m_ToBeDisplayed.transform.position.y >= EndClippingPoint.position.y)) ||
                  (!IsVertical && (dataItem.m_ToBeDisplayed.transform.position.x >= BeginClippingPoint.position.x && dataItem.m_ToBeDisplayed.transform.position.x <= EndClippingPoint.position.x))))
            {
                continue;
            }
            visibleDataItems.Add(dataItem as BDHScrollDataItem);
        }
        return visibleDataItems;
    }
}
