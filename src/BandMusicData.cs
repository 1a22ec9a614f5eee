using UnityEngine;

/// <summary>
/// Data represention of the music tracks that play for each MusicInstrument in the Band
/// </summary>
[System.Serializable]
public class BandMusicData
{
    #region Constants

    /// <summary>
    /// The lowered volume value
    /// </summary>
    protected const float LOWERED_VOLUME_VALUE = 0.4f;

    #endregion

    #region Private members

    /// <summary>
    /// SFX name for the beginning loop
    /// </summary>
    private string m_BeginSFXName;

    /// <summary>
    /// SFX name for the looping piece
    /// </summary>
    private string m_LoopingSFXName;

    /// <summary>
    /// SFX name for the ending piece
    /// </summary>
    private string m_EndSFXName;

    /// <summary>
    /// Tag to identify the looping SFX with
    /// </summary>
    private string m_LoopingSFXTag;

    /// <summary>
    /// Audio source name for the alternate solo
    /// </summary>
    private string m_SoloSFXName;

    /// <summary>
    /// Tag to identify the solo SFX with
    /// </summary>
    private string m_SoloSFXTag;

    /// <summary>
    /// Reference to the associated looping SFX handler for the associated music track
    /// </summary>
    private LoopingSFX3DHandler m_CachedLoopingSFX3DHandler;

    /// <summary>
    /// The attached transform.
    /// </summary>
    private Transform m_AttachedTransform;

    /// <summary>
    /// Reference to the id object for the MusicInstrument that our track belongs to
    /// </summary>
    private GameObject m_LoopingSFXIdObject;

    /// <summary>
    /// Determines whether this instance is solo playing
    /// </summary>
    private bool m_IsSoloPlaying = false;

    /// <summary>
    /// The solo audio source handler.
    /// </summary>
    private LoopingSFX3DHandler m_SoloAudioSourceHandler;

    /// <summary>
    /// The timer for the solo
    /// </summary>
    private Timer m_SoloTimer = new Timer(0f, false);

    #endregion

    #region public properties

