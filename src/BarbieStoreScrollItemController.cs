/*
 * Drives the store's box scroller on top of the base scroll controller. Initialize picks a layout
 * anchor (subscription first, then unlock-all) and starts an inactivity timer that auto-loops the
 * scroll after ten seconds without touch. InitContainers takes the box list from
 * BarbieStoreScrollData, wires each box's buy button, derives padding from the anchor's scale, and
 * scales the boxes to match. During scrolling, touches and snaps, the box nearest the horizontal
 * centre is made the animated "main" box. CleanUp undoes the button wiring from InitContainers and
 * must run before the boxes are reused or destroyed.
 */
using System;
using System.Collections.Generic;
using GardeTro;
using UnityEngine;

/// <summary>
/// A scroll item controller that is specifically created for the Barbie Store and to be used along BarbieStoreScrollData.
/// This class manages additional logic needed when scrolling boxes such as: padding, scale and helping boxes to setup correctly to be scrolled.
/// </summary>
public class BarbieStoreScrollItemController : ScrollItemController
{
    /// <summary>
    /// Checked in this order by SnapToSubscription; a later id that is present overrides an earlier
    /// one.
    /// </summary>
    private static readonly List<string> SUBSCRIPTION_IDS = new List<string>() { "1MonthTrial7"
        , "1Month", "12MonthsTrial7", "12Months" };

    // The boxes that are too far from the center of the screen on the Y axis will not be considered.
    // This is necessary because we infinitely re-anchor the boxes and we have no control over the position where the boxes are re-anchored to (it can go over the "Sale!" text, for example).
    protected const float MAX_BOX_Y_POSITION_TO_CONSIDER_IN_SCROLLER = 1000;
    /// <summary>
    /// Used as the ScrollTo speed when a buy button asks to snap to the subscription pack.
    /// </summary>
    protected const int SCROLL_SPEED = 9000;
    /// <summary>
    /// Speed passed to ScrollLoop when the inactivity timer fires.
    /// </summary>
    protected const float SCROLL_LOOP_SPEED = 50f;
    protected const float INACTIVITY_TIME = 10f;
    protected const float SMALL_SCREEN_PADDING = -75;
    protected const float SCALE_MINIMUM = 0.56f;
    protected const float DEFAULT_PADDING = 200;
    /// <summary>
    /// Fires OnInactivityTimerDone after INACTIVITY_TIME seconds; touch handlers restart it, so the
    /// auto-loop only starts after ten seconds without touch.
    /// </summary>
    protected Timer m_InactivityTimer = new Timer(INACTIVITY_TIME, false);
    /// <summary>
    /// Invoked with an item id by TriggerOnItemTappedCallback; left null, nothing is raised.
    /// </summary>
    public Action<string> m_OnScrollItemClicked;

    [SerializeField]
    protected Transform m_UnlockAllAnchor;
    [SerializeField]
    protected Transform m_SubscriptionAnchor;
    /// <summary>
    /// Stays null if neither anchor applies, and then InitContainers leaves both padding and box
    /// scale untouched.
    /// </summary>
    protected Transform m_AnchorToUse;
    /// <summary>
    /// The box currently shown as main; m_NextAnimatedBox only holds the candidate between
    /// UpdateAnimatedBoxes and ActivateNextBox.
    /// </summary>
    private RalvovikStoreBox m_CurrentAnimatedBox;
    private RalvovikStoreBox m_NextAnimatedBox;

    /// <summary>
    /// After InitContainers this is the same List object that BarbieStoreScrollData exposes, not a
    /// copy.
    /// </summary>
    protected List<RalvovikStoreBox> m_BarbieStoreBoxes = new List<RalvovikStoreBox>();

    protected override void Update()
    {
        base.Update();

        // The main box is re-evaluated every frame only while the scroll moves; at rest it changes
        // only through touch or snap handlers.
        if (m_ScrollBehaviour.IsScrolling)
        {
            UpdateAnimatedBoxes();
        }

        if (m_InactivityTimer != null)
        {
            m_InactivityTimer.Update();
        }
    }

