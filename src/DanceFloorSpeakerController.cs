using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Used to control the speakers for the Dance Floor.
/// </summary>
public class DanceFloorSpeakerController : MonoBehaviour
{
	private const float SPEAKERS_BASE_ANIMATION_DURATION = 0.5f;
	private const float SPEAKER_PLATE_PUNCH_DURATION = 0.35f;
	private const int SPEAKER_PLATE_PUNCH_VIBRATO = 2;
	private const float SPEAKER_PLATE_PUNCH_ELASTICITY = 1f;
	private const float SPEAKERS_PUNCH_SCALE_DURATION = 0.4f;
	private const int SPEAKERS_PUNCH_VIBRATO = 8;
	private const float SPEAKERS_PUNCH_ELASTICITY = 1f;
	private static readonly Vector3 SPEAKER_PLATES_PUNCH_SCALE_AMOUNT = new Vector3(0.2f, 0.2f, 0.0f);
	private static readonly Vector3 SPEAKERS_PUNCH_SCALE_AMOUNT = new Vector3(0.1f, 0.025f, 0.0f);

	#region Components
	[Header("DFSC - Components")]
	[SerializeField]
	private Transform m_MusicAnchor;
	[SerializeField]
	private List<Transform> m_LargeSpeakerBaseTransforms = new List<Transform>();
	[SerializeField]
	private List<Transform> m_SmallSpeakerBaseTransforms = new List<Transform>();
	[SerializeField]
	private List<Transform> m_SpeakerPlateTransforms = new List<Transform>();
	[SerializeField]
	private List<ParticleSystem> m_MusicNotesParticleSystems = new List<ParticleSystem>();
	#endregion

	private Sequence m_SpeakerTweenSequence;
	private Sequence m_SpeakerPlateTweenSequence;

	#region Start/End Music Sequence Methods
	private void OnDestroy()
	{
		// Kills both sequences so no tween keeps driving a destroyed transform or calls back into
		// this object.
		TryKillAnimationSequence();
	}

	/// <summary>
	/// Kicks off the Speaker Animations and the Musical Note Particle Systems.
	/// </summary>
	public void StartMusicSequence()
	{
		ScaleUpLargeSpeakers();
		StartSpeakerPlateAnimationSequence();
		SetMusicalNotesPlayStatus(true);
	}

	/// <summary>
	/// Stops all the animations and particle systems.
	/// </summary>
	public void StopMusicSequence()
	{
		TryKillAnimationSequence();
		ResetAllAnimationTransforms();
		SetMusicalNotesPlayStatus(false);
	}
	#endregion

	#region Animation Methods
	/// <summary>
	/// Plays a animation sequence whereby the large speakers will appear 
	/// to scale up.
	/// This method will also serve as the completion call back for 
	/// completion of the small wave animation. hence this will create an 
	/// animation loop.
	/// </summary>
	private void ScaleUpLargeSpeakers()
	{
		// Only the base sequence is replaced here; the looping plate sequence keeps running across
		// the large and small waves.
		TryKillAnimationSequence(true, false);

		// The first punch is appended and the rest joined, so every large speaker pulses together
		// in one step.
		m_SpeakerTweenSequence = DOTween.Sequence();

		for (var i = 0; i < m_LargeSpeakerBaseTransforms.Count; i++)
		{
			var punchTween = m_LargeSpeakerBaseTransforms[i].DOPunchScale(
				SPEAKERS_PUNCH_SCALE_AMOUNT,
				SPEAKERS_PUNCH_SCALE_DURATION,
				SPEAKERS_PUNCH_VIBRATO,
				SPEAKERS_PUNCH_ELASTICITY);

			if (i == 0)
			{
				m_SpeakerTweenSequence.Append(punchTween);
			}
			else
			{
				m_SpeakerTweenSequence.Join(punchTween);
			}
		}

		// Handing off to the small speakers on completion makes the large and small waves
		// alternate until the sequence is killed.
		m_SpeakerTweenSequence.OnComplete(ScaleUpSmallSpeakers);
	}

