/*
 * Character tray drop target that tracks the latest touch position and forwards drag events with
 * that position to a CharacterTrayItemManager. It also blocks camera movement while an object
 * hovers over it. When a dragged item leaves the tray, through a drag-out or the item manager's
 * dragged-out event, the panel tweens to a collapsed height and its component is deactivated so it
 * stops catching drops. When that object's drag ends, a one-shot drag-end action tweens the panel
 * back and reactivates it. A single tween handle is killed before each new slide, so two slides
 * never run at once.
 */
using DG.Tweening;
using UnityEngine;

public class CharacterTrayUISolvable : BaseUISolvable
{
	[SerializeField]
	private CharacterTrayItemManager m_ItemManager;

	[SerializeField]
	private Transform m_CharacterPanelAnchor;

	[SerializeField]
	private Transform m_CollapsedTrayPositionAnchor;

	/// <summary>
	/// True between drag-over and drag-out. It decides whether a drop counts as handled.
	/// </summary>
	private bool m_IsDragOver;

	private bool m_IsCollapsed;

	private float m_CharacterPanelAnchorDefaultLocalHeight;

	/// <summary>
	/// Refreshed on both touch begin and touch move, so the drag callbacks see the current finger
	/// position.
	/// </summary>
	private Vector2 m_TouchPosition;

	private const float COLLAPSE_DURATION = 0.3f;

	private const float BOTTOM_OF_SCREEN_IPAD = -384f;

	private Tweener m_CollapseTweener;

	private void Awake()
	{
		// Both events share one handler because only the position is needed.
		SingletonComponent<TouchManager>.Instance.OnTouchMoved += OnTouchMoved;
		SingletonComponent<TouchManager>.Instance.OnTouchBegan += OnTouchMoved;
		// Captured before any collapse so UncollapseTray can restore the original height.
		m_CharacterPanelAnchorDefaultLocalHeight = m_CharacterPanelAnchor.localPosition.y;
		m_ItemManager.m_OnItemDraggedOut += OnItemDraggedOut;
	}

	private void OnDestroy()
	{
		// Guarded so teardown does not go through TouchManager.Instance when no instance exists.
		if (!SingletonComponent<TouchManager>.IsInstanceNull)
		{
			SingletonComponent<TouchManager>.Instance.OnTouchMoved -= OnTouchMoved;
			SingletonComponent<TouchManager>.Instance.OnTouchBegan -= OnTouchMoved;
		}
		if (m_CollapseTweener != null)
		{
			m_CollapseTweener.Kill();
		}
		if (m_ItemManager != null)
		{
			m_ItemManager.m_OnItemDraggedOut -= OnItemDraggedOut;
		}
	}

	public override bool IsWithinBounds(Collider componentUICollider, Collider objectCollider)
	{
		Camera guiCamera = CameraManager.Instance.GUICamera;
		Camera gameSceneCamera = CameraManager.Instance["GameSceneCamera"];
		Vector3 objectScreenCenter = gameSceneCamera.WorldToScreenPoint(objectCollider.bounds.center);
		objectScreenCenter = new Vector3(objectScreenCenter.x, objectScreenCenter.y, 0f);
		Vector3 objectScreenMax = gameSceneCamera.WorldToScreenPoint(new Vector3(objectCollider.bounds.max.x, objectCollider.bounds.max.y, objectCollider.bounds.max.z));
		Vector3 objectScreenHalfSize = objectScreenMax - objectScreenCenter;
		Vector3 uiScreenCenter = guiCamera.WorldToScreenPoint(componentUICollider.bounds.center);
		uiScreenCenter = new Vector3(uiScreenCenter.x, uiScreenCenter.y, 0f);
		Vector3 uiScreenHalfSize = guiCamera.WorldToScreenPoint(componentUICollider.bounds.max) - uiScreenCenter;
		Bounds uiScreenBounds = new Bounds(uiScreenCenter, uiScreenHalfSize * 2f);
		Bounds objectScreenBounds = new Bounds(objectScreenCenter, objectScreenHalfSize * 2f);
		// Unlike the base test, the finger itself must also lie inside the UI box, not just
		// overlap with the dragged object. The Vector2 becomes a Vector3 with z = 0.
		return uiScreenBounds.Intersects(objectScreenBounds) && uiScreenBounds.Contains(m_TouchPosition);
	}

