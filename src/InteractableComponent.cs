/*
 * Turns touches delivered through a registered TouchableComponent into object-level callbacks on
 * the owning InteractiveObject: touch begin, tap, drag begin, drag move, drag end and touch end.
 * It follows one finger at a time. OnTouchMoved and Update promote a touch to a drag by distance,
 * by hold time, or at once for touchable but non-draggable objects, and Update keeps streaming
 * drag moves. LateUpdate closes a drag when no touches remain, and TouchStateFallbackCheck quietly
 * resets when the touchable has already ended or cancelled. Initialize must run first, since it
 * registers the touchable and sets the collider state.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class InteractableComponent : BaseInteractiveComponent, ITouchable
{
    /// <summary>
    /// A touch that travels more than this distance from its start, or is held longer than
    /// DRAG_TOUCH_TIME_THRESHOLD seconds, becomes a drag instead of a tap. From (100,100), a move
    /// to (115,110) is about 18 units and changes nothing, while a move to (115,115) is about 21.2
    /// units and starts the drag.
    /// </summary>
    private const float TAP_TOUCH_MOVE_THRESHOLD = 20f;
    private const float DRAG_TOUCH_TIME_THRESHOLD = 1f;

    [Header("Interactable Component - Components")]
    [SerializeField]
    protected Collider m_Collider;

    protected TouchableComponent m_TouchableComponent = null;

    // this works outside of the touchable component. Because of all the lazy flags and variables I had to write all this. 
    protected bool m_IsTouched = false;
    protected bool m_IsMoved = false;
    protected float m_InitialTouchTime = 0.0f;
    protected TouchEvent m_InitialTouchEvent = default(TouchEvent);
    protected TouchEvent m_CurrentTouchEvent = default(TouchEvent);
    protected Vector2 m_InitialTouchPosition = Vector2.zero;
    /// <summary>
    /// -1 means no finger is tracked. Only the finger that began the touch is followed until it
    /// ends or is reset.
    /// </summary>
    private int m_CurrentFingerId = -1;

    [SerializeField]
    protected TouchHandler.Priority m_TouchPriority = TouchHandler.Priority.Lowest;

    [SerializeField]
    protected bool m_SwallowTouches = true;

    #region PROPERTIES
    public TouchEvent CurrentTouchEvent { get { return m_CurrentTouchEvent; } set { m_CurrentTouchEvent = value; } }

    /// <summary>
    /// True only while the registered touchable reports TouchBegan or TouchMoved.
    /// </summary>
    public virtual bool IsBeingPhysicallyTouched
    {
        get
        {
            if (CurrentTouchableComponent != null && (CurrentTouchableComponent.m_TouchComponentState == TouchableComponent.TouchableComponentState.TouchBegan || CurrentTouchableComponent.m_TouchComponentState == TouchableComponent.TouchableComponentState.TouchMoved))
            {
                return true;
            }
            return false;
        }
    }


    #region GET_SET
    public Collider Collider { get { return m_Collider; } }
    protected virtual TouchableComponent CurrentTouchableComponent { get { return m_TouchableComponent; } }
    #endregion GET_SET

    #endregion PROPERTIES

    #region Unity API
    protected override void Update()
    {
        base.Update();

        // A held touch becomes a drag after one second even without movement, and a touchable but
        // non-draggable object becomes one on the first frame after its touch begins. Once
        // dragging, OnObjectDragMoved is sent every frame with the last stored event, on top of
        // the calls made from OnTouchMoved.
        if (m_IsTouched && !m_IsMoved && (Time.time - m_InitialTouchTime > DRAG_TOUCH_TIME_THRESHOLD ||
            (InteractiveObject.IsTouchable && !InteractiveObject.IsDraggable)))
        {
            m_IsMoved = true;
            m_InteractiveObject.OnObjectDragBegan(m_InitialTouchEvent);
        }
        else if (m_IsTouched && m_IsMoved)
        {
            m_InteractiveObject.OnObjectDragMoved(m_CurrentTouchEvent);
        }

        // Runs after the drag handling, so a touchable that already reports ended or cancelled
        // clears this frame's state.
        TouchStateFallbackCheck();
    }

    protected virtual void LateUpdate()
    {
        // Only an active drag is closed here, and only when the device reports no touches at all.
        if (m_IsTouched && m_IsMoved && Input.touchCount == 0)
        {
            // The last stored event is passed because it has to match the tracked finger id for the
            // end to be handled.
            OnTouchEnded(m_CurrentTouchEvent);
        }
    }

    override protected void OnDestroy()
    {
        base.OnDestroy();
        TouchableComponentExtensions.CleanUp(m_TouchableComponent);
    }
    #endregion Unity_API

    #region PUBLIC
    public override void Initialize(InteractiveObject interactiveObject)
    {
        base.Initialize(interactiveObject);

        // The serialized collider is optional; otherwise the Collider that RequireComponent puts
        // on the object is used.
        if (m_Collider == null)
        {
            m_Collider = GetComponent<Collider>();
        }

        RegisterTouchableComponent();
        // The collider is enabled only if the object can be dragged, tapped or touched.
        SetIsReceivingTouch(m_InteractiveObject.IsDraggable || m_InteractiveObject.IsTappable || m_InteractiveObject.IsTouchable);
    }

    public virtual void SetIsReceivingTouch(bool isReceivingTouch)
    {
        bool objectOrComponentNeedsTouch = true;

        // Without an owning object, the requested value is applied as given. With one, an object
        // that needs no touch always has its collider disabled.
        if (m_InteractiveObject != null)
        {
            objectOrComponentNeedsTouch = m_InteractiveObject.IsDraggable || m_InteractiveObject.IsTappable || m_InteractiveObject.IsTouchable;
        }

        if (!objectOrComponentNeedsTouch)
        {
            isReceivingTouch = false;
        }

        if (m_Collider != null)
        { 
            m_Collider.enabled = isReceivingTouch;
        }        
    }

    public void CopyColliderSize(BoxCollider newCollider)
    {
        // m_Collider must be a BoxCollider. For any other collider the cast gives null and the
        // assignments below throw.
        BoxCollider bc = m_Collider as BoxCollider;
        bc.center = newCollider.center;
        bc.size = newCollider.size;
    }

    #region TOUCH_HANDLING_ON_PRESS
    public virtual bool OnTouchBegan(TouchEvent evt)
    {
        // Only one finger is accepted at a time; a second finger gets false while the first is
        // tracked. The initial position, time and event are kept for the threshold checks in
        // Update and OnTouchMoved.
        if (m_CurrentFingerId == -1)
        {
            m_CurrentFingerId = evt.fingerId;
            
            m_IsTouched = true;
            m_IsMoved = false;
            m_InitialTouchPosition = evt.position;
            m_InitialTouchTime = Time.time;
            m_InitialTouchEvent = evt;
            m_CurrentTouchEvent = m_InitialTouchEvent;

            Vector2 screenOffset = FindRaycastScreenOffsetToObjectPosition(evt.position);
            m_InteractiveObject.OnObjectTouchBegin(m_CurrentTouchEvent, screenOffset);
            return true;
        }
        return false;
    }

    public virtual void OnTouchMoved(TouchEvent evt)
    {
        if(m_CurrentFingerId == evt.fingerId)
        {
            // The event that starts the drag is not stored as the current event. Only later moves
            // update m_CurrentTouchEvent, which Update and LateUpdate replay.
            if (!m_IsMoved && m_IsTouched && (Vector2.Distance(m_InitialTouchPosition, evt.position) > TAP_TOUCH_MOVE_THRESHOLD || Time.time - m_InitialTouchTime > DRAG_TOUCH_TIME_THRESHOLD))
            {
                m_IsMoved = true;
                m_InteractiveObject.OnObjectDragBegan(evt);
            }
            else if (m_IsMoved)
            {
                m_InteractiveObject.OnObjectDragMoved(evt);
                m_CurrentTouchEvent = evt;
            }
        }
    }

    public virtual void OnTouchEnded(TouchEvent evt)
    {
        // Events from any finger other than the tracked one are ignored.
        if (m_CurrentFingerId == evt.fingerId)
        {
            m_CurrentFingerId = -1;
            if (m_IsTouched)
            {
                if (m_InteractiveObject != null)
                {
                    if (m_IsMoved)
                    {
                        m_InteractiveObject.OnObjectDragEnded(evt);
                    }
                    else
                    {
                        // A release without a drag counts as a tap only when the touchable reports
                        // TouchEnded, so a cancelled touch produces no tap.
                        if (CurrentTouchableComponent != null && CurrentTouchableComponent.m_TouchComponentState == TouchableComponent.TouchableComponentState.TouchEnded)
                        {
                            m_InteractiveObject.OnObjectTapped(evt);
                        }
                    }
                    // OnObjectTouchEnd receives the last stored event rather than evt, together
                    // with whether the touch had become a drag.
                    m_InteractiveObject.OnObjectTouchEnd(m_CurrentTouchEvent, m_IsMoved);
                }
            }
            ResetTouchRelatedVariables();
        }
    }
    #endregion TOUCH_HANDLING_ON_PRESS

    #region TOUCH_HANDLING_ON_RELEASE
    /// <summary>
    /// Local tracking is cleared first and then the touchable is cancelled. No drag-end, tap or
    /// touch-end callback is sent for a cancelled touch.
    /// </summary>
    public override void OnTouchCancelled()
    {
        base.OnTouchCancelled();
        ResetTouchRelatedVariables();
        if(m_TouchableComponent != null)
        {
            m_TouchableComponent.FingerCancel(default(TouchEvent));
        }
    }

    /// <summary>
    /// Resets local state without any callbacks when the touchable has already ended or cancelled,
    /// keeping the two in step when OnTouchEnded did not clear it.
    /// </summary>
    protected virtual void TouchStateFallbackCheck()
    {
        if (m_TouchableComponent != null)
        {
            if (m_TouchableComponent.m_TouchComponentState == TouchableComponent.TouchableComponentState.TouchCancel || m_TouchableComponent.m_TouchComponentState == TouchableComponent.TouchableComponentState.TouchEnded)
            {
                if (m_IsTouched || m_IsMoved)
                {
                    ResetTouchRelatedVariables();
                }
            }
        }
    }
    #endregion TOUCH_HANDLING_ON_RELEASE
    #endregion PUBLIC

    #region PROTECTED
    /// <summary>
    /// m_CurrentTouchEvent keeps its value.
    /// </summary>
    protected virtual void ResetTouchRelatedVariables()
    {
        m_IsTouched = false;
        m_IsMoved = false;
        m_InitialTouchPosition = Vector2.zero;
        m_InitialTouchTime = 0;
        m_InitialTouchEvent = default(TouchEvent);
        m_CurrentFingerId = -1;
    }
    #endregion PROTECTED

    #region HELPER_METHODS
    protected void RegisterTouchableComponent()
    {
        // Registration happens only once, so priority and swallowing are read only at that moment;
        // changing those fields later has no effect.
        if (m_TouchableComponent == null)
        {
            m_TouchableComponent = new TouchableComponent(this, true);

            m_TouchableComponent.getTouchHandler().m_HandleMultipleTouch = true;
            m_TouchableComponent.getTouchHandler().m_swallowsTouches = m_SwallowTouches;

            m_TouchableComponent.RegisterTouchComponent(m_TouchPriority);
        }
    }

    /// <summary>
    /// Returns the object's screen position minus the touch position, with depth dropped. For an
    /// object at (400,300) and a touch at (390,320) the result is (10,-20). It is zero when the
    /// GameSceneCamera or the owning object is missing.
    /// </summary>
    protected Vector2 FindRaycastScreenOffsetToObjectPosition(Vector2 screenPosition)
    {
        Vector3 screenOffset = Vector3.zero;
        if (!CameraManager.IsInstanceNull && CameraManager.Instance["GameSceneCamera"] != null && m_InteractiveObject!=null)
        {
            Vector3 objectScreenPosition = CameraManager.Instance["GameSceneCamera"].WorldToScreenPoint(m_InteractiveObject.transform.position);
            screenOffset = objectScreenPosition - (Vector3)screenPosition;
        }

        return screenOffset;
    }
    #endregion
}
