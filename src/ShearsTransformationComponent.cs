/*
 * Runs a two-blade snipping animation on soil. The first anchor moves between start and action
 * poses as on the other tools. The second anchor opens to its own configured pose while the first
 * is readying, then closes back to local zero during the strike. This repeats for two snips, and
 * AnimationFinish is called in the same call.
 */
using UnityEngine;
using DG.Tweening;

public class ShearsTransformationComponent : GardenToolTransformationComponent
{
	/// <summary>
	/// This second blade is tweened in every animation with no null check, so it must be assigned
	/// wherever this component can animate.
	/// </summary>
	[SerializeField] protected Transform m_AnimationAnchor2;
	/// <summary>
	/// The second blade's open pose; its closed pose is a local position and rotation of zero.
	/// </summary>
	[SerializeField] protected Vector3 m_AnimationActionPosition2;
	[SerializeField] protected Vector3 m_AnimationActionRotation2;

	public override void PlayAnimation(SoilComponent soilComponent, TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType)
	{
		base.PlayAnimation(soilComponent, otherTransformationComponent, actionType);

		if (m_IsAnimating)
		{
			SetAnimationOrVFXAnchor(soilComponent, m_ParticleSystemAnchor);
			// The particles start first. Then four phases are queued, in which every Join runs in
			// parallel with its phase: open (anchor 1 to start, anchor 2 open), strike (anchor 1
			// to action, anchor 2 closed), then the same pair again. With a duration of 2, ready
			// 0.3 and action 0.2, each open phase takes 0.6 s and each strike 0.4 s, 2.0 s in
			// total.
			PlayParticleSystem();

			//idle zero
			m_TweenSequence
			.Append(
				m_AnimationAnchor1.DOLocalRotate(m_AnimationStartRotation, m_AnimationReadyDurationPercentage * m_AnimationDuration, RotateMode.Fast)
				.SetEase(Ease.Linear)
			)
			.Join(
				m_AnimationAnchor1.DOLocalMove(m_AnimationStartPosition, m_AnimationReadyDurationPercentage * m_AnimationDuration)
				.SetEase(Ease.Linear)
			)
			.Join(
				m_AnimationAnchor2.DOLocalRotate(m_AnimationActionRotation2, m_AnimationReadyDurationPercentage * m_AnimationDuration, RotateMode.Fast)
				.SetEase(Ease.OutQuart)
			)
			.Join(
				m_AnimationAnchor2.DOLocalMove(m_AnimationActionPosition2, m_AnimationReadyDurationPercentage * m_AnimationDuration)
				.SetEase(Ease.OutQuart)
			)
			.Append(
				m_AnimationAnchor1.DOLocalRotate(m_AnimationActionRotation, m_AnimationActionDurationPercentage * m_AnimationDuration, RotateMode.Fast)
				.SetEase(Ease.Linear)
			)
			.Join(
				m_AnimationAnchor1.DOLocalMove(m_AnimationActionPosition, m_AnimationActionDurationPercentage * m_AnimationDuration)
				.SetEase(Ease.Linear)
			)
			.Join(
				m_AnimationAnchor2.DOLocalRotate(Vector3.zero, m_AnimationActionDurationPercentage * m_AnimationDuration, RotateMode.Fast)
				.SetEase(Ease.OutQuart)
			)
			.Join(
				m_AnimationAnchor2.DOLocalMove(Vector3.zero, m_AnimationActionDurationPercentage * m_AnimationDuration)
				.SetEase(Ease.OutQuart)
			)
			.Append(
				m_AnimationAnchor1.DOLocalRotate(m_AnimationStartRotation, m_AnimationReadyDurationPercentage * m_AnimationDuration, RotateMode.Fast)
				.SetEase(Ease.Linear)
			)
			.Join(
				m_AnimationAnchor1.DOLocalMove(m_AnimationStartPosition, m_AnimationReadyDurationPercentage * m_AnimationDuration)
				.SetEase(Ease.Linear)
			)
			.Join(
				m_AnimationAnchor2.DOLocalRotate(m_AnimationActionRotation2, m_AnimationReadyDurationPercentage * m_AnimationDuration, RotateMode.Fast)
				.SetEase(Ease.OutQuart)
			)
			.Join(
				m_AnimationAnchor2.DOLocalMove(m_AnimationActionPosition2, m_AnimationReadyDurationPercentage * m_AnimationDuration)
				.SetEase(Ease.OutQuart)
			)
			.Append(
				m_AnimationAnchor1.DOLocalRotate(m_AnimationActionRotation, m_AnimationActionDurationPercentage * m_AnimationDuration, RotateMode.Fast)
				.SetEase(Ease.Linear)
			)
			.Join(
				m_AnimationAnchor1.DOLocalMove(m_AnimationActionPosition, m_AnimationActionDurationPercentage * m_AnimationDuration)
				.SetEase(Ease.Linear)
			)
			.Join(
				m_AnimationAnchor2.DOLocalRotate(Vector3.zero, m_AnimationActionDurationPercentage * m_AnimationDuration, RotateMode.Fast)
				.SetEase(Ease.OutQuart)
			)
			.Join(
				m_AnimationAnchor2.DOLocalMove(Vector3.zero, m_AnimationActionDurationPercentage * m_AnimationDuration)
				.SetEase(Ease.OutQuart)
			);
			// Called right after queueing, not from a tween completion callback.
			AnimationFinish(soilComponent, otherTransformationComponent, actionType);
		}
	}
}
