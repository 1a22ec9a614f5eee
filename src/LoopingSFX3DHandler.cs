/*
 * Runs a three-stage 3D sound effect made of a begin, a looping and an end AudioSource, each a
 * child of this object. ResetHandler reparents and clears all three sources and restores their
 * loop flags. ApplyAudioSourceData then copies one shared set of volume and 3D distance settings
 * onto all three, and SetPitch keeps their pitch in step. The read-only properties check begin,
 * then looping, then end, so an earlier stage wins when more than one is active.
 */
using UnityEngine;
using System;

public class LoopingSFX3DHandler : MonoBehaviour
{

    #region Constants
    private const float DEFAULT_PITCH = 1;
    #endregion

    #region Protected Variables
    [SerializeField]
    protected AudioSource m_BeginAudioSource = null;
    [SerializeField]
    protected AudioSource m_LoopingAudioSource = null;
    [SerializeField]
    protected AudioSource m_EndAudioSource = null;

    protected AudioManager.AudioSourceData m_CurrentAudioSourceData = null;
    protected AudioManager.eSfxType m_SFXType;
    #endregion

    #region Public Properties
    public AudioSource BeginAudioSource
    {
        get { return m_BeginAudioSource; }
    }

    public AudioSource LoopingAudioSource
    {
        get { return m_LoopingAudioSource; }
    }

    public AudioSource EndAudioSource
    {
        get { return m_EndAudioSource; }
    }

    public AudioManager.AudioSourceData AudioSourceData
    {
        get { return m_CurrentAudioSourceData; }
    }

    public AudioManager.eSfxType SFXType
    {
        get { return m_SFXType; }
        set { m_SFXType = value; }
    }

    /// <summary>
    /// Returns the first playing source in begin, looping, end order, or null when none is playing.
    /// Paused sources are not counted here.
    /// </summary>
    public AudioSource CurrentPlayingAudioSource
    {
        get
        {
            if (m_BeginAudioSource.isPlaying)
                return m_BeginAudioSource;

            if (m_LoopingAudioSource.isPlaying)
                return m_LoopingAudioSource;

            if (m_EndAudioSource.isPlaying)
                return m_EndAudioSource;

            return null;
        }
    }

    /// <summary>
    /// A source counts here when it is playing or its timeSamples is above zero, so a paused source
    /// still names its clip. For example, begin paused at sample 4410 returns begin's clip name.
    /// Returns an empty string when no source qualifies.
    /// </summary>
    public string CurrentAudioClipName
    {
        get
        {
            if (m_BeginAudioSource.isPlaying || m_BeginAudioSource.timeSamples > 0)
                return m_BeginAudioSource.clip.name;

            if (m_LoopingAudioSource.isPlaying || m_LoopingAudioSource.timeSamples > 0)
                return m_LoopingAudioSource.clip.name;

            if (m_EndAudioSource.isPlaying || m_EndAudioSource.timeSamples > 0)
                return m_EndAudioSource.clip.name;

            return String.Empty;
        }
    }

    public bool IsLoopingSFXPlayingOrPaused
    {
        get
        {
            bool isBeginAudioActive = m_BeginAudioSource.clip != null && (m_BeginAudioSource.isPlaying || m_BeginAudioSource.timeSamples > 0);
            bool isLoopingAudioActive = m_LoopingAudioSource.clip != null && (m_LoopingAudioSource.isPlaying || m_LoopingAudioSource.timeSamples > 0);
            // Unlike the begin and looping stages, the end source counts only while it is actually
            // playing, so a paused end stage reads as inactive.
            bool isEndAudioActive = m_EndAudioSource.clip != null && m_EndAudioSource.isPlaying;

            return (isBeginAudioActive || isLoopingAudioActive || isEndAudioActive);
        }
    }

    public bool IsEndAudioSourcePlaying
    {
        get
        {
            bool isEndAudioActive = m_EndAudioSource.clip != null && m_EndAudioSource.isPlaying;
            return isEndAudioActive;
        }
    }
    #endregion

    #region Public Methods
    public void ResetHandler(Transform parentTransform = null)
    {
        // Passing null detaches the handler to the scene root. The local values below then zero
        // its position and rotation and set unit scale.
        transform.SetParent(parentTransform, false);
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one;
        transform.localEulerAngles = Vector3.zero;

        ResetAudioSource(m_BeginAudioSource);
        ResetAudioSource(m_LoopingAudioSource);
        ResetAudioSource(m_EndAudioSource);

        // AudioSourceData reads null until ApplyAudioSourceData is called again.
        m_CurrentAudioSourceData = null;

        // ResetAudioSource leaves loop untouched, so the flags are set here so that only the
        // middle stage repeats.
        m_BeginAudioSource.loop = false;
        m_LoopingAudioSource.loop = true;
        m_EndAudioSource.loop = false;
    }

    public void ApplyAudioSourceData(AudioManager.AudioSourceData audioSourceData, bool autoSetLoop = true)
    {
        m_CurrentAudioSourceData = audioSourceData;
        SetAudioSourceData(m_BeginAudioSource, audioSourceData);
        SetAudioSourceData(m_LoopingAudioSource, audioSourceData);
        SetAudioSourceData(m_EndAudioSource, audioSourceData);

        // SetAudioSourceData copies m_IsLooping onto all three sources, so this restores the
        // begin, loop, end pattern. Passing false keeps the data's flag on every source.
        if (autoSetLoop)
        {
            m_BeginAudioSource.loop = false;
            m_LoopingAudioSource.loop = true;
            m_EndAudioSource.loop = false;
        }
    }

    public void SetPitch(float pitch)
    {
        m_BeginAudioSource.pitch = pitch;
        m_LoopingAudioSource.pitch = pitch;
        m_EndAudioSource.pitch = pitch;
    }
    #endregion

    #region Protected Methods
    protected void ResetAudioSource(AudioSource audioSource)
    {
        // Reattaching at zero local offset makes the sound come from wherever the handler is
        // placed.
        audioSource.transform.SetParent(transform, false);
        audioSource.transform.localPosition = Vector3.zero;
        audioSource.transform.localScale = Vector3.one;
        audioSource.transform.localEulerAngles = Vector3.zero;

        audioSource.Stop();
        audioSource.clip = null;
        // Pitch goes back to 1 so an earlier SetPitch call does not carry over.
        audioSource.pitch = DEFAULT_PITCH;
    }

    /// <summary>
    /// Copies loop, volume, rolloff, distances and spatial blend, but leaves clip and pitch
    /// unchanged.
    /// </summary>
    protected void SetAudioSourceData(AudioSource audioSource, AudioManager.AudioSourceData audioSourceData)
    {
        audioSource.loop = audioSourceData.m_IsLooping;
        audioSource.volume = audioSourceData.m_Volume;
        audioSource.rolloffMode = audioSourceData.m_VolumeRolloffMode;
        audioSource.minDistance = audioSourceData.m_MinDistance;
        audioSource.maxDistance = audioSourceData.m_MaxDistance;
        audioSource.spatialBlend = audioSourceData.m_SpatialBlend;
    }
    #endregion
}
