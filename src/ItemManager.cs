/*
 * Registers itself on Awake with the ScrollItemController on its object and adds that controller
 * to the subjects it observes. From then on, two paths lead to its virtual hooks. OnNotify handles
 * the controller's scroll touches and item-snapped notices. OnItemTouch handles the reports that
 * item containers send. Every hook does nothing here, so subclasses supply the behaviour.
 */
using UnityEngine;

/// <summary>
/// Reacts to what happens in the scroll list on its object: touches on the list (forwarded by its
/// ScrollItemController), taps, drags and drops of its item containers, and items snapping into
/// place.
/// </summary>
public class ItemManager : SubjectObserver
{
	/// <summary>
	/// CANCEL, and any other value, reaches OnItemTouchCancel through the switch default.
	/// </summary>
	public enum eItemTouch { BEGIN, TAP, DRAG, DROP, CANCEL }

	protected ScrollItemController m_ScrollItemController;
	protected ScrollData m_ScrollData;

	protected virtual void Awake()
	{
		m_ScrollItemController = GetComponent<ScrollItemController>();
		m_ScrollData = GetComponent<ScrollData>();
		// Without a controller nothing is registered, and m_ScrollData stays whatever GetComponent
		// found.
		if (m_ScrollItemController != null)
		{
			m_ScrollItemController.ItemManager = this;
			// The Contains check avoids observing the same controller twice.
			if (!m_SubjectsList.Contains(m_ScrollItemController))
				m_SubjectsList.Add(m_ScrollItemController);
			// Falls back to the controller's ScrollData only when this object has none of its own.
			if (m_ScrollData == null)
				m_ScrollData = m_ScrollItemController.ScrollData;
		}
	}

	public override void OnNotify(ISubject aSubject, object aArgs)
	{
		base.OnNotify(aSubject, aArgs);
		// Notifications from other subjects still reach the base handler and are then ignored
		// here.
		if (!(aSubject is ScrollItemController))
			return;
		ScrollTouchController touch = aArgs as ScrollTouchController;
		// Only the TouchDown and TouchMove states lead to a hook; any other touch state does
		// nothing.
		if (touch != null && touch.TouchState == ScrollTouchController.TouchStates.TouchDown)
			OnScrollTouchBegin(touch);
		else if (touch != null && touch.TouchState == ScrollTouchController.TouchStates.TouchMove)
			OnScrollTouchMove(touch);
		else if (aArgs is BaseItemController.eNotifyState && (BaseItemController.eNotifyState)aArgs == BaseItemController.eNotifyState.ITEM_SNAPPED)
		{
			// The selected item is read when the snap notice arrives; if none is selected,
			// OnItemSnap is skipped.
			ScrollDataItem snapped = m_ScrollItemController.GetSelectedComponent();
			if (snapped != null)
				OnItemSnap(snapped);
		}
	}

	public void OnItemTouch(ItemContainer itemContainer, eItemTouch touch)
	{
		switch (touch)
		{
			case eItemTouch.BEGIN: OnItemTouchBegin(itemContainer); break;
			case eItemTouch.TAP: OnItemTouchTap(itemContainer); break;
			case eItemTouch.DRAG: OnItemTouchDrag(itemContainer); break;
			case eItemTouch.DROP: OnItemTouchDrop(itemContainer); break;
			default: OnItemTouchCancel(itemContainer); break;
		}
	}

	protected virtual void OnItemSnap(ScrollDataItem dataItem) { }
	protected virtual void OnItemTouchTap(ItemContainer itemContainer) { }
	protected virtual void OnItemTouchBegin(ItemContainer itemContainer) { }
	protected virtual void OnItemTouchCancel(ItemContainer itemContainer) { }
	protected virtual void OnItemTouchDrag(ItemContainer itemContainer) { }
	protected virtual void OnItemTouchDrop(ItemContainer itemContainer) { }
	protected virtual void OnScrollTouchBegin(ScrollTouchController scrollTouchController) { }
	protected virtual void OnScrollTouchMove(ScrollTouchController scrollTouchController) { }
}
