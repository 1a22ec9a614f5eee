/*
 * Runs the hoe's animation on soil. When the base class has started an animation, this code fires
 * particles at the soil and queues two ready-then-strike cycles on the first animation anchor,
 * then calls AnimationFinish in the same call. Unlike the axe, it plays no sound and has no drag
 * or drop overrides.
 */
using UnityEngine;
using DG.Tweening;

public class HoeTransformationComponent : GardenToolTransformationComponent
{
	public override void PlayAnimation(SoilComponent soilComponent, TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType)
	{
		base.PlayAnimation(soilComponent, otherTransformationComponent, actionType);

		if (m_IsAnimating)
		{
			SetAnimationOrVFXAnchor(soilComponent, m_ParticleSystemAnchor);
			PlayParticleSystem();

			// Each cycle rotates and moves the anchor together, first to the start pose and then
			// to the action pose; the strike rotation eases OutBack so it overshoots slightly.
			// With a duration of 2, ready 0.25 and action 0.25, each phase lasts 0.5 s and the
			// four phases take 2.0 s in total.
			m_TweenSequence
			.Append(
				m_AnimationAnchor1.DOLocalRotate(m_AnimationStartRotation, m_AnimationReadyDurationPercentage * m_AnimationDuration, RotateMode.Fast)
				.SetEase(Ease.Linear)
			)
			.Join(
				m_AnimationAnchor1.DOLocalMove(m_AnimationStartPosition, m_AnimationReadyDurationPercentage * m_AnimationDuration)
				.SetEase(Ease.Linear)
			)
			.Append(
				m_AnimationAnchor1.DOLocalRotate(m_AnimationActionRotation, m_AnimationActionDurationPercentage * m_AnimationDuration, RotateMode.Fast)
				.SetEase(Ease.OutBack)
			)
			.Join(
				m_AnimationAnchor1.DOLocalMove(m_AnimationActionPosition, m_AnimationActionDurationPercentage * m_AnimationDuration)
				.SetEase(Ease.Linear)
			)
			.Append(
				m_AnimationAnchor1.DOLocalRotate(m_AnimationStartRotation, m_AnimationReadyDurationPercentage * m_AnimationDuration, RotateMode.Fast)
				.SetEase(Ease.Linear)
			)
			.Join(
				m_AnimationAnchor1.DOLocalMove(m_AnimationStartPosition, m_AnimationReadyDurationPercentage * m_AnimationDuration)
				.SetEase(Ease.Linear)
			)
			.Append(
				m_AnimationAnchor1.DOLocalRotate(m_AnimationActionRotation, m_AnimationActionDurationPercentage * m_AnimationDuration, RotateMode.Fast)
				.SetEase(Ease.OutBack)
			)
			.Join(
				m_AnimationAnchor1.DOLocalMove(m_AnimationActionPosition, m_AnimationActionDurationPercentage * m_AnimationDuration)
				.SetEase(Ease.Linear)
			);

			AnimationFinish(soilComponent, otherTransformationComponent, actionType);
		}
	}
}
