/*
 * Runs a steaming-teapot effect. Play resets the spout steam to faint, slow, small values, starts
 * it, then tweens speed, size and colour up to their maxima over ten seconds while the cover
 * shakes in an endless loop. Stop kills both tweens, halts the steam and snaps the cover back to
 * zero rotation. KillTween is the cleanup shared by both methods, so Play can be called again
 * without stacking tweens.
 */
using UnityEngine;
using DG.Tweening;

public class TeapotTransformationAnimationComponent : BaseTransformationAnimationComponent
{
	#region Constants

	protected const float DURATION = 10.0f;
	protected const float PARTICLE_SPEED_MIN = 2;
	protected const float PARTICLE_SPEED_MAX = 5;
	protected const float PARTICLE_STARTSIZE_MULT_MIN = .5f;
	protected const float PARTICLE_STARTSIZE_MULT_MAX = 1;
	protected static readonly Color PARTICLE_COLOR_MIN = new Color(1, 1, 1, 0.33f);
	protected static readonly Color PARTICLE_COLOR_MAX = new Color(1, 1, 1, 1);

	#endregion Constants

	#region Exposed - Fields

	[SerializeField]
	protected ParticleSystem m_SpoutSteamParticleSystem = null;
	[SerializeField]
	protected Transform m_CoverTransform = null;

	#endregion Exposed - Fields

	#region Public - Methods

	public override void Play(TransformationAnimationData currentData, TransformationComponent playingTransformComponent)
	{
		base.Play(currentData, playingTransformComponent);

		// Reset particle system
		ParticleSystem.MainModule mainModule = m_SpoutSteamParticleSystem.main;
		mainModule.startSpeedMultiplier = PARTICLE_SPEED_MIN;
		mainModule.startSizeMultiplier = PARTICLE_STARTSIZE_MULT_MIN;
		ParticleSystem.MinMaxGradient startColor = mainModule.startColor;
		startColor.color = PARTICLE_COLOR_MIN;
		mainModule.startColor = startColor;

		m_SpoutSteamParticleSystem.Play();

		// Clears the previous sequence and cover shake first, so a repeated Play does not leave
		// two tweens writing the same particle and cover values.
		KillTween();

		// All three tweens are inserted at time 0, so they run in parallel. Each getter returns
		// the constant minimum, so every Play ramps up from the minimum rather than from the
		// current value; for example, alpha goes from 0.33 to 1 over 10 seconds.
		m_Sequence = DOTween.Sequence().Insert(0,
			DOTween.To(() => PARTICLE_SPEED_MIN, SetParticleSpeed, PARTICLE_SPEED_MAX, DURATION)).Insert(0,
			DOTween.To(() => PARTICLE_STARTSIZE_MULT_MIN, SetParticleSize, PARTICLE_STARTSIZE_MULT_MAX, DURATION)).Insert(0,
			DOTween.To(() => PARTICLE_COLOR_MIN, SetParticleColor, PARTICLE_COLOR_MAX, DURATION))
			;

		// Start cover wobble
		m_CoverTween = m_CoverTransform.DOShakeRotation(2f, 5.5f, 10, 90, false)
						.SetLoops(-1, LoopType.Yoyo)
						.SetEase(Ease.Linear);
	}

	public override void Stop()
	{
		base.Stop();

		KillTween();

		m_SpoutSteamParticleSystem.Stop();
		// Treats a zero local rotation as the cover's rest pose; without this, killing the shake
		// could leave the cover mid-wobble.
		m_CoverTransform.localEulerAngles = Vector3.zero;
	}

	#endregion Public - Methods

	#region Protected - Methods

	protected void SetParticleSpeed(float speed)
	{
		ParticleSystem.MainModule mainModule = m_SpoutSteamParticleSystem.main;
		ParticleSystem.MinMaxCurve startSpeed = mainModule.startSpeed;
		startSpeed.constant = speed;
		mainModule.startSpeed = startSpeed;
	}

	protected void SetParticleSize(float size)
	{
		ParticleSystem.MainModule mainModule = m_SpoutSteamParticleSystem.main;
		ParticleSystem.MinMaxCurve startSize = mainModule.startSize;
		// Moves only the lower bound of the start-size curve; the curve's other fields are read
		// back and kept as they are.
		startSize.constantMin = size;
		mainModule.startSize = startSize;
	}

	protected void SetParticleColor(Color color)
	{
		ParticleSystem.MainModule mainModule = m_SpoutSteamParticleSystem.main;
		ParticleSystem.MinMaxGradient startColor = mainModule.startColor;
		startColor.color = color;
		mainModule.startColor = startColor;
	}

	protected void KillTween()
	{
		if (m_Sequence != null)
		{
			m_Sequence.Kill();
			m_Sequence = null;
		}

		if (m_CoverTween != null)
		{
			m_CoverTween.Kill();
			m_CoverTween = null;
		}
	}

	#endregion Protected - Methods

	#region Private - Non-Serialized Fields

	protected Sequence m_Sequence = null;
	protected Tweener m_CoverTween = null;

	#endregion Private - Non-Serialized Fields
}
