/*
 * Plays the party music and particle effects while a character stands at the DJ table, and tells
 * listeners when soft-dance music starts or stops. Initialize builds the soft-dance source data.
 * Adding a character starts the looping music, the particles and the notification, and registers
 * that data; removing the character reverses each of these steps. TryPlaySolo plays a solo
 * animation and sound and lowers the party music. A timer ticked from Update then calls SoloDone,
 * which restores the volume and stops the solo. StartPreDestruction and OnDestroy each release the
 * audio and the source data.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// For parties and soft dance
/// </summary>
public class DJTableAnimationAnchorComponent : CharacterAnimationAnchorComponent
{
    /// <summary>
    /// Tag for this table's party music loop. Volume changes and stops find the loop by this tag
    /// together with the object's gameObject.
    /// </summary>
    private const string LOOPING_SFX_TAG = "DJTableParty";
    private const string SOLO_LOOPING_SFX_TAG = "DJTablePartySolo";
    private const string SOLO_SFX_NAME = "BDH_Solo_DJ";
    /// <summary>
    /// Party music volume while a solo plays; SoloDone sets it back to 1.
    /// </summary>
    private const float LOWERED_VOLUME_VALUE = 0.4f;

    [SerializeField, Header("DJ Table CAAC - Components")] private ParticleSystem m_MusicalParticleSystem;

    /// <summary>
    /// Created with zero duration. TryPlaySolo starts it with the solo clip's length, and when it
    /// runs out it calls SoloDone.
    /// </summary>
    private Timer m_SoloTimer = new Timer(0f, false);
    /// <summary>
    /// Blocks a second solo until SoloDone clears it.
    /// </summary>
    private bool m_IsSoloPlaying;
    private SoftDanceAudioSourceData m_SoftDancingAudioSourceData;

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // AudioManager may already be gone during teardown, so the stop is skipped in that case.
        if (!AudioManager.IsInstanceNull)
        {
            AudioManager.Instance.StopLooping3DSFX(LOOPING_SFX_TAG, m_InteractiveObject.gameObject);
        }

        // Null when StartPreDestruction has already cleaned up the source data.
        if (m_SoftDancingAudioSourceData != null)
        {
            m_SoftDancingAudioSourceData.Cleanup();
            m_SoftDancingAudioSourceData = null;
        }

        if (m_SoloTimer != null)
        {
            m_SoloTimer.m_OnDone -= SoloDone;
            m_SoloTimer.Stop();
            m_SoloTimer = null;
        }
    }

    protected override void Update()
    {
        base.Update();

        // The timer only advances through this call, so SoloDone depends on Update running.
        m_SoloTimer.Update();
    }

    private void OnDrawGizmos()
    {
        if (m_SoftDancingAudioSourceData != null)
        {
            m_SoftDancingAudioSourceData.DrawGizmos();
        }
    }

    public override void Initialize(InteractiveObject interactiveObject)
    {
        base.Initialize(interactiveObject);
        // The centre is the object's position at this moment, and the radius comes from the
        // terrace DJ table constant.
        m_SoftDancingAudioSourceData = new SoftDanceAudioSourceData(m_InteractiveObject, GameConstants.SOFT_DANCE_MUSIC_RADIUSES.TERRACE_DJ_TABLE_RADIUS, m_InteractiveObject.transform.position);
        m_SoloTimer.m_OnDone += SoloDone;
        m_SoloTimer.IsHandlingPauseManager = true;
    }

    public override void StartPreDestruction(bool detachGameplayDependencies = false)
    {
        base.StartPreDestruction(detachGameplayDependencies);
        StopMusicAndEffects();
        m_SoftDancingAudioSourceData.Cleanup();
        m_SoftDancingAudioSourceData = null;
    }

    protected override void OnCharacterAdded()
    {
        base.OnCharacterAdded();
        // The base call can leave m_Character null, so music and the notification start only when
        // a character is really present.
        if (m_Character != null)
        {
            PlayMusicAndEffects();
            NotifyEventService(true);
        }
    }

    public override void OnCharacterRemoved()
    {
        base.OnCharacterRemoved();
        StopMusicAndEffects();
        NotifyEventService(false);
    }

    public void TryPlaySolo()
    {
        if (m_Character != null && !m_IsSoloPlaying)
        {
            m_Character.GetInteractiveComponent<CharacterComponent>().CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.SOLO_TERRACE_DJ, true);
            // When music is muted the volume is left alone; SoloDone makes the same check before
            // it restores the volume.
            if (!AudioManager.Instance.IsMusicMuted)
            {
                AudioManager.Instance.SetVolumeLoopingSFX(LOOPING_SFX_TAG, m_InteractiveObject.gameObject, LOWERED_VOLUME_VALUE);
            }

            // Fires 0.05 s before the solo clip ends, so a 3 s clip gives 2.95 s. SoloDone then
            // stops the looping solo sound before it can start over.
            m_SoloTimer.Start(AudioManager.Instance.GetSFXClip(SOLO_SFX_NAME).length - 0.05f);
            ApplicationServices.Instance.AudioService.Play3DLoopingSFXUnderTransform(m_InteractiveObject.gameObject, AudioManager.eSfxType.MUSIC, m_InteractiveObject.gameObject.transform, SOLO_SFX_NAME, null, null, SOLO_LOOPING_SFX_TAG, AudioService.TERRACE_DJ_TABLE_3D_SFX_DATA);
            m_IsSoloPlaying = true;
        }
    }

    private void PlayMusicAndEffects()
    {
        // We pass the the gameObject here because we need the reference to this audio source if the user changes the theme
        ApplicationServices.Instance.AudioService.Play3DLoopingSFXAtPosition(
            m_InteractiveObject.gameObject,
            AudioManager.eSfxType.MUSIC,
            m_InteractiveObject.transform.position,
            "BDH_Music_DanceParty_2",
            "BDH_Music_DanceParty_2",
            "BDH_DJ_Scratch_End",
            LOOPING_SFX_TAG,
            AudioService.TERRACE_DJ_TABLE_3D_SFX_DATA);

        m_MusicalParticleSystem.Play(true);
    }

    private void StopMusicAndEffects()
    {
        m_MusicalParticleSystem.Stop(true);
        AudioManager.Instance.StopLooping3DSFX(LOOPING_SFX_TAG, m_InteractiveObject.gameObject);
    }

    private void NotifyEventService(bool hasEventStarted)
    {
        // The value sent is true for both events, so only the key tells listeners which one
        // happened.
        string eventName = hasEventStarted ? "SoftDanceMusicStarted" : "SoftDanceMusicStopped";
        m_ComponentNotifier.Notify
        (
            new KeyValuePair<string, object>(eventName, true),
            new KeyValuePair<string, object>("SoftDanceMusicSourceData", m_SoftDancingAudioSourceData)
        );

        // Starting registers the source data and stopping unregisters it, which keeps each add and
        // remove pair balanced.
        if(hasEventStarted)
            m_SoftDancingAudioSourceData.RegisterSoftDanceData();
        else
            m_SoftDancingAudioSourceData.UnregisterSoftDanceData();
    }

    private void SoloDone()
    {
        if (!AudioManager.Instance.IsMusicMuted)
        {
            AudioManager.Instance.SetVolumeLoopingSFX(LOOPING_SFX_TAG, m_InteractiveObject.gameObject, 1f);
        }

        AudioManager.Instance.StopLooping3DSFX(SOLO_LOOPING_SFX_TAG, m_InteractiveObject.gameObject);
        // Clearing this lets TryPlaySolo start another solo.
        m_IsSoloPlaying = false;
    }
}
