/*
 * A tray slot that lets the user drag an item out of a contextual tray so it becomes an
 * interactive object in the world. A touch first goes through CheckIfItemWasTouched, which finds
 * the touched row, records its item id and reports whether that item may be cloned. Once
 * CreateInteractiveObject has spawned the object, Update, OnTouchMoved and OnTouchEnded forward
 * the touch to it. LateUpdate and OnDestroy force a drop if the fingers vanish or the container
 * goes away mid-drag. A finished tap on a locked row can play a voice-over hint, throttled by a
 * timestamp that every container shares.
 */
using UnityEngine;

public class ContextualTrayItemContainer : BDHItemContainer
{
    private const float TOUCH_CLICK_DISTANCE_THRESHOLD = 20f;
    private const float UPDATE_LOCKED_GIFT_TAP_HINT_INTERVAL = 10f;
    private const float VALID_DRAG_DOT_COMPARISON = 0.5f;

    /// <summary>
    /// Static, so the 10-second hint throttle applies across every container, not per slot.
    /// </summary>
    private static float m_LastTimeUpdatedLockedGiftTapHint = 0;

    /// <summary>
    /// Non-null only from CreateInteractiveObject until the object is dropped, either at touch end
    /// or by ForceDropCreatedObject.
    /// </summary>
    protected InteractiveObject m_InteractiveObject;
    private float m_TouchMovedDistance;
    private bool m_IsTouched;
    /// <summary>
    /// True when the current touch began on a row that is unlocked and available in the tray.
    /// </summary>
    private bool m_InteractiveObjectOnTouchBegan;
    /// <summary>
    /// Set by SimulateObjectTouchBegin. While it is set, Update replays the last touch event every
    /// frame, so the object keeps following the finger even on frames with no move event.
    /// </summary>
    private bool m_InteractiveObjectOnDragBegan;
    private bool m_InteractiveObjectReleased;

    public InteractiveObject DraggedInteractiveObject { get { return m_InteractiveObject; } }

    [SerializeField]
    private bool m_IsDraggable = false;

    [SerializeField]
    protected BoxCollider m_BoxCollider;
    private readonly float DECORATION_WAIT_TIME = 15.0f;
    private readonly float EPSILON = Mathf.Epsilon;
    private TouchEvent m_LastTouchEvent;
    private ItemContainerVisual m_ItemContainerVisual;

    public bool InteractiveObjectOnTouchBegun { get { return m_InteractiveObjectOnTouchBegan; } }

    public bool IsDraggable
    {
        get { return m_IsDraggable; }
        set { m_IsDraggable = value; }
    }

    public BoxCollider BoxCollider
    {
        get { return m_BoxCollider; }
        set { m_BoxCollider = value; }
    }

    public ItemContainerVisual ItemContainerVisual
    {
        get { return m_ItemContainerVisual; }
        set { m_ItemContainerVisual = value; }
    }

    protected override void Update()
    {
        base.Update();
        if (m_InteractiveObjectOnDragBegan && m_InteractiveObject != null && m_IsDraggable)
        {
            m_InteractiveObject.OnObjectDragMoved(m_LastTouchEvent);
        }
    }

