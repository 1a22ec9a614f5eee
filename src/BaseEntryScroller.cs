/*
 * Scrolls a vertical stack of entries inside a collider's height by moving only the first entry,
 * then chaining every other entry beneath it each frame from their top and bottom extents. Touch
 * drags feed either a per-frame delta or a decaying velocity. Clamping keeps the stack's top edge
 * from dropping below the top limit and its bottom edge from rising above the bottom limit. When
 * scrolling settles, a DOTween tween can snap the nearest entry's top to the top limit, and
 * Update's own movement is paused while it runs. The topmost visible index can be saved and
 * restored, and a timer replays a hint voice-over after a period without dragging.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

/// <summary>
/// Represents a scroller that loads entries
/// </summary>
public class BaseEntryScroller : MonoBehaviour, ITouchable
{
    protected const string RECIPE_SCROLLER_ENTRY_PATH = "Prefabs/Cookbook/FoldoutScroller/RecipeScrollerEntry";
    /// <summary>
    /// Save key for the index of the entry just below the top limit.
    /// </summary>
    protected const string SCROLL_INDEX = "SCROLL_INDEX";
    /// <summary>
    /// Once the vertical momentum speed falls below this, the scroller snaps to the nearest entry.
    /// </summary>
    protected const float MOMENTUM_STOPPING_THRESHOLD = 10.0f;
    /// <summary>
    /// Seconds the hint timer runs before PlayHintVO fires. It is re-armed after each hint.
    /// </summary>
    protected const float SCROLL_HINT_DURATION = 15.0f;
    /// <summary>
    /// Inspector
    /// </summary>
    [SerializeField]
    protected BoxCollider m_Collider;
    [SerializeField]
    protected TouchHandler.Priority m_TouchPriority = TouchHandler.Priority.Interface6;
    [SerializeField]
    protected bool m_SwallowsTouches = true;
    [SerializeField]
    protected bool m_UseMultiTouches = true;
    [SerializeField]
    protected bool m_UseMomentumScrolling = true;
    [SerializeField]
    [Range(1.0f, 5.0f)]
    protected float m_DragMultiplier = 1.0f;
    [SerializeField]
    [Range(1.0f, 3.0f)]
    protected float m_ScrollSpeedMultiplier = 1.0f;

    /// <summary>
    /// Entries ordered top to bottom. Only index 0 is moved directly, and the rest follow through
    /// UpdateEntryPositions.
    /// </summary>
    protected List<ScrollerEntry> m_BoundsEntries = new List<ScrollerEntry>();
    /// <summary>
    /// Accumulates raw touch deltas from OnTouchMoved. Only the y component is applied and decayed.
    /// </summary>
    protected Vector2 m_ScrollVelocity = Vector2.zero;
    protected Vector3 m_CachedFirstEntryPosition = Vector3.zero;
    /// <summary>
    /// Drag distance gathered since the last frame, consumed by UpdateNonMomentum.
    /// </summary>
    protected float m_DeltaScrollPosition;
    /// <summary>
    /// False while a ScrollTo tween owns the movement, so Update skips clamping and momentum.
    /// </summary>
    protected bool m_UpdateScroller = true;
    protected bool m_EnableScrolling = true;
    protected TouchableComponent m_TouchableComponent;
    /// <summary>
    /// World points at half the collider height above and below the transform.
    /// </summary>
    protected Vector3 m_ScrollerTopLimit;
    protected Vector3 m_ScrollerBottomLimit;
    /// <summary>
    /// Total height recorded at the last visual refresh, compared each frame to detect expansion or
    /// collapse.
    /// </summary>
    protected float m_CachedTotalHeighOfEntries;
    protected Tweener m_ScrollToTweener;
    protected bool m_ShouldLoadState;
    protected int m_ScrollerID = -1;
    protected string m_HintVOName = string.Empty;
    protected Timer m_ScrollHintTimer = new Timer(SCROLL_HINT_DURATION);
    /// <summary>
    /// Set once a drag moves after touch-down, so a plain tap does not cancel touches on the entry.
    /// </summary>
    protected bool m_MoveStarted;

    /// <summary>
    /// Wrapper properties for convenience
    /// </summary>
    protected float VerticalVelocity
    {
        get
        {
            return m_ScrollVelocity.y;
        }
        set
        {
            m_ScrollVelocity.y = value;
        }
    }
    protected float HorizontalVelocity
    {
        get
        {
            return m_ScrollVelocity.x;
        }
        set
        {
            m_ScrollVelocity.x = value;
        }
    }
    protected float TotalHeightOfEntries
    {
        get
        {
            if (m_BoundsEntries.Count > 0)
            {
                // Takes the distance between the first and last entry centres, then adds the first
                // entry's top extent and the last entry's bottom extent. For example, a first
                // entry at y=5 and a last entry at y=-3, each with extents of 1, give 8+1+1=10.
                return (m_BoundsEntries[0].transform.position.y - m_BoundsEntries[m_BoundsEntries.Count - 1].transform.position.y) + m_BoundsEntries[0].TopExtent + m_BoundsEntries[m_BoundsEntries.Count - 1].BottomExtent;
            }

            return 0.0f;
        }
    }
    protected int ScrollIndex
    {
        get
        {
            // Samples one unit below the top limit, so the entry whose top edge sits exactly on
            // the limit counts as visible. Returns -1 when no entry covers that point.
            return GetEntryContainingPoint(m_ScrollerTopLimit - Vector3.up * 1.0f);
        }
    }

    private void OnDestroy()
    {
        if (m_TouchableComponent != null)
        {
            m_TouchableComponent.UnregisterTouchComponent();
            m_TouchableComponent = null;
        }

        if (m_ScrollToTweener != null)
        {
            m_ScrollToTweener.Kill();
            m_ScrollToTweener = null;
        }

        if (m_ScrollHintTimer != null)
        {
            // The callback is cleared before stopping so that no hint voice-over can be triggered
            // for a destroyed scroller.
            m_ScrollHintTimer.m_OnDone = null;
            m_ScrollHintTimer.Stop();
        }

        for (int LoopIterator = 0; LoopIterator < m_BoundsEntries.Count; LoopIterator++)
        {
            if (m_BoundsEntries[LoopIterator] != null)
            {
                // Removes the handler added by InitialzeEntryPositions so entries no longer call
                // back into this scroller.
                m_BoundsEntries[LoopIterator].OnExpansionStarted -= OnEntryExpansionStarted;
            }
        }
    }

    private void Update()
    {
        bool HasMomentumEnabled = true;
        if (m_ScrollHintTimer != null)
        {
            m_ScrollHintTimer.Update();
        }

        // Limits are recomputed every frame, so moving the scroller's transform moves the scroll
        // window with it.
        m_ScrollerTopLimit = transform.position + m_Collider.extents.y * Vector3.up;
        m_ScrollerBottomLimit = transform.position - m_Collider.extents.y * Vector3.up;

        if (m_UpdateScroller && m_EnableScrolling)
        {
            // Clamping runs before movement because it predicts this frame's movement, so the
            // stack is pinned before ScrollBy could overshoot.
            ClampScrolling();
            switch (m_UseMomentumScrolling)
            {
                case false:
                    UpdateNonMomentum();
                    break;

                case true when HasMomentumEnabled == true:
                    UpdateMomentum();
                    break;
            }
        }

        // Chaining runs even while scrolling is paused or a tween is active, so expanded or
        // collapsed entries reflow immediately.
        UpdateEntryPositions();
        UpdateScrollingEnabled();
        // Visuals refresh only after positions are final for this frame.
        HandleRefreshingEntries();
    }

    /// <summary>
    /// Must run before touches arrive, since UpdateMomentum reads the touchable component's state.
    /// </summary>
    public virtual void Init()
    {
        RegisterTouchComponent();
        UpdateScrollingEnabled();
        m_ScrollHintTimer.IsHandlingPauseManager = true;
        m_ScrollHintTimer.m_OnDone = PlayHintVO;
        m_ScrollHintTimer.Start();
    }

    public bool OnTouchBegan(TouchEvent evt)
    {
        m_MoveStarted = false;

        // A tween that is killed never runs its OnComplete, so a new touch is what turns normal
        // updating back on.
        if (!m_UpdateScroller)
        {
            m_UpdateScroller = true;
        }

        if (m_ScrollToTweener != null)
        {
            m_ScrollToTweener.Kill();
            m_ScrollToTweener = null;
        }

        return true;
    }

    public void OnTouchMoved(TouchEvent evt)
    {
        m_MoveStarted = true;
        // Positive y drag moves content up, because ScrollBy adds to the first entry's y.
        m_DeltaScrollPosition += evt.deltaPosition.y;
        m_ScrollVelocity += evt.deltaPosition;
        // Each drag starts the hint timer again, so the hint only plays after a stretch without
        // dragging.
        m_ScrollHintTimer.Start();
    }

    public void OnTouchEnded(TouchEvent evt)
    {
        // In non-momentum mode, release is the only point where snapping to the nearest entry
        // happens.
        if (!m_UseMomentumScrolling)
        {
            AlignVisuals();
        }

        if (m_MoveStarted)
        {
            // Only the y of the world point matters, because GetEntryContainingPoint compares
            // heights alone.
            Vector3 TouchWorldPosition = Camera.main.ScreenToWorldPoint(evt.position);
            int TouchedEntryIndex = GetEntryContainingPoint(TouchWorldPosition);

            if (TouchedEntryIndex >= 0 && TouchedEntryIndex < m_BoundsEntries.Count)
            {
                m_BoundsEntries[TouchedEntryIndex].CancelTouches();
            }
        }

        m_MoveStarted = false;
    }

    /// <summary>
    /// Update recomputes m_EnableScrolling every frame from content height. When false is passed,
    /// the lasting effect comes through m_UpdateScroller, until the next touch begins.
    /// </summary>
    public virtual void Enable(bool active)
    {
        m_UpdateScroller = active;
        m_EnableScrolling = active;
        if (active)
        {
            UpdateScrollingEnabled();
        }
    }

    public virtual void SetupPositions()
    {
        // Limits are computed here so that stacking and snapping work before the first Update.
        m_ScrollerTopLimit = transform.position + m_Collider.extents.y * Vector3.up;
        m_ScrollerBottomLimit = transform.position - m_Collider.extents.y * Vector3.up;
        InitialzeEntryPositions();

        if (m_ShouldLoadState)
        {
            int ScrollIndex = SaveManager.Instance.Load(SCROLL_INDEX, 0);
            // An out-of-range value, including the -1 SaveState can store, falls back to 0. SnapTo
            // then leaves the top-aligned layout unchanged.
            ScrollIndex = (ScrollIndex >= 0 && ScrollIndex < m_BoundsEntries.Count) ? ScrollIndex : 0;
            SnapTo(ScrollIndex);
        }
    }

    public virtual void ClearEntries()
    {
        for (int LoopIterator = m_BoundsEntries.Count - 1; LoopIterator >= 0; LoopIterator--)
        {
            // Unity defers destruction to the end of the frame, but the list is emptied
            // immediately, so no further frame touches these entries.
            Destroy(m_BoundsEntries[LoopIterator].gameObject);
        }

        m_BoundsEntries.Clear();
    }

    public virtual void SaveState()
    {
        // The saved value is -1 when no entry covers the point just below the top limit.
        SaveManager.Instance.Save(SCROLL_INDEX + "", ScrollIndex);
    }

    public virtual void LoadState()
    {
        // Only sets a flag. The saved index is applied by the next SetupPositions, so this must be
        // called before it.
        m_ShouldLoadState = true;
    }

    public virtual void KillTweeners()
    {
        if (m_ScrollToTweener != null)
        {
            m_ScrollToTweener.Kill();
        }
    }

    /// <summary>
    /// sets the position by the current delta position input
    /// </summary>
    protected virtual void UpdateNonMomentum()
    {
        ScrollBy(m_DeltaScrollPosition);
        m_DeltaScrollPosition = 0.0f;
    }

    /// <summary>
    /// sets the position with acceleration and drag
    /// </summary>
    protected virtual void UpdateMomentum()
    {
        // Velocity is in drag units per second. For example, with a frame time of 0.02 and a drag
        // of 1, the speed is multiplied by 0.98 each frame.
        float VelocityToApply = VerticalVelocity * Time.deltaTime;
        ScrollBy(VelocityToApply);
        VerticalVelocity *= (1.0f - Time.deltaTime * m_DragMultiplier);
        // Snapping waits until the finger is no longer moving and velocity is nonzero. ScrollTo
        // zeroes the velocity, so this does not keep retriggering once a snap tween starts.
        if (Mathf.Abs(VerticalVelocity) < MOMENTUM_STOPPING_THRESHOLD && m_ScrollVelocity != Vector2.zero && m_TouchableComponent.m_TouchComponentState != TouchableComponent.TouchableComponentState.TouchMoved)
        {
            AlignVisuals();
        }
    }

    protected void AddEntry(ScrollerEntry entry)
    {
        m_BoundsEntries.Add(entry);
        // Every add restacks all entries from the top limit, which resets any current scroll
        // offset.
        InitialzeEntryPositions();
        UpdateScrollingEnabled();
    }

    protected void RegisterTouchComponent()
    {
        m_TouchableComponent = new TouchableComponent(this, true);
        m_TouchableComponent.RegisterTouchComponent(m_TouchPriority);
        m_TouchableComponent.getTouchHandler().m_swallowsTouches = m_SwallowsTouches;
        m_TouchableComponent.getTouchHandler().m_HandleMultipleTouch = m_UseMultiTouches;
    }

    /// <summary>
    /// Initialzes the position of the bounds by aligning them vertically to the top
    /// </summary>
    protected void InitialzeEntryPositions()
    {
        ScrollerEntry MostRecentBoundsItem = null;
        for (int LoopIterator = 0; LoopIterator < m_BoundsEntries.Count; LoopIterator++)
        {
            ScrollerEntry CurrentItem = m_BoundsEntries[LoopIterator];
            Vector3 ItemPosition = Vector3.zero;
            if (MostRecentBoundsItem == null)
            {
                float Z = CurrentItem.transform.position.z;
                ItemPosition = m_ScrollerTopLimit - Vector3.up * CurrentItem.TopExtent;
                ItemPosition.z = Z;
            }
            else
            {
                ItemPosition = MostRecentBoundsItem.transform.position - Vector3.up * MostRecentBoundsItem.BottomExtent - Vector3.up * CurrentItem.TopExtent;
            }

            CurrentItem.transform.position = ItemPosition;
            MostRecentBoundsItem = CurrentItem;
            CurrentItem.RefreshVisuals();
            // The expansion handler is added on every call, so an entry present across several
            // calls receives it more than once.
            m_BoundsEntries[LoopIterator].OnExpansionStarted += OnEntryExpansionStarted;
        }
    }

    /// <summary>
    /// The first entry acts as the anchor, and each following entry is hung from its predecessor.
    /// For example, a previous entry at y=2 with a bottom extent of 1, followed by an entry with a
    /// top extent of 0.5, puts the new entry at y=0.5.
    /// </summary>
    protected void UpdateEntryPositions()
    {
        for (int LoopIterator = 1; LoopIterator < m_BoundsEntries.Count; LoopIterator++)
        {
            ScrollerEntry PrevItem = m_BoundsEntries[LoopIterator - 1];
            ScrollerEntry CurItem = m_BoundsEntries[LoopIterator];
            Vector3 ItemOffset = Vector3.up * (PrevItem.BottomExtent + CurItem.TopExtent);
            CurItem.transform.position = PrevItem.transform.position - ItemOffset;
        }
    }

    /// <summary>
    /// Snap the recipe to one of cookbook scroller entries
    /// </summary>
    protected void AlignVisuals()
    {
        // An entry at the top limit that is not collapsed is left in place, so expanded content is
        // not pulled away.
        if (!m_BoundsEntries[GetEntryContainingPoint(m_ScrollerTopLimit)].IsCollapsed)
        {
            return;
        }

        float LeastDifferenceInPositions = float.MaxValue;
        float DifferenceInPositions = float.MaxValue;
        int DestinationPageIndex = -1;
        for (int LoopIterator = 0; LoopIterator < m_BoundsEntries.Count; LoopIterator++)
        {
            // Measures the signed gap between the top limit and each entry's top edge, and keeps
            // the entry with the smallest absolute gap.
            DifferenceInPositions = m_ScrollerTopLimit.y - (m_BoundsEntries[LoopIterator].transform.position.y + m_BoundsEntries[LoopIterator].TopExtent);
            if (Mathf.Abs(DifferenceInPositions) < Mathf.Abs(LeastDifferenceInPositions))
            {
                LeastDifferenceInPositions = DifferenceInPositions;
                DestinationPageIndex = LoopIterator;
            }
        }

        // Uses a short tween, unlike the default 3 seconds that expansion uses.
        ScrollTo(DestinationPageIndex, 0.5f);
    }

    /// <summary>
    /// shifts the entries
    /// </summary>
    protected void ScrollBy(float amount)
    {
        // Moving entry 0 is enough, because UpdateEntryPositions drags the rest along.
        if (m_BoundsEntries.Count > 0 && amount != 0.0f)
        {
            m_BoundsEntries[0].transform.position += Vector3.up * amount * m_ScrollSpeedMultiplier;
        }
    }

    /// <summary>
    /// Snaps to one of the entries that already exists
    /// </summary>
    /// <param name="index">the index of the entry to snap to</param>
    protected virtual void SnapTo(int index)
    {
        // Index 0 is excluded, so snapping to the first entry leaves positions unchanged.
        if (index > 0 && index < m_BoundsEntries.Count)
        {
            // The offset that brings the target's top edge onto the top limit. For example, a top
            // limit at 4 and a target at y=-2 with a top extent of 1 gives 4+2-1=5, so the whole
            // stack rises by 5.
            float Ypos = m_ScrollerTopLimit.y - m_BoundsEntries[index].transform.position.y - m_BoundsEntries[index].TopExtent;
            m_BoundsEntries[0].transform.position += Vector3.up * Ypos;
            // Chaining runs at once so the target is actually in place before any later reads.
            UpdateEntryPositions();
        }
    }

    /// <summary>
    /// Scrolls to a specific entry
    /// </summary>
    protected void ScrollTo(int index, float duration = 3.0f)
    {
        // Killing the running tween skips its OnComplete, so m_UpdateScroller stays false until
        // this call or a touch changes it.
        if (m_ScrollToTweener != null)
        {
            m_ScrollToTweener.Kill();
        }

        if (m_BoundsEntries.Count > 0)
        {
            // Content shorter than the collider is never tweened, and velocity and updating are
            // left as they are.
            if (TotalHeightOfEntries >= m_Collider.size.y)
            {
                m_ScrollVelocity = Vector2.zero;
                m_UpdateScroller = false;
                // Same offset as SnapTo, applied as a relative move of entry 0.
                Vector3 ExpectedOffsetPosition = m_ScrollerTopLimit - m_BoundsEntries[index].transform.position - Vector3.up * m_BoundsEntries[index].TopExtent;
                // OnUpdate stops the tween early if it would leave empty space below the last
                // entry.
                m_ScrollToTweener = m_BoundsEntries[0].transform.DOMoveY(ExpectedOffsetPosition.y, duration)
                    .SetRelative()
                    .SetEase(Ease.OutExpo)
                    .OnComplete(() => { m_UpdateScroller = true; })
                    .OnUpdate(OnScrollToUpdate);
            }
        }
    }

    /// <summary>
    /// Finds the item containing the given point
    /// </summary>
    protected int GetEntryContainingPoint(Vector3 point)
    {
        for (int LoopIterator = 0; LoopIterator < m_BoundsEntries.Count; LoopIterator++)
        {
            ScrollerEntry CurItem = m_BoundsEntries[LoopIterator];
            // The top edge is inclusive and the bottom edge exclusive, so a point on the boundary
            // between two entries belongs to the lower one.
            if (point.y <= CurItem.transform.position.y + CurItem.TopExtent && point.y > CurItem.transform.position.y - CurItem.BottomExtent)
            {
                return LoopIterator;
            }
        }

        return -1;
    }

    /// <summary>
    /// clamps the scrolling
    /// </summary>
    protected virtual bool ClampScrolling()
    {
        if (m_BoundsEntries.Count > 0)
        {
            float DeltaMovement = m_UseMomentumScrolling ? VerticalVelocity * Time.deltaTime : m_DeltaScrollPosition;
            // Predicts where the first entry's top edge will be after this frame's movement. A
            // negative value means it would drop below the top limit.
            float TopHeightOffset = m_BoundsEntries[0].transform.position.y + m_BoundsEntries[0].TopExtent - m_ScrollerTopLimit.y + DeltaMovement;
            // A positive value means the last entry's bottom edge would rise above the bottom
            // limit and leave empty space.
            float BottomHeightOffset = m_BoundsEntries[m_BoundsEntries.Count - 1].transform.position.y - m_BoundsEntries[m_BoundsEntries.Count - 1].BottomExtent - m_ScrollerBottomLimit.y + DeltaMovement;
            // This is checked first. Hitting either limit zeroes both the pending delta and the
            // velocity, so momentum stops dead.
            if (TopHeightOffset < 0.0f)
            {
                m_DeltaScrollPosition = 0.0f;
                m_ScrollVelocity = Vector2.zero;
                float Z2 = m_BoundsEntries[0].transform.position.z;
                // Places the first entry so its top edge lies exactly on the top limit.
                Vector3 NewPositionForEntry2 = m_ScrollerTopLimit - Vector3.up * m_BoundsEntries[0].TopExtent;
                NewPositionForEntry2.z = Z2;
                m_BoundsEntries[0].transform.position = NewPositionForEntry2;
                return true;
            }
            else if (BottomHeightOffset > 0.0f)
            {
                m_DeltaScrollPosition = 0.0f;
                m_ScrollVelocity = Vector2.zero;
                float Z3 = m_BoundsEntries[0].transform.position.z;
                // Moves entry 0 by keeping its offset from the last entry, while the last entry's
                // bottom edge is put on the bottom limit.
                Vector3 NewPositionForEntry3 = (m_BoundsEntries[0].transform.position - m_BoundsEntries[m_BoundsEntries.Count - 1].transform.position) + m_ScrollerBottomLimit + Vector3.up * m_BoundsEntries[m_BoundsEntries.Count - 1].BottomExtent;
                NewPositionForEntry3.z = Z3;
                m_BoundsEntries[0].transform.position = NewPositionForEntry3;
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// checks if the scroller should be able to scroll
    /// </summary>
    protected virtual void UpdateScrollingEnabled()
    {
        // Scrolling is enabled only when content is strictly taller than the collider. Equal
        // heights do not scroll.
        m_EnableScrolling = TotalHeightOfEntries > (m_Collider.size.y);
    }

    /// <summary>
    /// Refreshes the entry visuals
    /// </summary>
    protected void RefreshEntryVisuals()
    {
        for (int LoopIterator = 0; LoopIterator < m_BoundsEntries.Count; LoopIterator++)
        {
            ScrollerEntry CurEntry = m_BoundsEntries[LoopIterator];
            CurEntry.RefreshVisuals();
        }
    }

    protected virtual void OnScrollToUpdate()
    {
        //clamp the bottom to always fill the column
        float BottomHeightOffset = m_BoundsEntries[m_BoundsEntries.Count - 1].transform.position.y - m_BoundsEntries[m_BoundsEntries.Count - 1].BottomExtent - m_ScrollerBottomLimit.y;
        // Same bottom pinning as ClampScrolling, applied on each tween step because Update skips
        // clamping while m_UpdateScroller is false.
        if (BottomHeightOffset > 0.0f)
        {
            m_ScrollToTweener.Kill();
            float Z1 = m_BoundsEntries[0].transform.position.z;
            Vector3 NewPositionForEntry1 = (m_BoundsEntries[0].transform.position - m_BoundsEntries[m_BoundsEntries.Count - 1].transform.position) + m_ScrollerBottomLimit + Vector3.up * m_BoundsEntries[m_BoundsEntries.Count - 1].BottomExtent;
            NewPositionForEntry1.z = Z1;
            m_BoundsEntries[0].transform.position = NewPositionForEntry1;
        }

        // Runs on every tween step so the other entries follow entry 0 as it moves.
        UpdateEntryPositions();
    }

    /// <summary>
    /// Detects if any of the entries have changed their position and redraws the bounding backgrounds
    /// </summary>
    protected void HandleRefreshingEntries()
    {
        if (m_BoundsEntries.Count > 0)
        {

            // Refreshes only when entry 0 moved or the stack height changed, which covers
            // scrolling, snapping and expansion.
            if (m_BoundsEntries[0].transform.position != m_CachedFirstEntryPosition || TotalHeightOfEntries != m_CachedTotalHeighOfEntries)
            {
                RefreshEntryVisuals();
                m_CachedFirstEntryPosition = m_BoundsEntries[0].transform.position;
                m_CachedTotalHeighOfEntries = TotalHeightOfEntries;
            }
        }
    }

    protected void OnEntryExpansionStarted(ScrollerEntry entry)
    {
        // Expanding an entry scrolls it to the top over 3 seconds. FindIndex gives -1 if the entry
        // is not in this scroller.
        ScrollTo(m_BoundsEntries.FindIndex((ScrollerEntry e) => { return e == entry; }), 3.0f);
    }

    /// <summary>
    /// plays interactive vo
    /// </summary>
    protected void PlayHintVO()
    {
        // With no voice-over name set, the timer still re-arms, so hints simply stay silent.
        if (!string.IsNullOrEmpty(m_HintVOName))
        {
            VOController.PlayVoiceOver(m_HintVOName);
        }

        // Re-arming here repeats the hint every SCROLL_HINT_DURATION seconds for as long as no
        // drag occurs.
        m_ScrollHintTimer.Start(SCROLL_HINT_DURATION);
    }
}
