/*
 * Plays a garden tool's digging animation on a soil patch using a DOTween sequence.
 * TriggerAnimation moves the soil and particle anchors under the target SoilComponent, plays the
 * dig sound and builds the sequence: a zoom-in, two chops with a particle burst, and a zoom-out.
 * When the sequence completes, OnAnimationDone ends the soil state, returns the soil anchor to the
 * visual container, lowers the garden controller's shovel effect count and destroys the object if
 * DestroyOnUse is set.
 */
using UnityEngine;
using DG;
using DG.Tweening;

public class GardenShovelVFX : MonoBehaviour
{
	#region Initialization and Monobehaviour

	[Header("Tool Behaviours")]
	[SerializeField]
	protected GameEnums.eGardenToolType m_GardenToolType;

	[SerializeField]
	protected bool m_HighLightDuringAnimating;
	
	[Header("Animation Behaviours")]
	[SerializeField]
	protected bool m_IsAnimating = true;
	[SerializeField]
	protected float m_AnimationDuration = 1.0f;
	[SerializeField]
	protected float m_CompletionAnimationDuration = 0.2f;
	[SerializeField]
	protected float m_ToolZoomScaleDuration = 0.15f;
	[SerializeField]
	protected Vector3 m_AnimationAnchorAdjust = Vector3.zero;
	
	/// <summary>
	/// This field is not serialized, so callers set it through DestroyOnUse. It decides whether
	/// OnAnimationDone destroys this GameObject.
	/// </summary>
	protected bool m_DestroyOnUse = true;
	[Header("Animation Specific Parameters")]
	[SerializeField]
	protected Transform m_VisualContainer;
	[SerializeField]
	protected Transform m_SoilAnchor;
	[SerializeField]
	protected Transform m_ParticleSystemAnchor;
	[SerializeField]
	protected Transform m_AnimationAnchor1;
	[SerializeField]
	protected Vector3 m_AnimationStartPosition;
	[SerializeField]
	protected Vector3 m_AnimationStartRotation;
	[SerializeField]
	protected Vector3 m_AnimationActionPosition;
	[SerializeField]
	protected Vector3 m_AnimationActionRotation;
	/// <summary>
	/// Both percentages are fractions of m_AnimationDuration, and each chop step's length is one of
	/// them multiplied by that duration.
	/// </summary>
	[SerializeField]
	protected float m_AnimationReadyDurationPercentage;
	[SerializeField]
	protected float m_AnimationActionDurationPercentage;
	[SerializeField]
	protected ParticleSystem m_ParticleSystem;

	/// <summary>
	/// This is looked up in TriggerAnimation and used in OnAnimationDone, so completion relies on
	/// TriggerAnimation having run first.
	/// </summary>
	protected GardenController m_GardenController = null;
	protected Sequence m_TweenSequence = null;
	public bool DestroyOnUse { get { return m_DestroyOnUse; } set { m_DestroyOnUse = value; } }

	/// <summary>
	/// Killing the sequence without completing it stops the tweens and does not fire OnComplete, so
	/// OnAnimationDone never runs for a destroyed object.
	/// </summary>
	protected void OnDestroy()
	{
		if (m_TweenSequence != null)
		{
			m_TweenSequence.Kill();
			m_TweenSequence = null;
		}
		
		StopParticleSystem(true);
	}

