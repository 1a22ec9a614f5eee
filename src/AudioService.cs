/*
 * Wraps the AudioManager singleton for gameplay: it plays 3D one-shot and looping sounds while
 * keeping its own lists of the returned handlers, records which voiceovers have already played per
 * session or per save, and ducks the background music. Update runs a throttled pass every 0.3
 * seconds. Each pass first drops finished handlers, then, only while the game scene view is
 * current, refreshes each handler's low-pass filter and picks the music volume from nearby sounds
 * and suppressor objects. Music volume changes go through a single tween that writes back into
 * AudioManager. Listener mute and unmute can apply at once or through a delay timer whose callback
 * Init wires up.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Pelsavia.LifeEvents;

/// <summary>
/// MonoBehaviour that has convience methods for consuming the AudioManager
/// </summary>
public class AudioService : MonoBehaviour
{
    /// <summary>
    /// Maps a life event to its per-floor music table; GetInGameMusic falls back to the default
    /// track for any event that is not a key here.
    /// </summary>
    private static readonly Dictionary<LifeEvent.LifeEventID, GameSceneMusicData> LIFE_EVENT_TO_GAMESCENE_MUSIC_DATA = new Dictionary<LifeEvent.LifeEventID, GameSceneMusicData>(){
                                                                                                                                        { LifeEvent.LifeEventID.CANDLE_NIGHT, LifeEventsMusicData.CandleNight } };

    #region Disable In Tools
    #region Constants
    /// <summary>
    /// Shared source settings handed to the AudioManager play calls; the arguments are forwarded as
    /// they are and interpreted by AudioManager.
    /// </summary>
    public static readonly AudioManager.AudioSourceData IN_GAME_3D_SFX_DATA = new AudioManager.AudioSourceData(false, 1f, 1f, 0.01f, 25f, AudioRolloffMode.Linear);
    
    public static readonly AudioManager.AudioSourceData MUSIC_BAND_3D_SFX_DATA = new AudioManager.AudioSourceData(false, 1f, 1f, 0.01f, 15f, AudioRolloffMode.Linear);
    public static readonly AudioManager.AudioSourceData DANCE_FLOOR_3D_SFX_DATA = new AudioManager.AudioSourceData(false, 1f, 1f, 0.01f, 15f, AudioRolloffMode.Linear);
    public static readonly AudioManager.AudioSourceData TERRACE_DJ_TABLE_3D_SFX_DATA = new AudioManager.AudioSourceData(false, 1f, 1f, 0.01f, 30f, AudioRolloffMode.Linear);
    public static readonly AudioManager.AudioSourceData YOGA_3D_SFX_DATA = new AudioManager.AudioSourceData(false, 1f, 1f, 0.01f, 12f, AudioRolloffMode.Linear);
    public static readonly AudioManager.AudioSourceData ROOM_AMBIENCE_SFX_DATA = new AudioManager.AudioSourceData(false, 2f, 1f, 0f, 25f, AudioRolloffMode.Linear);
    public static readonly AudioManager.AudioSourceData ROOM_AMBIENCE_2D_SFX_DATA = new AudioManager.AudioSourceData(false, 0.25f, 0f, 75f, 75f, AudioRolloffMode.Linear);

    /// <summary>
    /// A public delay value for callers; any value above zero sends SetAudioListenerStatus down the
    /// timer path instead of applying the volume at once.
    /// </summary>
    public const float POST_SCENE_CHANGE_UNMUTE_AUDIO_LISTENER_DELAY_TIME = 0.1f;
    private const float MUSIC_VOLUME_ADJUSTMENT_DURATION = 0.5f;
    /// <summary>
    /// Minimum seconds between the throttled passes in Update; e.g. with the last pass at 10.0 s,
    /// the next one runs on the first frame after 10.3 s.
    /// </summary>
    private const float PROCESS_UPDATE_INTERVAL = 0.3f;

    private const float AUDIO_LISTENER_MUTE_VOLUME = 0f;
    private const float AUDIO_LISTENER_STANDARD_VOLUME = 1f;
    #endregion

    #region Private Members
    /// <summary>
    /// Objects that currently ask for music to be ducked; music stays at the minimum volume while
    /// this list is non-empty, and AddSuppressMusicObject keeps each object in it at most once.
    /// </summary>
    protected List<MonoBehaviour> m_SuppressBackgroundMusicObjects = new List<MonoBehaviour>();
    /// <summary>
    /// Voiceover names already played in this session; only Reset clears them.
    /// </summary>
    private List<string> m_OncePerGameSessionVoiceovers = new List<string>();

    /// <summary>
    /// Tracked one-shot 3D handlers; only BDHAudioSourceHandler instances are kept, and entries are
    /// pruned once they are null or neither playing nor paused.
    /// </summary>
    private List<BDHAudioSourceHandler> m_SFX3DAudioSourceHandlers = new List<BDHAudioSourceHandler>();
    /// <summary>
    /// Tracked looping 3D handlers, pruned when null, stopped, or already playing their end clip.
    /// </summary>
    private List<BDHLoopingSFX3DHandler> m_LoopingSFX3DHanders = new List<BDHLoopingSFX3DHandler>();

    /// <summary>
    /// At most one music fade runs at a time; each new fade kills the current one first.
    /// </summary>
    private DG.Tweening.Tweener m_MusicVolumeAdjustmentTweener;

    private float m_LastProcessUpdateTime;
    /// <summary>
    /// The music volume currently aimed for, either the in-game max or min; UpdateBackgroundMusic
    /// compares against it so that a fade starts only when the aim changes.
    /// </summary>
    private float m_TargetMusicVolume = GameConstants.AudioVolumes.IN_GAME_BACKGROUND_MUSIC_VOLUME_MAX;

    private Timer m_AudioListenerDelaySetTimer = new Timer(0, false);
    /// <summary>
    /// Listener volume captured by the last SetAudioListenerStatus call and applied when the delay
    /// timer finishes.
    /// </summary>
    private float m_NextAudioListenerVolume = 0;
    #endregion

    #region Public Properties
    private bool IsBackgroundMusicSuppressed
    {
        get
        {
            // The null check covers the time after OnDestroy, which sets the list to null.
            return m_SuppressBackgroundMusicObjects != null && m_SuppressBackgroundMusicObjects.Count > 0;
        }
    }
    #endregion
    #endregion

    #region Public Methods
    #region MonoBehaviour Callbacks
    private void Update()
    {
        // Ticked every frame rather than on the throttled pass, so a delayed listener change fires
        // close to its requested time.
        m_AudioListenerDelaySetTimer.Update();

        if (Time.time - m_LastProcessUpdateTime > PROCESS_UPDATE_INTERVAL)
        {
            m_LastProcessUpdateTime = Time.time;

            // Pruning runs before the filter updates because those loops call into each entry
            // without a null check; it also runs outside the game scene so stale handlers don't
            // pile up.
            CleanCurrentlyPlayingAudioSourceHandlers();
            CleanCurrentlyPlayingLooping3DSFXHandlers();

            // Low-pass updates and music ducking apply only while the game scene view is current.
            if (!FlowManager.IsInstanceNull && FlowManager.Instance.CurrentView is GameSceneView)
            {
                UpdateAudioSourceHandlerLowPassFilters();
                UpdateLooping3DSFXHandlerLowPassFilters();
                UpdateBackgroundMusic();
            }
        }
    }
    
    private void OnDestroy()
    {
        // Killing the tween stops it from calling SetMusicVolume on AudioManager after this object
        // is gone.
        StopMusicVolumeAdjustmentTweener();

        if (m_SFX3DAudioSourceHandlers != null)
        {
            m_SFX3DAudioSourceHandlers.Clear();
            m_SFX3DAudioSourceHandlers = null;
        }

        if (m_LoopingSFX3DHanders != null)
        {
            m_LoopingSFX3DHanders.Clear();
            m_LoopingSFX3DHanders = null;
        }

        if (m_SuppressBackgroundMusicObjects != null)
        {
            m_SuppressBackgroundMusicObjects.Clear();
            m_SuppressBackgroundMusicObjects = null;
        }

        if (m_AudioListenerDelaySetTimer != null)
        {
            m_AudioListenerDelaySetTimer.Stop();
            // Dropping the callback keeps a pending delay from setting the listener volume after
            // destruction.
            m_AudioListenerDelaySetTimer.m_OnDone = null;
        }
    }
    #endregion

    public void Init()
    {
        m_TargetMusicVolume = GameConstants.AudioVolumes.IN_GAME_BACKGROUND_MUSIC_VOLUME_MAX;        
        // Applies the max volume at once instead of fading, so music starts from a known level.
        SetMusicVolume(m_TargetMusicVolume);

        // The delayed branch of SetAudioListenerStatus depends on this callback being assigned.
        m_AudioListenerDelaySetTimer.m_OnDone = OnAudioListenerDelaySetTimerDone;
    }

    public void Reset()
    {
        // Only the session voiceovers are reset; the once-per-save flags live in SaveManager and
        // persist.
        m_OncePerGameSessionVoiceovers.Clear();
    }

    public bool CanPlayOncePerSessionVO(string voName)
    {
        // Returns true when the name has not yet been recorded through AddToOncePerGameSessionVOs.
        if (!m_OncePerGameSessionVoiceovers.Contains(voName))
        {
            return true;
        }

        return false; 
    }

    public void AddToOncePerGameSessionVOs(string voName)
    {
        // Duplicate names can be added, but they don't change the answer of
        // CanPlayOncePerSessionVO.
        m_OncePerGameSessionVoiceovers.Add(voName);
    }

    public bool CanPlayOncePerSaveVO(string voName)
    {
        // Only names listed in VO_SAVE_KEYS are tracked; any other name returns false and so is
        // treated as not playable.
        if (GameConstants.CommonSaveManagerKeys.VOS.VO_SAVE_KEYS.Contains(voName))
        {
            // The saved flag is loaded with a default of false, so a voiceover that was never
            // recorded returns true.
            return !SaveManager.Instance.Load(voName, false);
        }

        return false;
    }

    public void AddToOncePerSaveVOs(string voName)
    {
        // Names outside VO_SAVE_KEYS are ignored, which matches CanPlayOncePerSaveVO.
        if (GameConstants.CommonSaveManagerKeys.VOS.VO_SAVE_KEYS.Contains(voName))
        {
            SaveManager.Instance.Save(voName, true);
        }
    }

    public void TryPlayInGameMusic(bool forcePlay = false)
    {
        // Without forcePlay, music that is already playing is left alone; the track is chosen from
        // the active life event and the current floor.
        if (!AudioManager.Instance.IsPlayingMusic || forcePlay)
        {
            string inGameMusicId = GetInGameMusic();

            AudioManager.Instance.SetMusicAsLooping(true);
            // Starts at the current target volume, so a ducked state survives a change of track.
            AudioManager.Instance.PlayMusic(inGameMusicId, m_TargetMusicVolume);
        }
    }

    public void StopMusic()
    {
        AudioManager.Instance.StopMusic();
    }

    public void StopMusic(bool fadeOut)
    {
        AudioManager.Instance.StopMusic(fadeOut);
    }

    /// <summary>
    /// Forwards to AudioManager and tracks the returned handler so it takes part in low-pass
    /// updates and music ducking; the handler is returned even when it isn't tracked.
    /// </summary>
    public AudioSourceHandler Play3DSFXAtPosition(GameObject sfxId, AudioManager.eSfxType sfxType, Vector3 sourcePosition, string audioName, AudioManager.AudioSourceData audioSourceData = null)
    {
        AudioSourceHandler handler = AudioManager.Instance.Play3DSFXAtPosition(sfxId, sfxType, sourcePosition, audioName, audioSourceData);

        TryToRegisterAudioSourceHandlerToList(handler);
        return handler;      
    }

    public AudioSourceHandler Play3DSFXUnderTransform(GameObject sfxId, AudioManager.eSfxType sfxType, Transform parentTransform, string audioName, AudioManager.AudioSourceData audioSourceData = null)
    {
        AudioSourceHandler handler = AudioManager.Instance.Play3DSFXUnderTransform(sfxId, sfxType, parentTransform, audioName, audioSourceData);

        TryToRegisterAudioSourceHandlerToList(handler);
        return handler;        
    }

    /// <summary>
    /// Same as the one-shot wrappers but for begin, loop and end clip sets; handlers tracked here
    /// are the ones ManuallyMute and ManuallyUnmute act on.
    /// </summary>
    public LoopingSFX3DHandler Play3DLoopingSFXAtPosition(GameObject sfxId, AudioManager.eSfxType sfxType, Vector3 sourcePosition, string beginClipName, string loopClipName, string EndClipName, string loopingSFXName, AudioManager.AudioSourceData audioSourceData = null)
    {
        LoopingSFX3DHandler handler = AudioManager.Instance.Play3DLoopingSFXAtPosition(sfxId, sfxType, sourcePosition, beginClipName, loopClipName, EndClipName, loopingSFXName, audioSourceData);

        TryToRegisterLoopingSFX3DHandlerToList(handler);
        return handler;
    }

    public LoopingSFX3DHandler Play3DLoopingSFXUnderTransform(GameObject sfxId, AudioManager.eSfxType sfxType, Transform parentTransform, string beginClipName, string loopClipName, string EndClipName, string loopingSFXName, AudioManager.AudioSourceData audioSourceData = null)
    {
        LoopingSFX3DHandler handler = AudioManager.Instance.Play3DLoopingSFXUnderTransform(sfxId, sfxType, parentTransform, beginClipName, loopClipName, EndClipName, loopingSFXName, audioSourceData);

        TryToRegisterLoopingSFX3DHandlerToList(handler);
        return handler;
    }

    /// <summary>
    /// Runs the pruning step now instead of waiting for the next throttled pass.
    /// </summary>
    public void ForceClean3DAudioHandlers()
    {
        CleanCurrentlyPlayingAudioSourceHandlers();
        CleanCurrentlyPlayingLooping3DSFXHandlers();
    }

    /// <summary>
    /// Only tracked looping handlers are silenced; the looping source's volume is saved as the
    /// single value that ManuallyUnmute later writes to all three sources.
    /// </summary>
    public void ManuallyMute()
    {
        for (int i = 0; i < m_LoopingSFX3DHanders.Count; i++)
        {
            BDHLoopingSFX3DHandler loopingSFXHandler = m_LoopingSFX3DHanders[i];

            if (loopingSFXHandler != null)
            {
                loopingSFXHandler.VolumeBeforeMute = m_LoopingSFX3DHanders[i].LoopingAudioSource.volume;

                loopingSFXHandler.BeginAudioSource.volume = AUDIO_LISTENER_MUTE_VOLUME;
                loopingSFXHandler.LoopingAudioSource.volume = AUDIO_LISTENER_MUTE_VOLUME;
                loopingSFXHandler.EndAudioSource.volume = AUDIO_LISTENER_MUTE_VOLUME;
            }
        }
    }

    public void ManuallyUnmute()
    {
        for (int i = 0; i < m_LoopingSFX3DHanders.Count; i++)
        {
            BDHLoopingSFX3DHandler loopingSFXHandler = m_LoopingSFX3DHanders[i];

            if (loopingSFXHandler != null)
            {
                // All three sources get the looping source's saved volume, so separate begin or
                // end volumes are not brought back.
                float restoreVolume = m_LoopingSFX3DHanders[i].VolumeBeforeMute;

                loopingSFXHandler.BeginAudioSource.volume = restoreVolume;
                loopingSFXHandler.LoopingAudioSource.volume = restoreVolume;
                loopingSFXHandler.EndAudioSource.volume = restoreVolume;
            }
        }
    }

    public void AddSuppressMusicObject(MonoBehaviour newObject)
    {
        // Remove-then-add keeps one entry per object: adding A twice still leaves a count of 1,
        // and a single remove clears it.
        m_SuppressBackgroundMusicObjects.Remove(newObject);    // Remove the object if its already in the list just in case
        m_SuppressBackgroundMusicObjects.Add(newObject);
    }

    public void RemoveSupporessMusicObject(MonoBehaviour objectToRemove)
    {
        m_SuppressBackgroundMusicObjects.Remove(objectToRemove);
    }

    /// <summary>
    /// Each call cancels any pending delayed change, so the latest call wins; e.g. (false, 0.1)
    /// sets the listener to 0 after 0.1 s, while (true) with no delay sets 1 at once.
    /// </summary>
    public void SetAudioListenerStatus(bool isListenerEnabled, float delayTime = 0f, bool isPausedByPauseManager = false)
    {
        m_NextAudioListenerVolume = (isListenerEnabled) ? AUDIO_LISTENER_STANDARD_VOLUME : AUDIO_LISTENER_MUTE_VOLUME;

        m_AudioListenerDelaySetTimer.Stop();
        if (delayTime <= 0f)
        {
            AudioListener.volume = m_NextAudioListenerVolume;
        }
        else
        {
            // Passed through to the timer together with the delay; Timer decides how it uses it.
            m_AudioListenerDelaySetTimer.IsHandlingPauseManager = isPausedByPauseManager;
            m_AudioListenerDelaySetTimer.Start(delayTime);
        }
    }
    #endregion

    #region Private Methods
    private void TryToRegisterAudioSourceHandlerToList(AudioSourceHandler audioSourceHandler)
    {
        if (audioSourceHandler != null)
        {
            // The lists hold BDH types, so a handler that isn't a BDH subclass is not tracked; the
            // Contains check stops a handler from being registered twice.
            BDHAudioSourceHandler castedHandler = audioSourceHandler as BDHAudioSourceHandler;

            if (castedHandler != null && !m_SFX3DAudioSourceHandlers.Contains(castedHandler))
            {
                m_SFX3DAudioSourceHandlers.Add(castedHandler);
            }
        }
    }

    private void TryToRegisterLoopingSFX3DHandlerToList(LoopingSFX3DHandler loopingSFXHandler)
    {
        if (loopingSFXHandler != null)
        {
            BDHLoopingSFX3DHandler castedHandler = loopingSFXHandler as BDHLoopingSFX3DHandler;

            if (castedHandler != null && !m_LoopingSFX3DHanders.Contains(castedHandler))
            {
                m_LoopingSFX3DHanders.Add(castedHandler);
            }
        }
    }

    private void CleanCurrentlyPlayingAudioSourceHandlers()
    {
        // Iterates backwards so that RemoveAt does not skip the element after a removed one.
        for (int i = m_SFX3DAudioSourceHandlers.Count - 1; i >= 0; i--)
        {
            if (m_SFX3DAudioSourceHandlers[i] == null || !m_SFX3DAudioSourceHandlers[i].IsPlayingOrPaused)
            {
                m_SFX3DAudioSourceHandlers.RemoveAt(i);
            }
        }
    }

    private void UpdateAudioSourceHandlerLowPassFilters()
    {
        for (int i = 0; i < m_SFX3DAudioSourceHandlers.Count; i++)
        {
            m_SFX3DAudioSourceHandlers[i].UpdateLowPassFrequency();
        }
    }

    private void CleanCurrentlyPlayingLooping3DSFXHandlers()
    {
        for (int i = m_LoopingSFX3DHanders.Count - 1; i >= 0; i--)
        {
            // An entry that is playing its end clip is already winding down, so it is dropped from
            // the low-pass and ducking checks.
            if (m_LoopingSFX3DHanders[i] == null || !m_LoopingSFX3DHanders[i].IsLoopingSFXPlayingOrPaused ||
               (m_LoopingSFX3DHanders[i].IsLoopingSFXPlayingOrPaused && m_LoopingSFX3DHanders[i].IsEndAudioSourcePlaying))
            {
                m_LoopingSFX3DHanders.RemoveAt(i);
            }
        }
    }

    private void UpdateLooping3DSFXHandlerLowPassFilters()
    {
        for (int i = 0; i < m_LoopingSFX3DHanders.Count; i++)
        {
            m_LoopingSFX3DHanders[i].UpdateLowPassFrequency();
        }
    }

    /// <summary>
    /// Music ducks to the minimum when a suppressor is registered, or when the listener is inside
    /// the maxDistance of a tracked looping sound or a tracked MUSIC-type one-shot that is audible
    /// (clip set and volume above 0). Otherwise it rises to the maximum. E.g. a source 10 units
    /// away with maxDistance 15 counts as nearby, while one 20 units away does not.
    /// </summary>
    private void UpdateBackgroundMusic()
    {
        float nextVolume = m_TargetMusicVolume;
        bool isSoundSourceNearBy = false;

        // Without GameServices the distance checks are skipped, and only suppressors decide.
        if (!GameServices.IsInstanceNull)
        {
            Transform audioListenerTransform = GameServices.Instance.CameraInteractiveObjectService.MainCameraAudioListener.transform;

            // Check if any loopingSFX is close to the camera
            if (m_LoopingSFX3DHanders.Count > 0)
            {
                for (int i = 0; i < m_LoopingSFX3DHanders.Count; i++)
                {
                    AudioSource currentPlayingAudioSource = m_LoopingSFX3DHanders[i].CurrentPlayingAudioSource;

                    if (currentPlayingAudioSource != null && currentPlayingAudioSource.clip != null && currentPlayingAudioSource.volume > 0)
                    {
                        float distance = Vector3.Distance(m_LoopingSFX3DHanders[i].CurrentPlayingAudioSource.transform.position, audioListenerTransform.position);
                        if (currentPlayingAudioSource.maxDistance > distance)
                        {
                            isSoundSourceNearBy = true;
                            break;
                        }
                    }
                }
            }

            // Check if current room has a non looping SFX (music room) and is close to the camera
            if (!isSoundSourceNearBy)
            {
                if (m_SFX3DAudioSourceHandlers.Count > 0)
                {
                    for (int i = 0; i < m_SFX3DAudioSourceHandlers.Count; i++)
                    {
                        AudioSource audioSource = m_SFX3DAudioSourceHandlers[i].AudioSource;

                        if (m_SFX3DAudioSourceHandlers[i].SFXType == AudioManager.eSfxType.MUSIC && audioSource != null && audioSource.clip != null && audioSource.volume > 0)
                        {
                            float distance = Vector3.Distance(audioSource.transform.position, audioListenerTransform.position);
                            if (audioSource.maxDistance > distance)
                            {
                                isSoundSourceNearBy = true;
                                break;
                            }
                        }
                    }
                }
            }
        }
        

        if (isSoundSourceNearBy || IsBackgroundMusicSuppressed)
        {
            nextVolume = GameConstants.AudioVolumes.IN_GAME_BACKGROUND_MUSIC_VOLUME_MIN;
        }
        else
        {
            nextVolume = GameConstants.AudioVolumes.IN_GAME_BACKGROUND_MUSIC_VOLUME_MAX;
        }

        // Fading only when the target changes avoids restarting the tween on every pass.
        if (m_TargetMusicVolume != nextVolume)
        {
            m_TargetMusicVolume = nextVolume;
            AdjustMusicVolume(m_TargetMusicVolume);
        }
    }

    private void AdjustMusicVolume(float newVolume)
    {
        StopMusicVolumeAdjustmentTweener();

        // Fades from AudioManager's current MusicVolume to the target over 0.5 s, so an
        // interrupted fade continues from wherever the last one left off.
        m_MusicVolumeAdjustmentTweener=DOTween.To(() => AudioManager.Instance.MusicVolume, SetMusicVolume, newVolume, MUSIC_VOLUME_ADJUSTMENT_DURATION);
    }

    private void StopMusicVolumeAdjustmentTweener()
    {
        if (m_MusicVolumeAdjustmentTweener != null)
        {
            m_MusicVolumeAdjustmentTweener.Kill(false);

            m_MusicVolumeAdjustmentTweener = null;
        }
    }

    private void SetMusicVolume(float newVolume)
    {
        // Both the property and the setter are updated; the property is what the tween reads as
        // its start value.
        AudioManager.Instance.MusicVolume = newVolume;
        AudioManager.Instance.SetMusicVolume(newVolume);
    }

    /// <summary>
    /// Falls back to the default id unless the active life event has a table here and that table
    /// lists the current floor; the floor index is cast straight to eFloor.
    /// </summary>
    private string GetInGameMusic()
    {
        string musicId = "BDH_Music_InGame";

        LifeEvent.LifeEventID lifeEventID = ApplicationServices.Instance.LifeEventService.ActiveLifeEventID;
        Floor currentFloor = GameServices.Instance.CameraInteractiveObjectService.CurrentFloor;
        GameEnums.eFloor gameEnumFloor = (GameEnums.eFloor) currentFloor.FloorIndex;

        if (LIFE_EVENT_TO_GAMESCENE_MUSIC_DATA.ContainsKey(lifeEventID))
        {
            GameSceneMusicData gameSceneMusicData = LIFE_EVENT_TO_GAMESCENE_MUSIC_DATA[lifeEventID];
            Dictionary<GameEnums.eFloor, string> floorToMusicDictionary = gameSceneMusicData.FloorToMusicDictionary;

            if (floorToMusicDictionary.ContainsKey(gameEnumFloor))
            {
                musicId = floorToMusicDictionary[gameEnumFloor];
            }
        }

        return musicId;
    }

    private void OnAudioListenerDelaySetTimerDone()
    {
        // Applies the value stored by the call that started the timer.
        AudioListener.volume = m_NextAudioListenerVolume;
    }
    #endregion
}
