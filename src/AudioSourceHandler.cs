/*
 * Wraps one AudioSource so it can be configured from AudioManager data, tagged with an owner
 * object and sound type, and returned to a neutral state for reuse. ApplyAudioSourceData copies
 * playback settings and remembers the data. ResetHandler undoes it, stopping playback and clearing
 * the clip, data and id.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class AudioSourceHandler : MonoBehaviour
{
    public AudioSource AudioSource
    {
        get { return m_AudioSource; }
    }

    [SerializeField] protected AudioSource m_AudioSource;

    protected GameObject m_SfxId;

    public GameObject SfxId
    {
        get { return m_SfxId; }
        set { m_SfxId = value; }
    }
    
    public bool IsPlayingOrPaused
    {
        get 
        {
            // A paused source reports isPlaying false yet keeps timeSamples above 0, so it still
            // counts; with no clip the result is false.
            return m_AudioSource.clip != null && (m_AudioSource.isPlaying || m_AudioSource.timeSamples > 0);
        }
    }

    protected AudioManager.AudioSourceData m_CurrentAudioSourceData;

    public AudioManager.AudioSourceData AudioSourceData
    {
        get { return m_CurrentAudioSourceData; }
    }

    protected AudioManager.eSfxType m_SFXType;

    public AudioManager.eSfxType SFXType
    {
        get { return m_SFXType; }
        set { m_SFXType = value; }
    }

    protected void OnDestroy()
    {
        m_SfxId = null;
    }

    public void ResetHandler(Transform parentTransform = null)
    {
        // With worldPositionStays false, the local values set below apply directly under the new
        // parent; a null parent moves the object to the scene root.
        transform.SetParent(parentTransform, false);

        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one;
        transform.localEulerAngles = Vector3.zero;

        m_AudioSource.Stop();
        m_AudioSource.clip = null;
        m_CurrentAudioSourceData = null;

        m_SfxId = null;
    }

    public void ApplyAudioSourceData(AudioManager.AudioSourceData audioSourceData)
    {
        m_CurrentAudioSourceData = audioSourceData;
        // Only these six volume and spatial settings are copied; the clip and playback are left to
        // the caller.
        m_AudioSource.loop = audioSourceData.m_IsLooping;
        m_AudioSource.volume = audioSourceData.m_Volume;
        m_AudioSource.rolloffMode = audioSourceData.m_VolumeRolloffMode;
        m_AudioSource.minDistance = audioSourceData.m_MinDistance;
        m_AudioSource.maxDistance = audioSourceData.m_MaxDistance;
        m_AudioSource.spatialBlend = audioSourceData.m_SpatialBlend;
    }
}
