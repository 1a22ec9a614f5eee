/*
 * Keeps one music track per instrument type in step with the band. Init builds a BandMusicData for
 * every entry of INSTRUMENT_SFX_DATAS. The first PlayInstrumentTrack creates all tracks together
 * and then unmutes only the one being played, and StopInstrumentTrack mutes and detaches it again.
 * Update advances solo timers every frame, refreshes track positions every quarter second, and
 * stops everything once no track is assigned. A one-second timer looks for tracks that were
 * created but are not playing, and rebuilds them while replaying every instrument that was on.
 */
using System.Collections.Generic;
using UnityEngine;

public class BandMusicControllerService : MonoBehaviour
{
	/// <summary>
	/// Init reads each array by position as the five BandMusicData constructor arguments, so every
	/// entry needs at least five items; the three vocal entries pass null as the fifth.
	/// </summary>
	public static readonly Dictionary<MusicInstrument.eInstruments, string[]> INSTRUMENT_SFX_DATAS = new Dictionary<MusicInstrument.eInstruments, string[]>()
	{
		{ MusicInstrument.eInstruments.ELECTRIC_GUITAR,       new string[] { "BDG_Band_GuitElect_START", "BDG_Band_GuitElect_LOOP", "BDG_Band_GuitElect_END", "ElectricGuitarTrack", "BDH_Solo_ElecGuit" } },
		{ MusicInstrument.eInstruments.ACOUSTIC_GUITAR,       new string[] { "BDG_Band_GuitAccou_START", "BDG_Band_GuitAccou_LOOP", "BDG_Band_GuitAccou_END", "AccousticGuitarTrack", "BDH_Solo_Accoustic" } },
		{ MusicInstrument.eInstruments.BASS,				  new string[] { "BDG_Band_Bass_START", "BDG_Band_Bass_LOOP", "BDG_Band_Bass_END", "BassTrack", "BDH_Solo_Bass" } },
		{ MusicInstrument.eInstruments.PIANO,				  new string[] { "BDG_Band_Piano_START", "BDG_Band_Piano_LOOP", "BDG_Band_Piano_END", "PianoTrack", "BDH_Solo_Keyboard" } },
		{ MusicInstrument.eInstruments.DRUM,				  new string[] { "BDG_Band_Drums_START", "BDG_Band_Drums_LOOP", "BDG_Band_Drums_END", "DrumTrack", "BDH_Solo_Drum" } },
		{ MusicInstrument.eInstruments.MICROPHONE_HUMAN,      new string[] { "BDG_Band_LeadVox_START", "BDG_Band_LeadVox_LOOP", "BDG_Band_LeadVox_END", "LeadVocalTrack", null } },
		{ MusicInstrument.eInstruments.MICROPHONE_DOG,        new string[] { "BDG_Band_Dog_START", "BDG_Band_Dog_LOOP", "BDG_Band_Dog_END", "DogVocalTrack", null } },
		{ MusicInstrument.eInstruments.MICROPHONE_CAT,        new string[] { "BDG_Band_Cat_START", "BDG_Band_Cat_LOOP", "BDG_Band_Cat_END", "CatVocalTrack", null } }
	};

	/// <summary>
	/// Throttle for track position refreshes in Update: with the last refresh at 10.0 s, frames at
	/// 10.1 and 10.2 return early, and the next refresh happens at or after 10.25 s.
	/// </summary>
	private const float TIME_UPDATE_INTERVAL = 0.25f;
	/// <summary>
	/// Seconds between runs of RestartIfAnyTrackCreatedButNotPlaying; that method starts the timer
	/// again itself, so the check repeats while tracks exist.
	/// </summary>
	private const float MUSIC_RESTART_TIMER_DURATION = 1f;

	public Transform m_AudioAnchor = null;

	private float m_LastTimeUpdated = 0;

