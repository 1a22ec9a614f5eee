/*
 * Runs one heart balloon from start to end. Initialize hooks the two timers, and
 * StartMovementSequence flies and scales the balloon to its end position, spins the visual and
 * starts a random lifetime. When it arrives it starts hovering. A tap or the end of its lifetime
 * pops it: particles play, m_OnPopped gets the position and the configured reward, the visual
 * hides, and after the explosion time the object starts destroying itself.
 */
using DG.Tweening;
using UnityEngine;

public class HeartBalloonTapComponent : BaseTapComponent
{
	#region Constants

	/// <summary>
	/// The lifetime is 10 s plus an offset of up to ±0.5 s, so between 9.5 and 10.5 s.
	/// </summary>
	private const float AVERAGE_LIFETIME = 10.0f;
	private const float DURATION_RANDOM_OFFSET = 0.5f;
	private const float SPIN_DURATION = 10.0f;

	private const float SCALE_UP_MULTIPLIER = 1.5f; 
	private const float SCALE_UP_DURATION = 0.2f;

	private const float HOVER_DURATION = 4.0f;
	/// <summary>
	/// Negative, so the hover first sinks 0.75 below the arrival height and then rises back.
	/// </summary>
	private const float HOVER_MOVEMENT = -0.75f;

	private const float EXPLOSION_DURATION = 1.0f;

	/// <summary>
	/// The flight takes 3 s plus up to ±0.8 s, so between 2.2 and 3.8 s.
	/// </summary>
	private const float BALLOON_MOVE_DURATION = 3.0f;
	private const float BALLOON_MOVE_DURATION_RANDOM_OFFSET = 0.8f;

	private const float BALLOON_SCALE_DURATION = 0.5f;

	private const float PULSE_SCALE = 0.03f;
	private const float PULSE_DURATION = 2.0f;
	private const float PULSE_FADE_DURATION = 0.05f;
	
	private readonly Vector3 SPIN_VECTOR = new Vector3(0.0f, -360.0f, 0.0f);
	private readonly string[] TAP_SFXs = new string[] {"BDH_UI_HeartTap_1", "BDH_UI_HeartTap_2", "BDH_UI_HeartTap_3"};

	private const string FIRST_HEART_BALLOON_SEEN_KEY = "FIRST_HEART_BALLOON_SEEN";

	private const string HEART_BALLOON_REWARD_CONFIGURATIONS_KEY = "HeartBalloonReward";
	private const int HEART_BALLOON_DEFAULT_REWARD = 10;

	#endregion Constants

	#region Variables

	public System.Action<Vector3, int> m_OnPopped;
	
	[SerializeField]
	protected ParticleSystem m_BalloonPopParticleSystem;
	[SerializeField]
	protected Transform m_VisualContainer;
	[SerializeField]
	protected GameObject m_HeartVisual;
	[SerializeField]
	protected Transform m_PulseSpriteContainer;

	private Tweener m_SpinTweener;
	private Tweener m_HoverTweener;
	private Sequence m_SpawnSequence;
	private Sequence m_PulseSequence;

	private Timer m_BalloonDurationTimer = new Timer(0.0f, false);
	private Timer m_BalloonDestructionTimer = new Timer(EXPLOSION_DURATION, false);

	private Vector3 m_EndPosition;

	/// <summary>
	/// Set only by OnTapped; a pop from the lifetime timer leaves it false.
	/// </summary>
	private bool m_WasTapped = false;

	#endregion Variables

	#region Properties

	public Vector3 EndPosition
	{
		set
		{
			m_EndPosition = value;
		}
	}

	#endregion Properties
	
	#region Unity

	/// <summary>
	/// Both timers advance only here, and base.Update is not called.
	/// </summary>
	protected override void Update()
	{
		if (m_BalloonDurationTimer != null)
		{
			m_BalloonDurationTimer.Update();
		}

		if (m_BalloonDestructionTimer != null)
		{
			m_BalloonDestructionTimer.Update();
		}
	}

	/// <summary>
	/// Timer callbacks are cleared and tweens killed so nothing calls back into this object once it
	/// is destroyed.
	/// </summary>
	protected override void OnDestroy()
	{
		base.OnDestroy();

		m_BalloonDurationTimer.m_OnDone = null;
		m_BalloonDurationTimer.Stop();

		m_BalloonDestructionTimer.m_OnDone = null;
		m_BalloonDestructionTimer.Stop();

		if (m_SpawnSequence != null)
		{
			m_SpawnSequence.Kill();
			m_SpawnSequence = null;
		}

		if (m_HoverTweener != null)
		{
			m_HoverTweener.Kill();
			m_HoverTweener = null;
		}

		if (m_PulseSequence != null)
		{
			m_PulseSequence.Kill();
			m_PulseSequence = null;
		}

		m_HeartVisual = null;

		m_SpinTweener.Kill();

		m_OnPopped = null;
	}

	#endregion Unity

	#region Callbacks