    protected virtual void LateUpdate()
    {
        if (m_InteractiveObjectOnTouchBegan || m_InteractiveObjectOnDragBegan)
        {
            if (m_InteractiveObject != null)
            {
                // A drag is still flagged but no finger is on screen, so the object is dropped as
                // if the touch had ended.
                if (Input.touchCount == 0)
                {
                    ForceDropCreatedObject();
                }
            }
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Drops a half-dragged object so it is not left attached to a destroyed container.
        if (m_InteractiveObjectOnTouchBegan || m_InteractiveObjectOnDragBegan)
        {
            if (m_InteractiveObject != null)
            {
                ForceDropCreatedObject();
            }
        }
    }

    public InteractiveObject CreateInteractiveObject(TabTrayData trayData)
    {
        // The tray data gets the first chance to build the object. Otherwise the prefab is loaded
        // from the item id and the tray's prefab path.
        m_InteractiveObject = trayData.CreateInteractiveObject(m_ItemId);
        if (m_InteractiveObject == null)
        {
            m_InteractiveObject = HouseItemLoader.LoadInteractiveObject(m_ItemId, trayData.GetPrefabPath(), false);
        }
        if (m_InteractiveObject == null)
        {
            return null;
        }
        ApplicationServices.Instance.WinnableObjectManagerService.RequestNumberedWinnableObject(m_InteractiveObject.CachedFormattedName, true);
        m_InteractiveObject.IsJustDraggedOutOfTray = true;
        m_InteractiveObject.IsDraggable = true;
        // Parenting the object and zeroing its position means it starts at the container whenever
        // the screen raycast below hits nothing on the Interactable layer.
        m_InteractiveObject.transform.parent = this.transform;
        m_InteractiveObject.transform.localPosition = Vector3.zero;
        Vector3 newItemPosition = Vector3.zero;
        if (PhysicsHelper.GetWorldPositionFromScreenPosition(ref newItemPosition, m_LastTouchEvent.position.x, m_LastTouchEvent.position.y,
            LayerMask.NameToLayer("Interactable")))
        {
            m_InteractiveObject.transform.position = newItemPosition;
        }
        this.transform.gameObject.layer = LayerMask.NameToLayer("Default");
        m_InteractiveObject.SetupDragFromTrayBehaviour(trayData.GetTrayType());
        // Starts the object's touch and drag with the last move event, so it takes over the drag
        // already in progress.
        SimulateObjectTouchBegin(m_LastTouchEvent);
        return m_InteractiveObject;
    }

    public override bool OnTouchBegan(TouchEvent evt)
    {
        m_TouchMovedDistance = 0;
        m_InteractiveObjectReleased = false;
        // This check also stores m_ItemId of the touched row, which CreateInteractiveObject later
        // reads.
        m_InteractiveObjectOnTouchBegan = CheckIfItemWasTouched(evt);

        // With no spawned object, the base class handles the touch. Otherwise the result is
        // whether a cloneable item was hit.
        if (m_InteractiveObject == null)
        {
            m_IsTouched = true;
            return base.OnTouchBegan(evt);
        }
        else
        {
            UpdateInteractableComponentTouchEvent(evt);
            return m_InteractiveObjectOnTouchBegan;
        }
    }

    public override void OnTouchMoved(TouchEvent evt)
    {
        // Stored before any check, because Update and CreateInteractiveObject read the latest
        // position from it.
        m_LastTouchEvent = evt;
        if (m_IsTouched || m_InteractiveObjectOnTouchBegan)
        {
            m_TouchMovedDistance += evt.deltaPosition.magnitude;
        }
        ContextualTrayScrollDataItem dataItem = null;
        if (m_ScrollDataItem != null)
        {
            dataItem = m_ScrollDataItem as ContextualTrayScrollDataItem;
        }

        ContextualTrayItemContainerManager containersManager = ItemContainersManager as ContextualTrayItemContainerManager;
        // Nothing is cloned or dragged after a force drop during the same touch, because
        // m_InteractiveObjectReleased stays set until the next OnTouchBegan.
        if (dataItem != null && dataItem.IsAvailableToClone == true && m_IsDraggable && !m_InteractiveObjectReleased)
        {
            if (m_InteractiveObject == null)
            {
                // Before any object exists, the move is passed to the base class only if the touch
                // began on a cloneable item, the manager still permits a clone, and the drag is
                // mostly leftward.
                if (m_InteractiveObjectOnTouchBegan && containersManager != null && containersManager.CanCloneNewItem && IsDragValid(evt))
                {
                    base.OnTouchMoved(evt);
                }

            }
            else
            {
                m_InteractiveObject.OnObjectDragMoved(evt);
            }
            UpdateInteractableComponentTouchEvent(evt);
        }
    }

    public override void OnTouchEnded(TouchEvent evt)
    {
        // Unity's overloaded equality makes a destroyed component compare equal to null, so a
        // callback that arrives after destruction exits here.
        if (this == null)
        {
            return;
        }

        // The screen-to-world conversions in this class use m_AssignedCamera, so it falls back to
        // the GUI camera when unset.
        if(m_AssignedCamera == null)
        {
            m_AssignedCamera = CameraManager.Instance.GUICamera;
        }

        // A force-dropped object has already been ended, so this runs only for a live drag.
        // Clearing the reference lets the next touch start fresh.
        if (m_InteractiveObject != null && m_InteractiveObjectOnTouchBegan && !m_InteractiveObjectReleased)
        {
            m_InteractiveObject.OnObjectDragEnded(evt);
            m_InteractiveObject.OnObjectTouchEnd(evt, true);
            UpdateInteractableComponentTouchEvent(evt);
            m_InteractiveObject = null;
        }

        m_InteractiveObjectOnDragBegan = false;
        m_InteractiveObjectOnTouchBegan = false;
        m_TouchMovedDistance = 0;
        m_IsTouched = false;

        ContextualTrayItemContainerManager manager = ItemContainersManager as ContextualTrayItemContainerManager;
        if (manager != null)
        {
            // Cloning is enabled again after every touch, whatever happened during it.
            manager.CanCloneNewItem = true;
        }

        base.OnTouchEnded(evt);
    }

    public void ResizeSelf()
    {
        var dataItem = m_ScrollDataItem as ContextualTrayScrollDataItem;

        if (dataItem != null)
        {
            dataItem.ResizeCollider(this);
        }
    }

    protected bool IsDragValid(TouchEvent evt)
    {
        var screenPosition = new Vector3(evt.position.x, evt.position.y, m_ScreenPoint.z);
        var newPosition = m_AssignedCamera.ScreenToWorldPoint(screenPosition) + m_OffSet;

        // m_CurrentTouchedPosition is taken at depth 0 and compared with m_LastTouchedPosition.
        m_CurrentTouchedPosition = m_AssignedCamera.ScreenToWorldPoint(new Vector3(screenPosition.x, screenPosition.y, 0));
        bool ret = false;

        var touchDelta = m_CurrentTouchedPosition - m_LastTouchedPosition;
        // The delta is not normalized, so this is a leftward distance in world units, not an
        // angle. For example, a delta of (-0.8, 0.3, 0) gives 0.8, which is valid, while (0.2, -1,
        // 0) gives -0.2, which is rejected.
        var dot = Vector3.Dot(Vector3.left, touchDelta);

        ret = dot >= VALID_DRAG_DOT_COMPARISON;
        return ret;
    }

    protected override void CheckEndTapAction(TouchEvent evt)
    {
        base.CheckEndTapAction(evt);

        // Cancelled touches are not treated as taps.
        if (evt.phase == TouchPhase.Canceled)
        {
            return;
        }

        // Converts the tap into the container's local space, at the container's own depth, so it
        // can be tested against each row's ItemBounds.
        var endPos = m_AssignedCamera.ScreenToWorldPoint(new Vector3(evt.position.x, evt.position.y, -1f));
        var localPos = base.transform.InverseTransformPoint(new Vector3(endPos.x, endPos.y, base.transform.position.z));

        ContextualTrayScrollDataItem dataItem = this.ScrollDataItem as ContextualTrayScrollDataItem;
        // Runs only when no voice-over is playing and more than 10 seconds have passed since the
        // last tap on an available item. For example, if that tap was at 100, a tap at 108 is
        // skipped and one at 110.5 is checked.
        if (!VOController.IsPlaying && (Time.time - m_LastTimeUpdatedLockedGiftTapHint) > UPDATE_LOCKED_GIFT_TAP_HINT_INTERVAL)
        {
            for (int i = 0; i < dataItem.RowItemInfoList.Count; ++i)
            {
                var itemRow = dataItem.RowItemInfoList[i];

                // A tap on an unlocked, available item restarts the hint timer and stops the scan.
                // In single-item style, every non-empty row qualifies whatever its bounds.
                if (itemRow != null && !itemRow.IsLocked && !string.IsNullOrEmpty(itemRow.ItemID) &&
                    ApplicationServices.Instance.WinnableObjectManagerService.IsObjectAvailableInTray(itemRow.ItemID) &&
                    (dataItem.TabTrayData.GetContextualTrayStyle() == GameEnums.eContextualTrayStyle.SINGLE_ITEM_STYLE ||
                     itemRow.ItemBounds.Contains(localPos)))
                {
                    m_LastTimeUpdatedLockedGiftTapHint = Time.time;
                    break;
                }

                // A locked row under the tap plays the hint. The timer is not updated for this, so
                // only taps on available items delay the next hint.
                if (itemRow != null && itemRow.IsLocked && itemRow.ItemBounds.Contains(localPos))
                {
                    VOController.PlayVoiceOver("TRAY_GIFT_TAP");
                }
            }
        }
    }

    protected void ForceDropCreatedObject()
    {
        if (m_InteractiveObject != null)
        {
            // No real touch exists here, so a default event is passed to end the drag and touch.
            var evt = new TouchEvent();
            m_InteractiveObject.OnObjectDragEnded(evt);
            m_InteractiveObject.OnObjectTouchEnd(evt, true);
            UpdateInteractableComponentTouchEvent(evt);
            m_InteractiveObjectOnDragBegan = false;
            m_InteractiveObjectOnTouchBegan = false;
            // Once set, OnTouchMoved and OnTouchEnded no longer drive the object. OnTouchBegan
            // clears this flag when the next touch starts.
            m_InteractiveObjectReleased = true;
            m_InteractiveObject = null;
        }
    }

    protected override void OnScrollDataItemChanged(ScrollDataItem dataItem)
    {

        base.OnScrollDataItemChanged(dataItem);

        // Only while game services exist and the heart meter is not in payoff, each winnable
        // object shown by this data item loses its new-item flag.
        if (!GameServices.IsInstanceNull && !GameServices.Instance.UIService.HeartMeter.IsInPayoff())
        {
            var contextTrayDataItem = dataItem as ContextualTrayScrollDataItem;

            for (int i = 0; i < contextTrayDataItem.ItemDataHolders.Count; i++)
            {
                ItemDataHolder itemdata = contextTrayDataItem.ItemDataHolders[i];
                WinnableObject winnableObjectHolder = ApplicationServices.Instance.WinnableObjectManagerService.GetWinnableObject(itemdata.WinnableObjectName);

                //Reset once it's in view
                if (winnableObjectHolder != null && winnableObjectHolder.IsNewItem)
                {
                    winnableObjectHolder.IsNewItem = false;
                }
            }
        }

        ContextualTrayScrollItemController scrollController = m_ScrollController as ContextualTrayScrollItemController;
        // An index of 0 marks this as the first container; -1, when the item is not found, counts
        // as not first.
        int scrollDataItemIndex = scrollController.ScrollData.ComponentList.IndexOf(dataItem);

        bool isFirstContainer = (scrollDataItemIndex == 0);

        if (m_ItemContainerVisual != null)
        {
            m_ItemContainerVisual.SetFirstContainerVisualStatus(isFirstContainer);
        }
    }

    private void SimulateObjectTouchBegin(TouchEvent evt)
    {
        // The object is detached so it no longer moves with the container during the drag.
        m_InteractiveObject.transform.parent = null;
        m_InteractiveObject.OnObjectTouchBegin(evt, default(Vector2));
        m_InteractiveObject.OnObjectDragBegan(evt);
        m_InteractiveObjectOnDragBegan = true;
    }

    private bool CheckIfItemWasTouched(TouchEvent evt)
    {
        // The same -1 depth and local-space conversion as CheckEndTapAction, so touch hits and tap
        // hints test the same bounds.
        var endPos = m_AssignedCamera.ScreenToWorldPoint(new Vector3(evt.position.x, evt.position.y, -1f));
        var localPos = base.transform.InverseTransformPoint(new Vector3(endPos.x, endPos.y, base.transform.position.z));

        ContextualTrayScrollDataItem dataItem = this.ScrollDataItem as ContextualTrayScrollDataItem;
        if (dataItem != null)
        {
            for (int i = 0; i < dataItem.RowItemInfoList.Count; ++i)
            {
                var itemRow = dataItem.RowItemInfoList[i];
                // In single-item style the first non-empty row counts as touched without any
                // bounds test.
                bool touchedContainer = itemRow != null && !string.IsNullOrEmpty(itemRow.ItemID) &&
                                            (dataItem.TabTrayData.GetContextualTrayStyle() == GameEnums.eContextualTrayStyle.SINGLE_ITEM_STYLE ||
                                            itemRow.ItemBounds.Contains(localPos));
                if (touchedContainer)
                {
                    bool IsCloneable = (!itemRow.IsLocked &&
                                         ApplicationServices.Instance.WinnableObjectManagerService.IsObjectAvailableInTray(itemRow.ItemID)); //Don't create interactive objects for Locked objects
                    // The item id is stored and the tray is notified even for locked items,
                    // although only cloneable ones return true.
                    m_ItemId = itemRow.ItemID;
                    if (!GameServices.IsInstanceNull)
                    {
                        Tray tray = GameServices.Instance.UIService.TrayHandler.CurrentTray;
                        if (tray != null)
                        {
                            tray.OnItemTouched(itemRow.ItemID);
                        }
                    }
                    return IsCloneable;
                }
            }
        }
        return false;
    }

    private void UpdateInteractableComponentTouchEvent(TouchEvent evt)
    {
        if (m_InteractiveObject == null)
        {
            return;
        }
        // The object's InteractableComponent, if it has one, is given the current touch event.
        InteractableComponent interactableComponent = m_InteractiveObject.GetInteractiveComponent<InteractableComponent>();

        if (interactableComponent != null)
        {
            interactableComponent.CurrentTouchEvent = evt;
        }
    }
}
