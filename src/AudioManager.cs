/*
 * Keeps one music source plus two pools of handlers that it creates on demand and never destroys:
 * one-shot sources, free while their clip is empty, and three-stage loop handlers, free while
 * their name is null. Play and PlayLooping take a free handler or build a new one, parent it,
 * apply an AudioSourceData and start playback. Update returns finished one-shots to the pool,
 * moves loops through their stages and fades, and restores ducked or fading music. Music needs
 * Initialize, which PlayMusic and SetMusicAsLooping run themselves; before that the other music
 * calls find no source and have no effect.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Plays the app's audio by clip name: music (Resources/Audio/Music), 2D and 3D sound effects
/// (Resources/Audio/SFX) and looping effects made of a begin, a looping and an end clip. 3D sounds
/// are keyed by the object that asked for them (the sfx id) and follow a transform or stay at a
/// position. Finished sources go back to a pool.
/// </summary>
public class AudioManager : SingletonComponent<AudioManager>
{
	/// <summary>
	/// Only MUSIC changes behaviour here: it loads clips from the music folder and is muted while
	/// m_IsMusicMuted is set. SFX and VO both load from the SFX folder.
	/// </summary>
	public enum eSfxType { SFX, MUSIC, VO }

	/// <summary>
	/// Playback settings copied onto a source: loop, volume, 2D/3D blend and 3D distances.
	/// </summary>
	public class AudioSourceData
	{
		public bool m_IsLooping = false;
		public float m_Volume = 1f;
		/// <summary>
		/// Defaults to 1, fully 3D. Play falls back to these defaults for a sound with an sfx id
		/// and no data, while one with no id gets SFX_2D_DATA's blend of 0.
		/// </summary>
		public float m_SpatialBlend = 1f;
		public float m_MinDistance = 1f;
		public float m_MaxDistance = 500f;
		public AudioRolloffMode m_VolumeRolloffMode = AudioRolloffMode.Linear;

		public AudioSourceData()
		{
		}

		public AudioSourceData(bool isLooping, float volume = 1f, float spatialBlend = 1f, float minDistance = 1f, float maxDistance = 500f, AudioRolloffMode rolloffMode = AudioRolloffMode.Linear)
		{
			m_IsLooping = isLooping;
			m_Volume = volume;
			m_SpatialBlend = spatialBlend;
			m_MinDistance = minDistance;
			m_MaxDistance = maxDistance;
			m_VolumeRolloffMode = rolloffMode;
		}
	}

	/// <summary>
	/// The game's handlers, built as their prefabs hold them: each source with a low-pass filter,
	/// open at first, that AudioService lowers for sounds in other rooms.
	/// </summary>
	private sealed class SfxHandler : BDHAudioSourceHandler
	{
		/// <summary>
		/// Must run right after AddComponent, as Play does, because it creates the source and its
		/// filter on the handler's own object before the handler is used.
		/// </summary>
		public void Setup()
		{
			m_AudioSource = gameObject.AddComponent<AudioSource>();
			SetLowPassFilter(this, typeof(BDHAudioSourceHandler), "m_LowPassFilter", gameObject);
		}
	}

	private sealed class LoopHandler : BDHLoopingSFX3DHandler
	{
		/// <summary>
		/// Name the loop was started under. Null marks the handler as free for PlayLooping to
		/// reuse, and Update skips it.
		/// </summary>
		public string m_Name;
		/// <summary>
		/// Sfx id of a 3D loop, or null for a 2D one; FindLoop compares it by reference.
		/// </summary>
		public GameObject m_Id;
		/// <summary>
		/// Set while the end clip plays or a fade runs. FindLoop ignores such handlers, so a new
		/// loop with the same name can start before this one is released.
		/// </summary>
		public bool m_Stopping;
		/// <summary>
		/// Unscaled time at which the fade began, or -1 when no fade runs.
		/// </summary>
		public float m_FadeStart = -1f;

		public void Setup()
		{
			// Each stage gets its own child object, so each source has its own filter.
			m_BeginAudioSource = Part("Begin", "m_BeginSourceLowPassFilter");
			m_LoopingAudioSource = Part("Loop", "m_LoopingSourceLowPassFilter");
			m_EndAudioSource = Part("End", "m_EndSourceLowPassFilter");
		}

		private AudioSource Part(string partName, string filterField)
		{
			GameObject part = new GameObject(partName);
			// worldPositionStays false puts the child at the handler's origin, so all three stages
			// sound from the handler's position.
			part.transform.SetParent(transform, false);
			SetLowPassFilter(this, typeof(BDHLoopingSFX3DHandler), filterField, part);
			return part.AddComponent<AudioSource>();
		}
	}

	/// <summary>
	/// Sets a handler's serialized filter field (private to the game's class) as its prefab would.
	/// </summary>
	private static void SetLowPassFilter(MonoBehaviour handler, System.Type handlerType, string fieldName, GameObject source)
	{
		// With the cutoff at the top of the audible range, the filter changes nothing until
		// something lowers it.
		AudioLowPassFilter filter = source.AddComponent<AudioLowPassFilter>();
		filter.cutoffFrequency = OPEN_LOW_PASS_CUTOFF_FREQUENCY;
		// GetField with NonPublic finds private fields only on the type it is asked about, not on
		// its base classes, so the caller passes the declaring class. A wrong name makes GetField
		// return null and SetValue throw.
		handlerType.GetField(fieldName, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(handler, filter);
	}

	private const string SFX_PATH = "Audio/SFX/";
	private const string MUSIC_PATH = "Audio/Music/";
	/// <summary>
	/// Length in seconds of a FadeMusicVolume ramp, counted in unscaled time.
	/// </summary>
	private const float MUSIC_FADE_DURATION = 1f;
	/// <summary>
	/// Ducked music plays at this share of MusicVolume, so 0.8 becomes 0.24.
	/// </summary>
	private const float MUSIC_DUCK_RATIO = 0.3f;
	/// <summary>
	/// A fading loop's volume falls linearly from its data volume to 0 over this many seconds.
	/// </summary>
	private const float LOOP_FADE_DURATION = 0.5f;
	private const float OPEN_LOW_PASS_CUTOFF_FREQUENCY = 22000f;
	/// <summary>
	/// One instance is shared by every call that passes it, so editing its fields would change all
	/// later 2D sounds.
	/// </summary>
	private static readonly AudioSourceData SFX_2D_DATA = new AudioSourceData(false, 1f, 0f, 1f, 500f, AudioRolloffMode.Linear);

	/// <summary>
	/// Applied to the music source when it is created and to MUSIC-type effects as they start; this
	/// class offers no way to change it at run time.
	/// </summary>
	[SerializeField] private bool m_IsMusicMuted = false;
	[SerializeField] private bool m_IsVOEnabled = true;

	/// <summary>
	/// A handler whose source has no clip is free for Play to reuse. Released handlers stay in the
	/// list; only Purge removes entries.
	/// </summary>
	private readonly List<SfxHandler> m_SfxHandlers = new List<SfxHandler>();
	private readonly List<LoopHandler> m_LoopHandlers = new List<LoopHandler>();
	private AudioSource m_MusicSource;
	/// <summary>
	/// The volume that music returns to. Ducking lowers the source directly and leaves this value
	/// alone, so the unduck can restore it.
	/// </summary>
	private float m_MusicVolume = 1f;
	/// <summary>
	/// m_FadeTime and m_UnduckTime are -1 while no fade or duck is pending. A running fade counts
	/// seconds since it began, and a duck holds the unscaled time at which it ends.
	/// </summary>
	private float m_FadeFrom, m_FadeTo, m_FadeTime = -1f, m_UnduckTime = -1f;
	private bool m_IsInitialized;

	/// <summary>
	/// Voiceover clips are taken from the current language's folder.
	/// </summary>
	public bool UseLocalizedVO { get; set; }
	public bool IsMusicMuted { get { return m_IsMusicMuted; } }
	public bool IsVOEnabled { get { return m_IsVOEnabled; } }
	public bool IsPlayingMusic { get { return m_MusicSource != null && m_MusicSource.isPlaying; } }

	public float MusicVolume
	{
		get { return m_MusicVolume; }
		// Writes the source at once, so setting the volume during a duck lifts the duck early, and
		// a running fade overwrites the value on the next Update.
		set { m_MusicVolume = value; if (m_MusicSource != null) m_MusicSource.volume = value; }
	}

	public new void Initialize()
	{
		// Keeps repeated calls, such as the one in every PlayMusic, from creating a second music
		// source.
		if (m_IsInitialized)
			return;
		m_MusicSource = new GameObject("Music").AddComponent<AudioSource>();
		m_MusicSource.transform.SetParent(transform, false);
		// The source stays silent until PlayMusic gives it a clip.
		m_MusicSource.playOnAwake = false;
		m_MusicSource.mute = m_IsMusicMuted;
		m_IsInitialized = true;
	}

	/// <summary>
	/// Audio plays once the manager is initialized and the listener is not silenced.
	/// </summary>
	public bool CanPlayAudio()
	{
		// AudioListener.volume is the global listener volume, so a game silenced there makes the
		// Try calls play nothing.
		return m_IsInitialized && AudioListener.volume > 0f;
	}

	/// <summary>
	/// Resources.Load returns null for a missing clip; Play and PlayMusic then log a warning and
	/// play nothing.
	/// </summary>
	public AudioClip GetSFXClip(string clipName) { return Resources.Load<AudioClip>(SFX_PATH + clipName); }
	public AudioClip GetMusicClip(string clipName) { return Resources.Load<AudioClip>(MUSIC_PATH + clipName); }

	// MUSIC ------------------------------------------------------------------------------------

	public void PlayMusic(string musicName, float volume) { PlayMusic(musicName, false, volume); }

	/// <summary>
	/// Starts the named music, or lets it go on when it already plays; with transitionCurrentMusic
	/// the new music fades in.
	/// </summary>
	public void PlayMusic(string musicName, bool transitionCurrentMusic = false, float volume = 1f)
	{
		Initialize();
		AudioClip clip = GetMusicClip(musicName);
		if (clip == null)
		{
			Debug.LogWarning("[AudioManager] No music " + musicName);
			return;
		}
		MusicVolume = volume;
		// The new volume applies even when the same clip is already playing, and that clip keeps
		// going without a restart.
		if (m_MusicSource.clip == clip && m_MusicSource.isPlaying)
			return;
		// Replacing the clip cuts the previous music at once; only the new clip fades in, from 0
		// up to volume over MUSIC_FADE_DURATION.
		m_MusicSource.clip = clip;
		m_MusicSource.Play();
		if (transitionCurrentMusic)
			FadeMusicVolume(0f, volume);
	}

	/// <summary>
	/// Resumes the current music where it was paused.
	/// </summary>
	public void PlayMusic()
	{
		if (m_MusicSource != null && m_MusicSource.clip != null)
			m_MusicSource.UnPause();
	}

	public void PauseMusic()
	{
		if (m_MusicSource != null)
			m_MusicSource.Pause();
	}

	public void StopMusic(bool fadeOut = false)
	{
		if (m_MusicSource == null)
			return;
		// A fade-out ends with Update stopping the source and leaves MusicVolume at 0. PlayMusic
		// with a name sets the volume again; the no-argument PlayMusic does not.
		if (fadeOut)
			FadeMusicVolume(m_MusicVolume, 0f);
		else
			m_MusicSource.Stop();
	}

	public void SetMusicAsLooping(bool isLooping)
	{
		Initialize();
		m_MusicSource.loop = isLooping;
	}

	public void SetMusicVolume(float volume) { MusicVolume = volume; }

	public void FadeMusicVolume(float from, float to)
	{
		m_FadeFrom = from;
		m_FadeTo = to;
		// Setting the time to 0 is what starts the ramp in Update; the start volume is written at
		// once.
		m_FadeTime = 0f;
		MusicVolume = from;
	}

	/// <summary>
	/// Plays a music clip (a jingle) once as a 2D effect; with respectMusicMute it is silent while
	/// the music is muted.
	/// </summary>
	public void PlayMusicAsSfx(string clipName, bool respectMusicMute)
	{
		// The clip comes from the music folder either way, and the type decides only whether Play
		// mutes it. With a null sfx id it counts as 2D, so StopSFX can stop it.
		Play(null, respectMusicMute ? eSfxType.MUSIC : eSfxType.SFX, transform, GetMusicClip(clipName), SFX_2D_DATA, clipName);
	}

	// 2D SFX -----------------------------------------------------------------------------------

	/// <summary>
	/// Plays a 2D effect after delaySec; with duckMusic the music is lowered until unduckDelay
	/// seconds after the effect ends.
	/// </summary>
	public void PlaySFX(string clipName, bool duckMusic = false, float unduckDelay = 0f, float volume = 1f, float delaySec = 0f)
	{
		PlaySFX(GetSFXClip(clipName), duckMusic, unduckDelay, volume, delaySec, clipName);
	}

	public void PlaySFX(AudioClip clip, bool duckMusic = false, float unduckDelay = 0f, float volume = 1f, float delaySec = 0f, string clipName = null)
	{
		// WaitForSecondsRealtime keeps the delay running while Time.timeScale is 0. The delayed
		// call comes back here with no delay.
		if (delaySec > 0f)
		{
			StartCoroutine(PlaySFXLater(clip, duckMusic, unduckDelay, volume, delaySec, clipName));
			return;
		}
		AudioSourceData data = new AudioSourceData(false, volume, 0f, 1f, 500f, AudioRolloffMode.Linear);
		// Ducking happens only when Play succeeds, which also ensures the clip is not null before
		// its length is read.
		if (Play(null, eSfxType.SFX, transform, clip, data, clipName ?? (clip != null ? clip.name : null)) != null && duckMusic && m_MusicSource != null)
		{
			m_MusicSource.volume = m_MusicVolume * MUSIC_DUCK_RATIO;
			// Max keeps the latest end among overlapping ducks. A 2 s clip at time 10 with a 0.5 s
			// delay sets 12.5; a 1 s clip at 11 gives 12 and leaves it at 12.5.
			m_UnduckTime = Mathf.Max(m_UnduckTime, Time.unscaledTime + clip.length + unduckDelay);
		}
	}

	private System.Collections.IEnumerator PlaySFXLater(AudioClip clip, bool duckMusic, float unduckDelay, float volume, float delaySec, string clipName)
	{
		yield return new WaitForSecondsRealtime(delaySec);
		PlaySFX(clip, duckMusic, unduckDelay, volume, 0f, clipName);
	}

	public void TryPlaySFX(string clipName)
	{
		if (CanPlayAudio())
			PlaySFX(clipName);
	}

	public bool IsSFXPlaying(AudioClip clip)
	{
		// Purge runs first so that no destroyed handler's source is read.
		Purge();
		return clip != null && m_SfxHandlers.Exists(h => h.AudioSource.clip == clip && h.AudioSource.isPlaying);
	}

	/// <summary>
	/// Stops the 2D effects: all of them, or those playing the named clip.
	/// </summary>
	public void StopSFX(string clipName = null)
	{
		Purge();
		// Only handlers without an sfx id count as 2D here. Stopped ones are released by Update
		// once they are neither playing nor paused.
		foreach (SfxHandler handler in m_SfxHandlers)
			if (handler.SfxId == null && handler.AudioSource.clip != null && (clipName == null || handler.AudioSource.clip.name == clipName))
				handler.AudioSource.Stop();
	}

	public void ResumeSFX()
	{
		Purge();
		// Also resumes 3D handlers, since no sfx id is checked.
		foreach (SfxHandler handler in m_SfxHandlers)
			if (handler.IsPlayingOrPaused && !handler.AudioSource.isPlaying)
				handler.AudioSource.UnPause();
	}

	// 3D SFX -----------------------------------------------------------------------------------

	public AudioSourceHandler Play3DSFXUnderTransform(GameObject sfxId, eSfxType sfxType, Transform parent, string audioEventName, AudioSourceData data = null)
	{
		// A null parent falls back to the manager's transform inside Play.
		return Play(sfxId, sfxType, parent, Clip(sfxType, audioEventName), data, audioEventName);
	}

	public AudioSourceHandler Play3DSFXAtPosition(GameObject sfxId, eSfxType sfxType, Vector3 position, string clipName, AudioSourceData data = null)
	{
		// The sound is played under the manager and then moved, so the position is in world space
		// and the sound stays there.
		AudioSourceHandler handler = Play(sfxId, sfxType, transform, Clip(sfxType, clipName), data, clipName);
		if (handler != null)
			handler.transform.position = position;
		return handler;
	}

	public AudioSourceHandler TryPlay3DSFXUnderTransform(GameObject sfxId, eSfxType sfxType, Transform parent, string audioEventName, AudioSourceData data = null)
	{
		return CanPlayAudio() ? Play3DSFXUnderTransform(sfxId, sfxType, parent, audioEventName, data) : null;
	}

	public AudioSourceHandler PlayRandom3DSFXUnderTransform(string[] clipNames, GameObject sfxId, eSfxType sfxType, Transform parent, AudioSourceData data = null)
	{
		if (clipNames == null || clipNames.Length == 0)
			return null;
		// Random.Range with ints excludes the upper bound, so with 3 names the index is 0, 1 or 2.
		return Play3DSFXUnderTransform(sfxId, sfxType, parent, clipNames[Random.Range(0, clipNames.Length)], data);
	}

	public AudioSourceHandler TryPlayRandom3DSFXUnderTransform(string[] clipNames, GameObject sfxId, eSfxType sfxType, Transform parent, AudioSourceData data = null)
	{
		return CanPlayAudio() ? PlayRandom3DSFXUnderTransform(clipNames, sfxId, sfxType, parent, data) : null;
	}

	public void Stop3DSFX(string clipName, GameObject sfxId)
	{
		Purge();
		// A null sfxId stops nothing here; 2D effects go through StopSFX. Matching handlers are
		// released at once rather than stopped.
		foreach (SfxHandler handler in m_SfxHandlers)
			if (handler.SfxId == sfxId && sfxId != null && handler.AudioSource.clip != null && handler.AudioSource.clip.name == clipName)
				Release(handler);
	}

	// LOOPING SFX ------------------------------------------------------------------------------

	public void PlayLoopingSFX(string loopingSFXName, string beginClipName, string loopClipName, string endClipName, float volume = 1f, bool restart = true)
	{
		// With restart false, an existing 2D loop of this name is left as it is.
		if (!restart && IsLoopingSFXPlaying(loopingSFXName))
			return;
		// Spatial blend 0 and a null sfx id make this a 2D loop, which FindLoop matches later by
		// name alone.
		AudioSourceData data = new AudioSourceData(false, volume, 0f, 1f, 500f, AudioRolloffMode.Linear);
		PlayLooping(null, eSfxType.SFX, transform, beginClipName, loopClipName, endClipName, loopingSFXName, data);
	}

	/// <summary>
	/// Ends a 2D looping effect: its end clip plays out; with isFading it fades out instead, and
	/// with forceStop it stops at once.
	/// </summary>
	public void StopLoopingSFX(string loopingSFXName, bool isFading = false, bool forceStop = false)
	{
		// A null id finds only 2D loops, and none that are already stopping.
		LoopHandler handler = FindLoop(loopingSFXName, null);
		if (handler == null)
			return;
		if (forceStop)
			ReleaseLoop(handler);
		else if (isFading)
		{
			// m_Stopping hides the loop from FindLoop at once; Update then lowers its volume and
			// frees it when the volume reaches zero.
			handler.m_Stopping = true;
			handler.m_FadeStart = Time.unscaledTime;
		}
		else
			StopLoop(handler, true);
	}

	public bool IsLoopingSFXPlaying(string loopingSFXName)
	{
		// Returns false as soon as a stop has begun, even while the end clip or the fade can still
		// be heard.
		return FindLoop(loopingSFXName, null) != null;
	}

	public LoopingSFX3DHandler Play3DLoopingSFXUnderTransform(GameObject sfxId, eSfxType sfxType, Transform parent, string beginClipName, string loopClipName, string endClipName, string loopingSFXName, AudioSourceData data = null)
	{
		return PlayLooping(sfxId, sfxType, parent, beginClipName, loopClipName, endClipName, loopingSFXName, data);
	}

	public LoopingSFX3DHandler Play3DLoopingSFXAtPosition(GameObject sfxId, eSfxType sfxType, Vector3 position, string beginClipName, string loopClipName, string endClipName, string loopingSFXName, AudioSourceData data = null)
	{
		LoopingSFX3DHandler handler = PlayLooping(sfxId, sfxType, transform, beginClipName, loopClipName, endClipName, loopingSFXName, data);
		if (handler != null)
			handler.transform.position = position;
		return handler;
	}

	public LoopingSFX3DHandler TryPlay3DLoopingSFXUnderTransform(GameObject sfxId, eSfxType sfxType, Transform parent, string beginClipName, string loopClipName, string endClipName, string loopingSFXName, AudioSourceData data = null)
	{
		return CanPlayAudio() ? PlayLooping(sfxId, sfxType, parent, beginClipName, loopClipName, endClipName, loopingSFXName, data) : null;
	}

	/// <summary>
	/// Ends a 3D looping effect by playing its end clip.
	/// </summary>
	public void StopLooping3DSFX(string loopingSFXName, GameObject sfxId)
	{
		LoopHandler handler = FindLoop(loopingSFXName, sfxId);
		// There is no fade or force option here. The end clip plays if there is one; otherwise the
		// handler is freed at once.
		if (handler != null)
			StopLoop(handler, true);
	}

	public bool IsLooping3DSFXPlaying(string loopingSFXName, GameObject sfxId)
	{
		return FindLoop(loopingSFXName, sfxId) != null;
	}

	public void SetPitchLoopingSFX(string loopingSFXName, GameObject sfxId, float pitch)
	{
		LoopHandler handler = FindLoop(loopingSFXName, sfxId);
		if (handler != null)
			handler.SetPitch(pitch);
	}

	public void SetVolumeLoopingSFX(string loopingSFXName, GameObject sfxId, float volume)
	{
		LoopHandler handler = FindLoop(loopingSFXName, sfxId);
		// Sets the three sources directly. AudioSourceData.m_Volume keeps its value, and a later
		// fade starts from that value.
		if (handler != null)
			handler.BeginAudioSource.volume = handler.LoopingAudioSource.volume = handler.EndAudioSource.volume = volume;
	}

	public void SetMuteLoopingSFX(string loopingSFXName, GameObject sfxId, bool isMuted)
	{
		LoopHandler handler = FindLoop(loopingSFXName, sfxId);
		if (handler != null)
			handler.BeginAudioSource.mute = handler.LoopingAudioSource.mute = handler.EndAudioSource.mute = isMuted;
	}

	// INNER WORKINGS ---------------------------------------------------------------------------

	private void Update()
	{
		// Writing MusicVolume back puts the source at its pre-duck volume, since ducking left that
		// value untouched.
		if (m_UnduckTime >= 0f && Time.unscaledTime >= m_UnduckTime)
		{
			m_UnduckTime = -1f;
			MusicVolume = m_MusicVolume;
		}
		if (m_FadeTime >= 0f && m_MusicSource != null)
		{
			// Unscaled time keeps fades moving while the game is paused through Time.timeScale.
			m_FadeTime += Time.unscaledDeltaTime;
			// Lerp clamps its factor: going from 0 to 0.8, 0.25 s in gives 0.2, and at 1 s or
			// later 0.8. While a fade runs, this write replaces any duck every frame.
			MusicVolume = Mathf.Lerp(m_FadeFrom, m_FadeTo, m_FadeTime / MUSIC_FADE_DURATION);
			if (m_FadeTime >= MUSIC_FADE_DURATION)
			{
				m_FadeTime = -1f;
				// Only a fade to silence stops the source; a fade-in leaves it playing.
				if (m_FadeTo <= 0f)
					m_MusicSource.Stop();
			}
		}

		// Purge comes first because both loops below read each handler's sources.
		Purge();
		// A finished one-shot is handed back and stays in the list as a free handler.
		foreach (SfxHandler handler in m_SfxHandlers)
			if (handler.AudioSource.clip != null && !handler.IsPlayingOrPaused)
				Release(handler);

		// For each loop handler, a fade takes precedence. Otherwise, once the begin and loop
		// sources are both silent, the loop clip starts again; this covers both the end of the
		// begin clip and each finished pass of the loop. A stopping loop is freed when its end
		// clip is over. A loop with neither a begin nor a loop clip stays held until it is
		// stopped.
		foreach (LoopHandler handler in m_LoopHandlers)
		{
			if (handler.m_Name == null)
				continue;
			if (handler.m_FadeStart >= 0f)
			{
				// The fade factor at 0.25 s into a 0.5 s fade is 0.5, so a loop with data volume
				// 0.8 plays at 0.4. The end source is not touched.
				float volume = 1f - (Time.unscaledTime - handler.m_FadeStart) / LOOP_FADE_DURATION;
				handler.BeginAudioSource.volume = handler.LoopingAudioSource.volume = handler.AudioSourceData.m_Volume * Mathf.Max(volume, 0f);
				if (volume <= 0f)
					ReleaseLoop(handler);
			}
			else if (!handler.m_Stopping && !handler.BeginAudioSource.isPlaying && !handler.LoopingAudioSource.isPlaying && handler.LoopingAudioSource.clip != null)
				handler.LoopingAudioSource.Play();
			else if (handler.m_Stopping && !handler.EndAudioSource.isPlaying)
				ReleaseLoop(handler);
		}
	}

	/// <summary>
	/// Drops the sources that went with a destroyed object they played under.
	/// </summary>
	private void Purge()
	{
		// Unity's == treats a destroyed component as null, so this also catches handlers destroyed
		// along with their parent.
		m_SfxHandlers.RemoveAll(h => h == null);
		m_LoopHandlers.RemoveAll(h => h == null);
	}

	private AudioClip Clip(eSfxType sfxType, string clipName)
	{
		return sfxType == eSfxType.MUSIC ? GetMusicClip(clipName) : GetSFXClip(clipName);
	}

	private SfxHandler Play(GameObject sfxId, eSfxType sfxType, Transform parent, AudioClip clip, AudioSourceData data, string clipName)
	{
		// Callers read null as nothing played: PlaySFX then skips the duck, and the positioned
		// variants skip the move.
		if (clip == null)
		{
			Debug.LogWarning("[AudioManager] No clip " + clipName);
			return null;
		}
		// The h != null test is needed because Play does not Purge first.
		SfxHandler handler = m_SfxHandlers.Find(h => h != null && h.AudioSource.clip == null);
		if (handler == null)
		{
			// A new handler stays in the pool for good, so the pool grows to the largest number of
			// sounds held at one time.
			handler = new GameObject("SFX").AddComponent<SfxHandler>();
			handler.Setup();
			m_SfxHandlers.Add(handler);
		}
		handler.ResetHandler(parent != null ? parent : transform);
		// With no data, a sound without an sfx id is 2D and one with an id gets the 3D defaults.
		handler.ApplyAudioSourceData(data ?? (sfxId == null ? SFX_2D_DATA : new AudioSourceData()));
		handler.SfxId = sfxId;
		handler.SFXType = sfxType;
		handler.AudioSource.clip = clip;
		// Mute is set on every play, so a reused handler does not keep a previous sound's mute
		// state.
		handler.AudioSource.mute = sfxType == eSfxType.MUSIC && m_IsMusicMuted;
		handler.AudioSource.Play();
		return handler;
	}

	private void Release(AudioSourceHandler handler)
	{
		// Uses the same transform that Play gives handlers with no parent; the handler stays in
		// its pool.
		handler.ResetHandler(transform);
	}

	private LoopHandler PlayLooping(GameObject sfxId, eSfxType sfxType, Transform parent, string beginClipName, string loopClipName, string endClipName, string loopingSFXName, AudioSourceData data)
	{
		// An active loop with the same name and id is returned as it is; the clips, data and
		// parent passed now are not applied.
		LoopHandler handler = FindLoop(loopingSFXName, sfxId);
		if (handler != null)
			return handler;
		handler = m_LoopHandlers.Find(h => h != null && h.m_Name == null);
		if (handler == null)
		{
			handler = new GameObject("LoopingSFX").AddComponent<LoopHandler>();
			handler.Setup();
			m_LoopHandlers.Add(handler);
		}
		handler.ResetHandler(parent != null ? parent : transform);
		handler.ApplyAudioSourceData(data ?? (sfxId == null ? SFX_2D_DATA : new AudioSourceData()));
		handler.SFXType = sfxType;
		handler.m_Name = loopingSFXName;
		handler.m_Id = sfxId;
		handler.m_Stopping = false;
		// An empty or null name leaves that stage without a clip.
		handler.BeginAudioSource.clip = string.IsNullOrEmpty(beginClipName) ? null : Clip(sfxType, beginClipName);
		handler.LoopingAudioSource.clip = string.IsNullOrEmpty(loopClipName) ? null : Clip(sfxType, loopClipName);
		handler.EndAudioSource.clip = string.IsNullOrEmpty(endClipName) ? null : Clip(sfxType, endClipName);
		// A begin clip of no length (a blank placeholder) is over at once: the loop starts with it.
		if (handler.BeginAudioSource.clip != null && handler.BeginAudioSource.clip.length > 0f)
			handler.BeginAudioSource.Play();
		else if (handler.LoopingAudioSource.clip != null)
			handler.LoopingAudioSource.Play();
		return handler;
	}

	private LoopHandler FindLoop(string loopingSFXName, GameObject sfxId)
	{
		// Both name and id must match, the id by reference, so one name can run once per object
		// and once more as a 2D loop with a null id.
		return m_LoopHandlers.Find(h => h != null && h.m_Name == loopingSFXName && h.m_Id == sfxId && !h.m_Stopping);
	}

	private void StopLoop(LoopHandler handler, bool playEnd)
	{
		// Begin and loop stop before the end clip starts, so the stages never overlap.
		handler.BeginAudioSource.Stop();
		handler.LoopingAudioSource.Stop();
		// Setting m_Stopping lets Update free the handler once the end clip is done.
		handler.m_Stopping = true;
		if (playEnd && handler.EndAudioSource.clip != null)
			handler.EndAudioSource.Play();
		else
			ReleaseLoop(handler);
	}

	private void ReleaseLoop(LoopHandler handler)
	{
		// Clearing m_Name frees the handler, and resetting m_FadeStart keeps a later reuse from
		// starting mid-fade.
		handler.ResetHandler(transform);
		handler.m_Name = null;
		handler.m_Id = null;
		handler.m_Stopping = false;
		handler.m_FadeStart = -1f;
	}
}
