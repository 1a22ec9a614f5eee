/*
 * Plays a fixed half-second sequence on an animation container and calls CompleteSequence when it
 * ends. The container's scale, captured in Start, is restored whenever the sequence is stopped,
 * including on destroy.
 */
using UnityEngine;
using DG.Tweening;

public class TestTransformationAnimationComponent : BaseTransformationAnimationComponent
{
	#region Constants

	private const float SCALE_UP_DURATION = 0.5f;
	private const float SCALE_DOWN_DURATION = 0.5f;
	private const float SHORTENED_DURATION = 0.5f;

	#endregion Constants

	#region Exposed Fields

	[SerializeField]
	[Header("TTAC - Components")]
	private Transform m_AnimationContainer = null;

	#endregion Exposed Fields

	#region Methods

	#region Monobehaviour Callbacks

	private void Start()
	{
		m_InitialLocalScale = m_AnimationContainer.localScale;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		StopAnimationSequence();
	}

	#endregion Monobehaviour Callbacks

	#region Play Specific Methods

	public override void Play(TransformationAnimationData currentData, TransformationComponent playingTransformComponent)
	{
		base.Play(currentData, playingTransformComponent);

		// This resets the scale to the value captured in Start, so the tween below targets the
		// scale the container already has and the sequence acts as a 0.5 second delay before
		// CompleteSequence.
		StopAnimationSequence();

		var localScale = m_AnimationContainer.localScale;

		m_AnimationSequence = DOTween.Sequence();
		m_AnimationSequence.Append(m_AnimationContainer.DOScale(localScale, SCALE_UP_DURATION));
		m_AnimationSequence.OnComplete(CompleteSequence);
	}

	public override float GetSequenceLength()
	{
		// Matches the single appended tween, so callers get the same 0.5 seconds that the sequence
		// actually runs.
		return SCALE_UP_DURATION;
	}

	#endregion Play Specific Methods

	private void StopAnimationSequence()
	{
		if (m_AnimationSequence != null)
		{
			m_AnimationSequence.Kill();
			m_AnimationSequence = null;
		}

		if (m_AnimationContainer != null)
		{
			// Start must have run before this restore; otherwise m_InitialLocalScale is still
			// Vector3.zero and the container is scaled to nothing.
			m_AnimationContainer.localScale = m_InitialLocalScale;
		}
	}

	#endregion Methods

	#region Private fields

	private DG.Tweening.Sequence m_AnimationSequence;

	private Vector3 m_InitialLocalScale = Vector3.zero;

	#endregion Private fields
}