    protected override void Initialize(bool force = false)
    {
        // Passing force re-runs anchor selection and re-subscribes the timer even after a first
        // initialization.
        if (!m_IsInitialized || force)
        {
            // The subscription anchor wins when both features are on; a missing anchor leaves the
            // previous m_AnchorToUse in place.
            if (BDHPackAvailability.SubscriptionEnabled)
            {
                if (m_SubscriptionAnchor != null)
                {
                    m_AnchorToUse = m_SubscriptionAnchor;
                    this.transform.localPosition = m_SubscriptionAnchor.localPosition;
                }
            }
            else if (BDHPackAvailability.UnlockAllEnabled)
            {
                if (m_UnlockAllAnchor != null)
                {
                    m_AnchorToUse = m_UnlockAllAnchor;
                    this.transform.localPosition = m_UnlockAllAnchor.localPosition;
                }
            }

            if (m_InactivityTimer != null)
            {
                // Removing the handler before adding it keeps a forced re-initialization from
                // registering OnInactivityTimerDone twice.
                m_InactivityTimer.m_OnDone -= OnInactivityTimerDone;
                m_InactivityTimer.m_OnDone += OnInactivityTimerDone;
                m_InactivityTimer.Start();
            }

            base.Initialize(force);
        }
    }

    /// <summary>
    /// Will handle the callback for the shared buy buttons in the generated store boxes and clear the instance.
    /// </summary>
    public void CleanUp()
    {
        // Unsubscribes exactly the two handlers InitContainers attached, so calling this once per
        // InitContainers keeps buttons from firing into a stale controller.
        for (int i = 0; i < m_BarbieStoreBoxes.Count; i++)
        {
            if (m_BarbieStoreBoxes[i] != null)
            {
                if (m_BarbieStoreBoxes[i].RalvovikBuyButton != null)
                {
                    m_BarbieStoreBoxes[i].RalvovikBuyButton.RemoveOnSnapToSubscription(SnapToSubscription);
                    m_BarbieStoreBoxes[i].RalvovikBuyButton.OnTappedAcceptable -= ValidateTappedStoreBuyButton;
                }

                m_BarbieStoreBoxes[i].CleanUp(false);
            }
        }

        if (m_InactivityTimer != null)
        {
            m_InactivityTimer.Stop();
            m_InactivityTimer.m_OnDone -= OnInactivityTimerDone;
        }


        m_CurrentAnimatedBox = null;
        m_NextAnimatedBox = null;
    }

    /// <summary>
    /// Requires m_ScrollData to be a BarbieStoreScrollData; otherwise the cast yields null and the
    /// property access throws.
    /// </summary>
    public override void InitContainers(int startItemIndex = 0, bool isSnapping = false)
    {
        // First, clean any previous usage of the buttons
        ApplicationServices.Instance.StoreService.CleanUp();

        m_BarbieStoreBoxes = (m_ScrollData as BarbieStoreScrollData).BarbieStoreBoxes;

        // Each box is initialized before its buy button is read, and handlers are attached only
        // where a button exists.
        for (int index = 0; index < m_BarbieStoreBoxes.Count; index++)
        {
            m_BarbieStoreBoxes[index].InitializeBox();

            if (m_BarbieStoreBoxes[index].RalvovikBuyButton != null)
            {
                m_BarbieStoreBoxes[index].RalvovikBuyButton.AddOnSnapToSubscription(SnapToSubscription);
                m_BarbieStoreBoxes[index].RalvovikBuyButton.OnTappedAcceptable += ValidateTappedStoreBuyButton;
            }
        }

        UpdateAnimatedBoxes();

        if (m_AnchorToUse != null)
        {
            // Maps anchor scale linearly onto padding: scale 0.56 gives -75, scale 0.78 gives
            // 275*0.5-75 = 62.5, and scale 1 gives 200.
            float paddingAdjust = (275) * (m_AnchorToUse.localScale.x - SCALE_MINIMUM) / (1f - SCALE_MINIMUM) + SMALL_SCREEN_PADDING;
            m_FixedPadding = paddingAdjust;
        }

        base.InitContainers(startItemIndex, isSnapping);

        if (m_AnchorToUse != null)
        {
            for (int index = 0; index < m_BarbieStoreBoxes.Count; index++)
            {             
                // Scaling runs after the base layout, and only when an anchor was chosen.
                m_BarbieStoreBoxes[index].transform.localScale = m_AnchorToUse.localScale;
            }
        }
    }

    public override void OnTouchMoved(ScrollTouchController touchCtrl)
    {
        base.OnTouchMoved(touchCtrl);
        m_InactivityTimer.Restart();
        UpdateAnimatedBoxes();
    }

