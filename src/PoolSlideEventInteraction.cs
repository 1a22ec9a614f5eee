/*
 * Drives a character down a pool slide: it picks a human or animal waypoint path, plays the start
 * trigger and a species sound, starts the tween, and runs two timers. After 1.8 s one timer places
 * a dive splash at the water surface and the other stops the slide's particle effect. While the
 * event runs, the anchor is disabled and character touch is off; stopping re-enables both and
 * releases the character's resurface anchor. TryInitializeEventInteraction must run before each
 * start, because it rebuilds the path and rebinds the timer callbacks that CleanUp clears.
 */
using System.Collections.Generic;
using UnityEngine;

// PoolSlideEventInteraction
public class PoolSlideEventInteraction : BasePoolAnimationEventInteraction
{
    // CONSTANTS
    protected const float WATER_SPLASH_TIMER_DURATION = 1.8f;
    protected const float WATER_SLIDE_SPLASH_TIMER_DURATION = 1.8f;
    private const float CUSTOM_ANIMATION_END_WAIT_TIME = 0.25f;
    private const float WATER_SPLASH_OFFSET_Z = -2.0f;

    // VARIABLES
    // COMPONENTS
    protected ParticleSystem m_SlideSplash;

    // CACHED
    protected Timer m_WaterSplashTimer = new Timer(WATER_SPLASH_TIMER_DURATION, false);
    protected Timer m_SlideSplashTimer = new Timer(WATER_SLIDE_SPLASH_TIMER_DURATION, false);
    private List<List<Transform>> m_PossiblePaths = new List<List<Transform>>();
    
    // CONSTRUCTORS
    public PoolSlideEventInteraction(Transform animationContainer,
                                     Transform animationTransform,
                                     Transform animationContainerInitialAnchor,
                                     List<Transform> humanAnimationWaypoints,
                                     List<Transform> animalAnimationWaypoints,
                                     ParticleSystem slideSplash = null) : base(animationContainer, animationTransform, animationContainerInitialAnchor, humanAnimationWaypoints)
    {
        // The splash effect is optional; when given, it is re-parented to the animation container
        // at its origin so it moves with the slide, and stopped so it only plays once the event
        // starts.
        if (slideSplash != null)
        {
            m_SlideSplash = slideSplash;
            m_SlideSplash.transform.parent = animationContainer;
            m_SlideSplash.transform.localPosition = Vector3.zero;

            m_SlideSplash.Stop();
        }

        // Index 0 holds the human path and index 1 the animal path; both are copies, so later
        // changes to the caller's lists do not affect them. Only the human list is passed to the
        // base.
        m_PossiblePaths.Add(new List<Transform>(humanAnimationWaypoints));
        m_PossiblePaths.Add(new List<Transform>(animalAnimationWaypoints));

        m_AnimationEndWaitTimer = new Timer(CUSTOM_ANIMATION_END_WAIT_TIME, false);
    }
    
    // PUBLIC METHODS
    // INTERACTIVE OBJECT
    public override bool TryInitializeEventInteraction(params KeyValuePair<string, object>[] parameters)
    {
        bool successfullyInitialized = base.TryInitializeEventInteraction(parameters);
        if (successfullyInitialized == false)
        {
            return successfullyInitialized;
        }

        // The path is rebuilt on every initialisation, so the same instance can serve a human and
        // then an animal.
        m_AnimationWaypoints.Clear();

        // Any character that is not an AnimalCharacterComponent, including a null one, takes the
        // human path.
        if (m_CharacterComponent as AnimalCharacterComponent == null)
        {
            for (int i = 0; i < m_PossiblePaths[0].Count; i++)
            {
                m_AnimationWaypoints.Add(m_PossiblePaths[0][i]);
            }
        }
        else
        {
            for (int i = 0; i < m_PossiblePaths[1].Count; i++)
            {
                m_AnimationWaypoints.Add(m_PossiblePaths[1][i]);
            }
        }

        // cacheing starting position of the animation since we should not modify the waypoints
        m_CharacterAnimationTransformInitialAnchor.position = m_AnimationWaypoints[0].position;
        // Needs at least one waypoint in the chosen path, or indexing element 0 throws.
        m_CharacterAnimationTransformInitialAnchor.eulerAngles = m_AnimationWaypoints[0].eulerAngles;

        ResetAnimationContainer();

        // Callbacks are bound here rather than in the constructor because CleanUp sets them back
        // to null.
        m_WaterSplashTimer.m_OnDone = OnSplashTimerEnded;
        m_WaterSplashTimer.IsHandlingPauseManager = true;
        m_SlideSplashTimer.m_OnDone = StopSplashParticles;
        m_SlideSplashTimer.IsHandlingPauseManager = true;

        return successfullyInitialized;
    }

    public override void Recycle()
    {
        // ProcessEventRecycled runs before the timers stop and before base.Recycle.
        ProcessEventRecycled();

        m_WaterSplashTimer.Stop();
        m_SlideSplashTimer.Stop();
        StopSplashParticles();

        base.Recycle();
    }

    public override void CleanUp()
    {
        m_WaterSplashTimer.Stop();
        m_WaterSplashTimer.m_OnDone = null;

        m_SlideSplashTimer.Stop();
        m_SlideSplashTimer.m_OnDone = null;

        base.CleanUp();
    }

    public override void ProcessCharacterOutOfTray(InteractiveObject characterObject)
    {
        // Ignores objects leaving the tray unless it is the character currently on the slide.
        if (m_CharacterComponent != null &&
            m_CharacterComponent.InteractiveObject == characterObject)
        {
            StopEvent();
        }
    }

