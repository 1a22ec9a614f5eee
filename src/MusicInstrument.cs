using UnityEngine;

/// <summary>
/// Component representing a music instrument that can be played in the band
/// </summary>
public class MusicInstrument : MonoBehaviour
{
	#region Nested classes and enums
	/// <summary>
	/// Possible instruments that can be played in the band
	/// </summary>
	public enum eInstruments
	{
		NONE = 0,
		ELECTRIC_GUITAR,
		ACOUSTIC_GUITAR,
		BASS,
		PIANO,
		DRUM,
		MICROPHONE_HUMAN,
		MICROPHONE_DOG,
		MICROPHONE_CAT
	}
	#endregion

	#region References
	[SerializeField]
	protected eInstruments m_Instrument;
	[SerializeField]
	protected string m_LoopingSFXKey;

	[SerializeField]
	protected ParticleSystem m_MusicParticleSystem;

	protected CharacterComponent m_CurrentCharacterComponent;

	protected bool m_IsPlaying = false;
	protected bool m_HasApplicationQuit = false;
	#endregion

	#region Properties
	/// <summary>
	/// Character playing an instrument
	/// </summary>
	public CharacterComponent CurrentCharacterComponent
	{
		get { return m_CurrentCharacterComponent; }
		set { m_CurrentCharacterComponent = value; }
	}
	/// <summary>
	/// Type of instrument
	/// </summary>
	public eInstruments InstrumentType
	{
		get { return m_Instrument; }
	}
	/// <summary>
	/// Is this instrument currently plating something
	/// </summary>
	public bool IsPlaying
	{
		get { return m_IsPlaying; }
	}
	#endregion

	#region Lifecycle
	/// <summary>
	/// Marks that the game is quitting so subclasses can skip cleanup in OnDestroy.
	/// </summary>
	protected void OnApplicationQuit()
	{
		m_HasApplicationQuit = true;
	}

	protected virtual void OnDestroy()
	{
	}
	#endregion

	#region Methods
	/// <summary>
	/// Called to initialize the component
	/// </summary>
	public virtual void Initialize()
	{
	}

	/// <summary>
	/// Called when the destruction starts on this object
	/// Stops the instrument from playing
	/// </summary>
	public virtual void StartDestruction()
	{
		Stop();
	}

	/// <summary>
	/// Starts playing with the instrument
	/// </summary>
	public virtual void Play(CharacterComponent characterComponent)
	{
		m_CurrentCharacterComponent = characterComponent;
		if (!GameServices.IsInstanceNull)
		{
			GameServices.Instance.BandMusicControllerService.PlayInstrumentTrack(this);
			m_MusicParticleSystem.Play(true);
			m_IsPlaying = true;
		}
	}

	/// <summary>
	/// Stops playing the instrument
	/// </summary>
	public virtual void Stop()
	{
		if (!GameServices.IsInstanceNull)
		{
			GameServices.Instance.BandMusicControllerService.StopInstrumentTrack(this);
			m_MusicParticleSystem.Stop(true);
			m_IsPlaying = false;
		}
	}

	/// <summary>
	/// Makes the instrument play a solo
	/// </summary>
	public virtual void PlaySolo()
	{
		if (!GameServices.IsInstanceNull && m_CurrentCharacterComponent != null)
		{
			if (!GameServices.Instance.BandMusicControllerService.IsSoloPlaying(this))
			{
				m_CurrentCharacterComponent.CharacterAnimationController.PlayMusicSoloAnimation(m_Instrument);
				GameServices.Instance.BandMusicControllerService.PlaySoloTrack(this);
				m_IsPlaying = true;
			}
		}
	}

	/// <summary>
	/// Pauses the VFX
	/// </summary>
	public virtual void PauseVFX()
	{
		if (m_IsPlaying)
		{
			// Particles are cleared first so none stay frozen on screen while paused.
			m_MusicParticleSystem.Clear(true);
			m_MusicParticleSystem.Pause(true);
		}
	}

	/// <summary>
	/// Resumes the VFX
	/// </summary>
	public virtual void ResumeVFX()
	{
		// Instruments that are not playing keep their particles stopped.
		if (m_IsPlaying)
		{
			m_MusicParticleSystem.Play(true);
		}
	}
	#endregion
}