	/// <summary>
	/// Plays a animation sequence whereby the small speakers will appear 
	/// to scale up.
	/// This method will also serve as the completion call back for 
	/// completion of the large wave animation. hence this will create an 
	/// animation loop.
	/// </summary>
	private void ScaleUpSmallSpeakers()
	{
		TryKillAnimationSequence(true, false);

		m_SpeakerTweenSequence = DOTween.Sequence();

		for (var i = 0; i < m_SmallSpeakerBaseTransforms.Count; i++)
		{
			var punchTween = m_SmallSpeakerBaseTransforms[i].DOPunchScale(
				SPEAKERS_PUNCH_SCALE_AMOUNT,
				SPEAKERS_PUNCH_SCALE_DURATION,
				SPEAKERS_PUNCH_VIBRATO,
				SPEAKERS_PUNCH_ELASTICITY);

			if (i == 0)
			{
				m_SpeakerTweenSequence.Append(punchTween);
			}
			else
			{
				m_SpeakerTweenSequence.Join(punchTween);
			}
		}

		// Closes the loop back to the large speakers. StopMusicSequence breaks it by killing the
		// base sequence.
		m_SpeakerTweenSequence.OnComplete(ScaleUpLargeSpeakers);
	}

	/// <summary>
	/// Initiates the animation by which the plates of the Large and small 
	/// speakers will punch scale upwards in a looped manner to signify music.
	/// </summary>
	private void StartSpeakerPlateAnimationSequence()
	{
		// Kills only the plate sequence, so a restart never leaves two looping plate sequences on
		// the same transforms.
		TryKillAnimationSequence(false);

		m_SpeakerPlateTweenSequence = DOTween.Sequence();

		for (var i = 0; i < m_SpeakerPlateTransforms.Count; i++)
		{
			var punchTween = m_SpeakerPlateTransforms[i].DOPunchScale(
				SPEAKER_PLATES_PUNCH_SCALE_AMOUNT,
				SPEAKER_PLATE_PUNCH_DURATION,
				SPEAKER_PLATE_PUNCH_VIBRATO,
				SPEAKER_PLATE_PUNCH_ELASTICITY);

			if (i == 0)
			{
				m_SpeakerPlateTweenSequence.Append(punchTween);
			}
			else
			{
				m_SpeakerPlateTweenSequence.Join(punchTween);
			}
		}

		// A loop count of -1 repeats forever, so this sequence only ends through
		// TryKillAnimationSequence.
		m_SpeakerPlateTweenSequence.SetLoops(-1);
	}

	/// <summary>
	/// If the animation tweenable exists, this method will kill it.
	/// </summary>
	private void TryKillAnimationSequence(bool killBaseAnimationSequence = true, 
	bool killPlateAnimationSequence = true)
	{
		if (killBaseAnimationSequence && m_SpeakerTweenSequence != null)
		{
			m_SpeakerTweenSequence.Kill();
			// Clearing the field keeps a later kill from touching a sequence that is already dead.
			m_SpeakerTweenSequence = null;
		}

		if (killPlateAnimationSequence && m_SpeakerPlateTweenSequence != null)
		{
			m_SpeakerPlateTweenSequence.Kill();
			m_SpeakerPlateTweenSequence = null;
		}
	}

	/// <summary>
	/// Used to reset all the affected animation target transforms to their 
	/// original scale.
	/// </summary>
	private void ResetAllAnimationTransforms()
	{
		for (var i = 0; i < m_LargeSpeakerBaseTransforms.Count; i++)
		{
			// Punch tweens killed part way leave scales off rest, so stopping snaps every speaker
			// and plate back to one.
			m_LargeSpeakerBaseTransforms[i].localScale = Vector3.one;
		}

		for (var i = 0; i < m_SmallSpeakerBaseTransforms.Count; i++)
		{
			m_SmallSpeakerBaseTransforms[i].localScale = Vector3.one;
		}

		for (var i = 0; i < m_SpeakerPlateTransforms.Count; i++)
		{
			m_SpeakerPlateTransforms[i].localScale = Vector3.one;
		}
	}

	/// <summary>
	/// Used to start/stop particle systems.
	/// </summary>
	/// <param name="isPlaying">if <c>true</c> all particle systems 
	/// pertaining to music will play.</param>
	private void SetMusicalNotesPlayStatus(bool isPlaying)
	{
		for (var i = 0; i < m_MusicNotesParticleSystems.Count; i++)
		{
			if (isPlaying)
			{
				m_MusicNotesParticleSystems[i].Play();
			}
			else
			{
				m_MusicNotesParticleSystems[i].Stop();
			}
		}
	}
	#endregion
}
