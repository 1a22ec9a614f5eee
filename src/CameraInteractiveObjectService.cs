/*
 * Moves the game-scene camera along a floor of rooms. Horizontal drags shift an x target that
 * Update eases toward with SmoothDamp, a touch end adds momentum from the last few drag deltas,
 * and edge panning moves the target while an object is being dragged. Floor changes go through
 * SetCurrentRoom, which either snaps the transform or tweens it with DOTween; while a tween runs,
 * the movement type is NONE, so Update leaves the transform alone. Both paths end by recomputing
 * the floor's x limits that every later target is clamped to, then refresh the rooms in view and
 * raise the callbacks. InitService must run before Update does anything, and until a snap or tween
 * has finished, both limits are zero, so any target clamps to x = 0.
 */
using DG.Tweening;
using static GameEnums;
using System;
using System.Collections.Generic;
using UnityEngine;

public class CameraInteractiveObjectService : InteractiveObject
{
    public enum eCameraMovementType
    {
        NONE,
        TRANSLATION
    }

    /// <summary>
    /// Raised with m_CurrentFloor once a snap lands or a floor tween completes.
    /// </summary>
    public System.Action<Floor> m_OnCameraChangeFloorDone;

    /// <summary>
    /// Raised on every horizontal drag step made while no auto-scroll is running, and on every
    /// edge-pan step, not only the first.
    /// </summary>
    public static Action m_OnFirstCameraDrag;
    /// <summary>
    /// Static backing field for OnCameraMove, so subscribers are shared by every instance of this
    /// service.
    /// </summary>
    private static Action m_OnCameraMove;

    protected const float AUTO_SCROLL_SMOOTH_TIME = 0.3f;
    protected const float MOMENTUM_SMOOTH_TIME = 0.2f;
    protected const float SLOW_SMOOTH_TIME = 0.1f;
    /// <summary>
    /// Equal to SLOW_SMOOTH_TIME, so the lerp in CalculateMovementParametersFromDeltaX always
    /// yields 0.1 s.
    /// </summary>
    protected const float FAST_SMOOTH_TIME = 0.1f;
    protected const float SMOOTH_TIME_REDUCTION_SPEED = 1f;
    /// <summary>
    /// A drag delta of this many pixels or more gives lerp t = 1, because Mathf.Lerp clamps t to
    /// [0, 1].
    /// </summary>
    protected const float MAX_DELTA_X_FOR_MAX_PARAMETER_VALUES = 150f;
    protected const float MAX_MULTIPLIER_PER_UNIT = 0.01f; // * screenPerfectWidth / screen.width
    /// <summary>
    /// Equal to MAX_MULTIPLIER_PER_UNIT, so drag speed does not change the per-pixel multiplier,
    /// and InitService divides both by the same screen ratio.
    /// </summary>
    protected const float MIN_MULTIPLIER_PER_UNIT = 0.01f; // * screenPerfectWidth / screen.width
    protected const float MULTIPLIER_REDUCTION_SPEED = 1f;
    /// <summary>
    /// On touch end, the average of the stored deltas is scaled by this before being applied, e.g.
    /// an average of 40 px becomes a 280 px fling.
    /// </summary>
    protected const float MOMENTUM_TOUCH_END_MULTIPLIER = 7f;
    /// <summary>
    /// Every 0.1 s the oldest stored delta is dropped, so a finger held still for 0.3 s before
    /// lifting leaves no momentum.
    /// </summary>
    protected const float REMOVE_FROM_DELTA_LIST_DELAY = 0.1f;
    protected const float MAX_SPEED_ON_DRAGGING_OBJECT = 2500f; // This was adjusted as closely as possible to the speed by scrolling across the screen
    protected const float MIN_SPEED_ON_DRAGGING_OBJECT = 0f;
    /// <summary>
    /// Viewport x bands where a dragged object pans the camera: below 0.2 pans left, 0.8 and above
    /// pans right, and between them nothing pans.
    /// </summary>
    protected const float PAN_LEFT_ON_DRAGGING_OBJECT_VIEWPORT_LIMIT = 0.2f;
    protected const float PAN_RIGHT_ON_DRAGGING_OBJECT_VIEWPORT_LIMIT = 0.8f;
    protected const float MOVEMENT_TO_FTUX_END_POSITION_DURATION = 5f;
    /// <summary>
    /// Screen pixels added to the auto-scroll point when not centering.
    /// </summary>
    protected const float SCREEN_CENTER_OFFSET = 200f;

    /// <summary>
    /// Applied by InitTransform only on iPad devices.
    /// </summary>
    [SerializeField] protected Vector3 m_IPadLocalPosition;
    [SerializeField] protected float m_IPadFOV;

    /// <summary>
    /// Accumulated vertical pixels a single-direction swipe needs before it changes floor.
    /// </summary>
    [Header("CIOS - Parameters")]
    [SerializeField] protected float m_VerticalSwipeDistanceRequired = 300f;

    [Header("CIOS - Components")]
    [SerializeField] protected Camera m_Camera;
    [SerializeField] protected Camera m_HighlightCamera;
    [SerializeField] protected Camera m_HighlightHintCamera;
    [SerializeField] protected Camera m_SelectedCamera;
    [SerializeField] protected AudioListener m_MainCameraAudioListener;

    protected bool m_IsInit;

    protected Floor m_CurrentFloor;
    protected List<Room> m_CurrentlySeenRooms = new List<Room>();
    protected List<Room> m_TempCurrentlySeenRooms = new List<Room>();

    protected bool m_IsCameraInitialized;

    /// <summary>
    /// NONE while a floor tween runs, so Update does not SmoothDamp against the tween; TRANSLATION
    /// otherwise.
    /// </summary>
    protected CameraInteractiveObjectService.eCameraMovementType m_CurrentCameraMovementType = CameraInteractiveObjectService.eCameraMovementType.TRANSLATION;

