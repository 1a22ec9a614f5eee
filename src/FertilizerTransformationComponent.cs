/*
 * Plays the fertilizer tool's use animation on a soil. After the shared garden-tool setup, it
 * starts the particles and a sound, then tweens the tool anchor to the start pose and on to the
 * action pose. The particles stop once the full animation duration is reached, and AnimationFinish
 * closes out the animation. Picking the tool up from anywhere other than the character's hands
 * plays a pickup sound.
 */
using DG.Tweening;
using UnityEngine;

public class FertilizerTransformationComponent : GardenToolTransformationComponent
{
    public override void PlayAnimation(SoilComponent soilComponent, TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType)
    {
        base.PlayAnimation(soilComponent, otherTransformationComponent, actionType);

        // Runs only when the base call leaves m_IsAnimating set. Otherwise nothing is played or
        // appended.
        if (m_IsAnimating)
        {
            AudioManager.Instance.PlaySFX("BDH_Garden_FertilizerUsed");

            PlayParticleSystem();

            // The two phases run back to back. For example, with m_AnimationDuration 2, ready 0.3
            // and action 0.5, the start pose is reached at 0.6 s and the action pose at 1.6 s. The
            // callback at 2.0 s then stops the particles, which started at 0 s.
            m_TweenSequence.Append(m_AnimationAnchor1.DOLocalRotate(m_AnimationStartRotation, m_AnimationReadyDurationPercentage * m_AnimationDuration, RotateMode.Fast).SetEase(Ease.Linear))
                          .Join(m_AnimationAnchor1.DOLocalMove(m_AnimationStartPosition, m_AnimationReadyDurationPercentage * m_AnimationDuration).SetEase(Ease.Linear))
                          .Append(m_AnimationAnchor1.DOLocalRotate(m_AnimationActionRotation, m_AnimationActionDurationPercentage * m_AnimationDuration, RotateMode.Fast).SetEase(Ease.Linear))
                          .Join(m_AnimationAnchor1.DOLocalMove(m_AnimationActionPosition, m_AnimationActionDurationPercentage * m_AnimationDuration).SetEase(Ease.Linear))
                          .InsertCallback(m_AnimationDuration, () =>
                          {
                              StopParticleSystem();
                          });

            // Fertilizer waiting time was removed by design which is weird as for all others tools. Set to 0 delay
            AnimationFinish(soilComponent, otherTransformationComponent, actionType, 0f, 0, Ease.Linear);
        }
    }

    public override void OnDragBegin()
    {
        base.OnDragBegin();

        // No pickup sound plays when the drag starts from the character's hands.
        if (!IsInCharacterHands())
        {
            AudioManager.Instance.PlaySFX("BDH_Garden_FetilizerPickUP");
        }
    }
}