	public void TriggerAnimation(SoilState soilState)
	{
		m_GardenController = GameServices.Instance.HouseService.GetRoomById("RoomGarden").GetRoomStaticObject<GardenController>("GardenController");

		SoilComponent currentSoilComponent = soilState.CurrentSoilContext.SoilComponent;
		SetAnimationOrVFXAnchor(currentSoilComponent, m_SoilAnchor, true);
		SetAnimationOrVFXAnchor(currentSoilComponent, m_ParticleSystemAnchor);
		
		AudioManager.Instance.PlaySFX("BDH_Garden_Dig", false);
		m_TweenSequence = DOTween.Sequence();
		
		// Ensure that state change always occurs. (in case of failed tween)

		m_TweenSequence.OnComplete(()=> { OnAnimationDone(soilState); });
		
		//Determines movement distance on swing down of shovel (like whacking tennis ball)
		Vector3 animationDistanceBetweenReadyAndActionChop = new Vector3(0, 0.35f, 0);
		
		// Example with duration 1, zoom 0.15, ready 0.2 and action 0.1: the steps last 0.15, 0.1,
		// 0.2, 0.2, 0.2, 0.1 and 0.15 seconds, 1.1 seconds in all. The particle callback is
		// inserted at the absolute time (ready + action) × duration. Here that is 0.3 seconds,
		// which falls inside the first swing, running from 0.25 to 0.45 seconds.
		m_TweenSequence
			.Append(m_AnimationAnchor1.DOLocalRotate(m_AnimationStartRotation, m_ToolZoomScaleDuration).SetEase(Ease.Linear))
			.Join(m_AnimationAnchor1.DOLocalMove(m_AnimationStartPosition, m_ToolZoomScaleDuration).SetEase(Ease.Linear))
			.Join(m_AnimationAnchor1.DOScale(1,m_ToolZoomScaleDuration).SetEase(Ease.Linear))
		//Chop 1
			.Append(m_AnimationAnchor1.DOLocalMove(m_AnimationActionPosition, m_AnimationActionDurationPercentage * m_AnimationDuration, false).SetEase(Ease.OutBack))
			.Append(m_AnimationAnchor1.DOLocalRotate(m_AnimationActionRotation, m_AnimationActionDurationPercentage * 2f * m_AnimationDuration).SetEase(Ease.Linear))
			.Join(m_AnimationAnchor1.DOLocalMove(m_AnimationActionPosition + animationDistanceBetweenReadyAndActionChop, m_AnimationActionDurationPercentage * 2f * m_AnimationDuration).SetEase(Ease.Linear))
			//Particle System VFX
			.InsertCallback((m_AnimationReadyDurationPercentage + m_AnimationActionDurationPercentage) * m_AnimationDuration, new TweenCallback(PlayParticleSystem))
		//Chop 2
			.Append(m_AnimationAnchor1.DOLocalRotate(m_AnimationStartRotation, m_AnimationReadyDurationPercentage * m_AnimationDuration).SetEase(Ease.Linear))
			.Join(m_AnimationAnchor1.DOLocalMove(m_AnimationStartPosition, m_AnimationReadyDurationPercentage * m_AnimationDuration).SetEase(Ease.Linear))
			.Append(m_AnimationAnchor1.DOLocalMove(m_AnimationActionPosition, m_AnimationActionDurationPercentage * 2f * m_AnimationDuration).SetEase(Ease.OutBack))
			.Append(m_AnimationAnchor1.DOLocalRotate(m_AnimationActionRotation, m_AnimationActionDurationPercentage * 1f * m_AnimationDuration).SetEase(Ease.Linear))
			.Join(m_AnimationAnchor1.DOLocalMove(m_AnimationActionPosition + animationDistanceBetweenReadyAndActionChop, m_AnimationActionDurationPercentage * 1f * m_AnimationDuration).SetEase(Ease.Linear))
			.Append(m_AnimationAnchor1.DOScale(0,m_ToolZoomScaleDuration).SetEase(Ease.Linear))
			;
		
		m_TweenSequence.OnComplete(()=> { OnAnimationDone(soilState); });
	}

	/// <summary>
	/// Runs when the sequence completes. The soil anchor goes back under the visual container at
	/// local origin, so a reused tool starts from its original layout.
	/// </summary>
	protected void OnAnimationDone(SoilState soilState)
	{
		soilState.EndState();
		
		m_SoilAnchor.SetParent(m_VisualContainer, false);
		m_SoilAnchor.localPosition = Vector2.zero;
		
		m_GardenController.CurrentShovelVFXCount--;
		
		if (m_DestroyOnUse)
		{
			Destroy(gameObject);
		}
	}

	#endregion

	#region Methods

	/// <summary>
	/// Re-parents the anchor under the soil without keeping its world position. It then snaps the
	/// anchor to the soil's tool-specific adjustment anchor when one exists and adds
	/// m_AnimationAnchorAdjust in local space. A null anchor is ignored.
	/// </summary>
	protected void SetAnimationOrVFXAnchor(SoilComponent soilComponent, Transform currentAnchor, bool readyPostion = false)
	{
		if (currentAnchor == null) return;
		
		//Placing the tool container into the soil container to be reset to local pos 0 later.
		currentAnchor.SetParent(soilComponent.transform, false);
		
		Transform currentAnimationAdjustmentAnchor = soilComponent.GetToolAnimationAdjustmentAnchor(m_GardenToolType);
		if (currentAnimationAdjustmentAnchor != null)
		{
			currentAnchor.position = currentAnimationAdjustmentAnchor.position;
		}
		
		currentAnchor.localPosition += m_AnimationAnchorAdjust;
		// In the ready pose the start position is added to the current offset rather than
		// assigned. A scale of zero lets the first tweens grow the tool from nothing.
		if (readyPostion)
		{
			m_AnimationAnchor1.localPosition += m_AnimationStartPosition;
			m_AnimationAnchor1.localRotation = Quaternion.Euler(m_AnimationStartRotation);
			m_AnimationAnchor1.localScale = Vector3.zero;
		}
	}
	
	protected void PlayParticleSystem()
	{
		if (m_ParticleSystem != null)
		{
			m_ParticleSystem.Play();
		}
	}

	/// <summary>
	/// A complete stop clears live particles and returns the particle anchor under the animation
	/// anchor at local origin. Otherwise emission stops and existing particles finish their
	/// lifetime.
	/// </summary>
	protected void StopParticleSystem(bool completeStop = true)
	{
		if (m_ParticleSystem != null)
		{
			if (completeStop)
			{
				m_ParticleSystem.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
				if (m_ParticleSystemAnchor != null)
				{
					m_ParticleSystemAnchor.SetParent(m_AnimationAnchor1, false);
					m_ParticleSystemAnchor.localPosition = Vector2.zero;
				}
			}
			else
			{
				m_ParticleSystem.Stop();
			}
		}
	}

	#endregion
}