    /// <summary>
    /// Read once by SetCurrentRoom, which then clears it; the value "UnlockAll" does not steer the
    /// x position.
    /// </summary>
    protected string m_PackActivityToSnapTo = string.Empty;

    protected bool m_IsAutoCameraMove = false;
    /// <summary>
    /// World-space goal that Update eases toward; m_Velocity carries SmoothDamp's state between
    /// frames.
    /// </summary>
    protected Vector3 m_TargetPosition;
    protected float m_SmoothTime = SLOW_SMOOTH_TIME;
    protected Vector3 m_Velocity;

    protected float m_MultiplierPerUnit = MAX_MULTIPLIER_PER_UNIT;
    protected float m_MaxMultiplierPerUnit = MAX_MULTIPLIER_PER_UNIT;
    protected float m_MinMultiplierPerUnit = MIN_MULTIPLIER_PER_UNIT;

    /// <summary>
    /// Holds at most the three most recent horizontal drag deltas, in pixels.
    /// </summary>
    protected List<float> m_LastDeltaXs = new List<float>();
    protected Timer m_RemoveFromDeltaMomentumTimer = new Timer(REMOVE_FROM_DELTA_LIST_DELAY, false);
    protected float m_MomentumTouchEndMultiplier = MOMENTUM_TOUCH_END_MULTIPLIER;

    /// <summary>
    /// Signed sum of vertical drag deltas since the last reset or direction change.
    /// </summary>
    protected float m_VerticalDistanceDone;

    protected bool m_CanMoveCameraOnObjectDragging = true;
    /// <summary>
    /// Signed pan speed for edge panning: positive near the left edge, negative near the right
    /// edge.
    /// </summary>
    protected float m_PanSpeedOnObjectDragging;
    protected float m_PanSpeedOnObjectDraggingSmoothTime = 0.3f;
    protected float m_PanSpeedOnObjectDraggingVelocity;

    /// <summary>
    /// World positions whose x bounds the target; recomputed after every snap or tween arrival.
    /// </summary>
    protected Vector3 m_RightLimitPosition = Vector3.zero;
    protected Vector3 m_LeftLimitPosition = Vector3.zero;
    /// <summary>
    /// Captured in InitService after the iPad override, so it serves as the base y and z for every
    /// floor position.
    /// </summary>
    protected Vector3 m_InitialLocalPositionOnFloorZero = Vector3.zero;

    protected Tweener m_MovementTweener;
    private bool m_IsCameraLocked;

    private Action m_OnAutoScrollComplete;

    public bool CanMoveCameraOnObjectDragging
    {
        get { return m_CanMoveCameraOnObjectDragging; }
        set { m_CanMoveCameraOnObjectDragging = value; }
    }

    public Floor CurrentFloor
    {
        get { return m_CurrentFloor; }
    }

    public List<Room> CurrentlySeenRooms
    {
        get { return m_CurrentlySeenRooms; }
    }

    public Camera Camera
    {
        get { return m_Camera; }
    }

    public AudioListener MainCameraAudioListener
    {
        get { return m_MainCameraAudioListener; }
    }

    public bool IsCameraLocked
    {
        get
        {
            return m_IsCameraLocked;
        }
        set
        {
            m_IsCameraLocked = value;
        }
    }

    /// <summary>
    /// The handler is removed before it is added, so subscribing the same handler twice still
    /// leaves one call per move.
    /// </summary>
    public static event System.Action OnCameraMove
    {
        add
        {
            m_OnCameraMove -= value;
            m_OnCameraMove += value;
        }
        remove
        {
            m_OnCameraMove -= value;
        }
    }

    public string PackActivityToSnapTo
    {
        get
        {
            return m_PackActivityToSnapTo;
        }
        set
        {
            m_PackActivityToSnapTo = value;
        }
    }

    /// <summary>
    /// Each frame after InitService, this eases toward the target while it is more than 0.1 units
    /// away and no tween is running. Otherwise it ends a pending auto-scroll once. Note that a
    /// running tween (type NONE) also counts as arrival. The drag multiplier and the momentum timer
    /// tick on every frame either way.
    /// </summary>
    protected virtual void Update()
    {
        if (!m_IsInit)
            return;

        if (Vector3.Distance(m_TargetPosition, transform.position) > 0.1f && m_CurrentCameraMovementType != eCameraMovementType.NONE)
        {
            MoveTowardTarget();
        }
        else if (m_IsAutoCameraMove)
        {
            m_IsAutoCameraMove = false;

            if (m_OnAutoScrollComplete != null)
            {
                Action onAutoScrollComplete = m_OnAutoScrollComplete;
                // Cleared before the call so the callback runs once per auto-scroll and may start another.
                m_OnAutoScrollComplete = null;
                onAutoScrollComplete();
            }
        }

        ReduceDistanceMultiplier();

        m_RemoveFromDeltaMomentumTimer.Update();
    }

    /// <summary>
    /// Taps, drags and raycasts read the game camera by name from CameraManager while this service
    /// lives.
    /// </summary>
    protected void Awake()
    {
        CameraManager.Instance.RegisterCamera(GameConstants.CameraInfo.CameraNames.GAME_SCENE_CAMERA, m_Camera);
    }

    /// <summary>
    /// Unregisters the camera only when CameraManager still exists. It kills the tween so its
    /// OnComplete cannot run on this destroyed object, because DOTween's Kill does not complete by
    /// default.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (!CameraManager.IsInstanceNull)
        {
            CameraManager.Instance.UnregisterCamera(GameConstants.CameraInfo.CameraNames.GAME_SCENE_CAMERA);
        }

