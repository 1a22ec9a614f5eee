/*
 * Shovel tool that reacts to a drop onto soil: it plays a dig sound, moves the particle anchor
 * onto the soil, and chains a stab-then-dig motion onto the tween sequence the base PlayAnimation
 * creates. AnimationFinish then tweens the anchor back to zero and schedules the soil
 * transformation, while the base completion handler restores interactivity.
 */
using UnityEngine;
using DG.Tweening;

public class ShovelTransformationComponent : GardenToolTransformationComponent
{
    /// <summary>
    /// Plays animation
    /// </summary>
    public override void PlayAnimation(SoilComponent soilComponent, TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType)
    {
        base.PlayAnimation(soilComponent, otherTransformationComponent, actionType);
        if (m_IsAnimating)
        {
            AudioManager.Instance.PlaySFX("BDH_Garden_Dig");
            // The particles are parented to the soil at its adjustment anchor plus
            // m_AnimationAnchorAdjust, so they emit at the soil; StopParticleSystem(true) in
            // OnAnimationDone reattaches them to m_AnimationAnchor1.
            SetAnimationOrVFXAnchor(soilComponent, m_ParticleSystemAnchor);

            // Tweens
            m_TweenSequence.Append(m_AnimationAnchor1.DOLocalRotate(m_AnimationStartRotation, m_AnimationReadyDurationPercentage * m_AnimationDuration).SetEase(Ease.Linear))
                    .Join(m_AnimationAnchor1.DOLocalMove(m_AnimationStartPosition, m_AnimationReadyDurationPercentage * m_AnimationDuration).SetEase(Ease.Linear))
                        .Append(m_AnimationAnchor1.DOLocalMove(m_AnimationActionPosition, m_AnimationActionDurationPercentage * m_AnimationDuration).SetEase(Ease.OutBack)) // stab the item
                        .Join(m_AnimationAnchor1.DOLocalRotate(m_AnimationActionRotation, m_AnimationActionDurationPercentage * 2 * m_AnimationDuration)
                        .SetEase(Ease.Linear))
                        .Join(m_AnimationAnchor1.DOLocalMove(m_AnimationActionPosition + new Vector3(0, 0.35f, 0), m_AnimationActionDurationPercentage * 2 * m_AnimationDuration).SetEase(Ease.Linear))
                        .InsertCallback((m_AnimationReadyDurationPercentage + m_AnimationActionDurationPercentage) * m_AnimationDuration, PlayParticleSystem) // play particle system
                    .Append(m_AnimationAnchor1.DOLocalRotate(m_AnimationStartRotation, m_AnimationReadyDurationPercentage * m_AnimationDuration).SetEase(Ease.Linear))
                    .Join(m_AnimationAnchor1.DOLocalMove(m_AnimationStartPosition, m_AnimationReadyDurationPercentage * m_AnimationDuration).SetEase(Ease.Linear))
                    // pick item up.
                    .Append(m_AnimationAnchor1.DOLocalMove(m_AnimationActionPosition, m_AnimationActionDurationPercentage * 2 * m_AnimationDuration).SetEase(Ease.OutBack)) // dig out the item
                    .Join(m_AnimationAnchor1.DOLocalRotate(m_AnimationActionRotation, m_AnimationActionDurationPercentage * 1 * m_AnimationDuration)
                        .SetEase(Ease.Linear))
                    .Join(m_AnimationAnchor1.DOLocalMove(m_AnimationActionPosition + new Vector3(0, 0.35f, 0), m_AnimationActionDurationPercentage * 1 * m_AnimationDuration).SetEase(Ease.Linear));

            // With duration 1, ready 0.2 and action 0.15, the phases run ready 0–0.2s, stab
            // 0.2–0.5s (its longest join is twice the action share), back 0.5–0.7s, dig 0.7–1.0s,
            // then the 0.15s reset to 1.15s. Particles start at 0.35s, and the zero passed here
            // makes the transformation fire at the full duration, 1.0s.
            AnimationFinish(soilComponent, otherTransformationComponent, actionType, 0.15f, 0, Ease.Linear);
        }
    }

    public override void OnDragBegin()
    {
        base.OnDragBegin();
        // The pickup sound is skipped while the tool is held in a character's hands.
        if (!IsInCharacterHands())
            AudioManager.Instance.PlaySFX("BDH_Garden_ToolPickUP");
    }
}
