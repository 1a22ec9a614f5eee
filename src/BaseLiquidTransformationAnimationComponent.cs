/*
 * Drives a liquid pouring animation. Play clears highlights on both objects and returns early when
 * the playing component is the initiator. Otherwise it tints the pour particles with the
 * container's last liquid color, moves and rotates the container toward the other object, and
 * starts a pause-aware timer. When that tween ends the particles play. When the timer set to
 * Duration finishes, CompleteSequence tweens the container back to its start rotation and local
 * origin, stops the particles, runs the base completion callbacks and then raises
 * m_LiquidPourComplete.
 */
using DG.Tweening;
using System;
using UnityEngine;

/// <summary>
/// This class features the fundamental behaviour of a liquid pouring transformation animation. 
/// It exposes common variables the designer will end posing. 
/// Any derived class should implement the specific animation in this fashion.
/// </summary>
public class BaseLiquidTransformationAnimationComponent : BaseTransformationAnimationComponent
{
    protected const float BASE_DURATION = 2.0f;
    protected const float BASE_ROTATE_DURATION = 0.5f;

	/// <summary>
	/// Raised last in CompleteSequence, after the base has already cleared m_AllPlayingDatas and
	/// nulled m_OnPlayComplete.
	/// </summary>
	public Action m_LiquidPourComplete;

	[SerializeField, Header("Liquid TAC - Components")]
	protected ParticleSystem m_LiquidPourParticleSystem = null;
	[SerializeField]
	protected Transform m_LiquidContainer = null;

	[SerializeField]
	protected Vector3 m_PouringPosition = Vector3.zero;
	[SerializeField]
	protected Vector3 m_EndRotation = Vector3.zero;

	[SerializeField]
	protected bool m_UseColorOverLifeTime = false;

	protected Sequence m_PourTween = null;
    protected Timer m_CompleteTimer = new Timer(0f, false);
    protected Vector3 m_StartRotation = Vector3.zero;
    protected Vector3 m_OtherPos = Vector3.zero;

	protected VisualBehaviourComponent m_VisualBehaviorComponent = null;

    protected TransformationAnimationData m_TAData = null;


	protected virtual float Duration
	{
		get { return BASE_DURATION; }
	}

	protected virtual float RotateDuration
	{
		get { return BASE_ROTATE_DURATION; }
	}

    protected virtual void Start()
    {
        // The rest rotation is captured only once, here, and DoEndTween returns to it, so the
        // container must be in its rest pose at Start.
        m_StartRotation = m_LiquidContainer.localEulerAngles;
        m_CompleteTimer.m_OnDone += CompleteSequence;
        m_CompleteTimer.IsHandlingPauseManager = true;
        // Duration is read only here, so an override must already return its final value by Start.
        m_CompleteTimer.StartTime = Duration;
    }

	protected override void Update()
	{
		base.Update();

        m_CompleteTimer.Update();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        m_CompleteTimer.Stop();
        m_CompleteTimer.m_OnDone -= CompleteSequence;
        m_CompleteTimer = null;

        KillTween();
    }

