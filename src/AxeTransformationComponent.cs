/*
 * Runs the axe's chop animation on soil. The base class decides whether an animation runs by
 * setting m_IsAnimating. When it does, this code plays the chop sound, moves the particle anchor
 * to the soil, fires the particles and queues ready and strike tweens on the shared sequence.
 * Separate overrides play pickup and drop sounds.
 */
using UnityEngine;
using DG.Tweening;

public class AxeTransformationComponent : GardenToolTransformationComponent
{
	public override void PlayAnimation(SoilComponent soilComponent, TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType)
	{
		base.PlayAnimation(soilComponent, otherTransformationComponent, actionType);

		if (m_IsAnimating)
        {
            AudioManager.Instance.PlaySFX("BDH_Garden_Axe2Tree");
            SetAnimationOrVFXAnchor(soilComponent, m_ParticleSystemAnchor);
			PlayParticleSystem();

			// Each Join runs its move in parallel with the rotate appended just before it. The
			// strike move uses an elastic ease. The trailing interval is the plain sum of the two
			// percentages in seconds, not scaled by the duration: with 0.3, 0.5 and a duration of
			// 2 that gives 0.6 s, then 1.0 s, then 0.8 s.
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
				.SetEase(Ease.Linear)
			)
			.Join(
				m_AnimationAnchor1.DOLocalMove(m_AnimationActionPosition, m_AnimationActionDurationPercentage * m_AnimationDuration)
				.SetEase(Ease.InOutElastic)
			)
			.AppendInterval(m_AnimationReadyDurationPercentage + m_AnimationActionDurationPercentage);

			// Runs in the same call, right after the tweens are appended, not from a tween
			// completion callback.
			AnimationFinish(soilComponent, otherTransformationComponent, actionType);
		}
	}

	public override void OnDragBegin()
	{
		base.OnDragBegin();

		// The pickup sound plays only when the tool is not already held by the character.
		if (!IsInCharacterHands())
		{
			AudioManager.Instance.PlaySFX("BDH_Garden_ToolPickUP");
		}
	}

	public override void OnMovedToSurface(SurfaceComponent surface)
	{
		base.OnMovedToSurface(surface);

		AudioManager.Instance.PlaySFX("BDH_Garden_ToolDrop");
	}
}
