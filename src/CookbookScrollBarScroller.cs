/*
 * Keeps a scroll bar and the scroller's content in step in both directions. When the content moves
 * by momentum, drag, scroll-to, clamping, snapping or repositioning, each override lets the base
 * move it first and then writes the new ratio to the bar through CalculateCurrentScrollRatio. When
 * the bar is dragged, ScrollBarUpdateCallback halts the scroller's own motion and places the first
 * bounds entry by lerping between its top and bottom positions, and the other entries then follow
 * it.
 */
using UnityEngine;
using DG.Tweening;

public class CookbookScrollBarScroller : BaseCookbookScroller
{
	[SerializeField]
	protected ScrollBar m_ScrollBar;
	#region MonoBehaviour methods

	private void Awake()
	{
		// Unsubscribed again in OnDestroy, so a destroyed scroller is no longer called by the bar.
		m_ScrollBar.RatioUpdateEvent += ScrollBarUpdateCallback;
	}

	private void OnDestroy()
	{
		m_ScrollBar.RatioUpdateEvent -= ScrollBarUpdateCallback;
	}

	#endregion

	public override void Enable(bool active)
	{
		base.Enable(active);
		UpdateScrollingEnabled(); //update scrolling base on size of menu vs # of entries
		if(active)
			m_ScrollHintTimer.Start();
		else
			m_ScrollHintTimer.Stop();
	}

	public void SetupScrollbar()
	{
		m_ScrollBar.SetupLimits();
		m_ScrollBar.Ratio = CalculateCurrentScrollRatio();
	}

	protected override void UpdateMomentum()
	{
		base.UpdateMomentum();
		// Writes the ratio only while the scroller itself is moving. Bar-driven scrolling clears
		// these values, so it is not echoed back to the bar.
		if(m_UpdateScroller && m_ScrollVelocity != Vector2.zero)
		{
			m_ScrollBar.Ratio = CalculateCurrentScrollRatio();
		}
	}

	protected override void UpdateNonMomentum()
	{
		base.UpdateNonMomentum();
		if(m_UpdateScroller && m_DeltaScrollPosition != 0f)
		{
			m_ScrollBar.Ratio = CalculateCurrentScrollRatio();
		}
	}

	protected override void UpdateScrollingEnabled()
	{
		base.UpdateScrollingEnabled();
		m_ScrollBar.ScrollingEnabled = m_EnableScrolling;
	}

	#region scrollbar methods
	protected virtual void ScrollBarUpdateCallback(float ratio)
	{
		//stop any current momentum
		m_UpdateScroller = false;
		m_DeltaScrollPosition = 0f;
		m_ScrollVelocity = Vector2.zero;

		//update the scroller's bounds entry local position (container object)
		float forwardPosition = m_BoundsEntries[0].transform.position.z;
		Vector3 topLocalPosition = m_ScrollerTopLimit - (Vector3.up * m_BoundsEntries[0].TopExtent);
		topLocalPosition.z = forwardPosition;
		// Ratio 0 puts the first entry's top anchor at the top limit. Ratio 1 raises it by the
		// overflow, which is the total entry height minus the collider height. Both ends keep the
		// entry's current z.
		Vector3 bottomLocalPosition = topLocalPosition + (Vector3.up * (TotalHeightOfEntries - m_Collider.size.y));
		bottomLocalPosition.z = forwardPosition;
		m_BoundsEntries[0].transform.position = Vector3.Lerp(topLocalPosition, bottomLocalPosition, ratio);
		//update the bounds entry positions based on new bounds entry position
		UpdateEntryPositions();
	}

	protected float CalculateCurrentScrollRatio()
	{
		if(m_BoundsEntries.Count > 0)
		{
			//get total scrollable height
			float totalScrollableHeight = (m_BoundsEntries[0].transform.position.y - m_BoundsEntries
				[m_BoundsEntries.Count - 1].transform.position.y) + m_BoundsEntries[0].TopExtent +
				m_BoundsEntries[m_BoundsEntries.Count - 1].BottomExtent;
			
			// This is the overflow: how far the content extends beyond the collider's visible
			// height.
			float currentScrollableHeight = totalScrollableHeight - m_Collider.size.y; 
			//calculate the ratio beteen where the scroll is currently and where it is at the top
			float scrollableHeightPosition = (m_BoundsEntries[0].transform.position.
				y + m_BoundsEntries[0].TopExtent - m_ScrollerTopLimit.y);
			// Returns 0 when the content is at or above the top, or when it fits inside the
			// collider. Example: first entry at y 10 with TopExtent 2 and last at y -40 with
			// BottomExtent 3 gives a total of 55; a collider 15 high leaves 40; a top limit of y 2
			// gives a position of 10, so the ratio is 0.25.
			if(scrollableHeightPosition <= Mathf.Epsilon || currentScrollableHeight <= Mathf.Epsilon)
				return 0f;
			
			return scrollableHeightPosition/currentScrollableHeight;
		}
		return 0f;
	}

	protected override void OnScrollToUpdate()
	{
		base.OnScrollToUpdate();
		m_ScrollBar.Ratio = CalculateCurrentScrollRatio();
	}

	protected override bool ClampScrolling()
	{
		if(base.ClampScrolling())
		{
			m_ScrollBar.Ratio = CalculateCurrentScrollRatio();
			return true;
		}
		return false;
	}
	#endregion

	public override void SetupPositions()
	{
		base.SetupPositions();
		m_ScrollBar.SetupLimits();
		m_ScrollBar.Ratio = CalculateCurrentScrollRatio();
	}

	protected override void SnapTo(int index)
	{
		base.SnapTo(index);
		m_ScrollBar.Ratio = CalculateCurrentScrollRatio();
	}
}
