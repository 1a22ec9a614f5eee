/*
 * Runs a food bowl that shows how many portions are left and hides its food behind two sliding
 * doors. Init wires a shared door timer to the two door callbacks, fills the bowl and then snaps
 * the doors open. RemoveAPortion and Fill change the portion count, refresh the visuals and may
 * start a door animation. Open and Close record where the doors are now and start the timer.
 * OnDoorTimerUpdate moves the doors along the timer's Ratio, and OnDoorTimerDone places them on
 * their end anchors and sets the final state. Update must tick the timer each frame for any
 * animated door move to progress.
 */
using System.Collections.Generic;
using UnityEngine;

public class PuppyFoodBowl : MonoBehaviour
{
    /// <summary>
    /// NONE is the state before Init; Open and Close both ignore it, so the doors only move once
    /// Init has set CLOSED.
    /// </summary>
    public enum eDoorsState
    {
        NONE = 0,
        OPENED,
        CLOSED,
        OPENING,
        CLOSING
    }

    [SerializeField]
    protected Transform m_FillingFXAnchor = null;
    [SerializeField]
    protected List<Transform> m_PortionVisuals = new List<Transform>();
    [SerializeField]
    protected Transform m_LeftDoor = null;
    [SerializeField]
    protected Transform m_RightDoor = null;
    [SerializeField]
    protected Transform m_LeftDoorClosedAnchor = null;
    [SerializeField]
    protected Transform m_RightDoorClosedAnchor = null;
    [SerializeField]
    protected Transform m_LeftDoorOpenedAnchor = null;
    [SerializeField]
    protected Transform m_RightDoorOpenedAnchor = null;

    /// <summary>
    /// Start points for the door move that is running. They are taken from the doors' current
    /// positions, so reversing a move halfway starts from where the doors are, with no jump to an
    /// anchor.
    /// </summary>
    protected Vector3 m_InitialLeftDoorLocalPositionBeforeOpenOrClose = Vector3.zero;
    protected Vector3 m_InitialRightDoorLocalPositionBeforeOpenOrClose = Vector3.zero;

    protected int m_CurrentPortionCount = 0;
    protected eDoorsState m_DoorState = eDoorsState.NONE;
    /// <summary>
    /// One timer drives both opening and closing; m_DoorState decides which anchors its callbacks
    /// head for.
    /// </summary>
    protected Timer m_DoorTimer = new Timer(0.5f, false);
    protected bool m_IsPlayingHint = false;

    public bool IsEmpty { get { return m_CurrentPortionCount <= 0; } }
    /// <summary>
    /// This is an equality test, so it holds only when the count matches the number of portion
    /// visuals exactly.
    /// </summary>
    public bool IsFull { get { return m_CurrentPortionCount == m_PortionVisuals.Count; } }
    /// <summary>
    /// A bowl whose doors are still closing already counts as closed.
    /// </summary>
    public bool IsClosed { get { return m_DoorState == eDoorsState.CLOSED || m_DoorState == eDoorsState.CLOSING; } }
    public Transform FillFXAnchor { get { return m_FillingFXAnchor; } }
    public bool IsPlayingHint { get { return m_IsPlayingHint; } }

    protected void Update()
    {
        m_DoorTimer.Update();
    }

    /// <summary>
    /// Fill runs while the state is still NONE, so its Open call does nothing. Setting CLOSED first
    /// lets the snap Open that follows put the doors straight on their opened anchors.
    /// </summary>
    public void Init()
    {
        m_DoorTimer.IsHandlingPauseManager = true;

        m_DoorTimer.m_OnDone = OnDoorTimerDone;
        m_DoorTimer.m_OnUpdate = OnDoorTimerUpdate;

        Fill();

        m_DoorState = eDoorsState.CLOSED;

        Open(false, true);
    }

    /// <summary>
    /// Reopens the doors with an animation, if they are closed or closing, and then restores every
    /// portion.
    /// </summary>
    public void Fill()
    {
        Open(false, false);

        m_CurrentPortionCount = m_PortionVisuals.Count;
        UpdateFoodPortionVisual();
    }

    /// <summary>
    /// The count has no lower bound here. The doors close only on the call that brings the count to
    /// exactly 0.
    /// </summary>
    public void RemoveAPortion()
    {
        m_CurrentPortionCount--;
        UpdateFoodPortionVisual();

        if (m_CurrentPortionCount == 0)
        {
            Close();
        }
    }