    /// <summary>
    /// Gets a value indicating whether this instance is track created.
    /// </summary>
    public bool IsTrackCreated
    {
        get { return m_CachedLoopingSFX3DHandler != null; }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is track created but not playing.
    /// </summary>
    public bool IsTrackCreatedButNotPlaying
    {
        get { return IsTrackCreated && !m_CachedLoopingSFX3DHandler.IsLoopingSFXPlayingOrPaused; }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is track created and attached to a transform.
    /// </summary>
    public bool IsTrackAssigned
    {
        get { return IsTrackCreated && m_AttachedTransform != null; }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is solo playing.
    /// </summary>
    public bool IsSoloPlaying
    {
        get { return m_IsSoloPlaying; }
    }

    #endregion

    /// <summary>
    /// Initializes a new instance of the <see cref="BandMusicData"/> class.
    /// </summary>
    /// <param name="loopingSFXIdObject">Looping object id for our controling looping tracks</param>
    /// <param name="instrumentType">Instrument type.</param>
    /// <param name="beginSFXName">Begin Source Name</param>
    /// <param name="loopingSFXName">Looping Source Name</param>
    /// <param name="endSFXName">End Source Name</param>
    /// <param name="loopingSFXTag">Looping tag</param>
    /// <param name="soloSFXName">Solo SFX name</param>
    public BandMusicData(GameObject loopingSFXIdObject, MusicInstrument.eInstruments instrumentType, string beginSFXName, string loopingSFXName, string endSFXName, string loopingSFXTag, string soloSFXName)
    {
        m_LoopingSFXIdObject = loopingSFXIdObject;
        m_BeginSFXName = beginSFXName;
        m_LoopingSFXName = loopingSFXName;
        m_EndSFXName = endSFXName;
        m_LoopingSFXTag = loopingSFXTag;
        m_SoloSFXName = soloSFXName;
        // The solo uses its own tag so that its pitch, stop and mute can be applied separately
        // from the main loop on the same id object.
        m_SoloSFXTag = m_LoopingSFXTag + "Solo";

        // With pause handling on, the solo timer stays in step with pause, so a pause does not end
        // the solo early.
        m_SoloTimer.IsHandlingPauseManager = true;
        m_SoloTimer.m_OnDone = OnSoloDone;
    }

    #region Public functions

    /// <summary>
    /// Cleans up.
    /// </summary>
    public void CleanUp()
    {
        StopMusicTrack();

        m_AttachedTransform = null;
        m_LoopingSFXIdObject = null;
    }

    /// <summary>
    /// Creates the music track by playing the associated audio sources and retrieving the resulting handler
    /// </summary>
    /// <param name="startMuted">If set to <c>true</c> start the trac muted</param>
    public void CreateMusicTrack(bool startMuted)
    {
        // Any existing track and solo are stopped first, so creating a track again never leaves
        // two loops playing under the same tag.
        StopMusicTrack();

        m_CachedLoopingSFX3DHandler = ApplicationServices.Instance.AudioService.Play3DLoopingSFXUnderTransform(m_LoopingSFXIdObject, AudioManager.eSfxType.MUSIC, m_LoopingSFXIdObject.transform, 
                                                                                                               m_BeginSFXName, m_LoopingSFXName, m_EndSFXName, m_LoopingSFXTag, 
                                                                                                               AudioService.MUSIC_BAND_3D_SFX_DATA);

        SetMuteMusicTrack(startMuted);
    }

    /// <summary>
    /// Sets the mute state for the music track
    /// </summary>
    /// <param name="isMuted">True if audio should be muted</param>
    public void SetMuteMusicTrack(bool isMuted)
    {
        // The global music mute wins, so unmuting a track while music is muted leaves it muted.
        if (!isMuted && AudioManager.Instance.IsMusicMuted) isMuted = true; //respect the global music mute

        // Any mute change ends a solo that is still playing and restores the main volume.
        if (m_IsSoloPlaying)
        {
            m_IsSoloPlaying = false;
            AudioManager.Instance.StopLooping3DSFX(m_SoloSFXTag, m_LoopingSFXIdObject);
            LowerMainTrackVolume(false);

            m_SoloTimer.Stop();
        }

        AudioManager.Instance.SetMuteLoopingSFX(m_LoopingSFXTag, m_LoopingSFXIdObject, isMuted);
    }

    /// <summary>
    /// Stops the music track
    /// </summary>
    public void StopMusicTrack()
    {
        // When no AudioManager exists, the cached handler is kept and IsTrackCreated stays true.
        if (m_CachedLoopingSFX3DHandler != null && !AudioManager.IsInstanceNull)
        {
            AudioManager.Instance.StopLooping3DSFX(m_LoopingSFXTag, m_LoopingSFXIdObject);
            m_CachedLoopingSFX3DHandler = null;
        }
        if (m_IsSoloPlaying && !AudioManager.IsInstanceNull)
        {
            AudioManager.Instance.StopLooping3DSFX(m_SoloSFXTag, m_LoopingSFXIdObject);
            // m_IsSoloPlaying is not cleared here, so after a stop UpdateSoloTimer and SetPitch
            // still treat the solo as playing until a mute change or OnSoloDone resets the flag.
            m_SoloAudioSourceHandler = null;
        }

        m_SoloTimer.Stop();
    }

    /// <summary>
    /// Sets the pitch of the music track and of the solo if it is playing.
    /// </summary>
    /// <param name="newPitch">New pitch</param>
    public void SetPitch(float newPitch)
    {
        if (m_CachedLoopingSFX3DHandler != null)
        {
            AudioManager.Instance.SetPitchLoopingSFX(m_LoopingSFXTag, m_LoopingSFXIdObject, newPitch);
        }
        if (m_IsSoloPlaying)
        {
            AudioManager.Instance.SetPitchLoopingSFX(m_SoloSFXTag, m_LoopingSFXIdObject, newPitch);
        }
    }

    /// <summary>
    /// Attaches the track to a passed transform
    /// </summary>
    /// <param name="newAttachedTransform">New attachedTransform</param>
    public void AttachTrackToTransform(Transform newAttachedTransform)
    {
        m_AttachedTransform = newAttachedTransform;
        UpdateAudioTrackPosition();
    }

    /// <summary>
    /// Detaches the track from associated transform if there was one, and zeros out the audio track's position
    /// </summary>
    public void DetachTrackFromTransform()
    {
        m_AttachedTransform = null;
        if (m_CachedLoopingSFX3DHandler != null)
        {
            m_CachedLoopingSFX3DHandler.transform.localPosition = Vector3.zero;
        }
    }

    /// <summary>
    /// Updates the audio track position if assigned
    /// </summary>
    public void UpdateAudioTrackPosition()
    {
        // The position is written only when it has changed, which avoids moving the transform
        // every frame.
        if (m_CachedLoopingSFX3DHandler != null && m_AttachedTransform != null && m_CachedLoopingSFX3DHandler.transform.position != m_AttachedTransform.position)
        {
            m_CachedLoopingSFX3DHandler.transform.position = m_AttachedTransform.position;
        }
        if (m_IsSoloPlaying && m_SoloAudioSourceHandler != null && m_AttachedTransform != null && m_SoloAudioSourceHandler.transform.position != m_AttachedTransform.position)
        {
            m_SoloAudioSourceHandler.transform.position = m_AttachedTransform.position;
        }
    }

    /// <summary>
    /// Updates the solo timer.
    /// </summary>
    public void UpdateSoloTimer()
    {
        if (m_IsSoloPlaying)
        {
            m_SoloTimer.Update();
        }
    }

    /// <summary>
    /// Plays the solo.
    /// </summary>
    public void PlaySolo()
    {
        // A solo already playing or an empty solo name is ignored, so a second call never restarts
        // the timer or stacks another source.
        if (m_IsSoloPlaying || string.IsNullOrEmpty(m_SoloSFXName))
        {
            return;
        }

        // The main loop is lowered to 0.4 before the solo starts and is restored to 1 in
        // OnSoloDone.
        LowerMainTrackVolume(true);
        m_IsSoloPlaying = true;
        // The timer ends 0.05 s before the clip length, so the looping solo source is stopped
        // before it can wrap around and start again. Example: a 4 s clip stops at 3.95 s.
        // GetSFXClip must return a clip for this name.
        m_SoloTimer.Start(AudioManager.Instance.GetSFXClip(m_SoloSFXName).length - 0.05f);
        m_SoloAudioSourceHandler = ApplicationServices.Instance.AudioService.Play3DLoopingSFXUnderTransform(m_LoopingSFXIdObject, AudioManager.eSfxType.MUSIC, m_LoopingSFXIdObject.transform, 
                                                                                                            m_SoloSFXName, null, null, m_SoloSFXTag, AudioService.MUSIC_BAND_3D_SFX_DATA);        //We use a different tag here, so we can pitch shift the audio source independently.
    }

    /// <summary>
    /// Called when the solo is done.
    /// </summary>
    protected void OnSoloDone()
    {
        m_IsSoloPlaying = false;
        AudioManager.Instance.StopLooping3DSFX(m_SoloSFXTag, m_LoopingSFXIdObject);
        LowerMainTrackVolume(false);
    }

    /// <summary>
    /// Lowers the main track while solo is playing
    /// </summary>
    /// <param name="low">If set to <c>true</c> lower.</param>
    protected void LowerMainTrackVolume(bool low)
    {
        // While music is globally muted, the volume is left untouched, so the track's mute state
        // stays as it is.
        if (!AudioManager.Instance.IsMusicMuted)
        {
            if (low)
            {
                AudioManager.Instance.SetVolumeLoopingSFX(m_LoopingSFXTag, m_LoopingSFXIdObject, LOWERED_VOLUME_VALUE);
            }
            else
            {
                AudioManager.Instance.SetVolumeLoopingSFX(m_LoopingSFXTag, m_LoopingSFXIdObject, 1f);
            }
        }
    }

    #endregion
}
