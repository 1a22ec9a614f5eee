/*
 * Item container for the house tray that tells a tap from a drag. It forwards drags either to the
 * base scroll handling or to an attached interactive object. Touch began resets the travelled
 * distance, and each move adds to it. Touch ended fires the tapped callback when the finger moved
 * no more than the threshold and no interactive object is attached. It then resets the per-touch
 * flags before handing the event to the base class.
 */
using System;
using UnityEngine;

public class HouseDraggableItemContainer : BDHItemContainer
{
    /// <summary>
    /// Largest summed movement, in the units of the touch delta, that still counts as a tap. For
    /// example, moves of 12 and 9 sum to 21, which is not a tap.
    /// </summary>
    private const float TOUCH_CLICK_DISTANCE_THRESHOLD = 20f;
    private readonly float DECORATION_WAIT_TIME = 15f;
    private readonly float EPSILON = Mathf.Epsilon;
    private const float UPDATE_LOCKED_GIFT_TAP_HINT_INTERVAL = 10f;
    protected InteractiveObject m_InteractiveObject;
    protected Action<BDHItemContainer, string> m_OnItemTapped;
    private float m_TouchMovedDistance = 0f;
    private bool m_IsTouched = false;
    private bool m_InteractiveObjectOnTouchBegan = false;
    private bool m_InteractiveObjectOnDragBegan = false;
    private bool m_InteractiveObjectReleased = false;
    [SerializeField]
    private bool m_IsDraggable;
    private static float m_LastTimeUpdatedLockedGiftTapHint = 0;
    [SerializeField]
    protected BoxCollider m_BoxCollider;

    private TouchEvent m_LastTouchEvent = default(TouchEvent);

    //####################### PROPERTIES ##########################//
    public InteractiveObject DraggedInteractiveObject
    {
        get { return m_InteractiveObject; }
    }

    public bool InteractiveObjectOnTouchBegun
    {
        get { return m_InteractiveObjectOnTouchBegan; }
    }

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
    

    //####################### PUBLIC METHODS ##########################//
    public override bool OnTouchBegan(TouchEvent evt)
    {
        m_TouchMovedDistance = 0;
        m_InteractiveObjectOnTouchBegan = true;

        // With no interactive object, the base class decides whether the touch is taken. Otherwise
        // the touch is claimed, because the returned flag was just set to true.
        if (m_InteractiveObject == null)
        {
            m_IsTouched = true;
            return base.OnTouchBegan(evt);
        }
        else
        {
            return m_InteractiveObjectOnTouchBegan;
        }
    }

    public override void OnTouchMoved(TouchEvent evt)
    {
        m_LastTouchEvent = evt;
        // Distance sums the magnitude of each delta, so back-and-forth jitter adds up instead of
        // cancelling out.
        if (m_IsTouched == true ||
            m_InteractiveObjectOnTouchBegan == true)
        {
            m_TouchMovedDistance += evt.deltaPosition.magnitude;
        }

        HouseTrayScrollDataItem item = null;
        if (m_ScrollDataItem != null)
        {
            item = m_ScrollDataItem as HouseTrayScrollDataItem;
        }

        HouseTrayItemManager itemContainerManager = ItemContainersManager as HouseTrayItemManager;

        // Dragging is forwarded only when the data item can be cloned and this container is
        // draggable.
        if (item != null &&
            item.IsAvailableToClone &&
            m_IsDraggable == true &&
            m_InteractiveObjectReleased == false)
        {
            if (m_InteractiveObject == null)
            {
                if (m_InteractiveObjectOnTouchBegan == true &&
                    itemContainerManager != null)
                {
                    base.OnTouchMoved(evt);
                }
            }
            else
            {
                m_InteractiveObject.OnObjectDragMoved(evt);
            }
        }
    }

    public override void OnTouchEnded(TouchEvent evt)
    {
        // Unity's overloaded equality makes this true for a destroyed component, so a late touch
        // event on a destroyed container does nothing.
        if (this == null) return;

        if (m_AssignedCamera == null)
        {
            m_AssignedCamera = CameraManager.Instance.GUICamera;
        }

        if (m_InteractiveObject == null &&
            m_TouchMovedDistance <= TOUCH_CLICK_DISTANCE_THRESHOLD &&
            m_InteractiveObjectOnTouchBegan == true &&
            evt.phase != TouchPhase.Canceled &&
            m_OnItemTapped != null)
        {
            m_OnItemTapped(this, m_ItemId);
        }

        m_InteractiveObjectOnDragBegan = false;
        m_InteractiveObjectOnTouchBegan = false;

        m_TouchMovedDistance = 0;
        m_IsTouched = false;

        base.OnTouchEnded(evt);
    }

    public void AddOnItemTappedAction(Action<BDHItemContainer, string> action)
    {
        if (action != null)
        {
            // Removing before adding stops a handler from being registered twice when it is added
            // again.
            m_OnItemTapped -= action;
            m_OnItemTapped += action;
        }
    }

    public void RemoveOnItemTappedAction(Action<BDHItemContainer, string> action)
    {
        if (action != null)
        {
            m_OnItemTapped -= action;
        }
    }
}
