using UnityEngine;

/// <summary>
/// Holder of one item of a scroll list (a ScrollDataItem set by its ScrollItemController). A touch
/// that stays put is a tap; moving it scrolls the list. Each step is reported to the list's
/// ItemManager.
/// </summary>
public class ItemContainer : MonoBehaviour, ITouchable
{
	public string m_ItemId = string.Empty;
	public bool m_IsVertical;
	public bool m_HandleTouchesOutOfBounds;
	public TouchHandler.Priority TouchPriority = TouchHandler.Priority.Interface;
	public bool HandleMultipleTouch;

	[SerializeField] protected ScrollItemController m_ScrollController;
	protected ScrollDataItem m_ScrollDataItem;
	protected TouchableComponent m_TouchableComponent;
	protected bool m_IsTouching;
	private float m_MovedDistance;

	/// <summary>
	/// Distance in screen pixels a touch may move and still count as a tap.
	/// </summary>
	private const float TAP_MOVE_TOLERANCE = 10f;

	public ScrollItemController ScrollController { get { return m_ScrollController; } set { m_ScrollController = value; } }

	public ScrollDataItem ScrollDataItem
	{
		get { return m_ScrollDataItem; }
		set
		{
			m_ScrollDataItem = value;
			m_ItemId = value != null ? value.ItemId : string.Empty;
			OnScrollDataItemChanged(value);
		}
	}

	/// <summary>
	/// The object shown in this container.
	/// </summary>
	public GameObject Item { get { return m_ScrollDataItem != null ? m_ScrollDataItem.m_ToBeDisplayed : null; } }

	protected virtual void Start()
	{
		m_TouchableComponent = new TouchableComponent(this, true);
		m_TouchableComponent.RegisterTouchComponent(TouchPriority);
		m_TouchableComponent.getTouchHandler().m_HandleMultipleTouch = HandleMultipleTouch;
	}

	protected virtual void Update()
	{
	}

	protected virtual void OnDestroy()
	{
		TouchableComponentExtensions.CleanUp(m_TouchableComponent);
		m_TouchableComponent = null;
	}

	public virtual bool OnTouchBegan(TouchEvent evt)
	{
		m_IsTouching = true;
		m_MovedDistance = 0f;
		Report(ItemManager.eItemTouch.BEGIN);
		return true;
	}

	public virtual void OnTouchMoved(TouchEvent evt)
	{
		if (!m_IsTouching)
			return;
		m_MovedDistance += evt.deltaPosition.magnitude;
		if (ScrollController != null)
			ScrollController.ScrollByScreenDelta(evt.position, evt.deltaPosition);
	}

	public virtual void OnTouchEnded(TouchEvent evt)
	{
		if (!m_IsTouching)
			return;
		m_IsTouching = false;
		if (m_MovedDistance <= TAP_MOVE_TOLERANCE)
			CheckEndTapAction(evt);
		else if (ScrollController != null)
			ScrollController.OnScrollReleased();
	}

	/// <summary>
	/// The touch ended where it began: the item is tapped.
	/// </summary>
	protected virtual void CheckEndTapAction(TouchEvent evt)
	{
		Report(evt.phase == TouchPhase.Canceled ? ItemManager.eItemTouch.CANCEL : ItemManager.eItemTouch.TAP);
	}

	protected virtual void OnScrollDataItemChanged(ScrollDataItem dataItem)
	{
	}

	protected void Report(ItemManager.eItemTouch touch)
	{
		if (ScrollController != null && ScrollController.ItemManager != null)
			ScrollController.ItemManager.OnItemTouch(this, touch);
	}
}