	public override void OnObjectDragOver(InteractiveObject interactiveObject, BaseUISolvableComponent uiSolvableComponent)
	{
		base.OnObjectDragOver(interactiveObject, uiSolvableComponent);
		if (m_ItemManager != null)
		{
			m_ItemManager.OnObjectDragOver(interactiveObject, m_TouchPosition);
		}
		// Camera panning stays blocked while the object hovers and is restored on drop or
		// drag-out.
		GameServices.Instance.CameraInteractiveObjectService.CanMoveCameraOnObjectDragging = false;
		m_IsDragOver = true;
	}

	public override SolverOutput OnObjectDragMoved(InteractiveObject interactiveObject, BaseUISolvableComponent uiSolvableComponent)
	{
		if (m_ItemManager != null)
		{
			m_ItemManager.OnObjectDragMoved(interactiveObject, m_TouchPosition);
		}
		return new SolverOutput(true, null, GameEnums.eSolverOutputMovementType.FIXED_Z);
	}

	public override SolverOutput OnObjectDropped(InteractiveObject interactiveObject, BaseUISolvableComponent uiSolvableComponent)
	{
		if (m_ItemManager != null)
		{
			m_ItemManager.OnObjectDropped(interactiveObject, m_TouchPosition, m_IsDragOver);
		}
		GameServices.Instance.CameraInteractiveObjectService.CanMoveCameraOnObjectDragging = true;
		// A drop reports success only if the object was still over the tray.
		return new SolverOutput(m_IsDragOver);
	}

	public override void OnObjectDragOut(InteractiveObject interactiveObject, BaseUISolvableComponent uiSolvableComponent)
	{
		base.OnObjectDragOut(interactiveObject, uiSolvableComponent);
		m_IsDragOver = false;
		if (m_ItemManager != null)
		{
			m_ItemManager.OnObjectDragOut(interactiveObject, m_TouchPosition);
		}
		GameServices.Instance.CameraInteractiveObjectService.CanMoveCameraOnObjectDragging = true;
		// Leaving the tray counts as dragging an item out, so the tray collapses if the object is
		// still being dragged.
		OnItemDraggedOut(interactiveObject);
	}

	public void UncollapseTray()
	{
		KillCollapseTweener();
		m_IsCollapsed = false;
		// Reactivating lets the component's bounds tests succeed again.
		m_UISolvableComponent.SetActive(true);
		// OutBack overshoots the stored height slightly and settles over 0.3 s.
		m_CollapseTweener = m_CharacterPanelAnchor.DOLocalMoveY(m_CharacterPanelAnchorDefaultLocalHeight, COLLAPSE_DURATION).SetEase(Ease.OutBack);
	}

	private void OnTouchMoved(TouchEvent touchEvent)
	{
		m_TouchPosition = touchEvent.position;
	}

	private void OnInteractiveObjectDroppedOutsideOfTray(InteractiveObject interactiveObject)
	{
		UncollapseTray();
		// Removes itself, so the uncollapse runs once per drag that triggered a collapse.
		interactiveObject.RemoveOnObjectDragEndAction(OnInteractiveObjectDroppedOutsideOfTray);
	}

	private void OnItemDraggedOut(InteractiveObject interactiveObject)
	{
		// Only an item still in mid-drag collapses the tray; a null or released object is ignored.
		if (interactiveObject != null && interactiveObject.IsDragged)
		{
			interactiveObject.AddOnObjectDragEndAction(OnInteractiveObjectDroppedOutsideOfTray);
			CollapseTray();
		}
	}

	private void CollapseTray()
	{
		// The flag stops repeated drag-outs from restarting the slide or offsetting the panel
		// again.
		if (!m_IsCollapsed)
		{
			KillCollapseTweener();
			m_IsCollapsed = true;
			// While deactivated, the component's IsWithinBounds returns false, so the tray no
			// longer catches the object.
			m_UISolvableComponent.SetActive(false);
			// The target is the current local height plus -384 plus the absolute world y of the
			// collapsed anchor. Example: a local y of 20 and an anchor world y of -450 give 20 +
			// (-384 + 450) = 86.
			float y = m_CharacterPanelAnchor.localPosition.y + (BOTTOM_OF_SCREEN_IPAD + Mathf.Abs(m_CollapsedTrayPositionAnchor.position.y));
			m_CollapseTweener = m_CharacterPanelAnchor.DOLocalMoveY(y, COLLAPSE_DURATION).SetEase(Ease.OutBack);
		}
	}

	private void KillCollapseTweener()
	{
		if (m_CollapseTweener != null)
		{
			m_CollapseTweener.Kill();
			// Nulling the handle lets later calls skip a tween that was already killed.
			m_CollapseTweener = null;
		}
	}
}