    protected override void ProcessEventStarted()
    {
        base.ProcessEventStarted();

        // Touch is disabled and the character attached to the container before the animation and
        // tween start.
        DisableCharacterTouch();
        AttachCharacterToAnimationContainer();
        PlayAnimation();
        StartTweenSequence();
        PlaySplashParticles();
        m_WaterSplashTimer.Start();
        m_SlideSplashTimer.Start();
        NotifyForReactions(GameEnums.eCharacterReactionDataType.POOL_SLIDING);

        // disables the animation point while sitting on it so no other animation can interfere with this one.
        m_AnimationAnchorComponent.DisableAnchor = true;
    }   

    protected override void ProcessEventStopped()
    {
        // If any of these references is null, nothing runs, including base.ProcessEventStopped, so
        // the anchor stays disabled and touch stays off.
        if (m_WaterSplashTimer != null &&
            m_SlideSplashTimer != null &&
            m_PoolBasedFurnitureEventController != null &&
            m_AnimationAnchorComponent != null)
        {
            base.ProcessEventStopped();

            m_WaterSplashTimer.Stop();
            // Stop is followed by Reset so the next start runs the full 1.8 s again.
            m_WaterSplashTimer.Reset();
            m_SlideSplashTimer.Stop();
            m_SlideSplashTimer.Reset();
            m_PoolBasedFurnitureEventController.PoolResurfaceController.UnReserveAnchorForCharacter(m_CharacterComponent);

            // reenable the animation point after the event has been finished.
            m_AnimationAnchorComponent.DisableAnchor = false;
            
            EnableCharacterTouch();
        }
    }

    public override void UpdateEvent()
    {
        base.UpdateEvent();

        // The timers only advance when UpdateEvent is called, so their 1.8 s is counted in these
        // calls.
        m_WaterSplashTimer.Update();
        m_SlideSplashTimer.Update();
    }

    // PROTECTED METHODS
    protected override void NotifyForReactions(GameEnums.eCharacterReactionDataType reactionDataType)
    {
        // value to tween, so it looks like the character reactions start before the end of the interaction
        float reactionDuration = GetAnimationTweenSequenceDuration() * 0.85f;
        CharacterReactionData reactionData = new CharacterReactionData(reactionDataType,
                                                                       m_CharacterComponent.InteractiveObject, 
                                                                       string.Empty, 
                                                                       false, 
                                                                       reactionDuration,
                                                                       m_CharacterAnimationTransform, 
                                                                       GameEnums.eLookAtBehaviour.UNLIMITED,
                                                                       0.0f,
                                                                       m_CharacterComponent.InteractiveObject.transform,
                                                                       GameEnums.eLookAtBehaviour.LIMITED_FORWARD);
        m_EventNotifier.Notify(new KeyValuePair<string, object>("CharacterReactionData", reactionData));
    }

    protected override void PlayAnimation()
    {
        m_CharacterComponent.CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.POOL_SLIDE_START, true);

        // Characters missing from the species map, or of another species, still play the slide
        // trigger but get no sound.
        if (GameConstants.CHARACTER_TO_SPECIES.ContainsKey(m_CharacterComponent.CharacterName))
        {
            GameEnums.eSpeciesType species = GameConstants.CHARACTER_TO_SPECIES[m_CharacterComponent.CharacterName];
            if (species == GameEnums.eSpeciesType.HUMAN)
            {
                AudioManager.Instance.Play3DSFXUnderTransform(m_AnimationAnchorComponent.gameObject, AudioManager.eSfxType.SFX, m_AnimationAnchorComponent.transform, "BDH_Patio_HumanSlide", AudioService.IN_GAME_3D_SFX_DATA);
            }
            else if (species == GameEnums.eSpeciesType.DOG)
            {
                AudioManager.Instance.Play3DSFXUnderTransform(m_AnimationAnchorComponent.gameObject, AudioManager.eSfxType.SFX, m_AnimationAnchorComponent.transform, "BDH_Patio_PuppySlide", AudioService.IN_GAME_3D_SFX_DATA);
            }
            else if (species == GameEnums.eSpeciesType.CAT)
            {
                AudioManager.Instance.Play3DSFXUnderTransform(m_AnimationAnchorComponent.gameObject, AudioManager.eSfxType.SFX, m_AnimationAnchorComponent.transform, "BDH_Patio_CatSlide", AudioService.IN_GAME_3D_SFX_DATA);
            }
        }
    }

    // PRIVATE METHODS
    protected void OnSplashTimerEnded()
    {
        // If the water handler returns no particle system for this type, no splash is shown.
        ParticleSystem splashParticles = m_PoolBasedFurnitureEventController.WaterHandler.GetWaterVFX(WaterHandler.eWaterVFXType.DIVE_SPLASH_1);
        if (splashParticles != null)
        {
            Vector3 currentPosition = m_CharacterComponent.InteractiveObject.transform.position;
            Vector3 waterPlanePos = m_PoolBasedFurnitureEventController.WaterHandler.WaterPlanePosition;
            // Keeps the character's x, takes the water plane's y and shifts z by -2, e.g.
            // character (1, 0.5, 4) with water y 0.2 gives (1, 0.2, 2).
            Vector3 newPosition = new Vector3(currentPosition.x, waterPlanePos.y, currentPosition.z + WATER_SPLASH_OFFSET_Z);
            splashParticles.transform.position = newPosition;
            splashParticles.Play();
        }        
    }

    /// <summary>
    /// Does nothing when no splash effect was passed to the constructor, as does
    /// StopSplashParticles.
    /// </summary>
    protected void PlaySplashParticles()
    {
        if (m_SlideSplash != null)
        {
            m_SlideSplash.Play();
        }
    }

    protected void StopSplashParticles()
    {
        if (m_SlideSplash != null)
        {
            m_SlideSplash.Stop();
        }
    }
}