	public override void Play(TransformationAnimationData currentData, TransformationComponent playingTransformComponent)
	{
		base.Play(currentData, playingTransformComponent);

		// Remove highlight from the liquid container and the other container.
		VisualBehaviourComponent vizCmp = playingTransformComponent.InteractiveObject.GetInteractiveComponent<VisualBehaviourComponent>();
		if (vizCmp != null)
		{
			vizCmp.SetHighLightMode(false, GameEnums.eVisualHighlightType.NONE, InteractiveObjectHighlight.eHighlightType.DEFAULT);
		}
		vizCmp = currentData.InitiatorTransformationComponent.InteractiveObject.GetInteractiveComponent<VisualBehaviourComponent>();
		if (vizCmp != null)
		{
			vizCmp.SetHighLightMode(false, GameEnums.eVisualHighlightType.NONE, InteractiveObjectHighlight.eHighlightType.DEFAULT);
		}

		// The initiator side only loses its highlight; only the other component actually pours.
		if (currentData.InitiatorTransformationComponent == playingTransformComponent)
		{
			return;
		}

		LiquidContainerTransformationComponent containerTransformComponent = playingTransformComponent as LiquidContainerTransformationComponent;
		if (containerTransformComponent != null)
		{
			Color containerColor = containerTransformComponent.GetLastLiquidContentColor();
			ParticleSystem.MainModule particleSystemMainModule = m_LiquidPourParticleSystem.main;
			ParticleSystem.MinMaxGradient minMaxGradient = particleSystemMainModule.startColor;
			minMaxGradient.mode = ParticleSystemGradientMode.Color;
			minMaxGradient.color = containerColor;
			particleSystemMainModule.startColor = minMaxGradient;

			if (!m_UseColorOverLifeTime)
			{
				ParticleSystem.ColorOverLifetimeModule particleSystemColorOverLifetimeModule = m_LiquidPourParticleSystem.colorOverLifetime;
				particleSystemColorOverLifetimeModule.enabled = false;
			}
		}

		// The target position is a snapshot, so the pour does not follow the other object if it
		// moves afterwards.
		m_OtherPos = currentData.GetOtherObject(playingTransformComponent).transform.position;
		m_VisualBehaviorComponent = playingTransformComponent.InteractiveObject.GetInteractiveComponent<VisualBehaviourComponent>();
		if (m_VisualBehaviorComponent != null)
		{
            m_VisualBehaviorComponent.SetHighLightMode(false, GameEnums.eVisualHighlightType.NONE, InteractiveObjectHighlight.eHighlightType.DEFAULT);
        }

		DoPourTween();
        // The timer starts together with the tween, so with the defaults the particles run for
        // about 2.0 - 0.5 = 1.5 seconds before CompleteSequence stops them.
        m_CompleteTimer.Start();
    }

	public override float GetSequenceLength()
	{
		return Duration;
	}

	protected virtual void DoPourTween()
	{
		KillTween();

        m_PourTween = DOTween.Sequence();
		// Both tweens are inserted at time 0, so the rotation and the move run in parallel and
		// OnComplete fires after RotateDuration.
		m_PourTween.Insert(0.0f, m_LiquidContainer.DOLocalRotate(m_EndRotation, RotateDuration, RotateMode.Fast))
            .Insert(0.0f, m_LiquidContainer.DOMove(m_OtherPos + m_PouringPosition, RotateDuration, false))
            .OnComplete(PlayParticle);
	}

	protected virtual void DoEndTween()
	{
		KillTween();
        m_PourTween = DOTween.Sequence();
        m_PourTween.Insert(0.0f, m_LiquidContainer.DOLocalRotate(m_StartRotation, RotateDuration, RotateMode.Fast))
            .Insert(0.0f, m_LiquidContainer.DOLocalMove(Vector3.zero, RotateDuration));
	}

	protected virtual void PlayParticle()
    {
		if(m_LiquidPourParticleSystem != null)
        {
			m_LiquidPourParticleSystem.Play();
		}
	}

    protected override void CompleteSequence()
    {
        // Stopping the timer first keeps it from firing CompleteSequence a second time.
        m_CompleteTimer.Stop();
        DoEndTween();
		if(m_LiquidPourParticleSystem != null)
        {
			m_LiquidPourParticleSystem.Stop();
		}
        Stop();
		base.CompleteSequence();

		if (m_LiquidPourComplete != null)
		{
			m_LiquidPourComplete();
		}
	}

	/// <summary>
	/// Both the pour tween and the end tween use m_PourTween, so killing it first keeps only one
	/// sequence alive at a time.
	/// </summary>
	protected void KillTween()
	{
		if (m_PourTween != null)
		{
			m_PourTween.Kill();
			m_PourTween = null;
		}
	}
}