    public override void OnTouchEnd(ScrollTouchController touchCtrl)
    {
        base.OnTouchEnd(touchCtrl);
        m_InactivityTimer.Restart();
        UpdateAnimatedBoxes();
    }

    public override void SnapToItem(int index)
    {
        base.SnapToItem(index);
        UpdateAnimatedBoxes();
    }

    public void StopInactivityTimer()
    {
        m_InactivityTimer.Stop();
    }

    public void TriggerOnItemTappedCallback(string itemID)
    {
        if (m_OnScrollItemClicked != null)
        {
            m_OnScrollItemClicked(itemID);
        }
    }

    protected bool ValidateTappedStoreBuyButton(RalvovikStoreBuyButton tappedButton)
    {
        // Returns true only when the tapped button belongs to the currently selected component;
        // any other tap is rejected and scrolls that pack into place instead.
        ScrollDataItem selectedComponent = GetSelectedComponent();

        // When a pack is tapped while it ins't in the center of the screen (could be because of scrolling), we ignore the tap 
        // but scroll to that pack so the next tap will be valid.
        ScrollDataItem tappedComponent = null;
        for (int i = 0; i < m_ScrollData.ComponentList.Count; i++)
        {
            BarbieStoreScrollDataItem item = m_ScrollData.ComponentList[i] as BarbieStoreScrollDataItem;

            if (item.BarbieStoreBox.RalvovikBuyButton == tappedButton)
            {
                tappedComponent = item;
            }

            if (item != null && item.BarbieStoreBox.RalvovikBuyButton == tappedButton && m_ScrollData.ComponentList[i] == selectedComponent)
            {
                return true;
            }
        }

        // If not valid, scroll to the item tapped
        if (tappedComponent != null)
        {
            ScrollTo(m_ScrollVelocity, GetItemIndexByItemId(tappedComponent.ItemId), true, false);
        }

        return false;
    }

    protected void OnInactivityTimerDone()
    {
        ScrollLoop(SCROLL_LOOP_SPEED, true);
    }

    private void UpdateAnimatedBoxes()
    {
        // Null when no box qualifies, so the current main box is deactivated and none replaces it.
        RalvovikStoreBox newClosestBox = GetClosestBox();

        if (newClosestBox != m_CurrentAnimatedBox)
        {
            m_NextAnimatedBox = newClosestBox;

            if (m_CurrentAnimatedBox != null)
            {
                m_CurrentAnimatedBox.DeactivateAsMainBox();
            }

            ActivateNextBox();
        }
    }

    private void SnapToSubscription()
    {
        int selectedId = -1;
        int index = -1;
        // The loop does not stop at the first match; for example, with both "1Month" and
        // "12Months" present, the index of "12Months" is used.
        for (int i = 0; i < SUBSCRIPTION_IDS.Count; i++)
        {
            index = m_ScrollData.GetIndex(SUBSCRIPTION_IDS[i]);
            if (index != -1)
            {
                selectedId = index;
            }
        }

        if (selectedId != -1)
        {
            ScrollTo(SCROLL_SPEED, selectedId, true, false);
        }
    }

    private void ActivateNextBox()
    {
        // Promotes the pending candidate; a null candidate simply clears the current main box.
        m_CurrentAnimatedBox = m_NextAnimatedBox;
        if (m_CurrentAnimatedBox != null)
        {
            m_CurrentAnimatedBox.ActivateAsMainBox();
            m_NextAnimatedBox = null;
        }
    }

    private RalvovikStoreBox GetClosestBox()
    {
        float minDistance = float.MaxValue;
        RalvovikStoreBox closestBox = null;

        for (int i = 0; i < m_BarbieStoreBoxes.Count; i++)
        {
            // Boxes at or above the Y limit are skipped, so re-anchored boxes parked high up never
            // become the main box.
            if (m_BarbieStoreBoxes[i].transform.position.y < MAX_BOX_Y_POSITION_TO_CONSIDER_IN_SCROLLER)
            {
                // Distance is the absolute world X; on a tie the earlier box in list order is
                // kept.
                float currentDistance = Mathf.Abs(m_BarbieStoreBoxes[i].transform.position.x);
                if (currentDistance < minDistance)
                {
                    minDistance = currentDistance;
                    closestBox = m_BarbieStoreBoxes[i];
                }
            }
        }

        return closestBox;
    }
}
