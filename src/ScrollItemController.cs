/*
 * Drives a scrolling list. Each ScrollData item gets a generated container with a BoxCollider, the
 * containers are laid end to end from the begin clipping point, and a OneSlideScrollBehaviour
 * moves them along one axis. Touch events from the ScrollTouchController arrive in OnNotify and go
 * on to this controller's own observers first. A touch down stops any automatic scroll, a move
 * drags the list by the finger's world movement, and a release starts a snap. ScrollTo targets and
 * ScrollLoop run frame by frame in Update, turning a pixel-per-second speed into world units
 * through the camera. Containers and data items are linked by m_ScrollItemReferenceIndex, so
 * selection, snapping and scrolling work by data index, and they have no container to act on until
 * InitContainers has run.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scroll list: lays one item container per item of its ScrollData along its axis (down from the
/// begin clipping point when vertical, right from it when horizontal), moves them with the touches
/// of its ScrollTouchController and the drags on the containers, and snaps the nearest item to its
/// anchor (the begin point with FirstItemAtBegin, else the center point) on release. A loopable
/// list wraps around through its scroll behaviour. Scroll touches are passed on to observers.
/// </summary>
public class ScrollItemController : BaseItemController
{
	/// <summary>
	/// Source of the items; Initialize falls back to a ScrollData on this object when none is
	/// assigned.
	/// </summary>
	[SerializeField] protected ScrollData m_ScrollData = null;
	[SerializeField] protected ScrollTouchController m_ScrollTouchController = null;
	[SerializeField] protected Camera m_Camera = null;
	[SerializeField] protected bool m_IsVertical = false;
	[SerializeField] protected bool m_IsLoopable = false;
	[SerializeField] protected bool m_FirstItemAtBegin = true;
	[SerializeField] protected float m_FixedPadding = 0f;
	[SerializeField] protected Vector2 m_FixedColliderSize = Vector2.zero;
	[SerializeField] protected Transform m_BeginClippingPoint = null;
	[SerializeField] protected Transform m_EndClippingPoint = null;
	[SerializeField] protected Transform m_CenterPoint = null;
	[SerializeField] protected GameObject m_ItemContainersParent = null;
	[SerializeField] protected DraggableItemContainerManager m_ItemContainersManager = null;
	[SerializeField] protected TouchHandler.Priority m_TouchPriority = TouchHandler.Priority.Interface;
	[SerializeField] protected float m_ItemDragDeltaTolerance = 0.5f;
	[SerializeField] protected bool m_AutoDestroyDraggableItemContainer = true;
	[SerializeField] protected bool m_HandleTouchesOutOfBounds = false;
	[SerializeField] protected bool m_HandleMultipleTouch = false;
	[SerializeField] protected bool m_ItemContainerIsDraggable = true;
	[SerializeField] protected List<string> m_SFXSelectionItems = new List<string>();
	[SerializeField] protected float m_ScrollVelocity = 3000f;

	protected List<GameObject> m_ItemContainers = new List<GameObject>();
	/// <summary>
	/// Maps each container index to the data index it shows, or -1 when it shows nothing;
	/// ContainerOfData searches it backwards to find a data item's container.
	/// </summary>
	protected int[] m_ScrollItemReferenceIndex = new int[0];
	/// <summary>
	/// Local positions the containers had right after layout; GetScrollItemContainerAdjustment
	/// reads their cross-axis coordinate.
	/// </summary>
	protected Vector3[] m_ScrollItemContainersOffset = new Vector3[0];
	protected OneSlideScrollBehaviour m_ScrollBehaviour;
	/// <summary>
	/// Container index, not data index, of the container nearest to its anchor; -1 until
	/// FindSelectedComponent finds one.
	/// </summary>
	protected int m_SelectedIndex = -1;
	protected int m_CurrentDataItemIndex = -1;
	protected int m_PreviousDataItemIndex = -1;
	protected bool m_IsInitialized;

	/// <summary>
	/// Data index a running ScrollTo heads for, or -1 when no target scroll is running;
	/// StopScrolling clears it.
	/// </summary>
	private int m_ScrollTarget = -1;
	/// <summary>
	/// Screen pixels per second; Update multiplies it by Time.deltaTime and WorldPerPixel to get
	/// the world step of each frame.
	/// </summary>
	private float m_ScrollSpeed;
	private bool m_NotifyWhenScrolled;
	private bool m_IsLoopScrolling;
	private bool m_LoopUpwards;

	public ScrollData ScrollData { get { return m_ScrollData; } set { m_ScrollData = value; } }
	public ItemManager ItemManager { get; set; }
	public int CurrentDataItemIndex { get { return m_CurrentDataItemIndex; } }
	public OneSlideScrollBehaviour ScrollBehaviour { get { return m_ScrollBehaviour; } set { m_ScrollBehaviour = value; } }
	public List<GameObject> ItemContainers { get { return m_ItemContainers; } }
	public int[] ScrollItemReferenceIndex { get { return m_ScrollItemReferenceIndex; } }
	public Vector3[] ScrollItemContainersOffset { get { return m_ScrollItemContainersOffset; } }
	public bool IsVertical { get { return m_IsVertical; } }
	public bool IsLoopable { get { return m_IsLoopable; } set { m_IsLoopable = value; } }
	public bool FirstItemAtBegin { get { return m_FirstItemAtBegin; } set { m_FirstItemAtBegin = value; } }
	public float FixedPadding { get { return m_FixedPadding; } set { m_FixedPadding = value; } }
	public float PaddingPerItem { get { return m_FixedPadding; } }
	public Vector2 FixedColliderSize { get { return m_FixedColliderSize; } set { m_FixedColliderSize = value; } }
	public Transform BeginClippingPoint { get { return m_BeginClippingPoint; } }
	public Transform EndClippingPoint { get { return m_EndClippingPoint; } }
	/// <summary>
	/// Falls back to the begin clipping point when no center point is set.
	/// </summary>
	public Transform CenterPoint { get { return m_CenterPoint != null ? m_CenterPoint : m_BeginClippingPoint; } }
	public GameObject ItemContainersParent { get { return m_ItemContainersParent != null ? m_ItemContainersParent : gameObject; } }

	/// <summary>
	/// The items take more room than the space between the clipping points.
	/// </summary>
	public bool IsScrollable
	{
		get
		{
			// Without both clipping points or any container there is nothing to measure, so the
			// list counts as not scrollable.
			if (m_BeginClippingPoint == null || m_EndClippingPoint == null || m_ItemContainers.Count == 0)
				return false;
			// Every container adds its size and one padding, and the last padding is removed, so
			// only the gaps between items count: three items of size 2 with padding 1 give 3 * 3 -
			// 1 = 8, which is scrollable when the clipping points are 6 apart.
			float length = 0f;
			foreach (GameObject container in m_ItemContainers)
				length += Size(container) + m_FixedPadding;
			return length - m_FixedPadding > Mathf.Abs(Axis(m_EndClippingPoint.position - m_BeginClippingPoint.position));
		}
	}

	protected override void Start()
	{
		// Initialize runs before base.Start so the touch controller and scroll behaviour exist
		// before the base start logic runs.
		Initialize();
		base.Start();
	}

	protected virtual void Update()
	{
		// A ScrollTo target has priority over loop scrolling; the two only run together if both
		// flags are set outside StopScrolling.
		if (m_ScrollTarget >= 0)
		{
			int container = ContainerOfData(m_ScrollTarget);
			// The target's container may be gone after containers were rebuilt, and then the
			// scroll is dropped quietly.
			if (container < 0)
			{
				m_ScrollTarget = -1;
				return;
			}
			float distance = Axis(AnchorPosition(m_ItemContainers[container]) - m_ItemContainers[container].transform.position);
			// Example: speed 3000 px/s, a frame of 0.02 s and 0.01 world units per pixel give a
			// step of 0.6 world units.
			float step = m_ScrollSpeed * Time.deltaTime * WorldPerPixel();
			// The scroll ends when the rest of the distance fits in one step, or when the
			// behaviour refuses the step. Either way the remaining distance is moved in one go so
			// the item lands exactly on its anchor, then FinishSnap reports the snap.
			if (Mathf.Abs(distance) <= step || !Move(distance < 0f ? -step : step))
			{
				Move(distance);
				m_ScrollTarget = -1;
				FinishSnap();
				if (m_NotifyWhenScrolled)
					NotifyObservers(eNotifyState.SCROLL_FINISHED);
			}
		}
		else if (m_IsLoopScrolling)
		{
			float step = m_ScrollSpeed * Time.deltaTime * WorldPerPixel();
			// Vertical and upwards gives +step (up), vertical and downwards gives -step,
			// horizontal and upwards gives -step (left), and horizontal and downwards gives +step
			// (right).
			Move((m_LoopUpwards != m_IsVertical) ? -step : step);
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	protected virtual void Initialize(bool force = false)
	{
		if (m_IsInitialized && !force)
			return;
		// The flag is set before the lookups, so a later call without force skips everything even
		// where a lookup found nothing.
		m_IsInitialized = true;
		if (m_ScrollData == null)
			m_ScrollData = GetComponent<ScrollData>();
		if (m_ItemContainersManager == null)
			m_ItemContainersManager = GetComponent<DraggableItemContainerManager>();
		// The m_SubjectsList check keeps repeated forced calls from registering this controller
		// twice with the touch controller.
		if (m_ScrollTouchController != null && !m_SubjectsList.Contains(m_ScrollTouchController))
		{
			m_SubjectsList.Add(m_ScrollTouchController);
			m_ScrollTouchController.RegisterObserver(this);
		}
		if (m_ScrollBehaviour == null)
			m_ScrollBehaviour = new OneSlideScrollBehaviour(this);
	}

	public override void OnNotify(ISubject aSubject, object aArgs)
	{
		base.OnNotify(aSubject, aArgs);
		// Only notifications carrying a ScrollTouchController are handled here; other arguments
		// are left to the base class.
		ScrollTouchController touch = aArgs as ScrollTouchController;
		if (touch == null)
			return;
		// Observers hear the touch before the list reacts to it.
		NotifyObservers(touch);
		if (touch.TouchState == ScrollTouchController.TouchStates.TouchDown)
			StopScrolling();
		else if (touch.TouchState == ScrollTouchController.TouchStates.TouchMove)
			OnTouchMoved(touch);
		else if (touch.TouchState == ScrollTouchController.TouchStates.TouchUp)
			OnTouchEnd(touch);
	}

	public virtual void OnTouchMoved(ScrollTouchController touchCtrl)
	{
		ScrollByScreenDelta(touchCtrl.TouchPosition, touchCtrl.DeltaPosition);
	}

	public virtual void OnTouchEnd(ScrollTouchController touchCtrl)
	{
		OnScrollReleased();
	}

	/// <summary>
	/// Moves the list by a finger's movement on screen.
	/// </summary>
	public void ScrollByScreenDelta(Vector2 position, Vector2 delta)
	{
		// Dragging by hand cancels any ScrollTo or ScrollLoop still running.
		StopScrolling();
		Camera cam = ScrollCamera;
		if (cam == null)
			return;
		// Both screen points are turned into world points at the controller's own depth in front
		// of the camera, so their difference is the world movement of the finger. At 0.01 world
		// units per pixel, a vertical drag of 50 pixels moves the list 0.5 up.
		float z = cam.WorldToScreenPoint(transform.position).z;
		Vector3 world = cam.ScreenToWorldPoint(new Vector3(position.x, position.y, z)) - cam.ScreenToWorldPoint(new Vector3(position.x - delta.x, position.y - delta.y, z));
		Move(Axis(world));
		FindSelectedComponent();
	}

	/// <summary>
	/// The finger let go of the list: the nearest item snaps to the anchor.
	/// </summary>
	public void OnScrollReleased()
	{
		FindSelectedComponent();
		// The release scrolls at m_ScrollVelocity to the selected container's data item, without
		// SCROLL_FINISHED, and only when something is selected.
		if (m_SelectedIndex >= 0 && m_SelectedIndex < m_ScrollItemReferenceIndex.Length)
			ScrollTo(m_ScrollVelocity, m_ScrollItemReferenceIndex[m_SelectedIndex], false, false);
	}

	// CONTAINERS -------------------------------------------------------------------------------

	public virtual void InitContainers(int startItemIndex = 0, bool isSnapping = false)
	{
		Initialize();
		// Data items are handed back out of the old containers before the new ones are built.
		ClearScrollController();
		if (m_ScrollData == null)
			return;
		CreateItemContainers();
		int count = m_ItemContainers.Count;
		m_ScrollItemReferenceIndex = new int[count];
		m_ScrollItemContainersOffset = new Vector3[count];
		// The layout runs down from the begin point for vertical lists and right from it for
		// horizontal ones, matching Along and AnchorPosition.
		Vector3 direction = m_IsVertical ? Vector3.down : Vector3.right;
		Vector3 position = m_BeginClippingPoint != null ? m_BeginClippingPoint.position : transform.position;
		for (int i = 0; i < count; i++)
		{
			// Containers past the end of the data list get -1 and stay empty.
			m_ScrollItemReferenceIndex[i] = i < m_ScrollData.ComponentList.Count ? i : -1;
			if (m_ScrollItemReferenceIndex[i] >= 0)
				UpdateContainerImage(i);
			// Each center sits half a size past the running position, which then moves on by the
			// other half plus padding. Horizontally from x = 0 with sizes 2 and 4 and padding 1,
			// the centers land at 1 and 5 and the position ends at 8.
			float half = Size(m_ItemContainers[i]) * 0.5f;
			position += direction * half;
			m_ItemContainers[i].transform.position = position;
			m_ScrollItemContainersOffset[i] = m_ItemContainers[i].transform.localPosition;
			position += direction * (half + m_FixedPadding);
		}
		// The behaviour's bounds and state are reset only after every container has its final
		// position.
		m_ScrollBehaviour.ResetBounds();
		m_ScrollBehaviour.ResetScrollState();
		m_SelectedIndex = -1;
		// A start index of 0 without isSnapping leaves the list as laid out; m_SelectedIndex was
		// reset to -1 just before, so FindSelectedComponent reports ITEM_SELECTED for the new
		// layout.
		if (startItemIndex > 0 || isSnapping)
			SnapToItem(startItemIndex);
		else
			FindSelectedComponent();
	}

	protected virtual void CreateItemContainers()
	{
		for (int i = 0; i < m_ScrollData.ComponentList.Count; i++)
			CreateItemContainer("ItemContainer" + i);
	}

	protected virtual void CreateItemContainer(string itemContainerName)
	{
		GameObject itemContainer = new GameObject(itemContainerName);
		ItemContainer containerInfo = itemContainer.AddComponent<ItemContainer>();
		containerInfo.m_IsVertical = m_IsVertical;
		containerInfo.ScrollController = this;
		containerInfo.TouchPriority = m_TouchPriority;
		containerInfo.m_HandleTouchesOutOfBounds = m_HandleTouchesOutOfBounds;
		containerInfo.HandleMultipleTouch = m_HandleMultipleTouch;
		// The container is parented without keeping world position; InitContainers then places it
		// in world space.
		itemContainer.transform.SetParent(ItemContainersParent.transform, false);
		// The BoxCollider gives the container a size for the layout and a surface for touches.
		itemContainer.AddComponent<BoxCollider>();
		m_ItemContainers.Add(itemContainer);
	}

	/// <summary>
	/// Puts the data item into the container that refers to it.
	/// </summary>
	public void UpdateContainerImage(int dataIndex)
	{
		int container = ContainerOfData(dataIndex);
		if (container < 0 || dataIndex >= m_ScrollData.ComponentList.Count)
			return;
		GameObject containerObject = m_ItemContainers[container];
		ScrollDataItem dataItem = m_ScrollData.ComponentList[dataIndex];
		// The data item moves under the container and sits at its origin, so moving the container
		// moves the item.
		dataItem.transform.SetParent(containerObject.transform, false);
		dataItem.transform.localPosition = Vector3.zero;
		ItemContainer info = containerObject.GetComponent<ItemContainer>();
		if (info != null)
			info.ScrollDataItem = dataItem;
		AdjustItemObjectsColliderSize(containerObject, dataItem);
	}

	/// <summary>
	/// Sizes the container's collider to the fixed size when there is one.
	/// </summary>
	protected virtual void AdjustItemObjectsColliderSize(GameObject itemObj, ScrollDataItem dataItem)
	{
		BoxCollider box = itemObj.GetComponent<BoxCollider>();
		// A zero fixed size leaves the collider as it is; the depth stays unchanged either way.
		if (box != null && m_FixedColliderSize != Vector2.zero)
			box.size = new Vector3(m_FixedColliderSize.x, m_FixedColliderSize.y, box.size.z);
	}

	/// <summary>
	/// Offset across the axis that lines a recycled container up with the others.
	/// </summary>
	public float GetScrollItemContainerAdjustment(GameObject container)
	{
		int index = m_ItemContainers.IndexOf(container);
		// Returns x for vertical lists and y for horizontal ones, the axis the list does not move
		// on; an unknown container gets 0.
		return index >= 0 ? (m_IsVertical ? m_ScrollItemContainersOffset[index].x : m_ScrollItemContainersOffset[index].y) : 0f;
	}

	public void ClearScrollController()
	{
		foreach (GameObject container in m_ItemContainers)
		{
			if (container == null)
				continue;
			// Data items go back to the ScrollData object, or to this controller without one, so
			// destroying their container does not take them with it.
			foreach (ScrollDataItem item in container.GetComponentsInChildren<ScrollDataItem>(true))
				item.transform.SetParent(m_ScrollData != null ? m_ScrollData.transform : transform, false);
			Destroy(container);
		}
		m_ItemContainers.Clear();
		m_ScrollItemReferenceIndex = new int[0];
		m_ScrollItemContainersOffset = new Vector3[0];
		m_SelectedIndex = -1;
	}

	public virtual void ResetScrollController()
	{
		InitContainers();
	}

	// SELECTION --------------------------------------------------------------------------------

	/// <summary>
	/// Selects the container nearest to the anchor and tells the observers when it changes.
	/// </summary>
	public virtual void FindSelectedComponent()
	{
		int old = m_SelectedIndex;
		// Empty and destroyed containers are skipped. Ties keep the lower container index because
		// the comparison is strict, and with no candidate the previous selection stays.
		float best = float.MaxValue;
		for (int i = 0; i < m_ItemContainers.Count; i++)
		{
			if (m_ItemContainers[i] == null || m_ScrollItemReferenceIndex[i] < 0)
				continue;
			float distance = Mathf.Abs(Axis(AnchorPosition(m_ItemContainers[i]) - m_ItemContainers[i].transform.position));
			if (distance < best)
			{
				best = distance;
				m_SelectedIndex = i;
			}
		}
		// Observers are told only on a real change. The data index held before is kept as the
		// previous index.
		if (old != m_SelectedIndex && m_SelectedIndex >= 0)
		{
			m_PreviousDataItemIndex = m_CurrentDataItemIndex;
			m_CurrentDataItemIndex = m_ScrollItemReferenceIndex[m_SelectedIndex];
			NotifyObservers(eNotifyState.ITEM_SELECTED);
		}
	}

	public virtual ScrollDataItem GetSelectedComponent()
	{
		int index = GetSelectedComponentIndex();
		return index >= 0 && index < m_ScrollData.ComponentList.Count ? m_ScrollData.ComponentList[index] : null;
	}

	public int GetSelectedComponentIndex()
	{
		// The selection is searched lazily when none exists yet; the result is a data index, not a
		// container index.
		if (m_SelectedIndex < 0)
			FindSelectedComponent();
		return m_SelectedIndex >= 0 && m_SelectedIndex < m_ScrollItemReferenceIndex.Length ? m_ScrollItemReferenceIndex[m_SelectedIndex] : -1;
	}

	public int GetItemIndexByItemId(string itemId)
	{
		return m_ScrollData != null ? m_ScrollData.GetIndex(itemId) : -1;
	}

	public bool CanScrollToIndex(int index)
	{
		// Scrolling needs a container that currently holds the data index, not just a valid index.
		return m_ScrollData != null && index >= 0 && index < m_ScrollData.ComponentList.Count && ContainerOfData(index) >= 0;
	}

	protected void PlayRandomSelectionSFX()
	{
		if (m_SFXSelectionItems.Count > 0 && !AudioManager.IsInstanceNull)
			AudioManager.Instance.PlaySFX(m_SFXSelectionItems[Random.Range(0, m_SFXSelectionItems.Count)]);
	}

	// MOVING -----------------------------------------------------------------------------------

	public virtual void SnapToItem(int index)
	{
		int container = ContainerOfData(index);
		if (container < 0)
			return;
		StopScrolling();
		// Moves the whole list by the item's distance to its anchor in one step, with no
		// animation; an unknown index, such as -1 from an unknown id, does nothing.
		Move(Axis(AnchorPosition(m_ItemContainers[container]) - m_ItemContainers[container].transform.position));
		FinishSnap();
	}

	public void SnapToItem(string itemId)
	{
		SnapToItem(GetItemIndexByItemId(itemId));
	}

	/// <summary>
	/// Scrolls at speed (screen pixels a second) until the item is at the anchor; with
	/// notifyWhenFinished the observers hear SCROLL_FINISHED then, and with instant it snaps at once.
	/// </summary>
	public void ScrollTo(float speed, int index, bool notifyWhenFinished = false, bool instant = false)
	{
		if (!CanScrollToIndex(index))
			return;
		StopScrolling();
		// The speed is kept at 1 or more so the step in Update is positive.
		m_ScrollSpeed = Mathf.Max(speed, 1f);
		m_NotifyWhenScrolled = notifyWhenFinished;
		m_ScrollTarget = index;
		// Running Update once moves one frame's step now, using this frame's Time.deltaTime. The
		// scroll finishes within the call only when the remaining distance fits in that step or
		// the move is refused.
		if (instant)
			Update();
	}

	public void ScrollTo(float speed, string itemId)
	{
		ScrollTo(speed, GetItemIndexByItemId(itemId));
	}

	/// <summary>
	/// Keeps the list moving at speed until it is touched.
	/// </summary>
	public void ScrollLoop(float speed, bool upwards)
	{
		StopScrolling();
		// The speed is not clamped here, and the loop goes on until StopScrolling runs through a
		// touch down, a drag, ScrollTo or SnapToItem.
		m_ScrollSpeed = speed;
		m_LoopUpwards = upwards;
		m_IsLoopScrolling = true;
	}

	public List<ItemContainer> GetItemContainersBefore(Vector3 position)
	{
		return ContainersAround(position, true);
	}

	public List<ItemContainer> GetItemContainersAfter(Vector3 position)
	{
		return ContainersAround(position, false);
	}

	/// <summary>
	/// The wrap needs at least one container. With five containers, next of 4 is 0 and previous of
	/// 0 is 4.
	/// </summary>
	public int GetNextIndex(int containerIndex) { return (containerIndex + 1) % m_ItemContainers.Count; }
	public int GetPreviousIndex(int containerIndex) { return (containerIndex - 1 + m_ItemContainers.Count) % m_ItemContainers.Count; }

	public int GetNextDataIndex(int dataIndex)
	{
		int count = m_ScrollData.ComponentList.Count;
		// A loopable list wraps around, while any other list stops at its ends. With five items,
		// next of 4 is 0 or 4, and previous of 0 is 4 or 0.
		return m_IsLoopable ? (dataIndex + 1) % count : Mathf.Min(dataIndex + 1, count - 1);
	}

	public int GetPreviousDataIndex(int dataIndex)
	{
		int count = m_ScrollData.ComponentList.Count;
		return m_IsLoopable ? (dataIndex - 1 + count) % count : Mathf.Max(dataIndex - 1, 0);
	}

	/// <summary>
	/// Index in ItemContainers of the container at that place in the list's order.
	/// </summary>
	protected int GetItemContainerIndex(int orderIndex)
	{
		List<GameObject> ordered = new List<GameObject>(m_ItemContainers);
		// A sorted copy orders the containers by their current place in the list, since the order
		// of ItemContainers does not follow it. An order index out of range is clamped, so 10 with
		// three containers gives the last one.
		ordered.Sort((a, b) => Along(a.transform.position).CompareTo(Along(b.transform.position)));
		return m_ItemContainers.IndexOf(ordered[Mathf.Clamp(orderIndex, 0, ordered.Count - 1)]);
	}

	private void StopScrolling()
	{
		m_ScrollTarget = -1;
		m_IsLoopScrolling = false;
	}

	private void FinishSnap()
	{
		m_ScrollBehaviour.ResetScrollState();
		FindSelectedComponent();
		NotifyObservers(eNotifyState.ITEM_SNAPPED);
	}

	/// <summary>
	/// Moves the containers by an amount along the axis; false when the list's end stopped it.
	/// </summary>
	private bool Move(float amount)
	{
		// A move with nothing to move counts as done, so Update can end a scroll through its own
		// check.
		if (m_ScrollBehaviour == null || m_ItemContainers.Count == 0 || amount == 0f)
			return true;
		Vector3 offset = m_IsVertical ? new Vector3(0f, amount, 0f) : new Vector3(amount, 0f, 0f);
		return m_ScrollBehaviour.Move(offset);
	}

	private List<ItemContainer> ContainersAround(Vector3 position, bool before)
	{
		List<ItemContainer> result = new List<ItemContainer>();
		foreach (GameObject container in m_ItemContainers)
		{
			ItemContainer info = container != null ? container.GetComponent<ItemContainer>() : null;
			// The second test leaves out containers level with the position, so they count as
			// neither before nor after it.
			if (info != null && (Along(container.transform.position) < Along(position)) == before && Along(container.transform.position) != Along(position))
				result.Add(info);
		}
		return result;
	}

	private int ContainerOfData(int dataIndex)
	{
		return dataIndex < 0 ? -1 : System.Array.IndexOf(m_ScrollItemReferenceIndex, dataIndex);
	}

	private Vector3 AnchorPosition(GameObject container)
	{
		// With FirstItemAtBegin, or with no center point, the anchor is where InitContainers puts
		// a container of this size as the first item, half its size past the begin point.
		if (m_FirstItemAtBegin || m_CenterPoint == null)
		{
			Vector3 begin = m_BeginClippingPoint != null ? m_BeginClippingPoint.position : transform.position;
			return begin + (m_IsVertical ? Vector3.down : Vector3.right) * Size(container) * 0.5f;
		}
		return m_CenterPoint.position;
	}

	/// <summary>
	/// Position along the list's order: grows from the first item to the last.
	/// </summary>
	private float Along(Vector3 position) { return m_IsVertical ? -position.y : position.x; }

	private float Axis(Vector3 vector) { return m_IsVertical ? vector.y : vector.x; }

	private float Size(GameObject container)
	{
		if (m_FixedColliderSize != Vector2.zero)
			return m_IsVertical ? m_FixedColliderSize.y : m_FixedColliderSize.x;
		BoxCollider box = container.GetComponent<BoxCollider>();
		// The size on the axis is the collider's size scaled by the container's world scale;
		// without a collider the container has no size.
		return box == null ? 0f : (m_IsVertical ? box.size.y * container.transform.lossyScale.y : box.size.x * container.transform.lossyScale.x);
	}

	private Camera ScrollCamera { get { return m_Camera != null ? m_Camera : CameraManager.Instance.GUICamera; } }

	private float WorldPerPixel()
	{
		Camera cam = ScrollCamera;
		if (cam == null)
			return 1f;
		float z = cam.WorldToScreenPoint(transform.position).z;
		// This is the world distance along the axis between screen points (0,0) and (1,1) at the
		// controller's depth, so one pixel's length in world units; without a camera, one pixel
		// counts as one unit.
		return Mathf.Abs(Axis(cam.ScreenToWorldPoint(new Vector3(1f, 1f, z)) - cam.ScreenToWorldPoint(new Vector3(0f, 0f, z))));
	}
}
