/*
 * Extends the faucet pourer with juicer visuals. While pouring, the handle tweens to its pouring
 * pose and a DOTween loop swings the juice container's speed between a fast value and a slow
 * value. Update turns that speed into rotation and a vertical stretch of the container. If a
 * character sits on the animation anchor, the stream is shortened and the splash moves to the
 * animal's mouth; Stop puts both back. Each TryFill checks for a transformation liquid container
 * and starts or stops the counter spill, which JuicerStainComponent turns into a stain.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class JuicerFaucetLiquidPourerComponent : FaucetLiquidPourerComponent
{
	protected const float HANDLE_ROTATION_DURATION = 0.2f;
		
	protected const float JUICE_CONTAINER_FAST_ROTATION_SPEED = 500;
	
	protected const float JUICE_CONTAINER_SLOW_ROTATION_SPEED = 425;
			
	protected const float JUICE_CONTAINER_SPEED_CHANGE_ON_START_AND_STOP = 500;

	protected const float JUICE_CONTAINER_SPEED_CHANGE_SPEED_WHILE_POURING = 200;

	protected const float JUICE_CONTAINER_MAX_SCALE = 1.3f;

	protected const float JUICE_CONTAINER_MIN_SCALE = 1f;
	
	protected const float LIQUID_Y_SCALE_FOR_ANIMAL = 0.3f;

	protected const float LIQUID_Y_SCALE_DEFAULT = 1f;

	[Header("Juicer Properties")]

	[SerializeField]
	protected Material m_LiquidMaterial;
	
	[SerializeField]
	protected Transform m_AnimalMouthTransform;
	
	[SerializeField]
	protected Transform m_SplashTransform;

	[SerializeField]
	protected Transform m_Handle;
	
	[SerializeField]
	protected Transform m_HandleOnPourringAnchor;
	
	[SerializeField]
	protected Transform m_HandleOnNotPourringAnchor;

	[SerializeField]
	protected Transform m_JuiceContainer;

	[SerializeField]
	protected JuicerStainComponent m_JuicerStainComponent;
	
	/// <summary>
	/// Set only by the speed tweens. It stays at or above 0, and the container turns only while it
	/// is above 0.
	/// </summary>
	protected float m_CurrentJuiceContainerRotateSpeed;

	protected bool m_IsSpillingOnCounter;

	protected Tweener m_HandleTweener;

	protected Tweener m_JuiceContainerRotationTweener;

	protected Action m_OnJuicerFaucetTapped;

	protected Action m_OnJuicerFaucetReleased;

	private Vector3 m_SplashPosition;
	private Vector3 m_OriginalSplashPosition;

	private CharacterAnimationAnchorComponent m_CharacterAnimationAnchor;

	#region Delegates

	public float CurrentJuiceContainerRotationSpeed
	{
		get { return m_CurrentJuiceContainerRotateSpeed; }
		set { m_CurrentJuiceContainerRotateSpeed = value; }
	}

	public event Action OnJuicerFaucetTapped
	{
		// Removing before adding keeps each handler subscribed at most once, so subscribing twice
		// does not make it fire twice.
		add
		{
			m_OnJuicerFaucetTapped -= value;
			m_OnJuicerFaucetTapped += value;
		}
		remove
		{
			m_OnJuicerFaucetTapped -= value;
		}
	}

	public event Action OnJuicerFaucetReleased
	{
		// Handlers are de-duplicated the same way as for OnJuicerFaucetTapped.
		add
		{
			m_OnJuicerFaucetReleased -= value;
			m_OnJuicerFaucetReleased += value;
		}
		remove
		{
			m_OnJuicerFaucetReleased -= value;
		}
	}

	public JuicerStainComponent StainComponent
	{
		get { return m_JuicerStainComponent;}
		set { m_JuicerStainComponent = value; }
	}

	public ParticleSystem Particles
	{
		get { return m_LiquidParticles;}
		set { m_LiquidParticles = value;}
	}

	#endregion

	#region LiquidAndFaucetLiquidPourer

	/// <summary>
	/// The speed tweens write CurrentJuiceContainerRotationSpeed through closures over this object.
	/// Killing them stops those writes, and the OnComplete chaining, after destruction.
	/// </summary>
	protected override void OnDestroy()
	{
		base.OnDestroy();

		if (m_HandleTweener != null)
		{
			m_HandleTweener.Kill();
			m_HandleTweener = null;
		}

		if (m_JuiceContainerRotationTweener != null)
		{
			m_JuiceContainerRotationTweener.Kill();
			m_JuiceContainerRotationTweener = null;
		}

		m_Handle = null;
		m_HandleOnPourringAnchor = null;
		m_HandleOnNotPourringAnchor = null;
		m_JuiceContainer = null;
		m_OnJuicerFaucetTapped = null;
		m_OnJuicerFaucetReleased = null;
	}

	protected override void Update()
	{
		base.Update();

		// When the stop tween reaches 0, this block is skipped, so the container halts at its last
		// angle and keeps its last scale.
		if(m_CurrentJuiceContainerRotateSpeed > 0)
		{
			m_JuiceContainer.localEulerAngles += new Vector3(0, m_CurrentJuiceContainerRotateSpeed * Time.deltaTime, 0); 

			// The Y scale is 1 + 0.3 × speed / 500. At the fast speed of 500 it is 1.3, at the
			// slow speed of 425 it is 1.255, and it nears 1 as the speed nears 0.
			m_JuiceContainer.localScale = new Vector3(JUICE_CONTAINER_MIN_SCALE, 1 + ((JUICE_CONTAINER_MAX_SCALE - JUICE_CONTAINER_MIN_SCALE) * m_CurrentJuiceContainerRotateSpeed / JUICE_CONTAINER_FAST_ROTATION_SPEED) , JUICE_CONTAINER_MIN_SCALE);
		}

		// This ends any spill once the base pourer clears m_IsPourring, even if no TryFill ran
		// after pouring stopped.
		if(m_IsPourring == false && m_IsSpillingOnCounter)
		{
			OnJuiceStopSpillingOnCounter();
		}
	}

	public override void Initialize(InteractiveObject interactiveObject)
	{
		base.Initialize(interactiveObject);

		// Kept once so that Stop can restore the splash position. m_SplashTransform must be
		// assigned before Initialize.
		m_OriginalSplashPosition = m_SplashTransform.localPosition;

		m_CharacterAnimationAnchor = m_InteractiveObject.GetInteractiveComponent<CharacterAnimationAnchorComponent>();
	}

	public override void OnDragBegin()
	{
		base.OnDragBegin();
		
		if (m_OnJuicerFaucetTapped != null)
			m_OnJuicerFaucetTapped();
	}

	public override void OnDragEnd()
	{
		base.OnDragEnd();
		
		if (m_OnJuicerFaucetReleased != null)
			m_OnJuicerFaucetReleased();
	}

	public override void Pour()
	{
		// The mouth offset and the shortened stream are applied only when a character is actually
		// on the anchor; otherwise the defaults from the last Stop stay in place.
		if(m_CharacterAnimationAnchor != null && m_CharacterAnimationAnchor.Character != null)
		{
			m_SplashPosition = m_AnimalMouthTransform.localPosition;
			
			if (m_LiquidParticles != null)
			{
				// A Y scale of 0.3 shortens the stream so it ends near the mouth instead of the
				// default length.
				m_LiquidParticles.transform.localScale = new Vector3(JUICE_CONTAINER_MIN_SCALE, LIQUID_Y_SCALE_FOR_ANIMAL, JUICE_CONTAINER_MIN_SCALE);
			}

			if(m_JuicerStainComponent != null && m_JuicerStainComponent.SplashParticles != null)
			{
				m_JuicerStainComponent.SplashParticles.transform.localPosition = m_SplashPosition;
			}
		}

		base.Pour();

		if (m_HandleTweener != null)
		{
			m_HandleTweener.Kill();
		}

		// The previous handle tween is killed first, so quick pour and stop calls never leave two
		// tweens fighting over the handle.
		m_HandleTweener = m_Handle.DOLocalRotate(m_HandleOnPourringAnchor.localEulerAngles, HANDLE_ROTATION_DURATION);

		StartJuicerContainerRotation ();
	}

	public override void Stop()
	{
		base.Stop();

		if (m_HandleTweener != null)
		{
			m_HandleTweener.Kill();
		}

		m_HandleTweener = m_Handle.DOLocalRotate(m_HandleOnNotPourringAnchor.localEulerAngles, HANDLE_ROTATION_DURATION);

		MoveJuiceContainerRotationSpeedToZero();

		// The restore happens whether or not a character was present, so the next pour without an
		// animal starts from the original splash spot and full-length stream.
		if (m_SplashTransform != null)
		{
			m_SplashPosition = m_OriginalSplashPosition;

			if (m_LiquidParticles != null)
			{
				m_LiquidParticles.transform.localScale = new Vector3(JUICE_CONTAINER_MIN_SCALE, LIQUID_Y_SCALE_DEFAULT, JUICE_CONTAINER_MIN_SCALE);
			}

			if(m_JuicerStainComponent != null && m_JuicerStainComponent.SplashParticles != null)
			{
				m_JuicerStainComponent.SplashParticles.transform.localPosition = m_SplashPosition;
			}
		}
	}

	/// <summary>
	/// The spill state is re-evaluated after every fill attempt, so moving a glass in or out
	/// switches the stain on or off.
	/// </summary>
	protected override void TryFill()
	{
		base.TryFill();
		UpdateSpillOnCounterStatus();
	}

	protected void UpdateSpillOnCounterStatus()
	{
		LiquidContainerTransformationComponent liquidContainerTransformationComponent =
			GetLiquidContainerComponent() as LiquidContainerTransformationComponent;

		// A missing transformation liquid container is treated as juice hitting the counter. The
		// stain component is called only on a state change, so repeated TryFill calls do not
		// recreate the stain.
		if (liquidContainerTransformationComponent == null)
		{
			if (!m_IsSpillingOnCounter)
			{
				OnJuiceStartSpillingOnCounter();
			}
		}
		else if (m_IsSpillingOnCounter)
		{
			OnJuiceStopSpillingOnCounter();
		}
	}

	protected void OnJuiceStartSpillingOnCounter()
	{
		m_IsSpillingOnCounter = true;

		if (m_JuicerStainComponent != null)
		{
			m_JuicerStainComponent.OnJuiceStartSpillingOnCounter();
		}
	}

	protected void OnJuiceStopSpillingOnCounter()
	{
		m_IsSpillingOnCounter = false;

		if (m_JuicerStainComponent != null)
		{
			m_JuicerStainComponent.OnJuiceStopSpillingOnCounter();
		}
	}

	protected void StartJuicerContainerRotation()
	{
		if (m_JuiceContainerRotationTweener != null)
		{
			m_JuiceContainerRotationTweener.Kill();
		}

		// SetSpeedBased makes the 500 a rate in units per second rather than a duration, so 0 to
		// 500 takes about one second. On completion it hands over to the low/high loop.
		m_JuiceContainerRotationTweener = DOTween.To(() => CurrentJuiceContainerRotationSpeed, x => 
		{ CurrentJuiceContainerRotationSpeed = x; }, JUICE_CONTAINER_FAST_ROTATION_SPEED, JUICE_CONTAINER_SPEED_CHANGE_ON_START_AND_STOP).SetSpeedBased().OnComplete(MoveJuiceContainerRotationSpeedToLow).SetEase(Ease.InOutSine);
	}

	protected void MoveJuiceContainerRotationSpeedToHigh()
	{
		if (m_JuiceContainerRotationTweener != null)
		{
			m_JuiceContainerRotationTweener.Kill();
		}

		// Together with MoveJuiceContainerRotationSpeedToLow, this forms an endless loop between
		// 500 and 425 at 200 per second, about 0.375 s per leg. It lasts until another tween kills
		// it.
		m_JuiceContainerRotationTweener = DOTween.To(() => CurrentJuiceContainerRotationSpeed, x => 
		{ CurrentJuiceContainerRotationSpeed = x; }, JUICE_CONTAINER_FAST_ROTATION_SPEED, JUICE_CONTAINER_SPEED_CHANGE_SPEED_WHILE_POURING).SetSpeedBased().OnComplete(MoveJuiceContainerRotationSpeedToLow).SetEase(Ease.InOutSine);
	}

	protected void MoveJuiceContainerRotationSpeedToLow()
	{
		if (m_JuiceContainerRotationTweener != null)
		{
			m_JuiceContainerRotationTweener.Kill();
		}

		// Each of these methods kills the current speed tween before assigning a new one, so only
		// one tween drives the speed at a time.
		m_JuiceContainerRotationTweener = DOTween.To(() => CurrentJuiceContainerRotationSpeed, x => 
		{ CurrentJuiceContainerRotationSpeed = x; }, JUICE_CONTAINER_SLOW_ROTATION_SPEED, JUICE_CONTAINER_SPEED_CHANGE_SPEED_WHILE_POURING).SetSpeedBased().OnComplete(MoveJuiceContainerRotationSpeedToHigh).SetEase(Ease.InOutSine);
	}

	protected void MoveJuiceContainerRotationSpeedToZero()
	{
		if (m_JuiceContainerRotationTweener != null)
		{
			m_JuiceContainerRotationTweener.Kill();
		}

		// This tween has no OnComplete, which breaks the loop. For example, slowing from 425 to 0
		// at 500 per second takes 0.85 s.
		m_JuiceContainerRotationTweener = DOTween.To(() => CurrentJuiceContainerRotationSpeed, x => 
		{ CurrentJuiceContainerRotationSpeed = x; }, 0, JUICE_CONTAINER_FAST_ROTATION_SPEED).SetSpeedBased().SetEase(Ease.InOutSine);
	}

	#endregion
}
