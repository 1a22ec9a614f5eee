using System;
using UnityEngine;

public class ScrollBar : MonoBehaviour, ITouchable
{
	public event Action<float> RatioUpdateEvent
	{
		add
		{
			// Removing before adding means a handler subscribed twice is still called only once
			// per update.
			m_OnRatioUpdate -= value;
			m_OnRatioUpdate += value;
		}
		remove
		{
			m_OnRatioUpdate -= value;
		}
	}

	/*******************************************************************
	**** Public methods / functions
	*******************************************************************/

	public float Ratio
	{
		get
		{
			return CalculateRatio();
		}

		set
		{
			// Setting the ratio from code stops any drag-driven sending, so assigning Ratio does
			// not echo back to listeners every frame.
			m_IsSending = false;
			ScrollToRatio(value);
		}
	}

	public bool ScrollingEnabled
	{
		get { return m_ScrollingEnabled; }
		set
		{
			m_ScrollingEnabled = value;
			// Disabling scrolling hides the whole bar, which also stops Update from running.
			gameObject.SetActive(value);
		}
	}

	public float ScrollableAreaHeight
	{
		get
		{
			return Mathf.Abs(m_TopLimit.y - m_BottomLimit.y);
		}
	}

	/*******************************************************************
	**** Protected methods / functions
	*******************************************************************/

	private void Awake()
	{
		RegisterTouchComponent();
	}

	private void Update()
	{
		if (!m_ScrollingEnabled)
		{
			return;
		}

		if (m_IsSending)
		{
			SendRatioEvent();
		}
	}

	public void Init(int elements)
	{
		m_TotalElements = elements;
		SetupLimits();
		m_VisualSlices.Init();
	}

	public void SetupLimits()
	{
		// The limits are taken from the current world position and collider extents, so call this
		// again if the bar moves or is resized.
		m_TopLimit = transform.position + Vector3.up * m_Collider.extents.y;
		m_BottomLimit = transform.position - Vector3.up * m_Collider.extents.y;
	}

	/*******************************************************************
	**** Implement ITouchable methods / functions
	*******************************************************************/

	/// <summary>
	/// Called when a TouchEvent occurs, returning true if the touch should be swallowed.
	/// </summary>
	/// <returns>Always returns <c>true</c>.</returns>
	/// <param name="evt">Evt.</param>
	public bool OnTouchBegan(TouchEvent evt)
	{
		// The ratio is sent once here and then every frame from Update until the touch ends.
		m_IsSending = true;
		m_TouchScreenPos.y = evt.position.y;

		if (m_ScrollingEnabled)
		{
			// The bar jumps to the touch point even when the touch is outside the scrollable area,
			// unlike during a move.
			ScrollToRatio(ScreenPointToRatio(m_TouchScreenPos));
		}
		SendRatioEvent();

		// The touch is always claimed so the bar keeps receiving the move and end events.
		return true;
	}

	/// <summary>
	/// Called when a TouchEvent moves.
	/// </summary>
	/// <param name="evt">Evt.</param>
	public void OnTouchMoved(TouchEvent evt)
	{
		m_TouchScreenPos.y = evt.position.y;

		// Moves outside the area are ignored, so the bar stays where it last was instead of
		// following the finger past the ends.
		if (IsScreenPointWithinScrollableArea(m_TouchScreenPos) && m_ScrollingEnabled)
		{
			ScrollToRatio(ScreenPointToRatio(m_TouchScreenPos));
		}
	}

	/// <summary>
	/// Called when a TouchEvent ends.
	/// </summary>
	/// <param name="evt">Evt.</param>
	public void OnTouchEnded(TouchEvent evt)
	{
		m_IsSending = false;
	}

	/*******************************************************************
	**** Members
	*******************************************************************/

	/**** Methods ****/

	protected void RegisterTouchComponent()
	{
		m_TouchableComponent = new TouchableComponent(this, true);
		m_TouchableComponent.RegisterTouchComponent(m_TouchPriority);
		m_TouchableComponent.getTouchHandler().m_swallowsTouches = m_SwallowsTouches; // Set whether this ITouchable will allow the touch to pass onto other ITouchables.
		m_TouchableComponent.getTouchHandler().m_HandleMultipleTouch = m_UseMultiTouches;	// Set whether you want this ITouchable to be ran simlutaneously with other ITouchables.
	}

	protected void SendRatioEvent()
	{
		if (m_OnRatioUpdate != null)
		{
			m_OnRatioUpdate(Ratio);
		}
	}


	/*******************************************************************
	**** Protected helper methods and functions
	*******************************************************************/

