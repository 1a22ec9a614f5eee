/*
 * Runs a scrolling tray of character cards that works in both directions: a card dragged up out of
 * the tray becomes a character in the scene, a scene character dragged onto the tray goes back in,
 * and a tapped card spawns a character, plays a refusal voice-over or opens an upsell. The
 * inherited ItemManager touch callbacks drive drag-out and tapping. The public OnObject* methods
 * drive an outside object hovering, moving and dropping over the tray. Both paths share m_State,
 * the before/after neighbour lists and the pull offsets that slide neighbouring cards to open or
 * close a gap. Both finish by rebuilding the scroll data in a computed id order and snapping back
 * to the item that was first visible.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TelraTia.Extensions;
using DG.Tweening;
using UnityEngine;

public class CharacterTrayItemManager : ItemManager
{
	/// <summary>
	/// Shared by every instance. Update sets it each frame to whether this instance's state is
	/// anything but IDLE, and OnDestroy clears it.
	/// </summary>
	public static bool CharacterTouchedOrDraggedInTray
	{
		get
		{
			return s_CharacterTouchedOrDraggedInTray;
		}
	}
	/// <summary>
	/// Shared by every instance. It holds the character on hover, move, drag-out and hover exit,
	/// and goes back to NONE when idle, on drop and on destroy.
	/// </summary>
	public static GameEnums.eCharacters TrayTouchedOrDraggedCharacterType
	{
		get
		{
			return s_TrayTouchedOrDraggedCharacterType;
		}
	}
	private static bool s_CharacterTouchedOrDraggedInTray = false;
	private static GameEnums.eCharacters s_TrayTouchedOrDraggedCharacterType = GameEnums.eCharacters.NONE;

	/// <summary>
	/// GetItemOrder sorts neighbour containers ascending by world y with this comparison when the
	/// scroll is vertical, and by world x with the next one otherwise.
	/// </summary>
	private static System.Comparison<ItemContainer>
		s_SortPositionVerticalAscendingComparison =
			(c1, c2) => c1.transform.position.y.CompareTo(c2.transform.position.y);

	private static System.Comparison<ItemContainer>
		s_SortPositionHorizontalAscendingComparison =
			(c1, c2) => c1.transform.position.x.CompareTo(c2.transform.position.x);

	private const float MAX_CHARACTER_DRAG_RATIO = 0.7f;
	/// <summary>
	/// Length of the throttle timer. On the low rendering tier a tap spawn is refused until this
	/// timer finishes and sets m_CanSpawnCharacter back to true.
	/// </summary>
	private const float DELAY_BETWEEN_CHARACTER_SPAWN = 1.0f;
	/// <summary>
	/// Added to the spawn z of a tapped character when DoesSpawnNeedOffset matches the current
	/// screen ratio.
	/// </summary>
	private const float CHARACTER_Z_RATIO_OFFSET = 1f;
	private const float VO_TIMER_DELAY = 5.0f;

	private const string UPSELL_POPUP_BANNER_PREFAB = "Prefabs/UI/CharacterTrayPopup";

	/// <summary>
	/// Update treats any value other than IDLE as an active touch or drag, which is what raises the
	/// shared static flag.
	/// </summary>
	public enum eState
	{
		IDLE,
		DRAG_OUT_START,
		DRAG_OUT_HOVER,
		DRAG_IN_START,
		DRAG_IN_HOVER,
		DRAG_IN_OUT,
	}

	public System.Action<InteractiveObject> m_OnItemDraggedOut;
	public System.Action<InteractiveObject> m_OnObjectDraggedOut;
	public System.Action<InteractiveObject, ItemDataHolder> m_OnItemDraggedOver;

	protected InteractiveObject m_InteractiveObject;
	protected System.Action m_OnCharacterSpawnedByTapping;
	/// <summary>
	/// SetVisualContainerActive moves a character's visual here to hide it while the tray holds a
	/// placeholder for it. Restoring uses the stored initial local position, so no earlier position
	/// needs saving.
	/// </summary>
	protected readonly Vector3 HIDDEN_CHARACTER_ON_DRAG_OVER_POSITON = new Vector3(20000, 0, 0);

	protected NoComponentNotifier m_NoComponentNotifier;
	protected GenericPopupObject m_UpsellPopup;


	/// <summary>
	/// Removing before adding means subscribing the same handler twice still leaves one entry, so
	/// one spawn fires it once.
	/// </summary>
	public event System.Action OnCharacterSpawnedByTapping
	{
		add
		{
			m_OnCharacterSpawnedByTapping -= value;
			m_OnCharacterSpawnedByTapping += value;
		}
		remove
		{
			m_OnCharacterSpawnedByTapping -= value;
		}
	}

	/// <summary>
	/// This cast and the next yield null if the serialized scroll data or controller is another
	/// subtype. The callers dereference the result without checking.
	/// </summary>
	private CharacterTrayScrollData TrayScrollData
	{
		get
		{
			return m_ScrollData as CharacterTrayScrollData;
		}
	}
	private CharacterTrayScrollItemController TrayScrollItemController
	{
		get
		{
			return m_ScrollItemController as CharacterTrayScrollItemController;
		}
	}
    public Tweener Tweener { get => m_Tweener; }

    [SerializeField] protected Transform m_UpsellPopupAnchor;
	[SerializeField]
	private ScrollItemController m_ScrollItemController;
	[SerializeField]
	private BoxCollider m_Collider;

	/// <summary>
	/// Containers on each side of the touch or drop point, captured at the start of a drag. The
	/// Pull and Push methods slide these lists.
	/// </summary>
	private List<ItemContainer> m_ContainersBefore = new List<ItemContainer>();
	private List<ItemContainer> m_ContainersAfter = new List<ItemContainer>();
	private List<string> m_ContainersBeforeString = new List<string>();
	private List<string> m_ContainersAfterString = new List<string>();

	private List<string> m_ItemOrder = new List<string>();
	private Vector3 m_InitialContainerPos;
	private float m_AmountToMoveBeforeContainers;
	/// <summary>
	/// Half-gap widths for the current drag: computed from the nearest neighbour on drag-out, and
	/// from the fixed slot size on drag-in.
	/// </summary>
	private float m_AmountToMoveAfterContainers;
	private float m_CurrentBeforePull;
	/// <summary>
	/// Offset applied so far to each neighbour list. Pull and Push move containers only by the
	/// difference from this value, so repeating a value moves nothing, and ResetVariables zeroes
	/// it.
	/// </summary>
	private float m_CurrentAfterPull;
	/// <summary>
	/// Vertical travel that maps to a full pull while dragging out; it is the denominator of the
	/// height ratio in OnItemTouchDrag.
	/// </summary>
	private float m_TotalHeightDifference;
	/// <summary>
	/// The over-collider result from the previous drag frame. Comparing it with the current frame
	/// makes OnItemDraggedOut fire only on the frame the card leaves the tray.
	/// </summary>
	private bool m_IsOverCollider;

	private ItemDataHolder m_ItemDataHolder;
	private Tweener m_Tweener;

	private Timer m_CharacterSpawnRefreshTimer = new Timer(DELAY_BETWEEN_CHARACTER_SPAWN, false);
	/// <summary>
	/// Cleared when a tap spawns a character and set again by OnSpawnRefreshDone. Only the low
	/// rendering tier checks it.
	/// </summary>
	private bool m_CanSpawnCharacter = true;

	private ItemContainer m_ActiveItemContainer;
	/// <summary>
	/// The setter turns every collider in m_Colliders off while a container is active and back on
	/// when it is cleared. Nothing happens when the same value is assigned again.
	/// </summary>
	public ItemContainer ActiveItemContainer
	{
		get
		{
			return m_ActiveItemContainer;
		}
		private set
		{
			if (m_ActiveItemContainer != value)
			{
				m_ActiveItemContainer = value;

				SetCollidersEnabled(m_ActiveItemContainer == null);
			}
		}
	}

	[ReadOnly]
	[SerializeField]
	private eState m_State;

	[SerializeField]
	private List<Collider> m_Colliders = new List<Collider>();

	/// <summary>
	/// Hooks the throttle timer's completion to OnSpawnRefreshDone and lets the pause manager
	/// suspend it.
	/// </summary>
	protected override void
		Awake ()
	{
		base.Awake();

		m_CharacterSpawnRefreshTimer.IsHandlingPauseManager = true;
		m_CharacterSpawnRefreshTimer.m_OnDone += OnSpawnRefreshDone;
	}

	/// <summary>
	/// The timer is updated here rather than on its own, so the spawn throttle advances only while
	/// this component updates.
	/// </summary>
	protected void Update ()
	{
		m_CharacterSpawnRefreshTimer.Update();

		if (m_State == eState.IDLE)
		{
			s_CharacterTouchedOrDraggedInTray = false;
			s_TrayTouchedOrDraggedCharacterType = GameEnums.eCharacters.NONE;
		}
		else
		{
			s_CharacterTouchedOrDraggedInTray = true;
		}
	}

	/// <summary>
	/// Clears every callback and kills any shake tween. It also resets the static flags, since they
	/// outlive this instance. The timer is unhooked and released.
	/// </summary>
	protected override void
		OnDestroy ()
	{
		base.OnDestroy();

		m_OnItemDraggedOut = null;
		m_OnObjectDraggedOut = null;
		m_OnItemDraggedOver = null;
		m_OnCharacterSpawnedByTapping = null;

		if (m_Tweener != null)
		{
			m_Tweener.Kill();
			m_Tweener = null;
		}

		s_CharacterTouchedOrDraggedInTray = false;
		s_TrayTouchedOrDraggedCharacterType = GameEnums.eCharacters.NONE;

		m_CharacterSpawnRefreshTimer.Stop();
		m_CharacterSpawnRefreshTimer.m_OnDone -= OnSpawnRefreshDone;
		m_CharacterSpawnRefreshTimer = null;
	}

	/// <summary>
	/// Acts only from IDLE and moves straight to DRAG_IN_HOVER, so later hover calls in the same
	/// drag do nothing. It records the pointer in GUI world space and prepares a placeholder card.
	/// It captures the neighbours around that point, reports the placeholder through
	/// m_OnItemDraggedOver and hides the dragged character's visual.
	/// </summary>
	public void OnObjectDragOver (InteractiveObject interactiveObject, Vector2 screenPosition)
	{
		if (interactiveObject == null)
		{
			return;
		}

		if (m_State == eState.IDLE)
		{
			var characterComponent = interactiveObject.GetInteractiveComponent<CharacterComponent>();
			if (characterComponent != null)
				s_TrayTouchedOrDraggedCharacterType =
					characterComponent.CharacterName;
			else
				s_TrayTouchedOrDraggedCharacterType = GameEnums.eCharacters.NONE;
			m_State = eState.DRAG_IN_HOVER;

			m_InitialContainerPos = CameraManager.Instance.GUICamera.ScreenToWorldPoint((Vector3)screenPosition);

			// A placeholder left from an earlier hover is reused rather than created again. It is
			// parented to the current view and scaled like a tray card.
			if (m_ItemDataHolder == null)
			{
				m_ItemDataHolder =
					CharacterTrayScrollDataItem.InstantiateCharacterItemDataHolder(interactiveObject.CachedFormattedName);
				m_ItemDataHolder.transform.SetParent(FlowManager.Instance.CurrentView.transform);

				if (m_ItemDataHolder.CharacterTrayWishBubble != null)
				{
					m_ItemDataHolder.CharacterTrayWishBubble.Init();
				}

				m_ItemDataHolder.transform.localScale *= CharacterTrayScrollDataItem.GetCharacterItemScale();

				// The lock overlay is shown when the matching entry in the initial scroll list
				// belongs to a pack that is not unlocked. With no match the lock sprite keeps its
				// default state.
				if (m_ScrollData is CharacterTrayScrollData trayScroll)
				{
					if (trayScroll.InitialScrollDataList.Find(x => x.ItemId.Equals(interactiveObject.CachedFormattedName)) is CharacterTrayScrollDataItem trayScrollData)
					{
						m_ItemDataHolder.LockSprite.gameObject.SetActive(!trayScrollData.IsPackUnlocked);
					}
				}
			}

			m_ContainersBefore = m_ScrollItemController.GetItemContainersBefore(m_InitialContainerPos);
			m_ContainersAfter = m_ScrollItemController.GetItemContainersAfter(m_InitialContainerPos);

			Vector3 itemDataHolderWorldPoint = CameraManager.Instance.GUICamera.ScreenToWorldPoint((Vector3)screenPosition);
			// The placeholder takes the tray's depth so it renders in the tray's plane instead of
			// at the camera's depth.
			itemDataHolderWorldPoint.z = TrayScrollItemController.transform.position.z;
			m_ItemDataHolder.transform.position = itemDataHolderWorldPoint;

			if (m_OnItemDraggedOver != null)
			{
				m_OnItemDraggedOver(interactiveObject, m_ItemDataHolder);
			}

			// The world character stays alive but its visual is moved far away while the
			// placeholder stands in for it.
			SetVisualContainerActive(interactiveObject, false);
		}
	}

	/// <summary>
	/// isDragOver chooses between inserting into the tray and abandoning the hover. Either way the
	/// active container, the drag variables, the dragged object and the shared character type are
	/// cleared afterwards.
	/// </summary>
	public void OnObjectDropped (InteractiveObject interactiveObject, Vector2 screenPosition, bool isDragOver)
	{
	    if (isDragOver)
	    {
	        OnInsertionDroppedOnTray(interactiveObject, screenPosition);
	    }
	    else
	    {
	        OnInsertionDroppedOffTray(interactiveObject, screenPosition);
	    }

	    ActiveItemContainer = null;
		ResetVariables();
		m_InteractiveObject = null;
	    s_TrayTouchedOrDraggedCharacterType = GameEnums.eCharacters.NONE;
	}

	/// <summary>
	/// Acts only in DRAG_IN_HOVER. It marks the character as in the tray and saves that to file,
	/// then removes the placeholder. It rebuilds the tray with the character's id inserted at the
	/// drop position and destroys the scene object.
	/// </summary>
	private void OnInsertionDroppedOnTray(InteractiveObject interactiveObject, Vector2 screenPosition)
	{
		if (m_State == eState.DRAG_IN_HOVER)
		{
			var characterComponent = interactiveObject.GetInteractiveComponent<CharacterComponent>();

			UpdateCharacterTrayStatus(characterComponent, true);
			ApplicationServices.Instance.CharactersService.SaveToFile();

			// Destroy modifier
			if (m_ItemDataHolder != null)
			{
				GameObject.Destroy(m_ItemDataHolder.gameObject);
				m_ItemDataHolder = null;
			}

			// Taken before the scroll controller is reset, so the view can be snapped back to the
			// same item afterwards; without it the tray would jump.
			var firstVisibleContainer = GetFirstVisibleContainer();

			Vector3 position = CameraManager.Instance.GUICamera.ScreenToWorldPoint((Vector3)screenPosition);
			if (firstVisibleContainer != null)
			{
				position.z = firstVisibleContainer.transform.position.z;
			}

			// The drop point gets the first visible card's depth so it is compared in the plane of
			// the cards when splitting them into before and after.
			List<string> itemIds = GetItemOrder(position, interactiveObject.CachedFormattedName);

			TrayScrollData.RefreshComponentList(interactiveObject.CachedFormattedName, itemIds, false);
			TrayScrollItemController.ScrollData = TrayScrollData;
			TrayScrollItemController.ResetScrollController(false);
			TrayScrollItemController.CenterItems();

			if (firstVisibleContainer != null)
			{
				m_ScrollItemController.SnapToItem(firstVisibleContainer.ItemId);
			}

			interactiveObject.StartDestruction(false);
			m_State = eState.IDLE;
		    s_TrayTouchedOrDraggedCharacterType = GameEnums.eCharacters.NONE;
        }
    }

	/// <summary>
	/// Dropping outside the tray only ends the hover. The placeholder is not destroyed here but
	/// stays for reuse by the next OnObjectDragOver.
	/// </summary>
	private void OnInsertionDroppedOffTray(InteractiveObject interactiveObject, Vector2 screenPosition)
	{
		if (m_State == eState.DRAG_IN_HOVER)
		{
			m_State = eState.IDLE;
		}
	}

	/// <summary>
	/// Leaving the tray mid-hover removes the placeholder, shows the character's visual again and
	/// reports the exit through m_OnObjectDraggedOut. The tray status update, the variable reset
	/// and the rebuild with the default order run in every state.
	/// </summary>
	public void OnObjectDragOut (InteractiveObject interactiveObject, Vector2 screenPosition)
	{
		var characterComponent = interactiveObject.GetInteractiveComponent<CharacterComponent>();

		if (m_State == eState.DRAG_IN_HOVER)
	    {
		    // Destroy modifier
		    if (m_ItemDataHolder != null)
		    {
		        GameObject.Destroy(m_ItemDataHolder.gameObject);
		        m_ItemDataHolder = null;
		    }

            SetVisualContainerActive(interactiveObject, true);
			// IDLE is set at the end of the frame, so the shared flag stays raised for the rest of
			// this frame.
			StartCoroutine(SetIdleNextFrame());

			if (m_OnObjectDraggedOut != null)
			{
				m_OnObjectDraggedOut(interactiveObject);
			}

			if (characterComponent != null)
				s_TrayTouchedOrDraggedCharacterType = characterComponent.CharacterName;
			else
				s_TrayTouchedOrDraggedCharacterType = GameEnums.eCharacters.NONE;
        }

		UpdateCharacterTrayStatus(characterComponent, false);

		ResetVariables();

		var firstVisibleContainer = GetFirstVisibleContainer();

		TrayScrollData.RefreshComponentList();
		TrayScrollItemController.ScrollData = TrayScrollData;
		TrayScrollItemController.ResetScrollController(false);
		TrayScrollItemController.CenterItems();

		if (firstVisibleContainer != null)
		{
			m_ScrollItemController.SnapToItem(firstVisibleContainer.ItemId);
		}
    }

	/// <summary>
	/// While hovering, the placeholder follows the pointer and a gap opens between the captured
	/// neighbours in proportion to how far the pointer is below the top of the tray collider. It
	/// also refreshes the shared character type.
	/// </summary>
	public void OnObjectDragMoved (InteractiveObject interactiveObject, Vector2 screenPosition)
	{
		if (m_State == eState.DRAG_IN_HOVER)
		{
			// Calculate the position.
			if (m_ItemDataHolder != null)
			{
				Vector3 itemDataHolderWorldPoint = CameraManager.Instance.GUICamera.ScreenToWorldPoint((Vector3)screenPosition);
				itemDataHolderWorldPoint.z = TrayScrollItemController.transform.position.z;
				m_ItemDataHolder.transform.position = itemDataHolderWorldPoint;
			}

			// Since all items have the same size and spacing, we can use one container.
			m_AmountToMoveBeforeContainers = (m_ScrollItemController.FixedColliderSize.x + m_ScrollItemController.FixedPadding) * 0.5f;
			m_AmountToMoveAfterContainers = (m_ScrollItemController.FixedColliderSize.x + m_ScrollItemController.FixedPadding) * 0.5f;

			// Find the top of the box.
			float topPointOfBoxCollider = (m_Collider.transform.position + m_Collider.center).y + m_Collider.size.y / 2f;
			float heightDiff = topPointOfBoxCollider - CameraManager.Instance.GUICamera.ScreenToWorldPoint((Vector3)screenPosition).y;
			// The depth below the top edge is clamped to 0–100 world units, then scaled to 0–1. At
			// 50 units below, the ratio is 0.5, so each side is pushed 0.6 with the widths above;
			// a pointer above the top edge gives 0 and closes the gap.
			heightDiff = Mathf.Clamp(heightDiff, 0f, 100f) / 100f;

			// Calculate the amount of pull that needs to be done.
			float amountToPullBefore = m_AmountToMoveBeforeContainers * heightDiff;
			float amountToPullAfter = m_AmountToMoveAfterContainers * heightDiff;

			// Apply the pull!
			PushLeft(amountToPullBefore);
			PushRight(amountToPullAfter);

			var characterComponent = interactiveObject.GetInteractiveComponent<CharacterComponent>();
			if (characterComponent != null)
				s_TrayTouchedOrDraggedCharacterType =
					characterComponent.CharacterName;
			else
				s_TrayTouchedOrDraggedCharacterType = GameEnums.eCharacters.NONE;
		}
	}

	/// <summary>
	/// Does nothing for a null object or one without a visual behaviour component. Hiding moves the
	/// visual in world space; showing restores its initial local position.
	/// </summary>
	public void
	SetVisualContainerActive (InteractiveObject interactiveObject, bool active)
	{
		if (interactiveObject != null)
		{
			var visualBehaviourComponent = interactiveObject.GetInteractiveComponent<VisualBehaviourComponent>();
			if (visualBehaviourComponent != null)
			{
				if (active)
				{
					visualBehaviourComponent.VisualContainer.transform.localPosition =
						visualBehaviourComponent.InitialVisualContainerLocalPosition;
				}
				else
				{
					visualBehaviourComponent.VisualContainer.transform.position =
						HIDDEN_CHARACTER_ON_DRAG_OVER_POSITON;
				}
			}
		}
	}

	/// <summary>
	/// Of the items past the scroll's begin clipping point (greater y when vertical, greater x
	/// otherwise), returns the one nearest that point in 3D distance. Returns null for an empty
	/// list or when no item is past the point.
	/// </summary>
	public ScrollDataItem GetFirstVisibleContainer ()
	{
		Vector3 beginClippingPoint = m_ScrollItemController.BeginClippingPoint.position;

		ScrollDataItem result = null;
		float minDistance = float.MaxValue;

		List<ScrollDataItem> scrollComponents = m_ScrollData.ComponentList;
		for (int i = 0; i < scrollComponents.Count; i++)
		{
			GameObject childObject = scrollComponents[i].m_ToBeDisplayed;

			float distance = Vector3.Distance(childObject.transform.position, beginClippingPoint);

			bool isPositionInBounds = m_ScrollItemController.IsVertical ?
				childObject.transform.position.y > beginClippingPoint.y :
				childObject.transform.position.x > beginClippingPoint.x;

			if (isPositionInBounds &&
				distance < minDistance)
			{
				minDistance = distance;
				result = scrollComponents[i];
			}
		}

		return result;
	}

	/// <summary>
	/// Ignored unless the tray is idle with no active container. It captures the neighbours and
	/// pull widths for this card and enters DRAG_OUT_START. Setting ActiveItemContainer also turns
	/// off the tray's colliders.
	/// </summary>
	protected override void OnItemTouchBegin (ItemContainer itemContainer)
	{
		if (m_State != eState.IDLE ||
			m_ActiveItemContainer != null)
		{
			return;
		}

		m_InitialContainerPos = itemContainer.transform.position;

		m_ContainersBefore = m_ScrollItemController.GetItemContainersBefore(m_InitialContainerPos);
		m_ContainersAfter = m_ScrollItemController.GetItemContainersAfter(m_InitialContainerPos);

		m_AmountToMoveBeforeContainers = CalculateAmountToPullBefore(itemContainer);
		m_AmountToMoveAfterContainers = CalculateAmountToPullAfter(itemContainer);
		// Container y minus collider centre y plus collider half height. For example, a container
		// at y 0 with a collider centred at -1 and half height 2 gives 0 + 1 + 2 = 3.
		m_TotalHeightDifference = itemContainer.transform.position.y - m_Collider.bounds.center.y + m_Collider.bounds.extents.y;
		m_IsOverCollider = true;

		m_State = eState.DRAG_OUT_START;

		ActiveItemContainer = itemContainer;
		m_InteractiveObject = null;
	}

	protected void OnSpawnRefreshDone()
	{
		m_CanSpawnCharacter = true;
	}

	/// <summary>
	/// A null container, one that is not draggable, or one with neither a tray pair nor a clone,
	/// makes it build an error message. So does missing game services. It logs that message as an
	/// exception and returns before touching the state.
	/// </summary>
	protected override void OnItemTouchDrag (ItemContainer itemContainer)
    {
        string error = string.Empty;

        if (itemContainer == null)
        {
            error += "| itemContainer is null |";
        }

        if (itemContainer != null)
        {
            DraggableItemContainer draggableItemContainer = itemContainer as DraggableItemContainer;
            if (draggableItemContainer == null)
            {
                error += "| itemContainer is not a DraggableItemContainer |";
            }
            else if (draggableItemContainer.TrayPair == null && !draggableItemContainer.HasBeenCloned)
            {
                error += "| itemContainer is not cloned, and it does not have a tray pair |";
            }
        }

        if (GameServices.IsInstanceNull)
        {
            error += "| Game Services is null |";
        }

        if (!string.IsNullOrEmpty(error))
        {
            Debug.LogException(new System.NullReferenceException("[Character Tray Item Manager] OnItemTouchDrag error: " + error));
            return;
        }

        // Also check that there's a collider clicked on.
        bool isTouchingValidCollider = m_ActiveItemContainer != null && m_ActiveItemContainer == itemContainer;

		// && binds tighter than ||, so DRAG_OUT_START proceeds for any container, while
		// DRAG_OUT_HOVER also needs the touched container to be the active one.
		if (m_State == eState.DRAG_OUT_START ||
			m_State == eState.DRAG_OUT_HOVER && isTouchingValidCollider)
		{
			float heightDiff = Mathf.Clamp(itemContainer.transform.position.y - m_InitialContainerPos.y, 0f, float.MaxValue);
			// Only upward travel counts. With a total height of 3 and a rise of 1.5 the ratio is
			// 0.5, so each neighbour list is pulled half its full width.
			float heightRatio = Mathf.Clamp01(heightDiff / m_TotalHeightDifference);

			// Warn the player if they have max characters in their room.
			bool hasRoomSpace = GameServices.Instance.ItemPerformanceService.CanAddMoreCharacters;

			if (hasRoomSpace)
			{
				float amountToPullBefore = m_AmountToMoveBeforeContainers * heightRatio;
				float amountToPullAfter = m_AmountToMoveAfterContainers * heightRatio;

				PullLeft(amountToPullBefore);
				PullRight(amountToPullAfter);

				bool isOverCollider = IsItemContainerOverCollider(itemContainer);

				// Hide the clone.
				DraggableItemContainer draggableItemContainer = itemContainer as DraggableItemContainer;
				// TrayPair is checked before use. The guard above accepts a cloned container with
				// no tray pair, so that combination reaches this line with a null pair.
				if (draggableItemContainer.TrayPair != null)
					draggableItemContainer.TrayPair.SetActive(false);

				// Fires only on the over-to-not-over transition, since m_IsOverCollider starts
				// true in OnItemTouchBegin and is updated after this check.
				if (!isOverCollider && m_IsOverCollider)
				{
					OnItemDraggedOut(itemContainer);
				}

				m_IsOverCollider = isOverCollider;
			}
			else
			{
				// With the room full, the drag is cancelled as a duplicated container, so the
				// pulled neighbours are restored before the refusal plays.
				ForceDropItemContainerPlayVO(itemContainer, true);
			}
		}
	}

	/// <summary>
	/// Cancels the drag, then shakes the card's item for 0.5 seconds with strength 20 and may play
	/// a voice-over. Any running shake is killed first, and the stored tweener is cleared when the
	/// shake completes.
	/// </summary>
	protected void
	ForceDropItemContainerPlayVO (ItemContainer itemContainer, bool hasContainerDuplicated, string VoToPlay = "TOO_MANY_CHARACTERS_SEQUENCE"  )
	{
		// Need to create valid character here,
		// because we will destroy the clone inside "ForceDropItemContainer"
		ForceDropItemContainer(itemContainer, hasContainerDuplicated);

		var characterContainer = itemContainer as CharacterItemContainer;

		if (characterContainer != null)
		{
			if (m_Tweener != null)
			{
				m_Tweener.Kill();
			}

			// The item's position is zeroed before each shake, so a shake that was killed part way
			// does not leave the card offset.
			characterContainer.Item.transform.localPosition = Vector3.zero;
			m_Tweener = characterContainer.Item.transform
				.DOShakePosition(0.5f, 20f)
				.OnComplete(
					() =>
					{
						m_Tweener = null;
					});

			// The guard checks only the too-many-characters sequence, whatever VoToPlay is. A
			// voice-over is skipped only while that sequence is current and playing.
			if (VOController.CurrentVoiceOver != "TOO_MANY_CHARACTERS_SEQUENCE" ||
				VOController.CurrentVoiceOver == "TOO_MANY_CHARACTERS_SEQUENCE" && !VOController.IsPlaying)
			{

			VOController.PlayVoiceOver(VoToPlay, null, VO_TIMER_DELAY);
			}
		}
	}

	/// <summary>
	/// Acts only from DRAG_OUT_START. It makes the scene object once per drag and hides the card.
	/// It takes the card's entry out of the scroll data and rebuilds the tray without it, then
	/// notifies listeners and returns to IDLE at the end of the frame.
	/// </summary>
	protected void OnItemDraggedOut (ItemContainer itemContainer)
	{
		if (m_State == eState.DRAG_OUT_START)
		{
			// Create the interactive object from the container.
			var characterContainer = itemContainer as CharacterItemContainer;
			if (characterContainer != null &&
				m_InteractiveObject == null)
			{
				m_InteractiveObject = characterContainer.CreateInteractiveObject(TrayData.GetTrayData(GameEnums.eTrayType.CHARACTER_TRAY));

			    // Set to tray in character service.
			    var characterComponent = m_InteractiveObject.GetInteractiveComponent<CharacterComponent>();
			    UpdateCharacterTrayStatus(characterComponent, false);
			}

			SetVisualContainerActive(m_InteractiveObject, true);

			if (characterContainer != null)
			{
				// Character cards are shrunk to zero scale rather than deactivated; any other
				// container is deactivated.
				characterContainer.transform.localScale = Vector3.zero;
			}
			else
			{
				itemContainer.gameObject.SetActive(false);
			}

			itemContainer.Item.SetActive(false);

			ResetVariables();

			//recenter the trayscrollitemcontroller
			for (int i = 0; i < m_ScrollData.ComponentList.Count; ++i)
			{
				var itemData = m_ScrollData.ComponentList[i];
				if (itemData.ItemId == itemContainer.m_ItemId)
				{
					if (itemData.m_ToBeDisplayed != null)
					{
						itemData.m_ToBeDisplayed.transform.SetParent(itemData.transform);
						itemData.m_ToBeDisplayed.transform.localPosition = Vector3.zero;
					}
					// The loop breaks right after this removal, so it never goes on indexing the
					// list it has just shortened.
					m_ScrollData.ComponentList.Remove(itemData);

					var firstVisibleContainer = GetFirstVisibleContainer();
					List<string> itemIds = GetItemOrder(itemContainer.transform.position, itemContainer.m_ItemId);

					TrayScrollData.RefreshComponentList(itemIds, false);
					TrayScrollItemController.ScrollData = TrayScrollData;
					TrayScrollItemController.ResetScrollController(false);

					if (firstVisibleContainer != null)
					{
						m_ScrollItemController.SnapToItem(firstVisibleContainer.ItemId);
					}

					break;
				}
			}

			// Clearing the active container turns the tray's colliders back on.
			ActiveItemContainer = null;

			NotifyCharacterOutOfTray(m_InteractiveObject);
			// Callbacks that happen when dragging an item out
			if (m_OnItemDraggedOut != null)
			{
				m_OnItemDraggedOut(m_InteractiveObject);
			}
			StartCoroutine(SetIdleNextFrame());

			if (characterContainer != null &&
				m_InteractiveObject != null)
			{
				var characterComponent = m_InteractiveObject.GetInteractiveComponent<CharacterComponent>();

				if (characterComponent != null)
					s_TrayTouchedOrDraggedCharacterType = characterComponent.CharacterName;
				else
					s_TrayTouchedOrDraggedCharacterType = GameEnums.eCharacters.NONE;
			}
		}
	}

	/// <summary>
	/// Does nothing when the component is null or the application services are gone, which lets
	/// teardown and non-character objects pass through.
	/// </summary>
	protected void
	UpdateCharacterTrayStatus (CharacterComponent characterComponent, bool isInTray)
	{
		if (characterComponent != null &&
			!ApplicationServices.IsInstanceNull)
		{
			ApplicationServices.Instance.CharactersService.UpdateCharacterTrayStatus(characterComponent, isInTray);
		}
	}

	/// <summary>
	/// WaitForEndOfFrame keeps the old state until this frame's rendering is done. Update and the
	/// drag handlers still see it until then.
	/// </summary>
	protected IEnumerator SetIdleNextFrame ()
	{
		yield return new WaitForEndOfFrame();

		m_State = eState.IDLE;
	}

	/// <summary>
	/// Clears the neighbour lists, order lists, widths and pull offsets. Zeroing the pull offsets
	/// means the next drag measures its moves from the containers' current positions.
	/// </summary>
	protected void ResetVariables ()
	{
		m_InitialContainerPos = Vector3.zero;
		m_ContainersBefore.Clear();
		m_ContainersAfter.Clear();
		m_ContainersBeforeString.Clear();
		m_ContainersAfterString.Clear();
		m_ItemOrder.Clear();
		m_AmountToMoveBeforeContainers = 0;
		m_AmountToMoveAfterContainers = 0;
		m_TotalHeightDifference = 0;
		m_CurrentBeforePull = 0f;
		m_CurrentAfterPull = 0f;
	}

	/// <summary>
	/// Cancels a drag-out that never left the tray. Doubling the offset undoes the pull: after a
	/// pull of 0.3 the before cards sit 0.3 to the right, and PushLeft(0.6) moves them left by 0.6
	/// − 0.3 = 0.3.
	/// </summary>
	protected override void OnItemTouchDrop (ItemContainer itemContainer)
	{
		// Cancel being dragged out.
		if (m_State == eState.DRAG_OUT_START)
		{
			(itemContainer as DraggableItemContainer).TrayPair.SetActive(true);

			PushLeft(m_CurrentBeforePull * 2);
			PushRight(m_CurrentAfterPull * 2);

			ResetVariables();

			m_State = eState.IDLE;
			ActiveItemContainer = null;
		}
	}

	/// <summary>
	/// A tap is ignored unless the game scene is idle. A coming-soon character plays a voice-over.
	/// A locked pack plays a gender-specific voice-over, records telemetry and opens the upsell
	/// popup or the store. Otherwise it spawns the character in the room in view, unless room
	/// space, a gender restriction or the low-tier throttle forbids it. Every path ends idle with
	/// no active container.
	/// </summary>
	protected override void OnItemTouchTap (ItemContainer itemContainer)
	{
		// Need to make sure not to spawn character in previous situation
		if (!FlowController.IsGameSceneIdle())
			return;

		// Cancels every other touch so that the tap does not also act as a scroll or drag.
		SingletonComponent<TouchManager>.Instance.CancelAllTouches();

		var trayScrollDataItem = itemContainer.ScrollDataItem as CharacterTrayScrollDataItem;
		if (trayScrollDataItem != null && ApplicationServices.Instance.CharactersService.ComingSoonCharacters.Contains(trayScrollDataItem.ItemId))
		{
			VOController.PlayVoiceOver("CHARACTER_COMING_SOON_ALT", null, VO_TIMER_DELAY);
		}
		else if (trayScrollDataItem != null && !trayScrollDataItem.IsPackUnlocked)
		{
			GameEnums.eCharacters characterType = GameEnums.eCharacters.NONE;
			if (GameConstants.ITEM_ID_TO_CHARACTER_TYPE_DICTIONARY.ContainsKey(itemContainer.m_ItemId))
			{
				characterType = GameConstants.ITEM_ID_TO_CHARACTER_TYPE_DICTIONARY[itemContainer.m_ItemId];

				var gender = GameConstants.CHARACTER_TO_GENDER[characterType];
				VOController.PlayVoiceOver((gender == GameEnums.eGender.FEMALE)? "CHARACTER_LOCKED_FEMALE_1":"CHARACTER_LOCKED_MALE_1");
			}

			// The tap is cleared from the interaction buffer for this frame, so the scene behind
			// the tray does not also handle it.
			if (!GameServices.IsInstanceNull)
			    GameServices.Instance.InteractionManagerService.ClearBufferforFrame (GameEnums.eInteractionBufferType.TAP);

			if (characterType != GameEnums.eCharacters.NONE)
				Telemetry.Store_Tapped_Character(EnumExtensions.EnumToAssetName(System.Enum.GetName(typeof(GameEnums.eCharacters), characterType )));

			// Telemetry
			Telemetry.Store_Opened("CHARACTER_TRAY_UPSELL");

			// The popup is loaded from resources and created under its anchor only once, then
			// reused on later taps. If the prefab is missing, the store is opened to the largest
			// pack containing this character's pack instead.
			if (m_UpsellPopup == null)
			{
				GenericPopupObject prefabObject = Resources.Load<GenericPopupObject>(UPSELL_POPUP_BANNER_PREFAB);
				if (prefabObject != null)
				{
					m_UpsellPopup = Instantiate(prefabObject, m_UpsellPopupAnchor);
					m_UpsellPopup.transform.localPosition = Vector3.zero;
				}
			}

			if (m_UpsellPopup != null)
			{
				m_UpsellPopup.Init(trayScrollDataItem.CharacterType.ToString());
				Telemetry.Upsell_Character_PopupOpened();
			}
			else
			{
				string primaryPack = ApplicationServices.Instance.StoreService.GetBiggestPackIncludingPack(trayScrollDataItem.PackName);
				ApplicationServices.Instance.StoreService.OpenStoreToPack(primaryPack, trayScrollDataItem.PackName);
			}
		}
		else
		{
			// Warn the player if they have max characters in their room.
			bool hasRoomSpace = GameServices.Instance.ItemPerformanceService.CanAddMoreCharacters;

			// Get the the top room that the player is currently seeing.
			Room room = GameServices.Instance.CameraInteractiveObjectService.CurrentlySeenRooms[0];

			//place all characters in the room's center
			Vector3 position = Vector3.zero;
			// The spawn point is the game camera's x, one unit above the first seen room's floor,
			// at the room's z centre.
			position.x = GameServices.Instance.CameraInteractiveObjectService.Camera.transform.position.x;
			position.y = room.FloorPositionIndicator.position.y + 1f;
			position.z = room.ZCenterAnchor.position.z;

			if (DoesSpawnNeedOffset())
			{
				position.z += CHARACTER_Z_RATIO_OFFSET;
			}

			// The room is looked up again from the final position, because the z offset can move
			// the point into another room.
			Room spawnRoom = GameServices.Instance.HouseService.GetRoomContainingPosition(position);

			// Gender restriction of the room + species type (only animals don't have one).
			GameEnums.eCharacters characterType = GameConstants.ITEM_ID_TO_CHARACTER_TYPE_DICTIONARY[itemContainer.m_ItemId];
			GameEnums.eSpeciesType speciesType = GameConstants.CHARACTER_TO_SPECIES[characterType];

			// If we're at max space in the room, don't drag it out.
			if (!hasRoomSpace)
			{
				ForceDropItemContainerPlayVO(itemContainer, false);
			}
			else if (spawnRoom.CurrentlyRestrictedGender == GameConstants.CHARACTER_TO_GENDER[characterType] && speciesType == GameEnums.eSpeciesType.HUMAN)
			{
				// A human whose gender equals the room's current restricted gender is refused,
				// with a voice-over chosen by that restricted gender.
				if (spawnRoom.CurrentlyRestrictedGender == GameEnums.eGender.MALE)
				{
					ForceDropItemContainerPlayVO(itemContainer, false, "BATHROOM_KEN_TO_GIRLS");
				}
				else
				{
					ForceDropItemContainerPlayVO(itemContainer, false, "BATHROOM_GIRLS_TO_KEN");

				}
			}
			else
			{
			    bool show_character = true;
			    // Only on the low rendering tier does the one-second throttle block a tap spawn;
			    // other tiers spawn on every valid tap.
			    if (ApplicationServices.Instance.BDHTierSystem.GetFeatureStatus(BDHTierSystemService.eFeatureID.CHARACTER_TRAY_RENDERING) == BDHTierSystemService.eFeatureStatus.LOW)
			    {
			        if (!m_CanSpawnCharacter)
			        {
			            show_character = false;
			        }
			    }

			    var characterContainer = itemContainer as CharacterItemContainer;
				if (characterContainer != null && show_character)
				{
					var characterTrayScrollItem = characterContainer.ScrollDataItem as CharacterTrayScrollDataItem;

					if (characterTrayScrollItem != null)
					{
						var characterName = characterTrayScrollItem.CharacterType;
						if (characterName != GameEnums.eCharacters.NONE)
						{
							// A voice line plays only when the character has a gender entry, taken
							// from the female or male table.
							if (GameConstants.CHARACTER_TO_GENDER.ContainsKey (characterName))
							{
								var gender = GameConstants.CHARACTER_TO_GENDER[characterName];
								VOController.PlayVoiceOver((gender == GameEnums.eGender.FEMALE)? FemaleVOConstants.FEMALE_TO_SFX[characterName]: MaleVOConstants.MALE_TO_SFX[characterName]);
							}


							InteractiveObject characterObject 
								= ApplicationServices.Instance.CharactersService.GetCharacter (characterName, true);

							CharacterComponent characterComponent =
								characterObject.GetInteractiveComponent<CharacterComponent> ();

							characterObject.IsJustDraggedOutOfTray = true;

							// A character attached to an animation anchor is detached and its
							// activity customizations are removed before it is moved.
							if (characterComponent.CharacterAnimationAnchorComponent != null)
							{
								characterComponent.CharacterAnimationAnchorComponent.OnCharacterRemoved();
								characterComponent.CharacterAnimationAnchorComponent = null;
								characterComponent.CharacterCustomizations.RemoveActivityCustomizations();
							}

							InteractiveObjectHelper.ResetJustDraggedOutOfTrayCharacter (characterObject);
							characterObject.transform.position = position;
							characterObject.Spawn(20);

							// Update the status of the character to be not being in the tray.
							UpdateCharacterTrayStatus (characterComponent, false);

							//generic house transformation effect
							Room destinationRoom = GameServices.Instance.HouseService.GetRoomContainingPosition(characterComponent.transform.position);
							// The transformation effect plays when the destination room's
							// restricted gender differs from the character's gender. It appears at
							// the character's position, 1.5 units higher for non-animals.
							if (destinationRoom != null && destinationRoom.CurrentlyRestrictedGender != GameConstants.CHARACTER_TO_GENDER[characterComponent.CharacterName])
							{
								ParticleSystem gHTfx = GameServices.Instance.GameVFXService.GetVFX("GenericTransformation");
								gHTfx.transform.position = characterObject.transform.position + ( characterComponent is AnimalCharacterComponent? Vector3.zero : Vector3.up * 1.5f);
								gHTfx.Play();
							}

							// Starts the throttle. OnSpawnRefreshDone sets the flag again when the
							// timer finishes.
							m_CanSpawnCharacter = false;
							m_CharacterSpawnRefreshTimer.Start();

							NotifyCharacterOutOfTray(characterObject);
							// Callbacks that happen when dragging an item out
							if (m_OnCharacterSpawnedByTapping != null)
							{
								m_OnCharacterSpawnedByTapping();
							}
						}
					}
				}
			}
		}

		ResetVariables();

		m_State = eState.IDLE;
		ActiveItemContainer = null;
	}

	/// <summary>
	/// Drops all drag data without moving the pulled neighbours back.
	/// </summary>
	protected override void OnItemTouchCancel (ItemContainer itemContainer)
	{
		ResetVariables();

		m_State = eState.IDLE;
		ActiveItemContainer = null;
	}

	// This is here to counteract the OnTouchScroll messages that get sent due to the difference in size between
	// the visual container and the rest of the item.
	protected override void
		OnScrollTouchMove (ScrollTouchController scrollTouchController)
	{
		// The character is about to spawn so we need to complete the tween before moving it. Otherwise the items won't line
		// up properly once this tween completes.
		if ( m_Tweener != null && m_Tweener.IsPlaying() )
        {
			m_Tweener.Complete(false);
			m_Tweener = null;
        }

		base.OnScrollTouchMove(scrollTouchController);

		// A scroll gesture cancels any drag on the active character card and clears it, which
		// turns the tray's colliders back on.
		if (m_ActiveItemContainer != null)
		{
			CharacterItemContainer characterContainer = m_ActiveItemContainer as CharacterItemContainer;
			if (characterContainer != null)
			{
				characterContainer.CancelDragging();
			}

			ActiveItemContainer = null;
		}
	}

	/// <summary>
	/// Builds the tray id order for a point: the before containers sorted ascending, then itemId,
	/// then the after containers sorted ascending, with itemId removed from both groups. For
	/// example, before B(x=2), A(x=1) and after C(x=5) give A, B, itemId, C.
	/// </summary>
	private List<string> GetItemOrder (Vector3 position, string itemId)
	{
		m_ItemOrder.Clear();
		m_ContainersBeforeString.Clear();
		m_ContainersAfterString.Clear();

		// Before
		m_ContainersBefore = m_ScrollItemController.GetItemContainersBefore(position);
		m_ContainersBefore.Sort(m_ScrollItemController.IsVertical ? s_SortPositionVerticalAscendingComparison : s_SortPositionHorizontalAscendingComparison);
		m_ContainersBeforeString = m_ContainersBefore.ConvertAll(
			itemContainer =>
			{
		        return itemContainer.m_ItemId;
			});

		// List.Remove drops only the first match, which is enough when ids are unique in the tray.
		m_ContainersBeforeString.Remove(itemId);

		m_ItemOrder.AddRange(m_ContainersBeforeString);
		m_ItemOrder.Add(itemId);

		// After
		m_ContainersAfter = m_ScrollItemController.GetItemContainersAfter(position);
		// The "after" list is sorted the same way as the "before" list, and the dragged id is
		// placed between the two groups.
		m_ContainersAfter.Sort(m_ScrollItemController.IsVertical ? s_SortPositionVerticalAscendingComparison : s_SortPositionHorizontalAscendingComparison);
		m_ContainersAfterString = m_ContainersAfter.ConvertAll(
			itemContainer =>
			{
		        return itemContainer.m_ItemId;
			});

		m_ContainersAfterString.Remove(itemId);

		m_ItemOrder.AddRange(m_ContainersAfterString);

		// Returns the member list itself, so the caller must use it before the next GetItemOrder
		// or ResetVariables call clears it.
		return m_ItemOrder;
	}

	/// <summary>
	/// Gap from the nearest before neighbour's right edge (its x plus half its collider width) to
	/// the dragged card, less half the padding. A neighbour at x 0 with width 2 and a card at x 3
	/// give 2 − 0.2 = 1.8 with padding 0.4; with no neighbour or collider it is 0.
	/// </summary>
	private float CalculateAmountToPullBefore (ItemContainer itemContainer)
	{
		float amountToPull = 0f;

		ItemContainer beforeItem = GetBeforeContainer();
		if (beforeItem != null)
		{
			BoxCollider col = beforeItem.GetComponent<BoxCollider>();
			if (col != null)
			{
				amountToPull = Mathf.Abs((beforeItem.transform.position + (col.size*0.5f)).x - itemContainer.transform.position.x) - (m_ScrollItemController.FixedPadding * 0.5f);
			}
		}

		return amountToPull;
	}

	private float CalculateAmountToPullAfter (ItemContainer itemContainer)
	{
		float amountToPull = 0f;

		ItemContainer afterItem = GetAfterContainer();
		if (afterItem != null)
		{
			BoxCollider col = afterItem.GetComponent<BoxCollider>();
			if (col != null)
			{
				// Mirror of the before case, measuring from the nearest after neighbour's left
				// edge.
				amountToPull = Mathf.Abs((afterItem.transform.position - (col.size*0.5f)).x - itemContainer.transform.position.x) - (m_ScrollItemController.FixedPadding * 0.5f);
			}
		}

		return amountToPull;
	}

	// Get the item container that is before the given item container.
	private ItemContainer GetBeforeContainer ()
	{
		// Picks the active before container with the largest x, the closest on the left; null and
		// inactive entries are skipped.
		ItemContainer result = null;
		for (int i = 0; i < m_ContainersBefore.Count; ++i)
		{
			var beforeContainer = m_ContainersBefore[i];
			if (beforeContainer == null || !beforeContainer.gameObject.activeInHierarchy)
			{
				continue;
			}

			if (result == null)
			{
				result = beforeContainer;
			}
			else
			{
				if (beforeContainer.transform.position.x > result.transform.position.x)
				{
					result = beforeContainer;
				}
			}
		}

		return result;
	}

	// Get the item container after the given item container.
	private ItemContainer GetAfterContainer ()
	{
		// Picks the active after container with the smallest x, the closest on the right.
		ItemContainer result = null;
		for (int i = 0; i < m_ContainersAfter.Count; ++i)
		{
			var afterContainer = m_ContainersAfter[i];
			if (afterContainer == null || !afterContainer.gameObject.activeInHierarchy)
			{
				continue;
			}

			if (result == null)
			{
				result = afterContainer;
			}
			else
			{
				if (afterContainer.transform.position.x < result.transform.position.x)
				{
					result = afterContainer;
				}
			}
		}

		return result;
	}

	/// <summary>
	/// Moves the before cards by the change from the current offset, so they travel right as
	/// desiredPull grows. For example, a current offset of 0.2 and a request of 0.5 give a diff of
	/// −0.3, which is 0.3 to the right.
	/// </summary>
	private void PullLeft (float desiredPull)
	{
		if (!Mathf.Approximately(desiredPull, m_CurrentBeforePull))
		{
			float pullDiff = m_CurrentBeforePull - desiredPull;
			for (int i = 0; i < m_ContainersBefore.Count; ++i)
			{
				var container = m_ContainersBefore[i];
				if (container != null)
				{
					m_ContainersBefore[i].transform.Translate(Vector3.left * pullDiff);
				}
			}

			m_CurrentBeforePull = desiredPull;
		}
	}

	/// <summary>
	/// Opposite direction to PullLeft: a larger desiredPush moves the before cards further left. It
	/// shares the same offset field.
	/// </summary>
	private void PushLeft (float desiredPush)
	{
		if (!Mathf.Approximately(desiredPush, m_CurrentBeforePull))
		{
			float pushDiff = desiredPush - m_CurrentBeforePull;
			for (int i = 0; i < m_ContainersBefore.Count; ++i)
			{
				var container = m_ContainersBefore[i];
				if (container != null)
				{
					m_ContainersBefore[i].transform.Translate(Vector3.left * pushDiff);
				}
			}

			m_CurrentBeforePull = desiredPush;
		}
	}

	/// <summary>
	/// Moves the after cards left as desiredPull grows, closing the gap from the right.
	/// </summary>
	private void PullRight (float desiredPull)
	{
		if (!Mathf.Approximately(desiredPull, m_CurrentAfterPull))
		{
			float pullDiff = m_CurrentAfterPull - desiredPull;
			for (int i = 0; i < m_ContainersAfter.Count; ++i)
			{
				var container = m_ContainersAfter[i];
				if (container != null)
				{
					m_ContainersAfter[i].transform.Translate(Vector3.right * pullDiff);
				}
			}

			m_CurrentAfterPull = desiredPull;
		}
	}

	/// <summary>
	/// A larger desiredPush moves the after cards further right, widening the gap.
	/// </summary>
	private void PushRight (float desiredPush)
	{
		if (!Mathf.Approximately(desiredPush, m_CurrentAfterPull))
		{
			float pushDiff = desiredPush - m_CurrentAfterPull;
			for (int i = 0; i < m_ContainersAfter.Count; ++i)
			{
				var container = m_ContainersAfter[i];
				if (container != null)
				{
					m_ContainersAfter[i].transform.Translate(Vector3.right * pushDiff);
				}
			}

			m_CurrentAfterPull = desiredPush;
		}
	}

	/// <summary>
	/// Projects the point through the GUI camera and tests the tray collider's bounds against the
	/// ray, so depth does not matter, only whether the point appears over the tray on screen.
	/// </summary>
	private bool IsPositionOverCollider (Vector3 worldPosition)
	{
		bool isOverCollider = false;

		Vector3 screenPoint = CameraManager.Instance.GUICamera.WorldToScreenPoint(worldPosition);
		Ray ray = CameraManager.Instance.GUICamera.ScreenPointToRay(screenPoint);

		isOverCollider = m_Collider.bounds.IntersectRay(ray);

		return isOverCollider;
	}

	private bool IsItemContainerOverCollider (ItemContainer itemContainer)
	{
		return IsPositionOverCollider(itemContainer.transform.position);
	}

	/// <summary>
	/// Sets every non-null collider in m_Colliders to the given state.
	/// </summary>
	private void SetCollidersEnabled (bool enabled, ItemContainer exceptContainerCollider = null)
	{
		for (int i = 0; i < m_Colliders.Count; ++i)
		{
			Collider collider = m_Colliders[i];
			if (collider != null)
			{
				collider.enabled = enabled;
			}
		}
	}

	/// <summary>
	/// For a duplicated container, the state is forced to DRAG_OUT_START because OnItemTouchDrop
	/// acts only from that state, so the tray pair and the pulled neighbours are restored. All
	/// touches are then cancelled.
	/// </summary>
	private void ForceDropItemContainer (ItemContainer itemContainer, bool hasContainerDuplicated)
	{
        // This draggable has been cloned, it needs to create a tray pusedo character so they can appear full
        if (hasContainerDuplicated)
        {
            m_State = eState.DRAG_OUT_START;
            OnItemTouchDrop(itemContainer);
        }

        SingletonComponent<TouchManager>.Instance.CancelAllTouches();
	}

    private static void
    Log (object message)
    {
    }

	/// <summary>
	/// Creates a new notifier on each call, keeps it in the field and sends one
	/// "CharacterOutOfTray" entry holding the character object.
	/// </summary>
	private void NotifyCharacterOutOfTray (InteractiveObject characterObject)
	{
        m_NoComponentNotifier = (NoComponentNotifier)BaseInteractiveComponent.ComponentNotiferFactory.CreateNotifier(null);
		KeyValuePair<string, object> characterOutOfTrayNotification = new KeyValuePair<string, object>("CharacterOutOfTray", characterObject);
		m_NoComponentNotifier.Notify(new KeyValuePair<string, object>[] { characterOutOfTrayNotification });
    }

    /// <summary>
    /// True for four screen ratios, 4:3, 16:10, 16:9 and iPhone X; any other ratio spawns without
    /// the z offset.
    /// </summary>
    bool DoesSpawnNeedOffset()
    {
        return GenericFunctions.ScreenRatio == GameEnums.eScreenRatio.iPad_4_3 ||
            GenericFunctions.ScreenRatio == GameEnums.eScreenRatio.ratio_16_10 ||
            GenericFunctions.ScreenRatio == GameEnums.eScreenRatio.ratio_16_9 ||
            GenericFunctions.ScreenRatio == GameEnums.eScreenRatio.iPhone_X;
    }
}
