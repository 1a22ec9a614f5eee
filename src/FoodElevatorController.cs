/*
 * Carries items between two rooms along a pair of waypoint paths, animating each item on a pooled
 * anchor transform with DOTween. The SaveLoadHandler drives setup: the first initialized object
 * fixes the sending direction from the room it sits in, and once every object is initialized the
 * buttons, paths, particle systems and send duration are prepared. Callers check CanAcceptItems
 * and call SendItem to move an item out along the send path, or check CanReceiveItem and call
 * ReceiveItem to bring one in along the same path reversed and stack it on the receiving platform.
 * The up and down buttons switch the current direction, and DirectionChanged fires whenever it
 * moves away from the sending direction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

[RequireComponent(typeof(SaveLoadHandler))]
public class FoodElevatorController : MonoBehaviour
{
    /// <summary>
    /// The two travel directions; the sending direction picks both the path and the wind particle
    /// system used for sending.
    /// </summary>
    public enum eDirection
    {
        UP,
        DOWN
    }

    [Serializable]
    public class FoodElevatorAnchor
    {
        [SerializeField]
        private Transform m_Transform;

        private bool m_IsOccupied;

        public Transform Transform
        {
            get
            {
                return m_Transform;
            }
        }

        public bool IsOccupied
        {
            get
            {
                return m_IsOccupied;
            }
        }

        public void MarkOccupied()
        {
            m_IsOccupied = true;
        }

        /// <summary>
        /// Frees the slot and restores unit scale, because send and receive tweens leave the
        /// transform shrunk or enlarged and the next item's scale is set relative to one.
        /// </summary>
        public void MarkNotOccupied()
        {
            m_IsOccupied = false;
            m_Transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Path tweens are speed-based, so this is in world units per second: a 6-unit path takes 1
    /// second.
    /// </summary>
    private const float SEND_RECEIVE_PATH_SPEED = 6f;
    /// <summary>
    /// Seconds spent scaling and moving an item between its resting spot and the end of the path.
    /// </summary>
    private const float RESIZE_ENTER_EXIT_TIME = 0.5f;
    /// <summary>
    /// Maps the id of the room holding the elevator to the direction it sends in; any other room
    /// falls back to UP in GetSendingDirection.
    /// </summary>
    private static readonly Dictionary<string, eDirection> ROOM_TO_DIRECTION_MAP = new Dictionary<string, eDirection>()
    {
        { GameConstants.HouseInfo.KITCHEN_ROOM_ID, eDirection.UP },
        { "RoomRoofTerrace", eDirection.DOWN }
    };

    [Header("Food Elevator")]
    [SerializeField]
    private BoxCollider m_HoleCollider;

    [Header("Sending Up")]
    [SerializeField]
    private ParticleSystem m_UpWindParticleSystem;
    [SerializeField]
    private BaseTapComponent m_UpButtonTapComponent;
    [SerializeField]
    private Transform[] m_UpPath;
    [SerializeField]
    private ActivityButtonVisualHandler m_UpButton;

    [Header("Sending Down")]
    [SerializeField]
    private ParticleSystem m_DownWindParticleSystem;
    [SerializeField]
    private BaseTapComponent m_DownButtonTapComponent;
    [SerializeField]
    private Transform[] m_DownPath;
    [SerializeField]
    private ActivityButtonVisualHandler m_DownButton;

    [Header("Receiving Platform")]
    [SerializeField]
    private StackableComponent m_ReceivingStackableComponent;
    /// <summary>
    /// Pool of travel slots; each item in transit claims one until its animation ends.
    /// </summary>
    [SerializeField]
    private List<FoodElevatorAnchor> m_Anchors = new List<FoodElevatorAnchor>();

    private SaveLoadHandler m_SaveLoadHandler;
    /// <summary>
    /// Set only in InitializeSendingDirection, which runs once.
    /// </summary>
    private eDirection m_SendingDirection;
    /// <summary>
    /// Direction the buttons currently show; equal to m_SendingDirection while the elevator is in
    /// sending mode, otherwise it is in receiving mode.
    /// </summary>
    private eDirection m_CurrentDirection;
    /// <summary>
    /// Only the receive path tween is kept here, so CleanUp can kill it if the object is destroyed
    /// mid-flight.
    /// </summary>
    private Tweener m_Tweener;
    private bool m_IsInitialized;

    // Up
    private Vector3[] m_UpPathWorldSpace;

    // Down
    private Vector3[] m_DownPathWorldSpace;

    // Cached
    private Vector3[] m_SendPath;
    private Vector3[] m_ReceivePath;
    /// <summary>
    /// Seconds the send path takes at SEND_RECEIVE_PATH_SPEED; ReceiveItem reuses it for its scale
    /// timings because the receive path is the same points reversed.
    /// </summary>
    private float m_SendDuration;
    private float m_ReceiveDuration;
    private ParticleSystem m_SendingParticleSystem;
    private ParticleSystem m_ReceivingParticleSystem;

    private event Action m_DirectionChanged;
    private event Action m_Initialized;

    /// <summary>
    /// True only while the elevator is set to its own sending direction.
    /// </summary>
    public bool CanAcceptItems
    {
        get
        {
            return m_CurrentDirection == m_SendingDirection;
        }
    }

    public eDirection CurrentDirection
    {
        get
        {
            return m_CurrentDirection;
        }

        // Assigning through the setter notifies only on a real change; writing m_CurrentDirection
        // directly skips OnDirectionChanged.
        private set
        {
            if (m_CurrentDirection != value)
            {
                m_CurrentDirection = value;
                OnDirectionChanged();
            }
        }
    }

    public eDirection SendingDirection
    {
        get
        {
            return m_SendingDirection;
        }
    }

    public bool IsInitialized
    {
        get
        {
            return m_IsInitialized;
        }
    }

    public event Action DirectionChanged
    {
        // Removing before adding keeps a handler from being registered twice, so each subscriber
        // is called at most once per raise.
        add
        {
            m_DirectionChanged -= value;
            m_DirectionChanged += value;
        }

        remove
        {
            m_DirectionChanged -= value;
        }
    }

    public event Action Initialized
    {
        add
        {
            m_Initialized -= value;
            m_Initialized += value;
        }

        remove
        {
            m_Initialized -= value;
        }
    }

    public StackableComponent ReceivingStackableComponent
    {
        get
        {
            return m_ReceivingStackableComponent;
        }
    }

    /// <summary>
    /// Setup is split across two SaveLoadHandler callbacks because the sending direction must be
    /// known before Initialize builds paths and button states from it.
    /// </summary>
    private void Awake()
    {
        m_SaveLoadHandler = GetComponent<SaveLoadHandler>();
        m_SaveLoadHandler.OnInteractiveObjectInitialized += InitializeSendingDirection;
        m_SaveLoadHandler.OnAllInteractiveObjectsInitialized += Initialize;
    }

    private void OnDestroy()
    {
        CleanUp();
    }

    /// <summary>
    /// Flips the direction and refreshes the buttons without going through the property, so
    /// DirectionChanged is not raised.
    /// </summary>
    public void ToggleDirection()
    {
        m_CurrentDirection = (m_CurrentDirection == eDirection.UP ? eDirection.DOWN : eDirection.UP);
        UpdateButtons();
    }

    public void StartSendingParticles()
    {
        if (m_SendingParticleSystem != null)
        {
            m_SendingParticleSystem.Play();
        }
    }

    public void StopSendingParticles()
    {
        if (m_SendingParticleSystem != null)
        {
            m_SendingParticleSystem.Stop(true);
        }
    }

    /// <summary>
    /// Returns to sending mode only once the receiving platform is empty. Example: in receiving
    /// mode with 2 attached objects nothing changes; with 0 it switches back and the buttons
    /// update.
    /// </summary>
    public void TryUpdateDirection(int nbAttachedObjects)
    {
        if (CurrentDirection != m_SendingDirection)
        {
            if (nbAttachedObjects == 0)
            {
                CurrentDirection = m_SendingDirection;
            }
        }
    }

    /// <summary>
    /// Animates an item out of the room: it is made non-interactive, reparented under a free
    /// anchor, grown to fit the hole while moving to the first path point, then flown along the
    /// send path while shrinking to zero. On arrival its visuals are hidden, its parent is
    /// restored, the anchor is freed and onComplete is invoked.
    /// </summary>
    public void SendItem(TransformationComponent transformationComponent, Action onComplete)
    {
        // Sending forces sending mode, so the buttons match the motion even if the player had
        // switched to receiving.
        m_CurrentDirection = m_SendingDirection;

        UpdateButtons();

        if (m_SendingParticleSystem != null)
        {
            m_SendingParticleSystem.Play();
        }

        // Passive sound
        AudioManager.Instance.PlaySFX("BDH_Patio_DumbwaiterClose", false, 0, 1);

        InteractiveObject interactiveObject = transformationComponent.InteractiveObject;

        if (interactiveObject != null)
        {
            RadioTapComponent radioTapComponent = interactiveObject.GetInteractiveComponent<RadioTapComponent>();

            if (radioTapComponent != null)
            {
                radioTapComponent.SetPlayingStatus(false);
            }
        }

        SetObjectInteractable(interactiveObject, false);

        // Saved before GetScaleFactor reparents the object under the anchor, so it can be put back
        // on arrival.
        Transform originalParent = interactiveObject.transform.parent;

        // Claims the slot at once so another send or receive started during this animation picks a
        // different one.
        FoodElevatorAnchor anchor = GetNextAvailableAnchor(true);
        Transform movingItemAnchor = anchor.Transform;

        // resetScale true leaves the anchor at unit scale; the sequence below then grows it to the
        // returned fit factor.
        float scaleFactor = GetScaleFactor(interactiveObject, true, movingItemAnchor);

        Sequence sequence = new Sequence();

        sequence
            .Append(movingItemAnchor.transform.DOScale(Vector3.one * scaleFactor, RESIZE_ENTER_EXIT_TIME))
            .Join(movingItemAnchor.transform.DOMove(m_SendPath[0], RESIZE_ENTER_EXIT_TIME).OnComplete(() =>
            {
                // Shrinking starts after 30% of the trip and lasts the remaining 70%: with a
                // 2-second path the item begins shrinking at 0.6 s and reaches zero at 2 s.
                movingItemAnchor.transform.DOScale(0, m_SendDuration * 0.7f).SetDelay(m_SendDuration * 0.3f);
                movingItemAnchor.transform.DOPath(m_SendPath, SEND_RECEIVE_PATH_SPEED, PathType.CatmullRom).SetSpeedBased().OnComplete(() =>
                {
                    VisualBehaviourComponent visualBehaviour = interactiveObject.GetInteractiveComponent<VisualBehaviourComponent>();

                    if (visualBehaviour != null)
                    {
                        visualBehaviour.HideAllVisuals();
                    }

                    interactiveObject.transform.parent = originalParent;
                    anchor.MarkNotOccupied();
                    m_Tweener = null;

                    if (m_SendingParticleSystem != null)
                    {
                        m_SendingParticleSystem.Stop(true);
                    }

                    onComplete();
                });
            }));
    }

    /// <summary>
    /// Returns false if any child on the receiving platform is resting there, that is, not being
    /// dragged; an empty platform, or one whose children are all being dragged, can receive.
    /// </summary>
    public bool CanReceiveItem()
    {
        if (m_ReceivingStackableComponent.ChildStackableComponents.Count > 0)
        {
            for (int i = 0; i < m_ReceivingStackableComponent.ChildStackableComponents.Count; i++)
            {
                if (m_ReceivingStackableComponent.ChildStackableComponents[i] != null && m_ReceivingStackableComponent.ChildStackableComponents[i].InteractiveObject != null && 
                    !m_ReceivingStackableComponent.ChildStackableComponents[i].InteractiveObject.IsDragged)
                {
                    return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Brings an item in along the reversed path: it starts at the far end at half its fitted
    /// scale, grows back during the trip, then scales to one while moving to firstItemAnchor.
    /// Afterwards attachObject is called, the item is stacked on the receiving platform, room lists
    /// are updated for its stack, onComplete runs, and it becomes draggable again with
    /// onObjectDragged registered.
    /// </summary>
    public void ReceiveItem(InteractiveObject interactiveObject, Action<InteractiveObject> attachObject, Transform firstItemAnchor, Action<InteractiveObject> onObjectDragged, Action<InteractiveObject> onComplete)
    {
        if (m_ReceivingParticleSystem != null)
        {
            m_ReceivingParticleSystem.Play();
        }

        // Passive sound
        AudioManager.Instance.PlaySFX("BDH_Patio_DumbwaiterClose", false, 0, 1);

        // Placed at the start of the receive path before GetScaleFactor, which moves the anchor to
        // the object's position.
        interactiveObject.transform.position = m_ReceivePath[0];

        FoodElevatorAnchor anchor = GetNextAvailableAnchor(true);
        Transform movingItemAnchor = anchor.Transform;

        // resetScale false leaves the anchor at the fit factor, so the item travels hole-sized.
        float scaleFactor = GetScaleFactor(interactiveObject, false, movingItemAnchor);

        VisualBehaviourComponent visualBehaviour = interactiveObject.GetInteractiveComponent<VisualBehaviourComponent>();
        if (visualBehaviour != null)
        {
            visualBehaviour.ShowAllVisuals();
        }

        // Example: with a fit factor of 0.4 the anchor starts at 0.2 and, after 30% of
        // m_SendDuration, grows back to 0.4 over the next 30%.
        float objectScale = movingItemAnchor.transform.localScale.x;
        movingItemAnchor.transform.localScale = Vector3.one * (objectScale * 0.5f);
        movingItemAnchor.transform.DOScale(objectScale, m_SendDuration * 0.3f).SetDelay(m_SendDuration * 0.3f);

        m_Tweener = movingItemAnchor.DOPath(m_ReceivePath, SEND_RECEIVE_PATH_SPEED, PathType.CatmullRom).SetSpeedBased().OnComplete(() =>
        {
            Sequence sequence = new Sequence();

            sequence
               .Append(movingItemAnchor.DOScale(Vector3.one, RESIZE_ENTER_EXIT_TIME))
               .Join(movingItemAnchor.DOMove(firstItemAnchor.position, RESIZE_ENTER_EXIT_TIME).OnComplete(() =>
                {
                    attachObject(interactiveObject);
                    anchor.MarkNotOccupied();

                    StackableComponent stackableComponent = interactiveObject.GetInteractiveComponent<StackableComponent>();

                    if (stackableComponent != null)
                    {
                        m_ReceivingStackableComponent.StackChild(stackableComponent, false, 0.0f, -1, true);

                        // As InteractiveObject is re-parented, we need to update their assigned room manually
                        if (!GameServices.IsInstanceNull)
                        {
                            List<StackableComponent> stackedObjects = stackableComponent.GetAllChildrenStackable(true);
                            for (int i = 0; i < stackedObjects.Count; ++i)
                            {
                                if (stackedObjects[i] != null && stackedObjects[i].InteractiveObject != null)
                                {
                                    GameServices.Instance.HouseService.UpdateObjectInRoomLists(stackedObjects[i].InteractiveObject);
                                }
                            }
                        }
                    }

                    if (onComplete != null)
                    {
                        onComplete(interactiveObject);
                    }

                    SetObjectInteractable(interactiveObject, true);
                    // Registered only after arrival, so the handler fires when the player drags
                    // the received item and not during the animation.
                    interactiveObject.AddOnObjectDragBeginAction(onObjectDragged);
                    m_Tweener = null;

                    if (m_ReceivingParticleSystem != null)
                    {
                        m_ReceivingParticleSystem.Stop(true);
                    }
                }));
        });
    }

    /// <summary>
    /// Runs for the first initialized interactive object only, since it unsubscribes itself; that
    /// object's room fixes the sending direction.
    /// </summary>
    private void InitializeSendingDirection(InteractiveObject interactiveObject)
    {
        m_SaveLoadHandler.OnInteractiveObjectInitialized -= InitializeSendingDirection;
        m_SendingDirection = GetSendingDirection(interactiveObject);
    }

    /// <summary>
    /// Looks up the room holding the reference object and maps its id through
    /// ROOM_TO_DIRECTION_MAP. With no game services, house service, room or room data, or with an
    /// unmapped room id, it returns UP.
    /// </summary>
    private static eDirection GetSendingDirection(InteractiveObject referenceInteractiveObject)
    {
        eDirection sendingDirection = eDirection.UP;

        if (!GameServices.IsInstanceNull && GameServices.Instance.HouseService != null)
        {
            Room room = GameServices.Instance.HouseService.GetRoomContainingObject(referenceInteractiveObject);

            if (room != null && room.RoomData != null)
            {
                string roomId = room.RoomData.RoomId;
                
                if (ROOM_TO_DIRECTION_MAP.ContainsKey(roomId))
                {
                    sendingDirection = ROOM_TO_DIRECTION_MAP[roomId];
                }
            }
        }

        return sendingDirection;
    }

    /// <summary>
    /// Runs after every interactive object is initialized. The buttons start lit for the sending
    /// direction, and the paths must be built before the send duration is measured, since
    /// m_SendPath is null until InitializeDirection runs.
    /// </summary>
    private void Initialize()
    {
        if (m_UpButtonTapComponent != null)
        {
            m_UpButtonTapComponent.m_OnTapped += OnUpButtonTapped;
        }

        if (m_DownButtonTapComponent != null)
        {
            m_DownButtonTapComponent.m_OnTapped += OnDownButtonTapped;
        }

        if (m_UpButton != null)
        {
            m_UpButton.Initialize();
            m_UpButton.SetOnStatus(m_SendingDirection == eDirection.UP);
        }

        if (m_DownButton != null)
        {
            m_DownButton.Initialize();
            m_DownButton.SetOnStatus(m_SendingDirection == eDirection.DOWN);
        }

        // The field starts as UP, so with a DOWN sending direction this raises OnDirectionChanged,
        // which refreshes the buttons but does not fire DirectionChanged because the new value
        // equals the sending direction.
        CurrentDirection = m_SendingDirection;

        InitializeDirection();

        // Sums the segment lengths of the waypoint polyline: points (0,0,0), (0,4,0), (0,4,2) give
        // 4 + 2 = 6 units and a 1-second duration.
        float distance = 0;
        for (int i = 0; i < m_SendPath.Length - 1; ++i)
        {
            distance += Vector3.Distance(m_SendPath[i], m_SendPath[i + 1]);
        }
        m_SendDuration = distance / SEND_RECEIVE_PATH_SPEED;

        m_ReceivingStackableComponent.InteractiveObject.SetComponentIsReceivingItemFlag(false);

        m_IsInitialized = true;

        if (m_Initialized != null)
        {
            m_Initialized();
        }
    }

    /// <summary>
    /// Returns the first unoccupied anchor in list order; LINQ First throws
    /// InvalidOperationException if every anchor is occupied.
    /// </summary>
    private FoodElevatorAnchor GetNextAvailableAnchor(bool markOccupied = false)
    {
        FoodElevatorAnchor anchor = m_Anchors.First(candidate => !candidate.IsOccupied);

        if (markOccupied)
        {
            anchor.MarkOccupied();
        }

        return anchor;
    }

    /// <summary>
    /// Unhooks the button taps and kills any receive tween still running, so its callbacks do not
    /// run against this destroyed object.
    /// </summary>
    private void CleanUp()
    {
        if (m_UpButtonTapComponent != null)
        {
            m_UpButtonTapComponent.m_OnTapped -= OnUpButtonTapped;
        }

        if (m_DownButtonTapComponent != null)
        {
            m_DownButtonTapComponent.m_OnTapped -= OnDownButtonTapped;
        }

        if (m_Tweener != null)
        {
            m_Tweener.Kill();
            m_Tweener = null;
        }
    }

    /// <summary>
    /// Both directions share one path: the send path runs it forward and the receive path backward,
    /// so an UP elevator sends along m_UpPath from first to last point and receives along it from
    /// last to first. The opposite direction's wind system plays while receiving.
    /// </summary>
    private void InitializeDirection()
    {
        UpdatePaths();

        if (m_SendingDirection == eDirection.UP)
        {
            m_SendingParticleSystem = m_UpWindParticleSystem;
            m_ReceivingParticleSystem = m_DownWindParticleSystem;

            int nbPathPoints = m_UpPathWorldSpace.Length;

            m_SendPath = new Vector3[nbPathPoints];
            m_ReceivePath = new Vector3[nbPathPoints];

            Array.Copy(m_UpPathWorldSpace, m_SendPath, nbPathPoints);
            Array.Copy(m_UpPathWorldSpace, m_ReceivePath, nbPathPoints);
        }
        else
        {
            m_SendingParticleSystem = m_DownWindParticleSystem;
            m_ReceivingParticleSystem = m_UpWindParticleSystem;

            int nbPathPoints = m_DownPathWorldSpace.Length;

            m_SendPath = new Vector3[nbPathPoints];
            m_ReceivePath = new Vector3[nbPathPoints];

            Array.Copy(m_DownPathWorldSpace, m_SendPath, nbPathPoints);
            Array.Copy(m_DownPathWorldSpace, m_ReceivePath, nbPathPoints);
        }

        Array.Reverse(m_ReceivePath);
    }

    /// <summary>
    /// Turns dragging, interaction, colliders and interaction-manager handling off together for
    /// transit, and back on after arrival.
    /// </summary>
    private void SetObjectInteractable(InteractiveObject interactiveObject, bool isInteractable)
    {
        interactiveObject.IsDraggable = isInteractable;
        interactiveObject.IsInteractable = isInteractable;
        interactiveObject.SetCollidersEnabled(isInteractable);
        interactiveObject.IsIgnoredByInteractionManager = !isInteractable;
        interactiveObject.IsIgnoringBlockers = !isInteractable;
    }

    /// <summary>
    /// Parents the object at the anchor's origin, then sizes the anchor. Bounds come from the
    /// object's initial visual bounds plus those of its direct stack children, not deeper ones, and
    /// the factor is what BoundsHelper computes for fitting them into m_HoleCollider's bounds.
    /// </summary>
    private float GetScaleFactor(InteractiveObject interactiveObject, bool resetScale, Transform movingItemAnchor)
    {
        // Moves the anchor to the object first, so reparenting and zeroing the local position
        // leave the object where it was.
        movingItemAnchor.transform.position = interactiveObject.transform.position;
        interactiveObject.transform.parent = movingItemAnchor;
        interactiveObject.transform.localPosition = Vector3.zero;
        interactiveObject.SnapTo(interactiveObject.transform.position);

        Bounds objectBounds = new Bounds();

        VisualBehaviourComponent visualBehaviourComponent = interactiveObject.GetInteractiveComponent<VisualBehaviourComponent>();

        if (visualBehaviourComponent != null)
        {
            objectBounds.Encapsulate(visualBehaviourComponent.InitialBoundsData.GetBounds(false, false, false));
        }

        StackableComponent stackableComponent = interactiveObject.GetInteractiveComponent<StackableComponent>();

        if (stackableComponent != null)
        {
            List<StackableComponent> childStackables = stackableComponent.ChildStackableComponents;

            for (int i = 0; i < childStackables.Count; ++i)
            {
                StackableComponent childStackable = childStackables[i];

                if (childStackable != null)
                {
                    VisualBehaviourComponent childVisualBehaviourComponent = childStackable.InteractiveObject.GetInteractiveComponent<VisualBehaviourComponent>();

                    if (childVisualBehaviourComponent != null)
                    {
                        objectBounds.Encapsulate(childVisualBehaviourComponent.InitialBoundsData.GetBounds(false, false, false));
                    }
                }
            }

        }

        float scaleFactor = BoundsHelper.GetScaleFactorToFitIntoBounds(m_HoleCollider.bounds, objectBounds);
        if (resetScale)
        {
            movingItemAnchor.transform.localScale = Vector3.one;
        }
        else
        {
            movingItemAnchor.transform.localScale = Vector3.one * scaleFactor;
        }

        // The object's own scale is reset so the anchor alone controls its size during travel.
        interactiveObject.transform.localScale = Vector3.one;
        return scaleFactor;
    }

    private void OnUpButtonTapped()
    {
        CurrentDirection = eDirection.UP;
    }

    private void OnDownButtonTapped()
    {
        CurrentDirection = eDirection.DOWN;
    }

    /// <summary>
    /// Snapshots the waypoint positions in world space at initialization; moving the waypoint
    /// transforms later does not change the paths.
    /// </summary>
    private void UpdatePaths()
    {
        m_UpPathWorldSpace = new Vector3[m_UpPath.Length];
        for (int i = 0; i < m_UpPath.Length; ++i)
        {
            m_UpPathWorldSpace[i] = m_UpPath[i].position;
        }

        m_DownPathWorldSpace = new Vector3[m_DownPath.Length];
        for (int i = 0; i < m_DownPath.Length; ++i)
        {
            m_DownPathWorldSpace[i] = m_DownPath[i].position;
        }
    }

    private void UpdateButtons()
    {
        if (m_UpButton != null)
        {
            m_UpButton.SetOnStatus(m_CurrentDirection == eDirection.UP);
        }

        if (m_DownButton != null)
        {
            m_DownButton.SetOnStatus(m_CurrentDirection == eDirection.DOWN);
        }
    }

    /// <summary>
    /// The buttons always refresh; listeners are notified only when the elevator leaves its sending
    /// direction, that is, when it switches into receiving mode.
    /// </summary>
    private void OnDirectionChanged()
    {
        UpdateButtons();

        if (m_CurrentDirection != m_SendingDirection && m_DirectionChanged != null)
        {
            m_DirectionChanged();
        }
    }
}
