/*
 * Slides a handle between two anchors. A tap tweens a 0 to 1 position ratio toward the opposite
 * end over one second, and each tween step places the handle on the straight line between the min
 * and max anchors. The slider starts at the max end after Initialize.
 */
using DG.Tweening;
using UnityEngine;

public class SliderInteractiveComponent : BaseTapComponent
{
	[SerializeField]
	protected Transform m_MaxAnchor = null;

	[SerializeField]
	protected Transform m_MinAnchor = null;

	[SerializeField]
	protected Transform m_SliderAnchor = null;

	[SerializeField]
	protected string m_RaycastLayerName = null;

	[SerializeField]
	protected Collider m_Collider = null;

	protected bool m_AtTop = true;
	protected float m_CurrentRatio = 0;
	protected float m_DistanceBetweenMinAndMaxAnchors = 0;
	protected Vector3 m_WorldTouchPosition = default(Vector3);

	protected int m_RaycastLayer = 0;
	protected Tweener m_Tween = null;

	protected InteractableComponent m_InteractableComponent = null;

	protected override void OnDestroy()
	{
		base.OnDestroy();

		KillTweens();
	}

	public override void Initialize(InteractiveObject interactiveObject)
	{
		base.Initialize(interactiveObject);

		m_InteractableComponent = interactiveObject.GetInteractiveComponent<InteractableComponent>();

		// Both anchors must be assigned; GetCurrentRatio divides by this length.
		m_DistanceBetweenMinAndMaxAnchors = Vector3.Distance(m_MinAnchor.position, m_MaxAnchor.position);

		m_RaycastLayer = LayerMask.NameToLayer(m_RaycastLayerName);

		SetSliderRatio(1);
        m_AtTop = true;
    }

	public override void OnTapped()
	{
		base.OnTapped();

		// Any running tween is killed first, so a tap part way through reverses from the current
		// ratio but still takes the full second.
		KillTweens();

		if (m_AtTop)
		{
			m_Tween = DOTween.To(() => m_CurrentRatio, x => m_CurrentRatio = x, 0, 1).OnUpdate(OnRatioChanged);
		}
		else
		{
			m_Tween = DOTween.To(() => m_CurrentRatio, x => m_CurrentRatio = x, 1, 1).OnUpdate(OnRatioChanged);
		}

		// Flipped after the tween starts, so the next tap heads back the other way.
		m_AtTop = !m_AtTop;
    }

	protected virtual void SetSliderRatio(float ratio)
	{
		// Clamped, so 1.5 gives 1 and -0.2 gives 0.
		m_CurrentRatio = Mathf.Clamp01(ratio);
		OnRatioChanged();
	}

	protected virtual float GetCurrentRatio()
	{
		// Based on distance, so it is never negative: with anchors 2 units apart and the handle
		// 0.5 units from min, the ratio is 0.25.
		var distanceToMinAnchor = Vector3.Distance(m_SliderAnchor.position, m_MinAnchor.position);

		return distanceToMinAnchor / m_DistanceBetweenMinAndMaxAnchors;
	}

	protected virtual void OnRatioChanged()
	{
		m_SliderAnchor.position = Vector3.Lerp(m_MinAnchor.position, m_MaxAnchor.position, m_CurrentRatio);
	}

	protected void KillTweens()
	{
		if (m_Tween != null)
		{
			m_Tween.Kill();
		}

		// Reset so a later KillTweens does not act on an old tween.
		m_Tween = null;
	}
}
