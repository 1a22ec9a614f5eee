/*
 * Runs a diving-board event for one character in a pool. On initialization it picks a random
 * DivingData entry that accepts the character. When the event starts, it parents the character to
 * the board, triggers the character and board animations, sends a delayed reaction notice and
 * starts a wait timer. When that timer fires, the board bounces, the base class tween carries the
 * character to the water surface and a species-specific dive sound plays. On tween completion a
 * splash is placed on the water plane under the character and a second path tween runs, after
 * which the base end-wait timer restarts; stopping releases the resurface anchor and returns the
 * board to idle.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class DivingBoardEventInteraction : BasePoolAnimationEventInteraction
{
    #region Animation Trigger Consts
    /// <summary>
    /// These strings must match the trigger parameters and the idle state name in the board's
    /// Animator; the stop handler resets both triggers and replays this state.
    /// </summary>
    private const string DIVING_BOARD_DOWN_ANIMATION_TRIGGER = "BoardDown";
    private const string DIVING_BOARD_BOUNCE_ANIMATION_TRIGGER = "BoardBounce";
    private const string DIVING_BOARD_IDLE_STATE = "Idle";
    #endregion Animation Trigger Consts

    // Animation Assets
    private Animator m_DivingBoardAnimationController;

    // On-scene instances
    private Transform m_DivingBoardCharacterAnchor;

    /// <summary>
    /// Set by SelectRandomEligibleData during initialization; every timing, waypoint, ease and
    /// blend value used later is read from it, so it must be non-null before the event starts.
    /// </summary>
    private DivingData m_CurrentDivingData;
    private List<DivingData> m_DivingDatas = new List<DivingData>();
    /// <summary>
    /// Scratch list rebuilt on every selection so that one random index can be drawn from only the
    /// accepted entries.
    /// </summary>
    private List<DivingData> m_EligibleDatas = new List<DivingData>();

    /// <summary>
    /// Counts down the selected data's StartJumpingAnimationtime after the event starts, then calls
    /// OnStartJumpingWaitTimerDone.
    /// </summary>
    private Timer m_StartJumpingWaitTimer = new Timer(0f, false);

    public DivingBoardEventInteraction(Transform animationContainer, Transform animationTransform,
                                        Transform animationContainerInitialAnchor,
                                        List<Transform> animationWaypoints,
                                        Animator divingBoardAnimationController, Transform divingBoardCharacterAnchor,
                                        List<DivingData> divingDatas) :
                                        
        base(animationContainer, animationTransform,
             animationContainerInitialAnchor,
             animationWaypoints)
    {
        m_DivingBoardAnimationController = divingBoardAnimationController;
        m_DivingBoardCharacterAnchor = divingBoardCharacterAnchor;

        // Holds the caller's list itself, not a copy, so the Clear in ProcessEventCleanUp empties
        // the caller's list too.
        m_DivingDatas = divingDatas;
        // Capacity equals the full data count, the most entries that can ever be eligible.
        m_EligibleDatas = new List<DivingData>(m_DivingDatas.Count);

    }

    #region BasePoolAnimationEventInteraction Methods

    public override bool TryInitializeEventInteraction(params KeyValuePair<string, object>[] parameters)
    {
        bool hasBaseInitialized = base.TryInitializeEventInteraction(parameters);

        if (!hasBaseInitialized)
        {
            return false;
        }

        // Needs m_CharacterComponent, which the base initialization is expected to have set; at
        // least one data entry must accept the character, or indexing the empty eligible list
        // throws.
        SelectRandomEligibleData();

        // Example: a StartJumpingAnimationtime of 1.2 leaves 1.2 seconds of dive-start animation
        // before the bounce and the jump tween.
        m_StartJumpingWaitTimer.StartTime = m_CurrentDivingData.StartJumpingAnimationtime;
        m_StartJumpingWaitTimer.IsHandlingPauseManager = true;
        // Added with +=, so each initialization adds another subscription; ProcessEventRecycled
        // sets m_OnDone to null to drop them.
        m_StartJumpingWaitTimer.m_OnDone += OnStartJumpingWaitTimerDone;

        return true;
    }

    public override void UpdateEvent()
    {
        base.UpdateEvent();
        // The jump timer only advances here, so it fires only while the owner keeps calling
        // UpdateEvent.
        m_StartJumpingWaitTimer.Update();
    }

    public override void ProcessCharacterOutOfTray(InteractiveObject characterObject)
    {
        // Only the character doing this dive ends the event; removing any other character from the
        // tray is ignored.
        if (m_CharacterComponent != null && m_CharacterComponent.InteractiveObject == characterObject)
        {
            StopEvent();
        }
    }

    protected override void ProcessEventStarted()
    {
        base.ProcessEventStarted();

        // Touch is disabled and the character parented to the board before any animation is
        // triggered, so the character cannot be grabbed mid-dive.
        DisableCharacterTouch();
        AttachCharacterToAnimationContainer();

        PlayAnimation();
        NotifyForReactions(GameEnums.eCharacterReactionDataType.POOL_DIVING);

        // Restarted after the trigger calls so the wait is measured from the moment the dive-start
        // animation begins.
        m_StartJumpingWaitTimer.Restart();

        // components initialized at the data registry time
        m_AnimationAnchorComponent.DisableAnchor = true;
    }

    protected override void ProcessEventStopped()
    {
        // cases that can be out of order
        if (m_StartJumpingWaitTimer != null && m_PoolBasedFurnitureEventController != null && m_AnimationAnchorComponent != null && m_DivingBoardAnimationController != null)
        {
            base.ProcessEventStopped();
            m_StartJumpingWaitTimer.Stop();
            m_StartJumpingWaitTimer.Reset();

            // Frees whatever resurface anchor is reserved for this character so the pool
            // controller can give it to someone else.
            m_PoolBasedFurnitureEventController.PoolResurfaceController.UnReserveAnchorForCharacter(m_CharacterComponent);
            m_AnimationAnchorComponent.DisableAnchor = false;
            // components are removed when the character reset is done

            EnableCharacterTouch();

            // Pending triggers are reset so that a bounce or board-down queued before the stop
            // does not fire later; Play then snaps the board straight to idle.
            m_DivingBoardAnimationController.ResetTrigger(DIVING_BOARD_BOUNCE_ANIMATION_TRIGGER);
            m_DivingBoardAnimationController.ResetTrigger(DIVING_BOARD_DOWN_ANIMATION_TRIGGER);
            m_DivingBoardAnimationController.Play(DIVING_BOARD_IDLE_STATE);
        }      
    }

    protected override void ProcessEventRecycled()
    {
        base.ProcessEventRecycled();
        m_StartJumpingWaitTimer.Stop();
        // Clears every subscription added in TryInitializeEventInteraction, so a reused instance
        // starts with none.
        m_StartJumpingWaitTimer.m_OnDone = null;
    }

    protected override void ProcessEventCleanUp()
    {
        base.ProcessEventCleanUp();

        // Animation Assets
        m_DivingBoardAnimationController = null;

        // On-scene instances
        m_DivingBoardCharacterAnchor = null;

        m_DivingDatas.Clear();
        m_CurrentDivingData = null;
        m_EligibleDatas.Clear();
        // After this the eligible list is null, so this instance cannot be initialized again.
        m_EligibleDatas = null;
    }
    #endregion BasePoolAnimationEventInteraction Methods

    #region Helper Methods

    // select a random valid animation set that can work with the character
    protected void SelectRandomEligibleData()
    {
        m_EligibleDatas.Clear();
        for (int i = 0; i < m_DivingDatas.Count; i++)
        {
            // Each entry decides for itself whether it accepts this character's object.
            if (m_DivingDatas[i].IsObjectAcceptable(m_CharacterComponent.InteractiveObject))
            {
                m_EligibleDatas.Add(m_DivingDatas[i]);
            }
        }

        // Random.Range with int arguments excludes the upper bound; with two eligible entries it
        // returns 0 or 1.
        m_CurrentDivingData = m_EligibleDatas[Random.Range(0, m_EligibleDatas.Count)];
    }

    protected override void NotifyForReactions(GameEnums.eCharacterReactionDataType reactionDataType)
    {
        // The reaction is delayed until the jump wait plus the first tween leg have passed; for
        // example 1.2 + 0.8 gives 2.0 seconds, when the character reaches the water.
        float delayReaction = m_CurrentDivingData.StartJumpingAnimationtime + m_CurrentDivingData.StartToHitWaterSequenceDuration;
        CharacterReactionData reactionData = new CharacterReactionData(reactionDataType,
                                                                       m_CharacterComponent.InteractiveObject,
                                                                       string.Empty, // play immediately
                                                                       false,
                                                                       delayReaction,
                                                                       m_CharacterComponent.InteractiveObject.transform,
                                                                       GameEnums.eLookAtBehaviour.UNLIMITED,
                                                                       0.0f,
                                                                       m_CharacterComponent.InteractiveObject.transform,
                                                                       GameEnums.eLookAtBehaviour.LIMITED_FORWARD
                                                                       );
        
        // The key string must match the one the listeners look up.
        m_EventNotifier.Notify(new KeyValuePair<string, object>(
            "CharacterReactionData", reactionData));
    }

    protected override void AttachCharacterToAnimationContainer()
    {
        base.AttachCharacterToAnimationContainer();
        // The base attach runs first, then the animation transform is re-parented under the
        // board's character anchor and the character is zeroed on it, so it follows the board's
        // bend.
        m_CharacterAnimationTransform.transform.parent = m_DivingBoardCharacterAnchor;
        m_CharacterComponent.InteractiveObject.transform.localPosition = Vector3.zero;
    }
    #endregion Helper Methods

    #region Animation Methods

    protected override void PlayAnimation()
    {
        m_CharacterComponent.CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.DIVE_START, true);
        // The blend value chosen by the selected data picks which dive variant the character
        // plays.
        m_CharacterComponent.CharacterAnimationController.SetAnimatorFloat(GameEnums.eCharacterAnimationFloats.DIVING_ANIMATION_INDEX, m_CurrentDivingData.DiveAnimationBlendValue);
        // The board bends down now and bounces later, when the jump timer fires.
        m_DivingBoardAnimationController.SetTrigger(DIVING_BOARD_DOWN_ANIMATION_TRIGGER);
    }

    protected void OnStartJumpingWaitTimerDone()
    {
        m_DivingBoardAnimationController.SetTrigger(DIVING_BOARD_BOUNCE_ANIMATION_TRIGGER);
        StartTweenSequence();

        // Characters missing from the species map, and species other than these three, dive
        // without a sound.
        if (GameConstants.CHARACTER_TO_SPECIES.ContainsKey(m_CharacterComponent.CharacterName))
        {
            GameEnums.eSpeciesType species = GameConstants.CHARACTER_TO_SPECIES[m_CharacterComponent.CharacterName];
            if (species == GameEnums.eSpeciesType.HUMAN)
            {
                AudioManager.Instance.Play3DSFXUnderTransform(m_DivingBoardCharacterAnchor.gameObject,
                                                      AudioManager.eSfxType.SFX, 
                                                      m_DivingBoardCharacterAnchor.transform,
                                                      "BDH_Patio_PoolDive",
                                                      AudioService.IN_GAME_3D_SFX_DATA);
            }
            else if (species == GameEnums.eSpeciesType.DOG)
            {
                AudioManager.Instance.Play3DSFXUnderTransform(m_DivingBoardCharacterAnchor.gameObject,
                                                      AudioManager.eSfxType.SFX, 
                                                      m_DivingBoardCharacterAnchor.transform,
                                                      "BDH_Patio_PuppyDive",
                                                      AudioService.IN_GAME_3D_SFX_DATA);
            }
            else if (species == GameEnums.eSpeciesType.CAT)
            {
                AudioManager.Instance.Play3DSFXUnderTransform(m_DivingBoardCharacterAnchor.gameObject,
                                                      AudioManager.eSfxType.SFX, 
                                                      m_DivingBoardCharacterAnchor.transform,
                                                      "BDH_Patio_CatDive",
                                                      AudioService.IN_GAME_3D_SFX_DATA);
            }
        }
    }

    protected override float GetAnimationTweenSequenceDuration()
    {
        // These three getters give the base class tween the first leg, from the jump to the water
        // surface, taken from the selected data.
        return m_CurrentDivingData.StartToHitWaterSequenceDuration;
    }

    protected override Vector3[] GetAnimationSequenceWaypointsArray()
    {
        return m_CurrentDivingData.StartToHitSurfaceWaypointsArray;
    }

    protected override Ease GetAnimationSequenceEaseType()
    {
        return m_CurrentDivingData.StartToHitSurfaceEaseType;
    }

    // at the point of hitting the water surface, post-animation tweening
    protected override void OnTweenAnimationComplete()
    {
        // The second leg, below the surface, uses its own ease and duration from the same data.
        Ease ease = m_CurrentDivingData.PostHitSurfaceEaseType;
        float duration = m_CurrentDivingData.PostHitSurfaceDuration;

        // VFX - Water Splash
        ParticleSystem waterSplashParticles = m_PoolBasedFurnitureEventController.WaterHandler.GetWaterVFX(WaterHandler.eWaterVFXType.DIVE_SPLASH_1);

        // A missing splash effect only skips the splash; the second tween still runs.
        if (waterSplashParticles != null)
        {
            Vector3 waterPlane = m_PoolBasedFurnitureEventController.WaterHandler.WaterPlanePosition;
            Vector3 characterPosition = m_CharacterComponent.InteractiveObject.transform.position;
            // The splash takes the character's horizontal position and the water plane's height,
            // so it appears on the surface directly under the character.
            Vector3 splashVFXPosition = new Vector3(characterPosition.x, waterPlane.y, characterPosition.z);
            waterSplashParticles.transform.position = splashVFXPosition;
            waterSplashParticles.Play();
        }

        StartFollowPathSequence(m_CurrentDivingData.PostHitSurfaceWaypointsArray, duration, ease, OnPostHitSurfaceTweenerFinished);
    }

    protected void OnPostHitSurfaceTweenerFinished()
    {
        // Starts the base class end-wait timer only after the second leg finishes.
        m_AnimationEndWaitTimer.Restart();
    }

    #endregion Animation Methods

    private Vector3[] GenerateWaypointArrays(List<Transform> givenWaypointsList)
    {
        // Positions are read once, at call time; later moves of the transforms do not affect the
        // returned array.
        Vector3[] convertedWaypointsArray = new Vector3[givenWaypointsList.Count];

        for (int i = 0; i < givenWaypointsList.Count; i++)
        {
            convertedWaypointsArray[i] = givenWaypointsList[i].position;
        }

        return convertedWaypointsArray;
    }
}