        m_OnCameraChangeFloorDone = null;
        m_CurrentFloor = null;

        m_CurrentlySeenRooms.Clear();
        m_CurrentlySeenRooms = null;

        m_TempCurrentlySeenRooms.Clear();
        m_TempCurrentlySeenRooms = null;

        if (m_MovementTweener != null)
        {
            m_MovementTweener.Kill();
            m_MovementTweener = null;
        }
    }

    /// <summary>
    /// Pins the target to the current position so SmoothDamp stops where the camera is; the stored
    /// auto-scroll callback is not invoked here.
    /// </summary>
    private void StopAutoCameraMovement()
    {
        if (m_IsAutoCameraMove)
        {
            m_IsAutoCameraMove = false;
            m_TargetPosition = transform.position;
        }
    }

    /// <summary>
    /// InitTransform must run before the local position is captured, so that iPad placement becomes
    /// the floor-zero base. The screen ratio scales the per-pixel multiplier so a full-width drag
    /// covers the same world distance on any width: at 2048 px the ratio is 2 and 0.01 becomes
    /// 0.005. Because the timer's callback restarts it, starting it once keeps it firing every 0.1
    /// s.
    /// </summary>
    public void InitService()
    {
        m_IsInit = true;

        InitTransform();

        m_InitialLocalPositionOnFloorZero = transform.localPosition;

        m_CurrentCameraMovementType = eCameraMovementType.TRANSLATION;

        MoveDraggableComponentInFrontOfUICamera();

        float screenRatio = Screen.width / 1024f;
        m_MaxMultiplierPerUnit /= screenRatio;
        m_MinMultiplierPerUnit /= screenRatio;
        m_MultiplierPerUnit = m_MinMultiplierPerUnit;

        m_RemoveFromDeltaMomentumTimer.IsHandlingPauseManager = true;
        m_RemoveFromDeltaMomentumTimer.m_OnDone = RemoveFromDeltaList;
        m_RemoveFromDeltaMomentumTimer.Start();
    }

    /// <summary>
    /// Horizontal distance only: y and z differences are ignored.
    /// </summary>
    public float GetDistanceToPosition(Vector3 selectedPosition)
    {
        Vector3 cameraPosition = m_Camera.transform.position;
        float distance = Mathf.Abs(cameraPosition.x - selectedPosition.x);
        return distance;
    }

    /// <summary>
    /// Full 3D distance from the camera, unlike GetDistanceToPosition.
    /// </summary>
    public float GetInwardDistanceToPosition(Vector3 selectedPosition)
    {
        return (selectedPosition - m_Camera.transform.position).magnitude;
    }

    /// <summary>
    /// Only the target's x changes; y and z stay as they are. The position is projected to screen
    /// space and, unless centering, shifted 200 px toward the side the current target lies on.
    /// Mathf.Sign returns 1 for a zero difference. For example, target x 10 and position x 4 give
    /// +200 px. The shifted point's world x becomes the target and is clamped to the floor limits.
    /// The callback fires from Update when the camera arrives, or never if a drag stops the
    /// auto-scroll first.
    /// </summary>
    public void AutoScrollToPosition(Vector3 position, Action onAutoScrollComplete = null, bool center = false)
    {
        m_OnAutoScrollComplete = onAutoScrollComplete;

        m_SmoothTime = AUTO_SCROLL_SMOOTH_TIME;

        Vector3 targetPosition = m_TargetPosition;
        Vector3 screenPosition = Camera.WorldToScreenPoint(position);
        if (!center)
        {
            float sign = Mathf.Sign(m_TargetPosition.x - position.x);
            screenPosition.x += SCREEN_CENTER_OFFSET * sign;
        }
        // ScreenToWorldPoint reuses the z from WorldToScreenPoint, so the shifted point stays at
        // the object's depth.
        Vector3 worldPosition = Camera.ScreenToWorldPoint(screenPosition);
        targetPosition.x = worldPosition.x;

        SetTarget(targetPosition);

        m_IsAutoCameraMove = true;
    }

    protected void InitTransform()
    {
        if (GenericFunctions.DeviceType == GameEnums.eDeviceType.IPAD)
        {
            m_Camera.fieldOfView = m_IPadFOV;
            m_Camera.transform.localPosition = m_IPadLocalPosition;

            m_HighlightCamera.fieldOfView = m_IPadFOV;
            m_HighlightHintCamera.fieldOfView = m_IPadFOV;
            m_SelectedCamera.fieldOfView = m_IPadFOV;
        }
    }

    /// <summary>
    /// Places the CameraInteractiveComponent one world unit along z from the GUI camera's position,
    /// keeping its x and y.
    /// </summary>
    protected void MoveDraggableComponentInFrontOfUICamera()
    {
        float offsetZ = 1f;
        CameraInteractiveComponent cameraInteractiveComponent = GetInteractiveComponent<CameraInteractiveComponent>();
        Vector3 uiPosition = CameraManager.Instance.GUICamera.transform.position;
        cameraInteractiveComponent.transform.position = new Vector3(uiPosition.x, uiPosition.y, uiPosition.z + offsetZ);
    }

    /// <summary>
    /// Nothing happens when HouseService finds no floor for the room. Otherwise the room is framed
    /// without its start anchor.
    /// </summary>
    public void SetCurrentRoom(Room room, bool snap)
    {
        Floor floorIndex = GameServices.Instance.HouseService.GetFloorOfRoom(room.RoomData.RoomId);

        if (floorIndex != null)
        {
            SetCurrentRoom(floorIndex, room, false, snap);
        }
    }

    /// <summary>
    /// x comes from the pack activity centre, then the start anchor or the room's own x; y comes
    /// from the floor's height stack and z from the floor-zero base. The pack activity is cleared
    /// on every path, so a snap request is used once. Snapping applies at once, while the tween
    /// path arrives later and only then recomputes limits and raises callbacks.
    /// </summary>
    public void SetCurrentRoom(Floor floor, Room room, bool useStartCameraAnchor, bool snap)
    {
        m_CurrentFloor = floor;

        Vector3 localPosition = Vector3.zero;
        localPosition.y = GetCameraYLocalPositionAtFloor(floor);
        if (!string.IsNullOrEmpty(m_PackActivityToSnapTo) && m_PackActivityToSnapTo != "UnlockAll")
        {
            localPosition.x = room.GetPackActivityCenter(m_PackActivityToSnapTo).position.x;
        }
        else if (useStartCameraAnchor)
        {
            localPosition.x = (room.StartCameraAnchor != null) ? room.StartCameraAnchor.position.x : room.transform.position.x;
        }
        else
        {
            localPosition.x = room.transform.position.x;
        }
        m_PackActivityToSnapTo = null;

        localPosition.z = m_InitialLocalPositionOnFloorZero.z;

        if (snap)
        {
            SnapCameraAtLocalPosition(localPosition);
        }
        else
        {
            MoveCameraAtLocalPosition(localPosition);
        }        
    }

    /// <summary>
    /// Snaps to the first FTUXRoom among the rooms currently in view, at the current floor's
    /// height; nothing happens if none is in view.
    /// </summary>
    public void SnapToFTUXStartPosition()
    {
        for (int i = 0; i < m_CurrentlySeenRooms.Count; ++i)
        {
            if (m_CurrentlySeenRooms[i] is FTUXRoom)
            {
                FTUXRoom FTUXRoom = m_CurrentlySeenRooms[i] as FTUXRoom;

                Vector3 localPosition = Vector3.zero;
                localPosition.y = GetCameraYLocalPositionAtFloor(m_CurrentFloor);
                localPosition.x = FTUXRoom.FTUXStarAnchor.position.x;
                localPosition.z = m_InitialLocalPositionOnFloorZero.z;

                SnapCameraAtLocalPosition(localPosition);
                break;
            }
        }
    }

    public void MoveToFloor(int floor, bool snap)
    {
        GoToFloorAtIndex(floor, snap);
    }

    /// <summary>
    /// Touches are ignored entirely while the camera is locked, which includes ends and cancels, so
    /// stored deltas survive until the next touch. A cancel discards the stored deltas with no
    /// momentum, and an end turns them into a fling. For a move, ties between |x| and |y| count as
    /// horizontal. Any move, horizontal or not, stops an auto-scroll. m_OnFirstCameraDrag is
    /// checked before that stop, so the drag that interrupts an auto-scroll does not raise it.
    /// </summary>
    public void UpdateCameraMovement(TouchEvent evt, bool isTouchEnd = false, bool isTouchCancelled = false)
    {
        if (m_IsCameraLocked)
            return;

        if (isTouchCancelled)
        {
            m_SmoothTime = MOMENTUM_SMOOTH_TIME;
            m_MultiplierPerUnit = m_MinMultiplierPerUnit;
            ResetVerticalSwipeProgress();
            m_LastDeltaXs.Clear();
        }
        else if (isTouchEnd)
        {
            m_SmoothTime = MOMENTUM_SMOOTH_TIME;
            m_MultiplierPerUnit = m_MinMultiplierPerUnit;
            ResetVerticalSwipeProgress();

            ApplyDeltaXList();
        }
        else
        {
            if (Mathf.Abs(evt.deltaPosition.x) >= Mathf.Abs(evt.deltaPosition.y))
            {
                AddToDeltaXList(evt.deltaPosition.x);
                CalculateMovementParametersFromDeltaX(evt.deltaPosition.x);

                ResetVerticalSwipeProgress();

                UpdateTarget(evt.deltaPosition);

                if (!m_IsAutoCameraMove && m_OnFirstCameraDrag != null)
                {
                    m_OnFirstCameraDrag();
                }
            }

            StopAutoCameraMovement();
        }
    }

    /// <summary>
    /// Runs on every frame the camera eases, and after each snap or tween arrival; the room list is
    /// refreshed before subscribers are told.
    /// </summary>
    protected void OnCameraMoved()
    {
        UpdateCurrentlySeenRoomsList();

        if (m_OnCameraMove != null)
        {
            m_OnCameraMove();
        }
    }

    /// <summary>
    /// Builds the set of rooms in view on the current floor, then diffs it against the stored list
    /// so only changes raise callbacks. A room that stays in view gets none, removals are notified
    /// before additions, and rooms from a previous floor drop out because only current-floor rooms
    /// are tested. With no current floor, the stored list is left unchanged.
    /// </summary>
    protected void UpdateCurrentlySeenRoomsList()
    {
        m_TempCurrentlySeenRooms.Clear();

        if (m_CurrentFloor != null)
        {
            for (int floorIndex = 0; floorIndex < m_CurrentFloor.Rooms.Count; ++floorIndex)
            {
                Room room = m_CurrentFloor.Rooms[floorIndex];

                if (IsRoomSeenByCamera(room))
                {
                    m_TempCurrentlySeenRooms.Add(room);
                }
            }

            if (m_TempCurrentlySeenRooms.Count > 0)
            {
                if (m_CurrentlySeenRooms.Count > 0)
                {
                    // Remove unseen rooms
                    for (int i = m_CurrentlySeenRooms.Count - 1; i >= 0; --i)
                    {
                        Room room = m_CurrentlySeenRooms[i];
                        if (!m_TempCurrentlySeenRooms.Contains(room))
                        {
                            m_CurrentlySeenRooms.RemoveAt(i);
                            room.OnRemovedToCameraFrustrum();
                        }
                    }
                }

                // Add seen rooms
                for (int i = 0; i < m_TempCurrentlySeenRooms.Count; ++i)
                {
                    Room room = m_TempCurrentlySeenRooms[i];
                    if (!m_CurrentlySeenRooms.Contains(room))
                    {
                        m_CurrentlySeenRooms.Add(room);
                        room.OnAddedToCameraFrustrum();
                    }
                }
            }
            else
            {
                for (int i = 0; i < m_CurrentlySeenRooms.Count; ++i)
                {
                    m_CurrentlySeenRooms[i].OnRemovedToCameraFrustrum();
                }
                m_CurrentlySeenRooms.Clear();
            }
        }
    }

    /// <summary>
    /// Only viewport x is tested, so a room counts as seen when either limit is within [0, 1], or
    /// when the room is wider than the view with its left limit past 0 and its right limit past 1.
    /// </summary>
    protected bool IsRoomSeenByCamera(Room room)
    {
        // Check if left limit is seen
        Vector3 screenPosition = m_Camera.WorldToViewportPoint(room.LeftLimitForSeenCalculation);
        if (screenPosition.x >= 0f && screenPosition.x <= 1f)
        {
            return true;
        }

        // Check if right limit is seen
        screenPosition = m_Camera.WorldToViewportPoint(room.RightLimitForSeenCalculation);
        if (screenPosition.x >= 0f && screenPosition.x <= 1f)
        {
            return true;
        }

        // Check if the camera is between the left and right limits
        if ((m_Camera.WorldToViewportPoint(room.LeftLimitForSeenCalculation).x < 0f)
            && (m_Camera.WorldToViewportPoint(room.RightLimitForSeenCalculation).x > 1f))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Keeps a sliding window of the last three deltas by dropping the oldest.
    /// </summary>
    protected void AddToDeltaXList(float deltaX)
    {
        m_LastDeltaXs.Add(deltaX);
        if (m_LastDeltaXs.Count > 3)
        {
            m_LastDeltaXs.RemoveAt(0);
        }
    }

    /// <summary>
    /// Timer callback: drops one stale delta, then restarts the timer so the window keeps draining
    /// every 0.1 s.
    /// </summary>
    protected void RemoveFromDeltaList()
    {
        if (m_LastDeltaXs.Count > 0)
            m_LastDeltaXs.RemoveAt(0);

        m_RemoveFromDeltaMomentumTimer.Start();
    }

    /// <summary>
    /// Averages the remaining deltas and applies them as one scaled drag, e.g. 30, 40 and 50 px
    /// average to 40, ×7 = 280 px, then × 0.01 moves the target −2.8 units. Clearing the list keeps
    /// a second touch end from applying the same momentum again.
    /// </summary>
    protected void ApplyDeltaXList()
    {
        if (m_LastDeltaXs.Count > 0)
        {
            float sum = 0f;
            for (int i = 0; i < m_LastDeltaXs.Count; ++i)
            {
                sum += m_LastDeltaXs[i];
            }

            float averageDeltaX = sum / m_LastDeltaXs.Count;
            m_LastDeltaXs.Clear();

            UpdateTarget(new Vector3(averageDeltaX * m_MomentumTouchEndMultiplier, 0f, 0f));
        }
    }

    /// <summary>
    /// t runs from 0 at no motion to 1 at 150 px or more, e.g. 75 px gives 0.5; larger deltas clamp
    /// to 1.
    /// </summary>
    protected void CalculateMovementParametersFromDeltaX(float deltaX)
    {
        float t = (Mathf.Abs(deltaX) / MAX_DELTA_X_FOR_MAX_PARAMETER_VALUES);

        m_SmoothTime = Mathf.Lerp(FAST_SMOOTH_TIME, SLOW_SMOOTH_TIME, t);
        m_MultiplierPerUnit = Mathf.Lerp(m_MinMultiplierPerUnit, m_MaxMultiplierPerUnit, t);
    }

    /// <summary>
    /// Decays the smooth time by 1 per second down to SLOW_SMOOTH_TIME, e.g. from 0.3 it reaches
    /// 0.1 after 0.2 s.
    /// </summary>
    protected void ReduceSmoothTime()
    {
        if (m_SmoothTime > SLOW_SMOOTH_TIME)
        {
            m_SmoothTime -= SMOOTH_TIME_REDUCTION_SPEED * Time.deltaTime;
            if (m_SmoothTime < SLOW_SMOOTH_TIME)
            {
                m_SmoothTime = SLOW_SMOOTH_TIME;
            }
        }
    }

    /// <summary>
    /// Per-frame decay of the drag multiplier, 1 per second, never going below the minimum.
    /// </summary>
    protected void ReduceDistanceMultiplier()
    {
        if (m_MultiplierPerUnit > m_MinMultiplierPerUnit)
        {
            m_MultiplierPerUnit -= MULTIPLIER_REDUCTION_SPEED * Time.deltaTime;
            if (m_MultiplierPerUnit < m_MinMultiplierPerUnit)
            {
                m_MultiplierPerUnit = m_MinMultiplierPerUnit;
            }
        }
    }

    protected void ResetVerticalSwipeProgress()
    {
        m_VerticalDistanceDone = 0f;
    }

    /// <summary>
    /// Ignored while a floor tween runs, so swipes cannot stack during a transition. A reversal of
    /// direction restarts the sum, and Mathf.Sign treats 0 as positive, so a zero delta counts as
    /// upward. For example, +120, +100 and +90 total 310, which reaches 300 and triggers a swipe
    /// up. +200 followed by −50 resets to 0 and then holds −50.
    /// </summary>
    protected void OnVerticalSwipeProgress(TouchEvent evt)
    {
        if (m_CurrentCameraMovementType != eCameraMovementType.NONE)
        {
            bool isNewSwipe = false;
            if (Mathf.Sign(evt.deltaPosition.y) >= 0f)
            {
                if (Mathf.Sign(m_VerticalDistanceDone) < 0f)
                {
                    isNewSwipe = true;
                }
            }
            else
            {
                if (Mathf.Sign(m_VerticalDistanceDone) >= 0f)
                {
                    isNewSwipe = true;
                }
            }

            if (isNewSwipe)
            {
                ResetVerticalSwipeProgress();
            }

            m_VerticalDistanceDone += evt.deltaPosition.y;

            if (Mathf.Abs(m_VerticalDistanceDone) >= m_VerticalSwipeDistanceRequired)
            {
                float sign = Mathf.Sign(m_VerticalDistanceDone);
                if (sign > 0f)
                {
                    OnSwipeUp();
                }
                else if (sign < 0f)
                {
                    OnSwipeDown();
                }
            }
        }
    }

    /// <summary>
    /// A positive y sum moves one floor down: the floor index minus 1.
    /// </summary>
    protected void OnSwipeUp()
    {
        ResetVerticalSwipeProgress();
        GoToRoomUnderCurrentPosition();
    }

    protected void OnSwipeDown()
    {
        ResetVerticalSwipeProgress();
        GoToRoomOverCurrentPosition();
    }

    /// <summary>
    /// Runs while an object is being dragged. It resets smoothing to its slow, minimum-multiplier
    /// values and pans only when exactly one touch is active.
    /// </summary>
    public void UpdateCameraMovement(List<TouchEvent> draggedInteractiveObjectTouchEvents)
    {
        m_SmoothTime = SLOW_SMOOTH_TIME;
        m_MultiplierPerUnit = m_MinMultiplierPerUnit;

        if (draggedInteractiveObjectTouchEvents != null && draggedInteractiveObjectTouchEvents.Count == 1)
        {
            TryPanCameraFromScreenEdge(draggedInteractiveObjectTouchEvents[0]);
        }
    }

    public void EnableInGameCameras(bool active)
    {
        m_Camera.enabled = active;
        m_HighlightCamera.enabled = active;
        m_HighlightHintCamera.enabled = active;
        m_SelectedCamera.enabled = active;
    }

    #region basic interactive object implementation

    public virtual bool OnTouchBegan(TouchEvent evt)
    {
        return true;
    }

    public virtual void OnTouchMoved(TouchEvent evt)
    {
        InteractionData interactionData = new InteractionData(this, evt, eTouchState.MOVED);
        GameServices.Instance.InteractionManagerService.RegisterToBuffer(eInteractionBufferType.CAMERA, interactionData);
    }

    public virtual void OnTouchEnded(TouchEvent evt)
    {
        InteractionData interactionData = new InteractionData(this, evt, eTouchState.ENDED);
        GameServices.Instance.InteractionManagerService.RegisterToBuffer(eInteractionBufferType.CAMERA, interactionData);
    }
    #endregion

    /// <summary>
    /// Unlike EnableInGameCameras, this also adds or removes the main camera in TouchManager and
    /// toggles the audio listener. HasCamera keeps the camera from being added twice.
    /// </summary>
    public void SetCameraRenderer(bool value)
    {
        if (!SingletonComponent<TouchManager>.IsInstanceNull)
        {
            if (value)
            {
                if (!SingletonComponent<TouchManager>.Instance.HasCamera(m_Camera))
                {
                    SingletonComponent<TouchManager>.Instance.AddCamera(m_Camera);
                }
            }
            else
            {
                SingletonComponent<TouchManager>.Instance.RemoveCamera(m_Camera);
            }
        }

        m_Camera.enabled = value;
        m_MainCameraAudioListener.enabled = value;
        m_HighlightCamera.enabled = value;
        m_HighlightHintCamera.enabled = value;
        m_SelectedCamera.enabled = value;
    }

    protected void CalculateFloorLimits()
    {
        CalculateRightLimit();
        CalculateLeftLimit();
    }

    /// <summary>
    /// Finds the camera x at which the frustum's right edge, at the limit's depth, touches the
    /// floor's right limit. Height is 2·d·tan(fov/2) and width is height·aspect, e.g. d 20 and fov
    /// 60° give 23.1 high; at aspect 16/9 that is 41.1 wide. Both branches reduce to
    /// RightCameraLimit.x − width/2. A viewport x of exactly 1 keeps the current position.
    /// </summary>
    protected void CalculateRightLimit()
    {
        Vector3 rightLimitPosition = transform.position;

        Vector3 viewport = m_Camera.WorldToViewportPoint(m_CurrentFloor.RightCameraLimit);
        if (viewport.x == 1f)
        {
            m_RightLimitPosition = transform.position;
            return;
        }

        // It's an approximation, we assume that the right limit is nearly faced by the camera
        // In the opposite, we should calculate the distance between the two points
        float distance = Mathf.Abs(transform.position.z - m_CurrentFloor.RightCameraLimit.z);

        float height = 2.0f * distance * Mathf.Tan(m_Camera.fieldOfView * 0.5f * Mathf.Deg2Rad);
        float width = height * m_Camera.aspect;

        // Get the camera world limit at the right
        float cameraRightWorldLimit = transform.position.x + width / 2f;
        // If the right camera limit is seen
        if (viewport.x < 1f)
        {
            float distanceToMove = cameraRightWorldLimit - m_CurrentFloor.RightCameraLimit.x;
            rightLimitPosition.x -= distanceToMove;
        }
        // If the right camera limit is not seen
        else
        {
            float distanceToMove = m_CurrentFloor.RightCameraLimit.x - cameraRightWorldLimit;
            rightLimitPosition.x += distanceToMove;
        }

        m_RightLimitPosition = rightLimitPosition;
    }

    /// <summary>
    /// Mirror of CalculateRightLimit: both branches reduce to LeftCameraLimit.x + width/2, the
    /// camera x at which the left frustum edge reaches the floor's left limit.
    /// </summary>
    protected void CalculateLeftLimit()
    {
        Vector3 leftLimitPosition = transform.position;

        Vector3 viewport = m_Camera.WorldToViewportPoint(m_CurrentFloor.LeftCameraLimit);
        if (viewport.x == 1f)
        {
            m_LeftLimitPosition = transform.position;
            return;
        }

        // It's an approximation, we assume that the left limit is nearly faced by the camera
        // In the opposite, we should calculate the distance between the two points
        float distance = Mathf.Abs(transform.position.z - m_CurrentFloor.LeftCameraLimit.z);

        float height = 2.0f * distance * Mathf.Tan(m_Camera.fieldOfView * 0.5f * Mathf.Deg2Rad);
        float width = height * m_Camera.aspect;

        // Get the camera world limit at the left
        float cameraLeftWorldLimit = transform.position.x - width / 2f;

        // If the left camera limit is seen
        if (viewport.x > 0f)
        {
            float distanceToMove = m_CurrentFloor.LeftCameraLimit.x - cameraLeftWorldLimit;
            leftLimitPosition.x += distanceToMove;
        }
        // If the left camera limit is not seen
        else
        {
            float distanceToMove = cameraLeftWorldLimit - m_CurrentFloor.LeftCameraLimit.x;
            leftLimitPosition.x -= distanceToMove;
        }

        m_LeftLimitPosition = leftLimitPosition;
    }

    /// <summary>
    /// Setting the target to the new world position keeps Update from pulling the camera back
    /// toward the old target. Limits are measured from the new position before the room list and
    /// the callbacks see it.
    /// </summary>
    protected void SnapCameraAtLocalPosition(Vector3 localPosition)
    {
        m_CurrentCameraMovementType = eCameraMovementType.TRANSLATION;

        transform.localPosition = localPosition;
        m_TargetPosition = transform.position;
        CalculateFloorLimits();
        OnCameraMoved();

        if (m_OnCameraChangeFloorDone != null)
        {
            m_OnCameraChangeFloorDone(m_CurrentFloor);
        }
    }

    /// <summary>
    /// −1 stands for the default floor-change duration. Killing the previous tween keeps one tween
    /// in control, and since Kill does not complete it, that tween's OnComplete never runs. The
    /// rooms-in-view list is not refreshed until the tween arrives, because Update skips easing
    /// while the type is NONE.
    /// </summary>
    protected void MoveCameraAtLocalPosition(Vector3 localPosition, float duration = -1f)
    {
        if (duration == -1f)
        {
            duration = GameConstants.CameraInfo.Values.CAMERA_FLOOR_CHANGE_DURATION;
        }

        if (m_MovementTweener != null)
        {
            m_MovementTweener.Kill();
        }

        m_CurrentCameraMovementType = eCameraMovementType.NONE;
        m_MovementTweener = transform.DOLocalMove(localPosition, duration).SetEase(Ease.InOutQuad).OnComplete(OnCameraMovementToRoomDone);
    }

    /// <summary>
    /// Resets the target to where the tween left the camera, so easing resumes without a jump, then
    /// recomputes limits and notifies the same way a snap does.
    /// </summary>
    protected void OnCameraMovementToRoomDone()
    {
        m_TargetPosition = transform.position;
        m_CurrentCameraMovementType = eCameraMovementType.TRANSLATION;
        CalculateFloorLimits();
        OnCameraMoved();

        if (m_OnCameraChangeFloorDone != null)
        {
            m_OnCameraChangeFloorDone(m_CurrentFloor);
        }
    }

    /// <summary>
    /// Floors above 0 stack, for each lower floor i, its height above ground plus, from i = 1, its
    /// height under ground, and then add the target floor's under-ground height. For example, floor
    /// 2 = base + above(0) + above(1) + under(1) + under(2). Floors below 0 step down 8 units each,
    /// so −2 gives base − 16, and floor 0 returns the base.
    /// </summary>
    protected float GetCameraYLocalPositionAtFloor(Floor floor)
    {
        float localY = m_InitialLocalPositionOnFloorZero.y;

        if (floor.FloorIndex > 0)
        {
            for (int i = 0; i < floor.FloorIndex; ++i)
            {
                FloorData floorData = ApplicationServices.Instance.HouseDataService.GetFloorDataAtIndex(i);
                localY += floorData.HeightAboveGroundLevel;
                if (i > 0)
                {
                    localY += floorData.HeightUnderGroundLevel;
                }
            }
            localY += floor.FloorData.HeightUnderGroundLevel;
        }
        else if (floor.FloorIndex < 0)
        {
            for (int i = -1; i >= floor.FloorIndex; --i)
            {
                localY -= 8f;
            }
        }

        return localY;
    }

    /// <summary>
    /// Moves the camera and reports the new and old index to FloorChangeService; the service is
    /// called even when no floor exists at the new index.
    /// </summary>
    protected void GoToRoomOverCurrentPosition()
    {
        int currentFloorIndex = m_CurrentFloor.FloorIndex;
        int floorIndex = m_CurrentFloor.FloorIndex + 1;

        GoToFloorAtIndex(floorIndex, false);
        GameServices.Instance.FloorChangeService.MoveToFloorFromCamera(floorIndex, currentFloorIndex);
    }

    protected void GoToRoomUnderCurrentPosition()
    {
        int currentFloorIndex = m_CurrentFloor.FloorIndex;
        int floorIndex = m_CurrentFloor.FloorIndex - 1;

        GoToFloorAtIndex(floorIndex, false);
        GameServices.Instance.FloorChangeService.MoveToFloorFromCamera(floorIndex, currentFloorIndex);
    }

    /// <summary>
    /// Does nothing when HouseService has no floor at this index. The room is chosen by the pending
    /// pack activity if one is set, otherwise by the camera's current world x.
    /// </summary>
    protected void GoToFloorAtIndex(int index, bool snap)
    {
        Floor floor = GameServices.Instance.HouseService.GetFloorAtIndex(index);
        if (floor != null)
        {
            Room room = null;

            if (!string.IsNullOrEmpty(m_PackActivityToSnapTo))
            {
                room = floor.GetRoomAtPackActivity(m_PackActivityToSnapTo);
            }
            else
            {
                room = floor.GetRoomAtPositionX(transform.position.x, true);
            }
            SetCurrentRoom(floor, room, false, snap);
        }
    }

    /// <summary>
    /// The delta is negated so the content follows the finger: a +50 px drag at multiplier 0.01
    /// moves the target x by −0.5.
    /// </summary>
    protected void UpdateTarget(Vector3 deltaPosition)
    {
        float inverseSignedDeltaX = -1f * deltaPosition.x;

        float target = m_TargetPosition.x + (inverseSignedDeltaX * m_MultiplierPerUnit);
        Vector3 newTargetPosition = new Vector3(target, m_TargetPosition.y, m_TargetPosition.z);

        SetTarget(newTargetPosition);
    }

    protected void SetTarget(Vector3 target)
    {
        m_TargetPosition = target;
        ClampTarget();
    }

    /// <summary>
    /// Only x is clamped, between the left and right limit positions computed for the current
    /// floor.
    /// </summary>
    protected void ClampTarget()
    {
        float target = m_TargetPosition.x;
        target = Mathf.Clamp(target, m_LeftLimitPosition.x, m_RightLimitPosition.x);
        m_TargetPosition = new Vector3(target, m_TargetPosition.y, m_TargetPosition.z);
    }

    /// <summary>
    /// Uses the smooth time set by the latest input path and the shared velocity, then refreshes
    /// rooms and notifies listeners every frame.
    /// </summary>
    protected void MoveTowardTarget()
    {
        transform.position = Vector3.SmoothDamp(transform.position, m_TargetPosition, ref m_Velocity, m_SmoothTime);

        OnCameraMoved();
    }

    /// <summary>
    /// The pan speed is updated on every call, so it decays toward 0 while the touch sits
    /// mid-screen. Near the left edge the speed is positive and UpdateTarget negates it, moving the
    /// target left. For example, speed 1250 over a 0.016 s frame is 20 px, which at a 0.01
    /// multiplier is −0.2 units.
    /// </summary>
    protected void TryPanCameraFromScreenEdge(TouchEvent evt)
    {
        if (!CanMoveCameraOnObjectDragging)
        {
            return;
        }

        Vector3 viewportPosition = m_Camera.ScreenToViewportPoint(evt.position);
        UpdatePanSpeed(viewportPosition);

        if (viewportPosition.x < PAN_LEFT_ON_DRAGGING_OBJECT_VIEWPORT_LIMIT || viewportPosition.x >= PAN_RIGHT_ON_DRAGGING_OBJECT_VIEWPORT_LIMIT)
        {
            UpdateTarget(new Vector3(m_PanSpeedOnObjectDragging * Time.deltaTime, 0f, 0f));

            if (m_OnFirstCameraDrag != null)
            {
                m_OnFirstCameraDrag();
            }
        }
    }

    /// <summary>
    /// Before smoothing, the current speed is clamped to the active side's sign range, so crossing
    /// from one edge to the other does not ease out of an opposite-signed speed. The target is 2500
    /// at x = 0, falling to 0 at 0.2; on the right it is 0 at 0.8 and −2500 at 1, e.g. x = 0.9
    /// gives −1250. Mid-screen the target is 0.
    /// </summary>
    protected void UpdatePanSpeed(Vector3 viewPortPosition)
    {
        // Get Center
        float targetPanSpeed = 0f;
        if (viewPortPosition.x < PAN_LEFT_ON_DRAGGING_OBJECT_VIEWPORT_LIMIT)
        {
            m_PanSpeedOnObjectDragging = Mathf.Clamp(m_PanSpeedOnObjectDragging, MIN_SPEED_ON_DRAGGING_OBJECT, MAX_SPEED_ON_DRAGGING_OBJECT);
            targetPanSpeed = Mathf.Lerp(MAX_SPEED_ON_DRAGGING_OBJECT, MIN_SPEED_ON_DRAGGING_OBJECT, (viewPortPosition.x / PAN_LEFT_ON_DRAGGING_OBJECT_VIEWPORT_LIMIT));
        }
        // Get Right side
        else if (viewPortPosition.x >= PAN_RIGHT_ON_DRAGGING_OBJECT_VIEWPORT_LIMIT)
        {
            m_PanSpeedOnObjectDragging = Mathf.Clamp(m_PanSpeedOnObjectDragging, -MAX_SPEED_ON_DRAGGING_OBJECT, -MIN_SPEED_ON_DRAGGING_OBJECT);
            targetPanSpeed = Mathf.Lerp(-MIN_SPEED_ON_DRAGGING_OBJECT, -MAX_SPEED_ON_DRAGGING_OBJECT, ((viewPortPosition.x - PAN_RIGHT_ON_DRAGGING_OBJECT_VIEWPORT_LIMIT) / (1f - PAN_RIGHT_ON_DRAGGING_OBJECT_VIEWPORT_LIMIT)));
        }

        m_PanSpeedOnObjectDragging = Mathf.SmoothDamp(m_PanSpeedOnObjectDragging, targetPanSpeed, ref m_PanSpeedOnObjectDraggingVelocity, m_PanSpeedOnObjectDraggingSmoothTime);
    }
}
