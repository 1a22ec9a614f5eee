/*
 * Toggles a radio between playing and silent on tap, and saves the state so it survives reloads.
 * Playing squashes the target transform, then loops a stretch pulse, starts the particle VFX and
 * plays a random looping track. Stopping scales it back to normal, stops the VFX and ends the
 * track. Initialize applies whatever state Load restored, which is false by default.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class RadioTapComponent : BaseTapComponent
{
	[SerializeField]
	private Transform m_ToMove;

	[SerializeField]
	private float m_StretchMax = 1.15f;

	[SerializeField]
	private float m_StretchMin = 0.85f;

	protected const string SAVE_IS_PLAYING_KEY = "IsPlaying";

	protected const float ANIM_TIME = 0.5f;

	protected const float STRETCH_MAX = 1.15f;

	protected const float STRETCH_MIN = 0.85f;

	protected const string SFX_MUSIC_KEY = "RadioMusic";

	protected static readonly List<string> MUSIC_TRACK_LIST = new List<string> { "BDH_Radio_1", "BDH_Radio_2", "BDH_Radio_3", "BDH_Radio_4", "BDH_Radio_5" };

	protected bool m_IsPlaying;

	protected Sequence m_Sequence;

	protected string m_CurrentMusicTrackName = string.Empty;

	/// <summary>
	/// One table is reused: each Save clears and refills it, so a table returned earlier changes
	/// too.
	/// </summary>
	protected Hashtable m_SaveContent = new Hashtable();

	private void OnEnable()
	{
		// On re-enable while playing, only the particles are restarted; the music and tween are
		// not touched here.
		if (m_IsPlaying)
		{
			ParticleVFXComponent interactiveComponent = base.InteractiveObject.GetInteractiveComponent<ParticleVFXComponent>();
			if (interactiveComponent != null)
			{
				interactiveComponent.PlayVFX();
			}
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		KillTween();
		if (!AudioManager.IsInstanceNull)
		{
			AudioManager.Instance.StopLooping3DSFX("RadioMusic", base.gameObject);
		}
		if (m_SaveContent != null)
		{
			m_SaveContent.Clear();
			m_SaveContent = null;
		}
	}

	public override Hashtable Save()
	{
		m_SaveContent.Clear();
		m_SaveContent.Add("IsPlaying", m_IsPlaying);
		return m_SaveContent;
	}

	public override void Load(Hashtable content)
	{
		base.Load(content);
		m_IsPlaying = SerializationHelper.DeSerializeBool(content["IsPlaying"]);
	}

	public override void Initialize(InteractiveObject interactiveObject)
	{
		base.Initialize(interactiveObject);
		// Reapplies the loaded flag, so a radio saved as playing restarts its animation and VFX
		// and plays a newly chosen track.
		SetPlayingStatus(m_IsPlaying);
	}

	public override void OnTapped()
	{
		base.OnTapped();
		SetPlayingStatus(!m_IsPlaying);
	}

	public void SetPlayingStatus(bool isPlaying)
	{
		ParticleVFXComponent interactiveComponent = base.InteractiveObject.GetInteractiveComponent<ParticleVFXComponent>();
		m_IsPlaying = isPlaying;
		if (!isPlaying)
		{
			KillTween();
			m_Sequence = DOTween.Sequence();
			// Returns to unit scale over 0.5 seconds, then releases the sequence.
			m_Sequence.Append(m_ToMove.DOScale(Vector3.one, ANIM_TIME));
			m_Sequence.SetEase(Ease.Linear);
			m_Sequence.OnComplete(KillTween);
			if (interactiveComponent != null)
			{
				interactiveComponent.StopVFX();
			}
		}
		else
		{
			KillTween();
			m_Sequence = DOTween.Sequence();
			// Squashes to the serialized stretch values, by default 1.15 wide and 0.85 tall, then
			// hands over to the endless loop.
			m_Sequence.Append(m_ToMove.DOScale(new Vector3(m_StretchMax, m_StretchMin, 1f), ANIM_TIME));
			m_Sequence.SetEase(Ease.Linear);
			m_Sequence.OnComplete(StartSequenceLoop);
			if (interactiveComponent != null)
			{
				interactiveComponent.PlayVFX();
			}
		}
		PlayMusic(isPlaying);
	}

	protected void StartSequenceLoop()
	{
		KillTween();
		m_Sequence = DOTween.Sequence();
		// Alternates between tall and wide for 0.5 seconds each, a 1 second cycle that repeats
		// until KillTween.
		m_Sequence.Append(m_ToMove.DOScale(new Vector3(m_StretchMin, m_StretchMax, 1f), ANIM_TIME));
		m_Sequence.Append(m_ToMove.DOScale(new Vector3(m_StretchMax, m_StretchMin, 1f), ANIM_TIME));
		m_Sequence.SetEase(Ease.Linear);
		m_Sequence.SetLoops(-1);
	}

	protected void KillTween()
	{
		if (m_Sequence != null)
		{
			m_Sequence.Kill();
			m_Sequence = null;
		}
	}

	protected void PlayMusic(bool isPlaying)
	{
		if (isPlaying)
		{
			// Integer Random.Range excludes the upper bound, so the index runs from 0 to 4; any of
			// the five tracks can be picked, including the previous one.
			m_CurrentMusicTrackName = MUSIC_TRACK_LIST[Random.Range(0, MUSIC_TRACK_LIST.Count)];
			// The "RadioMusic" key passed here is the one used later to stop the loop.
			ApplicationServices.Instance.AudioService.Play3DLoopingSFXUnderTransform(base.gameObject, AudioManager.eSfxType.MUSIC, base.transform, "BDH_PO_Tap_3", m_CurrentMusicTrackName, null, "RadioMusic", AudioService.IN_GAME_3D_SFX_DATA);
		}
		else
		{
			AudioManager.Instance.StopLooping3DSFX("RadioMusic", base.gameObject);
		}
	}
}