	/// <summary>
	/// Calculates the ratio of the scroll bar's position between its top and bottom limits.
	/// </summary>
	protected float CalculateRatio()
	{
		// The travel is the limit span minus the bar's own height, because the anchor sits at the
		// bar's centre and stops half a bar inside each limit.
		float totalScrollBarHeight = m_TopLimit.y - m_BottomLimit.y - m_VisualSlices.Height;
		// Measured from the top, so 0 means the bar touches the top and 1 means it touches the
		// bottom. With limits at 5 and -5, a bar height of 2 and the anchor at 0, this gives (5 -
		// 0 - 1) / 8 = 0.5.
		float currentScrollBarHeight = m_TopLimit.y - m_ScrollBarAnchor.position.y - m_VisualSlices.HeightExtent;

		return currentScrollBarHeight / totalScrollBarHeight;
	}
    
    /// <summary>
    /// Return the ratio of a point along the screen.
    /// </summary>
    /// <param name="screenPoint">The screen point.</param>
    protected float ScreenPointToRatio(Vector3 screenPoint)
	{
		// The touch is measured against the full limit span, not the reduced travel, so touching
		// near an edge maps a little past where the bar can visually sit. Ratio is 0 at the top
		// limit and grows downward.
		return Mathf.Abs(m_TopLimit.y - Camera.main.ScreenToWorldPoint(screenPoint).y) / ScrollableAreaHeight;
	}
    
    /// <summary>
    /// Sets the position of the scroll bar according to the ratio provided.
    /// </summary>
    /// <param name="ratio">The ratio to set the position of the scroll bar.</param>
    protected void ScrollToRatio(float ratio)
	{
		// The lerp endpoints are pulled in by half the bar's height so the bar stays inside the
		// limits at ratio 0 and 1.
		Vector3 startingPoint = m_TopLimit - Vector3.up * m_VisualSlices.HeightExtent; // TOP LIMIT OFFSET
		Vector3 endingPoint = m_BottomLimit + Vector3.up * m_VisualSlices.HeightExtent;  //BOTTOM LIMIT OFFSET
		// Lerp clamps the ratio to 0..1, so a touch outside the limits pins the bar to an end.
		m_ScrollBarAnchor.position = Vector3.Lerp(startingPoint, endingPoint, ratio);
	}

    /// <summary>
    /// Checks if the point on screen is within the zone our scrollbar can move.
    /// Fully inside, or fully outside.
    /// </summary>
    /// <returns>True if within scrollable area.</returns>
    /// <param name="screenPoint">Screen point.</param>
    protected bool IsScreenPointWithinScrollableArea(Vector3 screenPoint)
	{
		Vector3 worldPoint = Camera.main.ScreenToWorldPoint(screenPoint);
		return (worldPoint.y < m_Collider.transform.position.y + m_Collider.bounds.extents.y &&
		        worldPoint.y > m_Collider.transform.position.y - m_Collider.bounds.extents.y);
	}

	/*******************************************************************
	**** Members variables
	*******************************************************************/

	/**** Event subscribers ****/
	protected Action<float> m_OnRatioUpdate = null;

	[SerializeField]
	protected ExpandableSlicedVisuals m_VisualSlices = null;        // Scroll container element parts container.

	/**** Touch secondary properties ****/
	[SerializeField]
	protected TouchHandler.Priority m_TouchPriority = TouchHandler.Priority.Interface6;
	[SerializeField]
	protected bool m_SwallowsTouches = true;                          // Setting to whether it allows the touch to be passed onto other ITouchables.
	[SerializeField]
	protected bool m_UseMultiTouches = true;                          // Setting to whether you want this ITouchable to be ran simlutaneously with other ITouchables.
	protected TouchableComponent m_TouchableComponent = null;       // Reference to the TouchableComponent implementing a TouchHandler.

	/**** Collider parts ****/
	[SerializeField]
	protected BoxCollider m_Collider = null;                        // Collider of the container.
	[SerializeField]
	protected Transform m_ScrollBarAnchor = null;                   // The anchor of the scrollBar.
	protected Vector3 m_TopLimit = Vector3.zero;                     // Top limit of the container.
	protected Vector3 m_BottomLimit = Vector3.zero;                  // Bottom limit of the container.
	protected int m_TotalElements = 0;                              // Amount of elements.

	protected Vector3 m_TouchScreenPos = Vector3.zero;             // Cached vector of the touch position.

	protected bool m_IsSending = false;                             // Flag if the scrollbar is grabbed.
	protected bool m_ScrollingEnabled = true;                       // Flag determining whether or not the scrolling is enabled or not.
}