	/**
	* @brief Initializes this script.
	* @param interactiveObject Holds references to behaviors in this object.
	*/
	public override void Initialize(InteractiveObject interactiveObject)
	{
		base.Initialize(interactiveObject);

		m_BalloonDurationTimer.IsHandlingPauseManager = true;
		// When the lifetime runs out the balloon pops through the same path as a tap.
		m_BalloonDurationTimer.m_OnDone = PopBalloon;

		m_BalloonDestructionTimer.IsHandlingPauseManager = true;
		m_BalloonDestructionTimer.m_OnDone = OnDestructionTimerDone;

		m_PulseSpriteContainer.gameObject.SetActive(false);
	}

	public void StartMovementSequence()
	{
		// The flag is saved right away, so the pulse appears only on the first balloon for this
		// save data.
		if (!SaveManager.Instance.Load(FIRST_HEART_BALLOON_SEEN_KEY, false))
		{
			SaveManager.Instance.Save(FIRST_HEART_BALLOON_SEEN_KEY, true);
			ShowPulse();
		}

		m_HeartVisual.layer = GameConstants.LayerInfo.Layers.HIGHLIGHT_HINT_LAYER;

		float balloonRandomizedMoveDuration = Random.Range(-BALLOON_MOVE_DURATION_RANDOM_OFFSET, BALLOON_MOVE_DURATION_RANDOM_OFFSET);

		// Both tweens start at time 0, so the flight and the scale-up run together; hovering
		// starts when the flight ends.
		m_SpawnSequence = DOTween.Sequence()
			.Insert(0.0f, InteractiveObject.transform.DOMove(m_EndPosition, BALLOON_MOVE_DURATION + balloonRandomizedMoveDuration).OnComplete(OnEndPositionReached))
			.Insert(0.0f, InteractiveObject.transform.DOScale(Vector3.one, BALLOON_SCALE_DURATION));

		// Loops forever with linear easing: one full turn around Y every 10 seconds.
		m_SpinTweener = m_VisualContainer.DOLocalRotate(SPIN_VECTOR, SPIN_DURATION, RotateMode.FastBeyond360)
			.SetLoops(-1)
			.SetEase(Ease.Linear);
		
		m_BalloonDurationTimer.Start(AVERAGE_LIFETIME + Random.Range(-DURATION_RANDOM_OFFSET, DURATION_RANDOM_OFFSET));
	}

	private void OnEndPositionReached()
	{
		m_HoverTweener = InteractiveObject.transform.DOMoveY(InteractiveObject.transform.position.y + HOVER_MOVEMENT, HOVER_DURATION).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutSine);
	}

	#endregion Callbacks

	#region Functions
	
	public override void OnTapped()
	{
		if (!m_WasTapped)
		{
			PopBalloon();
			AudioManager.Instance.PlayRandom3DSFXUnderTransform(
				TAP_SFXs, 
				gameObject, 
				AudioManager.eSfxType.SFX,	
				transform);

			m_WasTapped = true;
		}
	}

	public void PopBalloon()
	{
		// Stops the lifetime timer so it can't pop the balloon again after a tap.
		if (m_BalloonDurationTimer != null)
		{
			m_BalloonDurationTimer.m_OnDone = null;
			m_BalloonDurationTimer.Stop();
		}
		
		// Telemetry and first-time guidance are skipped when the services are gone, but the pop
		// itself still plays.
		if (!GameServices.IsInstanceNull)
		{
			Room roomOfBalloon = GameServices.Instance.HouseService.GetRoomContainingPosition(transform.position);
			if (roomOfBalloon != null)
			{
				Telemetry.HeartBalloon_Tapped(roomOfBalloon.RoomData.RoomId);				
			}

			if (GameServices.Instance.FTUXService.IsFirstTimeBalloonPoppedFTUX)
			{
				GameServices.Instance.FTUXService.DoFirstTimeBalloonPoppedFTUX();
			}
		}

		m_BalloonPopParticleSystem.Play();

		if (m_OnPopped != null)
		{
			m_OnPopped(InteractiveObject.transform.position, GetHeartBalloonReward());
		}

		m_VisualContainer.gameObject.SetActive(false);

		// Destruction starts once this timer's time passes, giving the pop particles time to play.
		m_BalloonDestructionTimer.Start();
	}

	protected void OnDestructionTimerDone()
	{
		InteractiveObject.StartDestruction();
	}

	protected void ShowPulse()
	{
		m_PulseSpriteContainer.gameObject.SetActive(true);
		// The pulse starts at 0.03 scale and shrinks to zero over 2 seconds.
		m_PulseSpriteContainer.localScale = PULSE_SCALE * Vector3.one;

		m_PulseSequence = DOTween.Sequence();
			
		m_PulseSequence
			.Insert(0.0f, m_PulseSpriteContainer.transform.DOScale(Vector3.zero, PULSE_DURATION));
	}

	private int GetHeartBalloonReward()
	{
		// Reward comes from configuration, with 10 passed as the fallback value.
		int heartBalloonReward = ConfigurationManager.Instance.GetIntValue(HEART_BALLOON_REWARD_CONFIGURATIONS_KEY, HEART_BALLOON_DEFAULT_REWARD);
		return heartBalloonReward;
	}

	#endregion Functions
}