	/// <summary>
	/// Lookup by instrument type for the play, stop and solo calls; it holds the same objects as
	/// m_BandMusicDatas, which the per-frame loops walk.
	/// </summary>
	private Dictionary<MusicInstrument.eInstruments, BandMusicData> m_BandMusicDatasDictionary = new Dictionary<MusicInstrument.eInstruments, BandMusicData>();
	private List<MusicInstrument.eInstruments> m_AllInstrumentTypes = new List<MusicInstrument.eInstruments>();
	/// <summary>
	/// Instruments whose track is unmuted, in play order; used to reapply pitch to their characters
	/// and to replay them after a restart. Playing one instrument twice adds it twice, and each
	/// StopInstrumentTrack removes only one entry.
	/// </summary>
	private List<MusicInstrument> m_CurrentlyPlayingInstruments = new List<MusicInstrument>();
	/// <summary>
	/// Scratch copy used during a restart, because StopAllInstrumentTracks clears
	/// m_CurrentlyPlayingInstruments and PlayInstrumentTrack adds back to it.
	/// </summary>
	private List<MusicInstrument> m_TempInstrumentDebugList = new List<MusicInstrument>();

	/// <summary>
	/// Last value given to SetPitch; also applied to each instrument that starts playing later.
	/// </summary>
	private float m_CurrentPitch = 1f;

	private List<BandMusicData> m_BandMusicDatas = new List<BandMusicData>();

	private Timer m_RestartMusicTimer = new Timer(MUSIC_RESTART_TIMER_DURATION);

	private void Update()
	{
		// Ticks before the throttle below, so the restart timer advances on every frame rather
		// than every quarter second.
		m_RestartMusicTimer.Update();

		// Counted once and shared by both passes and by the final stop check.
		var assignedTracksCount = GetNumberOfAssignedTracks();
		if (assignedTracksCount > 0)
		{
			BandMusicData bandTrackData = null;
			for (int i = 0, count = m_BandMusicDatas.Count; i < count; ++i)
			{
				bandTrackData = m_BandMusicDatas[i];
				if (bandTrackData != null)
				{
					// Solo timers advance every frame, not at the throttled rate.
					bandTrackData.UpdateSoloTimer();
				}
			}
		}

		if (Time.time - m_LastTimeUpdated < TIME_UPDATE_INTERVAL)
		{
			return;
		}

		m_LastTimeUpdated = Time.time;

		if (assignedTracksCount > 0)
		{
			BandMusicData bandTrackData = null;
			for (int i = 0, count = m_BandMusicDatas.Count; i < count; ++i)
			{
				bandTrackData = m_BandMusicDatas[i];
				if (bandTrackData != null)
				{
					bandTrackData.UpdateAudioTrackPosition();
				}
			}
		}

		// Once tracks exist but no instrument is assigned any more, everything is stopped, so the
		// next PlayInstrumentTrack creates all tracks afresh.
		if (AreTracksCreated() && assignedTracksCount <= 0)
		{
			StopAllInstrumentTracks();
		}
	}

	private void OnDestroy()
	{
		// Cleared first so the timer's done callback cannot run
		// RestartIfAnyTrackCreatedButNotPlaying against the lists nulled below.
		m_RestartMusicTimer.m_OnDone = null;

		m_CurrentlyPlayingInstruments.Clear();
		m_CurrentlyPlayingInstruments = null;

		m_TempInstrumentDebugList.Clear();
		m_TempInstrumentDebugList = null;

		for (int i = 0, count = m_AllInstrumentTypes.Count; i < count; ++i)
		{
			BandMusicData bandVoiceDictionnaryData = null;

			// Each data object gets CleanUp before the dictionary and list that hold it are
			// dropped.
			m_BandMusicDatasDictionary.TryGetValue(m_AllInstrumentTypes[i], out bandVoiceDictionnaryData);

			if (bandVoiceDictionnaryData != null)
			{
				m_BandMusicDatasDictionary[m_AllInstrumentTypes[i]].CleanUp();
			}
		}

		m_BandMusicDatasDictionary.Clear();
		m_BandMusicDatasDictionary = null;

		m_BandMusicDatas.Clear();
		m_BandMusicDatas = null;

		m_AllInstrumentTypes.Clear();
		m_AllInstrumentTypes = null;
	}

