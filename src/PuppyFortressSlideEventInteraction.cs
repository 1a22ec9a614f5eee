/*
 * Slide event interaction that ends in the puppy fortress ball pit. It starts only if the owning
 * controller is a puppy fortress with a ball-pit controller that has an empty anchor. It reserves
 * the anchor nearest the last waypoint, disables touch, and plays the slide animation, sound and
 * tween. When the tween ends, it plays the drop particles, waits on the end timer, then assigns
 * the character to the pit and stops. Stopping releases the reservation and re-enables the
 * character's anchor and touch.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class PuppyFortressSlideEventInteraction : BasePoolAnimationEventInteraction
{
    protected PuppyFortressFurnitureEventController m_PuppyFortressFurnitureEventController = null;

    public PuppyFortressSlideEventInteraction(Transform animationContainer, Transform animationTransform, Transform animationContainerInitialAnchor, List<Transform> humanAnimationWaypoints)
                                                                                            : base(animationContainer, animationTransform, animationContainerInitialAnchor, humanAnimationWaypoints) { }

    /// <summary>
    /// Stops only when the object leaving the tray is this event's own character.
    /// </summary>
    public override void ProcessCharacterOutOfTray(InteractiveObject characterObject)
    {
        if (m_CharacterComponent != null && m_CharacterComponent.InteractiveObject == characterObject)
        {
            StopEvent();
        }
    }

    protected override void ProcessEventStarted()
    {
        base.ProcessEventStarted();
        DisableCharacterTouch();

        AttachCharacterToAnimationContainer();
        PlayAnimation();
        StartTweenSequence();
        NotifyForReactions(GameEnums.eCharacterReactionDataType.POOL_SLIDING);

        // The character's animation anchor stays disabled for the whole slide; ProcessEventStopped
        // turns it back on.
        m_AnimationAnchorComponent.DisableAnchor = true;
    }

    protected override void ProcessEventStopped()
    {
        base.ProcessEventStopped();

        // All three must be set; if any is missing, the reservation, the anchor flag and touch are
        // left untouched.
        if (m_CharacterComponent != null && m_PuppyFortressFurnitureEventController != null && m_AnimationAnchorComponent != null)
        {
            m_CharacterComponent.IsInConversation = false;
            m_PuppyFortressFurnitureEventController.BallpitResurfaceController.UnReserveAnchorForCharacter(m_CharacterComponent);
            m_AnimationAnchorComponent.DisableAnchor = false;
            EnableCharacterTouch();
        }
    }

    protected void NotifyForReactions(GameEnums.eCharacterReactionDataType reactionDataType)
    {
        // Reactions last 85% of the slide tween, so a 2.0 second slide gives 1.7 seconds.
        float reactionDuration = GetAnimationTweenSequenceDuration() * 0.85f;
        CharacterReactionData characterReactionData = new CharacterReactionData(reactionDataType, m_CharacterComponent.InteractiveObject, string.Empty, false, reactionDuration, m_CharacterAnimationTransform, GameEnums.eLookAtBehaviour.UNLIMITED, 0f, m_CharacterComponent.InteractiveObject.transform, GameEnums.eLookAtBehaviour.LIMITED_FORWARD);
        m_EventNotifier.Notify(new KeyValuePair<string, object>("CharacterReactionData", characterReactionData));
    }

    protected override bool VerifyFEC()
    {
        // The as-cast yields null for any other controller type, which fails verification below.
        m_PuppyFortressFurnitureEventController = m_InitializationParameters[INIT_FEC_OBJECT] as PuppyFortressFurnitureEventController;

        if (m_PuppyFortressFurnitureEventController == null || m_PuppyFortressFurnitureEventController.BallpitResurfaceController == null)
        {
            return false;
        }

        // Refuses to start when every ball-pit anchor is occupied, so a slide never begins without
        // a place to land.
        if (!m_PuppyFortressFurnitureEventController.BallpitResurfaceController.HasEmptyCharacterAnimationAnchor())
        {
            return false;
        }

        return true;
    }

    protected override void ReserveAnchorForCharacter()
    {
        // The last waypoint is treated as the landing point, so the waypoint list must not be
        // empty; the reservation result is not checked.
        m_PuppyFortressFurnitureEventController.BallpitResurfaceController.TryReserveAnchorForCharacter(m_CharacterComponent, m_AnimationWaypoints[m_AnimationWaypoints.Count - 1].position);
    }

    protected override void PlayAnimation()
    {
        m_CharacterComponent.CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.SLIDE_START);

        // Characters with no species entry still get the slide trigger but no sound; only human,
        // dog and cat have slide sounds.
        if (GameConstants.CHARACTER_TO_SPECIES.ContainsKey(m_CharacterComponent.CharacterName))
        {
            GameEnums.eSpeciesType characterSpecies = GameConstants.CHARACTER_TO_SPECIES[m_CharacterComponent.CharacterName];
            if (characterSpecies == GameEnums.eSpeciesType.HUMAN)
            {
                AudioManager.Instance.Play3DSFXUnderTransform(m_AnimationAnchorComponent.gameObject, AudioManager.eSfxType.SFX, m_AnimationAnchorComponent.transform, "BDH_Patio_HumanSlide", AudioService.IN_GAME_3D_SFX_DATA);
            }
            else if (characterSpecies == GameEnums.eSpeciesType.DOG)
            {
                AudioManager.Instance.Play3DSFXUnderTransform(m_AnimationAnchorComponent.gameObject, AudioManager.eSfxType.SFX, m_AnimationAnchorComponent.transform, "BDH_Garden_PuppySlide", AudioService.IN_GAME_3D_SFX_DATA);
            }
            else if (characterSpecies == GameEnums.eSpeciesType.CAT)
            {
                AudioManager.Instance.Play3DSFXUnderTransform(m_AnimationAnchorComponent.gameObject, AudioManager.eSfxType.SFX, m_AnimationAnchorComponent.transform, "BDH_Garden_CatSlide", AudioService.IN_GAME_3D_SFX_DATA);
            }
        }
    }

    /// <summary>
    /// The drop particles play when the slide tween finishes, and landing is deferred until the
    /// end-wait timer completes.
    /// </summary>
    protected override void OnTweenAnimationComplete()
    {
        m_PuppyFortressFurnitureEventController.BallpitResurfaceController.PlayDropParticleSystem();
        m_AnimationEndWaitTimer.Restart();
    }

    protected override void OnAnimationEndWaitTimerCompleted()
    {
        // Assigns the character to the anchor reserved for it, falling back to any empty anchor,
        // before touch is restored and the event stops.
        m_PuppyFortressFurnitureEventController.BallpitResurfaceController.AssignCharacter(m_CharacterComponent);
        EnableCharacterTouch();
        StopEvent();
    }
}
