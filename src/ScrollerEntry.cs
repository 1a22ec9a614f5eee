/*
 * Base scroller entry that measures itself from the world positions of its limit anchors and
 * animates one anchor, chosen by the limits data in Awake, to expand or collapse. Expand and
 * collapse calls are ignored while an animation is running. The tween moves the anchor's local
 * position and calls OnUpdate on every step. On completion it sets the collapsed flag, clears the
 * animating flag and raises the matching event. Expansion also raises OnExpansionStarted with this
 * entry before the tween begins.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class ScrollerEntry : MonoBehaviour
{
	public event Action OnExpandCompleteCallback
	{
		add
		{
			// Removing the handler before adding it keeps it from being registered twice, so
			// repeated subscriptions still fire it only once; the other two events work the same
			// way.
			m_OnExpandComplete -= value;
			m_OnExpandComplete += value;
		}

		remove
		{
			m_OnExpandComplete -= value;
		}
	}

	public event Action OnCollapseCompleteCallback
	{
		add
		{
			m_OnCollapseComplete -= value;
			m_OnCollapseComplete += value;
		}

		remove
		{
			m_OnCollapseComplete -= value;
		}
	}

	public event Action<ScrollerEntry> OnExpansionStarted
	{
		add
		{
			m_OnExpansionStarted -= value;
			m_OnExpansionStarted += value;
		}

		remove
		{
			m_OnExpansionStarted -= value;
		}
	}
	protected Action m_OnExpandComplete;
	protected Action m_OnCollapseComplete;
	protected Action<ScrollerEntry> m_OnExpansionStarted;
	[SerializeField]
	protected bool m_IsCollapsed = true;
	[SerializeField]
	protected ExpandableLimitsData m_ScrollerEntryLimitsData;
	/// <summary>
	/// Guards every expand and collapse call. It is set when a tween starts and cleared only by the
	/// completion callbacks.
	/// </summary>
	protected bool m_IsAnimating = false;
	protected Vector3 m_InitialBottomAnchorLocalPosition = Vector3.zero;
	protected Tweener m_DOTweenHandler;
	protected Transform m_AnchorToMove;
	protected Vector3 m_MoveToAnchor;
	#region properties

	public ExpandableLimitsData EntryLimitsData
	{
		get { return m_ScrollerEntryLimitsData; }
	}

	public bool IsAnimating
	{
		get { return m_IsAnimating; }
	}

	public float Height
	{
		get { return m_ScrollerEntryLimitsData.TopAnchor.position.y - m_ScrollerEntryLimitsData.BottomAnchor.position.y; }
	}

	public float Width
	{
		// World-space width, right anchor minus left anchor.
		get { return m_ScrollerEntryLimitsData.RightAnchor.position.x - m_ScrollerEntryLimitsData.LeftAnchor.position.x; }
	}

	public float HeightExtent
	{
		get { return Height * 0.5f; }
	}

	public float TopExtent
	{
		// Distance from the entry's pivot to its top anchor, never negative. With Height 10 and
		// the pivot 4 below the top, TopExtent is 4 and BottomExtent is 6.
		get { return Mathf.Abs(m_ScrollerEntryLimitsData.TopAnchor.position.y - transform.position.y); }
	}

	public float BottomExtent
	{
		get { return Mathf.Abs(m_ScrollerEntryLimitsData.BottomAnchor.position.y - transform.position.y); }
	}

	public float WidthExtent
	{
		get { return Width * 0.5f; }
	}

	public bool IsCollapsed
	{
		get { return m_IsCollapsed; }
	}
	#endregion

	#region public methods

	protected virtual void Awake()
	{
		m_AnchorToMove = m_ScrollerEntryLimitsData.GetAnchorToMove();
	}

	public virtual void ExpandToVector(Vector3 expandValue)
	{
		if (!m_IsAnimating)
		{
			m_IsAnimating = true;
			if (m_OnExpansionStarted != null)
				m_OnExpansionStarted(this);
			
			AnimateTo(expandValue, m_ScrollerEntryLimitsData.ExpandableParameters.ExpandTime,
				m_ScrollerEntryLimitsData.ExpandableParameters.ExpandEaseType, OnExpandComplete);
		}
	}

	public virtual void ExpandToValue(float expandValue)
	{
		if (!m_IsAnimating)
		{
			m_IsAnimating = true;
			// The value replaces only the axis set by the expand direction; the other two
			// coordinates come from the anchor's world position.
			SetMoveToVector(expandValue);

			if (m_OnExpansionStarted != null)
				m_OnExpansionStarted(this);
			
			AnimateTo(m_MoveToAnchor, m_ScrollerEntryLimitsData.ExpandableParameters.ExpandTime,
				m_ScrollerEntryLimitsData.ExpandableParameters.ExpandEaseType, OnExpandComplete);
		}
	}

	public virtual void CollapseToVector(Vector3 collapseValue)
	{
		if (!m_IsAnimating)
		{
			m_IsAnimating = true;
			AnimateTo(collapseValue, m_ScrollerEntryLimitsData.ExpandableParameters.CollapseTime,
				m_ScrollerEntryLimitsData.ExpandableParameters.CollapseEaseType, OnCollapseComplete);
		}
	}

	public virtual void CollapseToValue(float collapseValue)
	{
		if (!m_IsAnimating)
		{
			m_IsAnimating = true;
			SetMoveToVector(collapseValue);
			AnimateTo(m_MoveToAnchor, m_ScrollerEntryLimitsData.ExpandableParameters.CollapseTime,
				m_ScrollerEntryLimitsData.ExpandableParameters.CollapseEaseType, OnCollapseComplete);
		}
	}

	public virtual void RefreshVisuals()
	{
		
	}

	public virtual void Expand()
	{
		
	}

	public virtual void CancelTouches()
	{
		
	}

	#endregion

	#region protected methods

	/// <summary>
	/// Called on every tween update; it is empty here so subclasses can react per frame.
	/// </summary>
	protected virtual void OnUpdate()
	{
		
	}

	protected virtual void OnExpandComplete()
	{
		m_IsCollapsed = false;
		m_IsAnimating = false;
		if(m_OnExpandComplete != null)
			m_OnExpandComplete();
	}
	#endregion

	#region private methods

	private void AnimateTo(Vector3 animateTo, float animateTime, Ease ease, TweenCallback onComplete)
	{
		// Killing the previous tween keeps two tweens from writing the anchor position at the same
		// time.
		if(m_DOTweenHandler != null)
			m_DOTweenHandler.Kill();

		// The getter and setter work on the anchor's local position, so the target vector is
		// applied as local coordinates.
		m_DOTweenHandler = DOTween.To(
				() => m_AnchorToMove.localPosition,
				x => m_AnchorToMove.localPosition = x,
				animateTo,
				animateTime)
				.SetEase(ease).OnUpdate(OnUpdate).OnComplete(onComplete);
				
	}

	private void SetMoveToVector(float value)
	{
		if(m_ScrollerEntryLimitsData.ExpandableParameters.ExpandDirection == ExpandableParameters.eDirection.HORIZONTAL)
		{
			m_MoveToAnchor = new Vector3(value, m_AnchorToMove.position.y, m_AnchorToMove.position.z);
		}
		else
		{
			m_MoveToAnchor = new Vector3(m_AnchorToMove.position.x, value, m_AnchorToMove.position.z);
		}
	}

	private void OnCollapseComplete()
	{
		m_IsCollapsed = true;
		m_IsAnimating = false;
		if(m_OnCollapseComplete != null)
			m_OnCollapseComplete();
	}

	#endregion
}