	/// <summary>
	/// Must run before any play call: it wires the restart timer and rebuilds one BandMusicData per
	/// instrument type, replacing the lists a previous Init filled.
	/// </summary>
	public void Init()
	{
		m_RestartMusicTimer.IsHandlingPauseManager = true;
		m_RestartMusicTimer.m_OnDone = RestartIfAnyTrackCreatedButNotPlaying;

		m_CurrentlyPlayingInstruments.Clear();
		m_BandMusicDatasDictionary.Clear();
		m_BandMusicDatas.Clear();
		m_AllInstrumentTypes.Clear();

		foreach (var keyPairSFXData in INSTRUMENT_SFX_DATAS)
		{
			m_AllInstrumentTypes.Add(keyPairSFXData.Key);

			// Passes the five names in the table's order, together with this GameObject.
			BandMusicData bandMusicData = new BandMusicData(gameObject, keyPairSFXData.Key, keyPairSFXData.Value[0], keyPairSFXData.Value[1], keyPairSFXData.Value[2], keyPairSFXData.Value[3], keyPairSFXData.Value[4]);

			m_BandMusicDatasDictionary.Add(keyPairSFXData.Key, bandMusicData);
			m_BandMusicDatas.Add(bandMusicData);
		}
	}

	public void SetMuteAssignedTracks(bool isMuted)
	{
		BandMusicData bandMusicData = null;
		for (int i = 0, count = m_BandMusicDatas.Count; i < count; ++i)
		{
			bandMusicData = m_BandMusicDatas[i];
			if (bandMusicData != null && bandMusicData.IsTrackAssigned)
			{
				bandMusicData.SetMuteMusicTrack(isMuted);
			}
		}
	}
	
	/// <summary>
	/// If no track exists yet, all instrument tracks are created in one pass, not only this one;
	/// then only this instrument's track is attached to its transform, unmuted and given the
	/// current pitch. The player's animation speed takes the same value, so at pitch 1.2 both the
	/// track and the animation get 1.2.
	/// </summary>
	public void PlayInstrumentTrack(MusicInstrument instrument)
	{
		if (!AreTracksCreated())
		{
			StartAndMuteAllInstrumentTracks();
		}

		BandMusicData bandMusicData = null;
		if (m_BandMusicDatasDictionary.TryGetValue(instrument.InstrumentType, out bandMusicData))
		{
			bandMusicData.AttachTrackToTransform(instrument.transform);
			bandMusicData.SetMuteMusicTrack(false);
			bandMusicData.SetPitch(m_CurrentPitch);
		}

		if (instrument.CurrentCharacterComponent != null)
		{
			instrument.CurrentCharacterComponent.CharacterAnimationController.SetMusicPlaySpeedMultiplier(m_CurrentPitch);
		}

		// Added even when the instrument type has no BandMusicData.
		m_CurrentlyPlayingInstruments.Add(instrument);
	}

	/// <summary>
	/// Reverses PlayInstrumentTrack: it mutes and detaches the track and resets the player's
	/// animation multiplier to 1. The tracks keep existing; Update stops them all once none is
	/// assigned.
	/// </summary>
	public void StopInstrumentTrack(MusicInstrument instrument)
	{
		m_CurrentlyPlayingInstruments.Remove(instrument);

		BandMusicData bandMusicData = null;
		if (m_BandMusicDatasDictionary.TryGetValue(instrument.InstrumentType, out bandMusicData))
		{
			bandMusicData.DetachTrackFromTransform();
			bandMusicData.SetMuteMusicTrack(true);
		}

		if (instrument.CurrentCharacterComponent != null)
		{
			instrument.CurrentCharacterComponent.CharacterAnimationController.SetMusicPlaySpeedMultiplier(1f);
		}
	}

	/// <summary>
	/// Applied to every track, muted ones included, and to the characters of the instruments now
	/// playing.
	/// </summary>
	public void SetPitch(float pitch)
	{
		m_CurrentPitch = pitch;

		for (int i = 0, count = m_CurrentlyPlayingInstruments.Count; i < count; ++i)
		{
			if (m_CurrentlyPlayingInstruments[i].CurrentCharacterComponent != null)
			{
				m_CurrentlyPlayingInstruments[i].CurrentCharacterComponent.CharacterAnimationController.SetMusicPlaySpeedMultiplier(pitch);
			}
		}

		BandMusicData bandMusicData = null;
		for (int i = 0, count = m_BandMusicDatas.Count; i < count; ++i)
		{
			bandMusicData = m_BandMusicDatas[i];
			if (bandMusicData != null)
			{
				bandMusicData.SetPitch(pitch);
			}
		}
	}
	
