/*
 * Idle state of the showcase house. Enabling it shows the main menu UI, turns on touch and loops
 * an up-and-down bob of the room buttons. A room tap is accepted only while the mode is enabled,
 * the camera is free and no ad is being attempted. It pauses the gift timer, turns touch off,
 * records telemetry, scales the room buttons down and moves the camera to the room's snapping
 * node. When the camera arrives, TransitionToSnappingMode hands control to snapping mode. The
 * paths share one tween sequence, and KillButtonTween ends it.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using DG.Tweening;
using Landano.Advertisements;
using TelraTia.Telemetry;

public class ShowcaseIdleMode : ShowcaseMode
{
    [SerializeField]
    protected ShowcaseSnappingMode m_SnappingMode;

    [SerializeField]
    protected List<Transform> m_RoomButtonUI;

    /// <summary>
    /// TRANSITION_DURATION sets each half of the bob and the scale-out. BUTTON_UP_DOWN is how far,
    /// in world units, a button rises on Y.
    /// </summary>
    private const float TRANSITION_DURATION = 1f;
    private const float TRANSITION_FADE_DURATION = 1f;
    private const float BUTTON_UP_DOWN = 1f;

    /// <summary>
    /// Seconds the camera's look-at target takes to reach the room's zoom anchor.
    /// </summary>
    private const float LOOK_AT_MOVE_DURATION = 2f;

    private Sequence m_UIButtonsSequence;

    #region Unity Methods

    protected virtual void OnDestroy()
    {
        if (m_UIButtonsSequence != null)
        {
            // Kill(false) stops the sequence without jumping it to its end.
            m_UIButtonsSequence.Kill(false);
        }

        m_RoomButtonUI.Clear();
        m_RoomButtonUI = null;
    }

    #endregion

    #region Public Methods

    public override void EnableMode(bool snap = false)
    {
        base.EnableMode(snap);
        m_ShowcaseHouse.MainMenuView.ShowAllUI();
        m_UITouchHandler.ActivateTouch();

        // Any earlier sequence is rewound and killed first so two tweens never drive the same
        // buttons and a bob cut short leaves them at their rest points.
        KillButtonTween();
        m_UIButtonsSequence = DOTween.Sequence();
        for (int i = 0; i < m_RoomButtonUI.Count; ++i)
        {
            // Each button's current position is its rest point.
            Vector3 finalPos = m_RoomButtonUI[i].position;
            Vector3 upPos = finalPos + new Vector3(0f, BUTTON_UP_DOWN);
            m_UIButtonsSequence.Insert(0f, m_RoomButtonUI[i].DOMoveY(upPos.y, TRANSITION_DURATION));
            m_UIButtonsSequence.Insert(TRANSITION_DURATION, m_RoomButtonUI[i].DOMoveY(finalPos.y, TRANSITION_DURATION));
        }

        // A loop count of -1 repeats the two-second bob with no end.
        m_UIButtonsSequence.SetLoops(-1);
        m_UIButtonsSequence.Play();
    }

    public override void OnRoomTapped(ShowcaseRoom roomTapped)
    {
        base.OnRoomTapped(roomTapped);

        // The base call happens first, but the tap is handled only while this mode is enabled, the
        // camera is not busy and no ad is being attempted.
        if (m_IsEnabled && 
            !m_ShowcaseHouse.CameraHandler.IsBusy && 
            !AdvertisementHelper.IsAttemptingToShowAd)
        {
            // Pause during the loading screen so it doesn't appear against the cloud FTUX arrows
            m_ShowcaseHouse.PauseDailyGiftTimer();

            SingletonComponent<TouchManager>.Instance.IsHandlingTouches = false;

            Telemetry.Room_Tapped(roomTapped.RoomID);

            // Special Case for RoomGarden
            if (roomTapped.RoomID == "RoomGarden")
            {
                if (BDHHelper.IsUserVIP())
                {
                    Telemetry.Garden_VIP_Visited("MainMenu");

                    // A missing key loads as 0, so the first visit saves 1. The count is also sent
                    // as a string user property.
                    int gardenVisitedVIPCount = 1 + SaveManager.Instance.Load(
                        "SAVED_GARDEN_ENTERED_VIP_COUNT", 0);
                    SaveManager.Instance.Save("SAVED_GARDEN_ENTERED_VIP_COUNT", gardenVisitedVIPCount);

                    SingletonComponent<LandanoTelemetryWrapper>.Instance.SetUserProperty("GardenVIPVisited",
                        gardenVisitedVIPCount.ToString());
                    SingletonComponent<LandanoTelemetryWrapper>.Instance.UpdateUserProperties();
                }
                else
                {
                    Telemetry.Garden_NonVIP_Visited("MainMenu");

                    int gardenVisitedNonVIPCount = 1 + SaveManager.Instance.Load(
                        "SAVED_GARDEN_ENTERED_NON_VIP_COUNT", 0);
                    SaveManager.Instance.Save("SAVED_GARDEN_ENTERED_NON_VIP_COUNT", gardenVisitedNonVIPCount);

                    SingletonComponent<LandanoTelemetryWrapper>.Instance.SetUserProperty("GardenNonVIPVisited",
                        gardenVisitedNonVIPCount.ToString());
                    SingletonComponent<LandanoTelemetryWrapper>.Instance.UpdateUserProperties();
                }
            }

            // For RoomID "RoomGarden" this looks up a public Telemetry method named
            // "Room_Tapped_RoomGarden" and calls it as static with no arguments. If no such method
            // exists, the tap records nothing more.
            string potentialFunctionName = "Room_Tapped_" + roomTapped.RoomID;
            MethodInfo methodInfo = typeof(Telemetry).GetMethod(potentialFunctionName);
            if (methodInfo != null)
            {
                methodInfo.Invoke(null, null);
            }


            // Return the buttons to their rest points so the next bob starts from there.
            KillButtonTween();
            m_UIButtonsSequence = DOTween.Sequence();
            for (int i = 0; i < m_RoomButtonUI.Count; ++i)
            {                
                // The new sequence is not looped. It shrinks every room button to scale 0 over
                // TRANSITION_DURATION while the camera moves.
                m_UIButtonsSequence.Insert(0f, m_RoomButtonUI[i].DOScale(0f, TRANSITION_DURATION));
            }

            SnappingNode snappingNode = m_SnappingMode.GetSnappingNodeFromRoom(roomTapped);
            // The node is set before the camera moves, so snapping mode starts on it when
            // TransitionToSnappingMode enables it.
            m_SnappingMode.CurrentNode = snappingNode;

            // Start move camera
            m_ShowcaseHouse.CameraHandler.TransitionToPosition(
                snappingNode.transform.position, TransitionToSnappingMode);

            // Sneakily Look at zoom anchor during the transition
            // Only snappingNode with "LookAtZoomAnchorDuringTransition" checked should do this
            if (snappingNode.LookAtZoomAnchorDuringTransition)
            {
                m_ShowcaseHouse.CameraHandler.MoveLookAtTarget(
                    roomTapped.ZoomAnchor.position, LOOK_AT_MOVE_DURATION);
            }
        }
    }

    #endregion

    #region Private Methods

    protected void TransitionToSnappingMode()
    {
        // The camera is paused and this mode disabled before snapping mode is enabled. The base
        // EnableMode then makes snapping the house's current mode.
        m_ShowcaseHouse.CameraHandler.Pause();

        DisableMode();

        m_SnappingMode.EnableMode();
    }

    protected void KillButtonTween()
    {
        if (m_UIButtonsSequence != null)
        {
            // Rewind returns the tweened buttons to their start values before the kill, so a
            // cut-short tween does not leave them displaced.
            m_UIButtonsSequence.Rewind();
            m_UIButtonsSequence.Kill(false);
            m_UIButtonsSequence = null;
        }
    }

    #endregion
}
