/*
 * Seed packet tool that reacts to a drop onto soil: it plays a planting sound, starts its
 * particles, swings its anchor to the start pose, shakes it, and then applies the soil
 * transformation through a timed callback. It only extends the tween sequence that the base
 * PlayAnimation creates, so the base completion handler still resets the soil anchor and restores
 * interactivity.
 */
using UnityEngine;
using DG.Tweening;

public class SeedTransformationComponent : GardenToolTransformationComponent
{
    protected const float SHAKE_STRENGTH = 10.0f;

    /// <summary>
    /// Plays animation
    /// </summary>
    public override void PlayAnimation(SoilComponent soilComponent, TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType)
    {
        base.PlayAnimation(soilComponent, otherTransformationComponent, actionType);
        // When animating is off, the base call has already run OnAnimationDone, which applied the
        // transformation itself.
        if (m_IsAnimating)
        {
            AudioManager.Instance.PlaySFX("BDH_Garden_SeedsPlanted");
            PlayParticleSystem();

            m_TweenSequence.Append(m_AnimationAnchor1.DOLocalRotate(m_AnimationStartRotation, m_AnimationReadyDurationPercentage * m_AnimationDuration).SetEase(Ease.Linear))
                           .Join(m_AnimationAnchor1.DOLocalMove(m_AnimationStartPosition, m_AnimationReadyDurationPercentage * m_AnimationDuration).SetEase(Ease.Linear))
                           .Append(m_AnimationAnchor1.DOShakeRotation(m_AnimationActionDurationPercentage * m_AnimationDuration,
                            new Vector3(0, 0, SHAKE_STRENGTH), (int)SHAKE_STRENGTH, 90.0f, false).SetEase(Ease.Linear));

            // Times count from the start of the sequence. With duration 1, ready 0.3 and action
            // 0.5, the pose ends at 0.3s, the shake runs to 0.8s, and the particles stop and clear
            // at 0.5s.
            m_TweenSequence.InsertCallback(m_AnimationActionDurationPercentage * m_AnimationDuration, () => {
                                                    StopParticleSystem();
                                                });
            m_TweenSequence.InsertCallback(m_AnimationDuration, () => soilComponent.ProcessTransformation(otherTransformationComponent, actionType));
        }
    }

    public override void OnDragBegin()
    {
        base.OnDragBegin();
        AudioManager.Instance.PlaySFX("BDH_Garden_SeedsPickUP");
    }

    public override void OnMovedToSurface(SurfaceComponent surface)
    {
        base.OnMovedToSurface(surface);
        if (!ApplicationServices.Instance.LoadingScreenService.IsShowing)
            AudioManager.Instance.PlaySFX("BDH_Garden_SeedsDrop");
    }
}
