/*
 * Each tap hands three sound effect clip names to the audio manager's random 3D playback, placed
 * under this button's transform, on top of the base press visuals.
 */
using UnityEngine;

/// <summary>
/// Simple sound button for the DJ table turntable
/// </summary>
public class DJSoundButtonComponent : BaseTapActivityButtonComponent
{
    private readonly string[] CLIPS_TO_PLAY = new string[]
        {"BDH_DJ_FX_1", "BDH_DJ_FX_2", "BDH_DJ_FX_3"};

    /// <summary>
    /// Playback settings are built once and reused for every tap.
    /// </summary>
    private AudioManager.AudioSourceData m_AudioSourceData
        = new AudioManager.AudioSourceData(false, 1, 1, 1, 10, AudioRolloffMode.Linear);

    public override void OnTapped()
    {
        base.OnTapped();

        AudioManager.Instance.PlayRandom3DSFXUnderTransform(CLIPS_TO_PLAY, this.gameObject, AudioManager.eSfxType.SFX, transform, m_AudioSourceData);
    }
}
