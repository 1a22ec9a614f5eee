/*
 * Steps the main menu camera through a chain of SnappingNodes and enters the room each node
 * frames. Arrow buttons and horizontal drags call GoToTargetNode, which plays the linking clip on
 * m_Animator through a fresh PlayableGraph. It plays forward toward the next node, or backward
 * from the clip's end toward the previous one. m_IsAnimating blocks input until m_AnimationTimer
 * calls OnAnimationDone, and m_InactivityTimer hands control to m_IdleMode. Initialize must run
 * before EnableMode, because it wires the timer callbacks and button handlers.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Animations;
using UnityEngine.Playables;

public class ShowcaseSnappingMode : ShowcaseMode
{
    private const float INACTIVITY_TIMER = 10.0f;
    private const float TRANSITION_DURATION = 1.0f;
    /// <summary>
    /// Clip playback speed between nodes, so a 4 s clip plays in 2 s. GoToPreviousNode negates it
    /// to play the clip in reverse.
    /// </summary>
    private const float BETWEEN_ROOM_SPEED = 2.0f;
    private const float FLIP_ICON_DURATION = 0.5f;
    private const float PULSE_DELAY = 0.5f;
    private const float PULSE_SCALE_UP = 1.25f;
    private const float PULSE_DEFAULT_SCALE = 1.0f;
    private const float PULSE_DURATION = 0.2f;

    [SerializeField] protected List<SnappingNode> m_SnappingNodes;
    [SerializeField] protected Animator m_Animator;
    [SerializeField] protected ShowcaseIdleMode m_IdleMode;

    [SerializeField] protected EliteUIPanel m_LeftArrowPanel;
    [SerializeField] protected EliteUIPanel m_RightArrowPanel;
    [SerializeField] protected EliteUIPanel m_RoomIconPanel;
    [SerializeField] protected EliteUIPanel m_ReturnToIdlePanel;
    [SerializeField] protected EliteUIPanel m_SettingsPanel;
    [SerializeField] protected EliteUIPanel m_StorePanel;

    [SerializeField] protected AlriLix m_RoomIconSprite;
    [SerializeField] protected UIButton m_LeftArrowButton;
    [SerializeField] protected UIButton m_RightArrowButton;
    [SerializeField] protected UIButton m_RoomIconButton;
    [SerializeField] protected UIButton m_ReturnToIdleButton;

    private PlayableGraph m_PlayableGraph;
    private SnappingNode m_CurrentNode;
    private Sequence m_FlipIconSequence;
    private Sequence m_RoomIconPulseSequence;
    private Transform m_CameraTransform;
    /// <summary>
    /// Restarted by EnableMode and OnAnimationDone and reset when a move starts, so it expires only
    /// after a stretch with no navigation. When it expires it calls OnInactivityTimerDone.
    /// </summary>
    private Timer m_InactivityTimer = new Timer(INACTIVITY_TIMER);
    private Timer m_AnimationTimer = new Timer();
    /// <summary>
    /// Started when a room is entered. Each update writes 1 - Ratio to the global
    /// _ReflectIntensity, so window reflections fall as Ratio rises.
    /// </summary>
    private Timer m_WindowReflectionTimer = new Timer(0.3f);
    /// <summary>
    /// True from the start of a clip until OnAnimationDone; while true, moves, drags and room entry
    /// are refused.
    /// </summary>
    private bool m_IsAnimating;

    private readonly Vector3 FULL_FLIP_VECTOR3 = new Vector3(0, 180, 0);

    public SnappingNode CurrentNode
    {
        get { return m_CurrentNode; }
        set { m_CurrentNode = value;}
    }

    private void Update()
    {
        // The timers advance only here, so their callbacks run inside this Update.
        m_AnimationTimer.Update();
        m_InactivityTimer.Update();
        m_WindowReflectionTimer.Update();
    }

    /// <summary>
    /// Runs every frame, so the false written by GoToPreviousNode lasts only until the end of that
    /// frame.
    /// </summary>
    private void LateUpdate()
    {
        ///<Summary>
        /// Insanity warning: during initialization the showcaseRooms are not able to set up
        /// properly the updating of the room transparency. This is done to keep it from
        /// doing so damn thing! Otherwise weid stuff occurs.
        ///</Summary>
        m_UpdateRoomTransparency = true;
    }

    private void OnDestroy()
    {
        // Undoes the button subscriptions made in Initialize and kills both tweens without
        // completing them.
        ClearPlayableGraph();
        m_LeftArrowButton.ButtonFiredResponse -= GoToPreviousNode;
        m_RightArrowButton.ButtonFiredResponse -= GoToNextNode;
        m_RoomIconButton.ButtonFiredResponse -= GoToSelectedRoom;
        m_ReturnToIdleButton.ButtonFiredResponse -= OnInactivityTimerDone;

        if (m_FlipIconSequence != null)
        {
            m_FlipIconSequence.Kill(false);
        }

        if (m_RoomIconPulseSequence != null)
        {
            m_RoomIconPulseSequence.Kill(false);
        }

        m_InactivityTimer = null;
        m_AnimationTimer = null;
    }

    public override void Initialize(ShowcaseHouse showcaseHouse, UITouchHandler touchHandler = null)
    {
        base.Initialize(showcaseHouse,touchHandler);

        m_CameraTransform = CameraManager.Instance["MainMenuCamera"].transform;

        m_AnimationTimer.IsHandlingPauseManager = true;
        m_AnimationTimer.m_OnDone = OnAnimationDone;

        m_InactivityTimer.IsHandlingPauseManager = true;
        m_InactivityTimer.m_OnDone = OnInactivityTimerDone;
        // touchHandler defaults to null but is used here, so callers must pass one.
        touchHandler.m_ScreenDraggedDelegate += OnScreenDragged;

        m_LeftArrowButton.ButtonFiredResponse += GoToPreviousNode;
        m_RightArrowButton.ButtonFiredResponse += GoToNextNode;
        m_RoomIconButton.ButtonFiredResponse += GoToSelectedRoom;
        m_ReturnToIdleButton.ButtonFiredResponse += OnInactivityTimerDone;
    }

    public override void EnableMode(bool snap = false)
    {
        base.EnableMode();

        m_InactivityTimer.Start();
        m_WindowReflectionTimer.m_OnUpdate = () =>
        {
            Shader.SetGlobalFloat("_ReflectIntensity", 1.0f - m_WindowReflectionTimer.Ratio);
        };

        // On the first enable, the node nearest the camera becomes current; later enables keep the
        // last node.
        if (m_CurrentNode == null)
        {
            m_CurrentNode = GetClosestNode();
        }

        // snap places the camera on the node at once. Otherwise OnTransitionDone restarts the
        // timer and pulse and then calls GoToSelectedRoom, which enters the current room if the
        // mode is enabled and not animating.
        if (snap)
        {
            ForceSnap(m_CurrentNode);
        }
        else
        {
            OnTransitionDone();
        }
    }

    public override void DisableMode()
    {
        base.DisableMode();
        // Resets both timers and hides the arrows, icon and return button. The settings and store
        // panels are not touched here.
        m_InactivityTimer.Reset();
        m_WindowReflectionTimer.Reset();
        HideModePanels();
    }

    public override void OnRoomTapped(ShowcaseRoom roomTapped)
    {
        base.OnRoomTapped(roomTapped);

        if (roomTapped == m_CurrentNode.ShowcaseRoom)
        {
            GoToSelectedRoom();
        }
    }

    public SnappingNode GetSnappingNodeFromRoom(ShowcaseRoom room)
    {
        for (int i = 0; i < m_SnappingNodes.Count; i++)
        {
            SnappingNode node = m_SnappingNodes[i];
            if (node.ShowcaseRoom == room)
            {
                return node;
            }
        }

        return null;
    }

    protected void GoToNextNode()
    {
        GoToTargetNode(m_CurrentNode.NextNode, m_CurrentNode.ToNextNodeClip, BETWEEN_ROOM_SPEED);
    }

    protected void GoToPreviousNode()
    {
        // Plays the current node's ToPreviousNodeClip backward at -2, starting from the clip's
        // end.
        bool didAnimate = GoToTargetNode(m_CurrentNode.PreviousNode, m_CurrentNode.ToPreviousNodeClip, -BETWEEN_ROOM_SPEED, true);
        if (didAnimate)
        {
            // GoToTargetNode has already made the previous node current, so the camera jumps to
            // its pose here. Room transparency updates are also skipped for the rest of this
            // frame.
            m_CameraTransform.position = m_CurrentNode.transform.position;
            m_CameraTransform.eulerAngles = m_CurrentNode.transform.eulerAngles;
            m_UpdateRoomTransparency = false;
        }
    }

    private bool GoToTargetNode(SnappingNode targetNode, AnimationClip targetClip, float speed, bool setTimeAtClipEnd = false)
    {
        // Refuses with no side effects while a move runs, while the mode is disabled, or when this
        // direction has no clip. The false result keeps GoToPreviousNode from moving the camera.
        if (m_IsAnimating || !m_IsEnabled || targetClip == null)
        {
            return false;
        }

        TouchManager.Instance.CancelAllTouches();
        StopRoomIconPulse();
        m_InactivityTimer.Reset();
        // Destroys the last move's graph before building a new one, so only one graph drives
        // m_Animator.
        ClearPlayableGraph();

        m_PlayableGraph = PlayableGraph.Create();
        m_PlayableGraph.SetTimeUpdateMode(DirectorUpdateMode.GameTime);

        AnimationPlayableOutput playableOutput = AnimationPlayableOutput.Create(m_PlayableGraph, "SnappingAnimation", m_Animator);
        AnimationClipPlayable playableClip = AnimationClipPlayable.Create(m_PlayableGraph, targetClip);
        playableClip.SetSpeed(speed);

        // Reverse playback must start at the clip's end; the negative speed then runs it back
        // toward 0.
        if (setTimeAtClipEnd)
        {
            playableClip.SetTime(targetClip.length);
        }

        playableOutput.SetSourcePlayable(playableClip);
        m_PlayableGraph.Play();

        // The timer length is clip length divided by speed magnitude, so a 3 s clip at -2 gives
        // 1.5 s. Abs keeps the duration positive for reverse moves.
        m_AnimationTimer.Start(targetClip.length / Mathf.Abs(speed));
        m_IsAnimating = true;

        // The current node changes at the start, so the arrows and flipped icon already show the
        // destination during the move.
        m_CurrentNode = targetNode;

        UpdateValidPanels();
        FlipIcon();

        return true;
    }

    protected void GoToSelectedRoom()
    {
        // Once entry starts, touch handling is switched off and all mode and scene panels are
        // hidden. If the node has no room, nothing more happens.
        if (m_IsEnabled && !m_IsAnimating)
        {
            TouchManager.Instance.CancelAllTouches();
            TouchManager.Instance.IsHandlingTouches = false;
            HideModePanels();
            HideScenePanels();
            StopRoomIconPulse();

            if (m_CurrentNode.ShowcaseRoom != null)
            {
                m_WindowReflectionTimer.Start();
                m_CurrentNode.ShowcaseRoom.StartTransitionToGameScene();
            }
        }
    }

    protected void FlipIcon()
    {
        m_FlipIconSequence = DOTween.Sequence();
        // Turns the icon panel 180 degrees about Y over FLIP_ICON_DURATION. FastBeyond360 makes it
        // rotate by the full amount instead of taking the shortest way.
        m_FlipIconSequence.Insert(0, m_RoomIconPanel.transform.DOLocalRotate(m_RoomIconPanel.transform.localEulerAngles + FULL_FLIP_VECTOR3, FLIP_ICON_DURATION,RotateMode.FastBeyond360).SetEase(Ease.Linear));
        // At 0.25 s, halfway through the linear 0.5 s turn, the panel has turned 90 degrees, and
        // that is when the icon is swapped.
        m_FlipIconSequence.InsertCallback(0.25f, OnFlipAtHalfway);
    }

    /// <summary>
    /// Returns null for an empty list; when distances are equal, the earlier node wins.
    /// </summary>
    private SnappingNode GetClosestNode()
    {
        SnappingNode closestNode = null;
        float closestDist = float.MaxValue;
        for (int i = 0; i < m_SnappingNodes.Count; i++)
        {
            float dist = Vector3.Distance(m_SnappingNodes[i].transform.position, m_CameraTransform.position);
            if (dist < closestDist)
            {
                closestDist = dist;
                closestNode = m_SnappingNodes[i];
            }
        }

        return closestNode;
    }

    private void ForceSnap(SnappingNode node)
    {
        m_CameraTransform.position = node.transform.position;
        m_CameraTransform.eulerAngles = node.transform.eulerAngles;

        UpdateRoomIcon();
        UpdateValidPanels();
    }

    private void OnAnimationDone()
    {
        m_IsAnimating = false;
        m_InactivityTimer.Start();
        StartRoomIconPulse();
    }

    private void OnTransitionDone()
    {
        OnAnimationDone();
        UpdateRoomIcon();
        GoToSelectedRoom();
    }

    private void OnFlipAtHalfway()
    {
        UpdateRoomIcon();
        m_RoomIconButton.transform.localEulerAngles += FULL_FLIP_VECTOR3;
    }

    private void UpdateRoomIcon()
    {
        m_RoomIconSprite.CurrentSprite = m_CurrentNode.RoomIconUpString;
        m_RoomIconButton.m_ButtonUpSpriteName = m_CurrentNode.RoomIconUpString;
        m_RoomIconButton.m_ButtonDownSpriteName = m_CurrentNode.RoomIconDownString;
    }

    /// <summary>
    /// Also bound to the return-to-idle button. It disables this mode and enables m_IdleMode
    /// without snapping.
    /// </summary>
    private void OnInactivityTimerDone()
    {
        TouchManager.Instance.CancelAllTouches();
        StopRoomIconPulse();
        DisableMode();
        m_IdleMode.EnableMode(false);
    }

    private void OnScreenDragged(Vector2 deltaPosition)
    {
        if (m_IsEnabled && !m_IsAnimating)
        {
            // A right drag (positive x) goes to the previous node and a left drag to the next;
            // zero x does nothing.
            if (deltaPosition.x > 0)
            {
                GoToPreviousNode();
            }
            else if (deltaPosition.x < 0)
            {
                GoToNextNode();
            }
        }
    }

    private void HideModePanels()
    {
        m_LeftArrowPanel.Hide(false, true);
        m_RightArrowPanel.Hide(false, true);
        m_RoomIconPanel.Hide(false, true);
        m_ReturnToIdlePanel.Hide(false, true);
    }

    private void HideScenePanels()
    {
        m_SettingsPanel.Hide(false, true);
        m_StorePanel.Hide(false, true);
    }

    private void UpdateValidPanels()
    {
        // Each arrow is shown only when the current node has a clip in that direction.
        UpdateValidPanel(m_CurrentNode.ToPreviousNodeClip, m_LeftArrowPanel);
        UpdateValidPanel(m_CurrentNode.ToNextNodeClip, m_RightArrowPanel);
        m_RoomIconPanel.Show(false, true);
        m_ReturnToIdlePanel.Show(false, true);
    }

    private void UpdateValidPanel(AnimationClip clip, EliteUIPanel panel)
    {
        if (clip != null)
        {
            panel.Show(false, true);
        }
        else
        {
            panel.Hide(false, true);
        }
    }

    private void ClearPlayableGraph()
    {
        // A default PlayableGraph is invalid, so this check also covers the first call, before any
        // graph exists.
        if (m_PlayableGraph.IsValid())
        {
            m_PlayableGraph.Destroy();
        }
    }

    private void StartRoomIconPulse()
    {
        // Each pass waits 0.5 s, scales up to 1.25 over 0.2 s and back to 1.0 over 0.2 s. Infinite
        // Yoyo loops replay it forward and then backward until StopRoomIconPulse kills it.
        m_RoomIconPulseSequence = DOTween.Sequence();
        m_RoomIconPulseSequence.Insert(PULSE_DELAY, m_RoomIconButton.transform.DOScale(PULSE_SCALE_UP, PULSE_DURATION).SetEase(Ease.InQuart));
        m_RoomIconPulseSequence.Insert(PULSE_DELAY + PULSE_DURATION, m_RoomIconButton.transform.DOScale(PULSE_DEFAULT_SCALE, PULSE_DURATION).SetEase(Ease.OutQuart));
        m_RoomIconPulseSequence.SetLoops(-1, LoopType.Yoyo);
    }

    private void StopRoomIconPulse()
    {
        if (m_RoomIconPulseSequence != null)
        {
            m_RoomIconPulseSequence.Kill(false);
            // Kill(false) does not complete the tween, so the scale is reset by hand.
            m_RoomIconButton.transform.localScale = Vector3.one;
        }
    }
}