	public void PlaySoloTrack(MusicInstrument instrument)
	{
		BandMusicData bandMusicData = null;
		if (m_BandMusicDatasDictionary.TryGetValue(instrument.InstrumentType, out bandMusicData))
		{
			bandMusicData.PlaySolo();
		}
	}

	/// <summary>
	/// Returns false for an instrument type with no BandMusicData.
	/// </summary>
	public bool IsSoloPlaying(MusicInstrument instrument)
	{
		BandMusicData bandMusicData = null;
		if (m_BandMusicDatasDictionary.TryGetValue(instrument.InstrumentType, out bandMusicData))
		{
			return bandMusicData.IsSoloPlaying;
		}

		return false;
	}

	#region Protected And Private Methods

	/// <summary>
	/// Also starts the restart timer, so the one-second check begins as soon as tracks exist.
	/// </summary>
	protected void StartAndMuteAllInstrumentTracks()
	{
		BandMusicData bandMusicData = null;
		for (int i = 0, count = m_BandMusicDatas.Count; i < count; ++i)
		{
			bandMusicData = m_BandMusicDatas[i];
			if (bandMusicData != null)
			{
				bandMusicData.CreateMusicTrack(true);
			}
		}

		m_RestartMusicTimer.Start();
	}

	/// <summary>
	/// Stops the restart timer too, so no check runs while no tracks exist.
	/// </summary>
	protected void StopAllInstrumentTracks()
	{
		// Clear the playing instrument list.
		m_CurrentlyPlayingInstruments.Clear();

		BandMusicData bandMusicData = null;
		for (int i = 0, count = m_BandMusicDatas.Count; i < count; ++i)
		{
			bandMusicData = m_BandMusicDatas[i];
			if (bandMusicData != null)
			{
				bandMusicData.StopMusicTrack();
			}
		}

		m_RestartMusicTimer.Stop();
	}

	/// <summary>
	/// True as soon as any one track reports being created.
	/// </summary>
	protected bool AreTracksCreated()
	{
		BandMusicData bandMusicData = null;
		for (int i = 0, count = m_BandMusicDatas.Count; i < count; ++i)
		{
			bandMusicData = m_BandMusicDatas[i];
			if (bandMusicData != null && bandMusicData.IsTrackCreated)
			{
				return true;
			}
		}

		return false;
	}

	protected int GetNumberOfAssignedTracks()
	{
		int trackAssigned = 0;

		BandMusicData bandMusicData = null;
		for (int i = 0, count = m_BandMusicDatas.Count; i < count; ++i)
		{
			bandMusicData = m_BandMusicDatas[i];
			if (bandMusicData != null && bandMusicData.IsTrackAssigned)
			{
				trackAssigned++;
			}
		}

		return trackAssigned;
	}

    /// <summary>
    /// Runs when the restart timer is done. If any track is created but not playing, the band is
    /// rebuilt: the playing instruments are copied aside, all tracks are stopped and created again,
    /// and each copied instrument is played again, which reattaches, unmutes and re-pitches its
    /// track. The timer is started again at the end in either case.
    /// </summary>
    private void RestartIfAnyTrackCreatedButNotPlaying()
    {
        bool needRestart = false;

        for (int i = 0; i < m_BandMusicDatas.Count; ++i)
        {
            BandMusicData bandMusicData = m_BandMusicDatas[i];

            if (bandMusicData.IsTrackCreatedButNotPlaying)
            {
                needRestart = true;

                break;
            }
        }

        if (needRestart)
        {
            m_TempInstrumentDebugList.Clear();
            // Copied before StopAllInstrumentTracks clears the list; PlayInstrumentTrack then
            // refills it, so looping over the original would lose instruments.
            m_TempInstrumentDebugList.AddRange(m_CurrentlyPlayingInstruments);

            StopAllInstrumentTracks();
            StartAndMuteAllInstrumentTracks();

            for (int i = 0; i < m_TempInstrumentDebugList.Count; ++i)
            {
                MusicInstrument instrument = m_TempInstrumentDebugList[i];

                PlayInstrumentTrack(instrument);
            }

            m_TempInstrumentDebugList.Clear();
        }

        m_RestartMusicTimer.Start();
    }

	#endregion
}
