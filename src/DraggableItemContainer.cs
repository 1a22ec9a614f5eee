using UnityEngine;

/// <summary>
/// Item container that can be pulled out of its list: a touch moving across the list's axis by more
/// than m_DragDeltaTolerance (world units) starts a drag. The container then follows the finger and
/// a clone made by its ItemContainersManager (its TrayPair) takes its place in the list. Dropping
/// it ends the drag; with m_AutoDestroy the dragged container goes away.
/// </summary>
public class DraggableItemContainer : ItemContainer
{
	public float m_DragDeltaTolerance = 0.5f;
	public bool m_AutoDestroy = true;
	public DraggableItemContainerManager ItemContainersManager;
	public GameObject TrayPair;
	public bool HasBeenCloned;

	protected Camera m_AssignedCamera;
	protected Vector3 m_ScreenPoint;
	protected Vector3 m_OffSet;
	protected Vector3 m_CurrentTouchedPosition;
	protected Vector3 m_LastTouchedPosition;
	protected bool m_IsDragging;

	public override bool OnTouchBegan(TouchEvent evt)
	{
		if (m_AssignedCamera == null)
			m_AssignedCamera = CameraManager.Instance.GUICamera;
		m_ScreenPoint = m_AssignedCamera.WorldToScreenPoint(transform.position);
		m_OffSet = transform.position - m_AssignedCamera.ScreenToWorldPoint(new Vector3(evt.position.x, evt.position.y, m_ScreenPoint.z));
		m_CurrentTouchedPosition = m_LastTouchedPosition = m_AssignedCamera.ScreenToWorldPoint(new Vector3(evt.position.x, evt.position.y, 0f));
		return base.OnTouchBegan(evt);
	}

	public override void OnTouchMoved(TouchEvent evt)
	{
		if (!m_IsTouching)
			return;
		if (m_AssignedCamera == null)
			m_AssignedCamera = CameraManager.Instance.GUICamera;
		m_CurrentTouchedPosition = m_AssignedCamera.ScreenToWorldPoint(new Vector3(evt.position.x, evt.position.y, 0f));
		if (!m_IsDragging)
		{
			Vector3 moved = m_CurrentTouchedPosition - m_LastTouchedPosition;
			if (ItemContainersManager == null || Mathf.Abs(m_IsVertical ? moved.x : moved.y) <= m_DragDeltaTolerance)
			{
				base.OnTouchMoved(evt);
				return;
			}
			StartDrag();
		}
		transform.position = m_AssignedCamera.ScreenToWorldPoint(new Vector3(evt.position.x, evt.position.y, m_ScreenPoint.z)) + m_OffSet;
		Report(ItemManager.eItemTouch.DRAG);
	}

	public override void OnTouchEnded(TouchEvent evt)
	{
		if (!m_IsDragging)
		{
			base.OnTouchEnded(evt);
			return;
		}
		if (evt.phase == TouchPhase.Canceled)
		{
			CancelDragging();
			return;
		}
		m_IsTouching = false;
		m_IsDragging = false;
		Report(ItemManager.eItemTouch.DROP);
		if (m_AutoDestroy)
			Destroy(gameObject);
	}

	/// <summary>
	/// Ends the drag without a drop.
	/// </summary>
	public void CancelDragging()
	{
		if (!m_IsDragging)
			return;
		m_IsDragging = false;
		m_IsTouching = false;
		Report(ItemManager.eItemTouch.CANCEL);
	}

	private void StartDrag()
	{
		m_IsDragging = true;
		GameObject clone = ItemContainersManager.Clone(gameObject);
		TrayPair = clone;
		HasBeenCloned = true;
		if (ScrollController != null)
		{
			int index = ScrollController.ItemContainers.IndexOf(gameObject);
			if (index >= 0)
				ScrollController.ItemContainers[index] = clone;
		}
	}
}