    /// <summary>
    /// Does nothing unless the doors are closed or closing. A snap places both doors at once and
    /// leaves the hint flag unchanged. An animated open starts the timer from the doors' present
    /// positions.
    /// </summary>
    public void Open(bool playHint, bool snap = false)
    {
        if (m_DoorState == eDoorsState.CLOSED || m_DoorState == eDoorsState.CLOSING)
        {
            if (snap)
            {
                m_DoorState = eDoorsState.OPENED;

                m_LeftDoor.transform.localPosition = m_LeftDoorOpenedAnchor.localPosition;
                m_RightDoor.transform.localPosition = m_RightDoorOpenedAnchor.localPosition;
            }
            else
            {
                m_DoorState = eDoorsState.OPENING;

                m_IsPlayingHint = playHint;

                m_InitialLeftDoorLocalPositionBeforeOpenOrClose = m_LeftDoor.localPosition;
                m_InitialRightDoorLocalPositionBeforeOpenOrClose = m_RightDoor.localPosition;

                m_DoorTimer.Start();
            }
        }
    }

    /// <summary>
    /// The hint flag is cleared on every call, even when the doors stay where they are. The doors
    /// only close once the bowl is empty and they are opened or opening.
    /// </summary>
    public void Close(bool snap = false)
    {
        m_IsPlayingHint = false;

        if (IsEmpty)
        {
            if (m_DoorState == eDoorsState.OPENED || m_DoorState == eDoorsState.OPENING)
            {
                if (snap)
                {
                    m_DoorState = eDoorsState.CLOSED;

                    m_LeftDoor.transform.localPosition = m_LeftDoorClosedAnchor.localPosition;
                    m_RightDoor.transform.localPosition = m_RightDoorClosedAnchor.localPosition;
                }
                else
                {
                    m_DoorState = eDoorsState.CLOSING;

                    m_InitialLeftDoorLocalPositionBeforeOpenOrClose = m_LeftDoor.localPosition;
                    m_InitialRightDoorLocalPositionBeforeOpenOrClose = m_RightDoor.localPosition;

                    m_DoorTimer.Start();
                }
            }
        }
    }

    /// <summary>
    /// Only one visual is active at a time: the one at index count - 1. With 3 visuals and a count
    /// of 2, only index 1 is shown. With a count of 0, none is shown.
    /// </summary>
    protected void UpdateFoodPortionVisual()
    {
        for (int i = 0; i < m_PortionVisuals.Count; i++)
        {
            m_PortionVisuals[i].gameObject.SetActive(i + 1 == m_CurrentPortionCount);
        }
    }

    /// <summary>
    /// Sets the doors on the exact end anchors so the final pose does not depend on the last
    /// interpolated Ratio. Any other state does nothing.
    /// </summary>
    protected void OnDoorTimerDone()
    {
        switch (m_DoorState)
        {
            case eDoorsState.CLOSING:
                m_LeftDoor.localPosition = m_LeftDoorClosedAnchor.localPosition;
                m_RightDoor.localPosition = m_RightDoorClosedAnchor.localPosition;

                OnDoorClosed();

                break;

            case eDoorsState.OPENING:
                m_LeftDoor.localPosition = m_LeftDoorOpenedAnchor.localPosition;
                m_RightDoor.localPosition = m_RightDoorOpenedAnchor.localPosition;

                OnDoorOpened();

                break;
        }
    }

    /// <summary>
    /// Ratio is the Lerp factor, running from the recorded start positions toward the target
    /// anchors.
    /// </summary>
    protected void OnDoorTimerUpdate()
    {
        switch (m_DoorState)
        {
            case eDoorsState.CLOSING:
                m_LeftDoor.localPosition = Vector3.Lerp(m_InitialLeftDoorLocalPositionBeforeOpenOrClose, m_LeftDoorClosedAnchor.localPosition, m_DoorTimer.Ratio);
                m_RightDoor.localPosition = Vector3.Lerp(m_InitialRightDoorLocalPositionBeforeOpenOrClose, m_RightDoorClosedAnchor.localPosition, m_DoorTimer.Ratio);

                break;

            case eDoorsState.OPENING:
                m_LeftDoor.localPosition = Vector3.Lerp(m_InitialLeftDoorLocalPositionBeforeOpenOrClose, m_LeftDoorOpenedAnchor.localPosition, m_DoorTimer.Ratio);
                m_RightDoor.localPosition = Vector3.Lerp(m_InitialRightDoorLocalPositionBeforeOpenOrClose, m_RightDoorOpenedAnchor.localPosition, m_DoorTimer.Ratio);
                break;
        }
    }

    protected void OnDoorOpened()
    {
        m_DoorState = eDoorsState.OPENED;
    }

    protected void OnDoorClosed()
    {
        m_DoorState = eDoorsState.CLOSED;
    }
}
