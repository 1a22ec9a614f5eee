/*
 * Runs a tap-to-open gift reward on screen, driven by DOTween. StartGiftPayoff spawns the
 * PayoffGift prefab and flies it to screen centre. Taps then enlarge it and light pairs of
 * godrays, and after MAX_TAPS taps StartGiftReveal grants the item from GetItemToReveal and plays
 * the reveal. OnGiftMovedToDestination restores the music, fires the completion callback and
 * destroys this object, and OnDestroy kills every stored tween. Initialize must run before
 * StartGiftPayoff, because it wires the inactivity timer's callback and the completion action.
 * Subclasses fill the virtual hooks, since the base GetItemToReveal returns null and so ends the
 * payoff at the reveal.
 */
using UnityEngine;
using DG.Tweening;
using System;
using System.Collections.Generic;

public abstract class GiftPayoff : MonoBehaviour
{
	#region prefab parameters
	/// <summary>
	/// Subscribed in StartGiftPayoff, activated only when the gift reaches centre, and unsubscribed
	/// on the final tap so extra taps are ignored.
	/// </summary>
	[SerializeField]
	protected UIButton m_TapButton = null;

	/// <summary>
	/// Fades to GODRAYS_END_ALPHA on arrival and spins forever via m_GodraySpinLoop; the reveal
	/// fades it to zero and then kills that loop.
	/// </summary>
	[SerializeField]
	protected AlriLix m_Godrays = null;
	/// <summary>
	/// Reset to scale 1, grown to GLOW_CIRCLE_END_SCALE and flashed in then out, both on arrival
	/// and on every tap.
	/// </summary>
	[SerializeField]
	protected AlriLix m_GlowCircle = null;
	[SerializeField]
	protected AlriLix m_TrayGlowCircle = null;

	/// <summary>
	/// Played when the gift reaches centre and stopped by StopParticleSystems.
	/// </summary>
	[SerializeField]
	protected ParticleSystem m_FlourDropParticleSystem = null;
	/// <summary>
	/// Replayed on every tap; StartFlourDropBurstParticleSystem can switch it to looping.
	/// </summary>
	[SerializeField]
	protected ParticleSystem m_FlourDropBurstParticleSystem = null;
	[SerializeField]
	protected ParticleSystem m_ConfettiParticleSystem = null;

	/// <summary>
	/// Scaled from 0 to REVEAL_GLOW_SCALE_UP and faded during the reveal, and faded again in
	/// MoveItemToDestination.
	/// </summary>
	[SerializeField]
	protected AlriLix m_FrontRevealGlow = null;
	[SerializeField]
	protected AlriLix m_BackRevealGlow = null;

	/// <summary>
	/// Handed to the spawned gift's Init.
	/// </summary>
	[SerializeField]
	protected Texture2D m_MainTextureOverride = null;
	#endregion

	#region references
	/// <summary>
	/// Null until StartGiftPayoff instantiates the prefab; most tween methods dereference it
	/// without checking.
	/// </summary>
	protected PayoffGift m_Gift = null;
	#endregion

	#region consts
	/// <summary>
	/// Front reveal glow timeline: it grows over 0–0.5 s, then fades from 0.75 s to 1.25 s.
	/// </summary>
	protected const float FRONT_REVEAL_GLOW_SCALE_DURATION = 0.5f;
	protected const float FRONT_REVEAL_GLOW_FADE_START_TIME = 0.75f;
	protected const float FRONT_REVEAL_GLOW_FADE_DURATION = 0.5f;

	/// <summary>
	/// Used with RotateMode.FastBeyond360, so the gift turns through the full angles rather than
	/// the shortest path.
	/// </summary>
	protected readonly Vector3 GIFT_ROTATION_VECTOR = new Vector3(335, -315, 335);
	protected readonly Vector3 GODRAYS_SPIN = new Vector3(0, 0, 360);
	protected readonly Vector3 GIFT_GODRAYS_START_ROTATION = new Vector3(320, 13, 320);
	protected readonly Vector3 GIFT_GODRAYS_END_ROTATION = new Vector3(35, 80, 315);

	/// <summary>
	/// Seconds that must pass since the last voice hint before another may play.
	/// </summary>
	protected readonly float WAIT_TIME_BETWEEN_TOUCHES = 8;

	/// <summary>
	/// Replaces the spawn position's z, so the gift always starts at this depth.
	/// </summary>
	protected const float GIFT_Z_POSITION = -300;
	protected const float GIFT_END_SCALE = 5;
	protected const float GIFT_MOVEMENT_DURATION = 1.0f;
	/// <summary>
	/// Arrival callbacks fire 0.8 s into the 1 s move, so tapping is enabled slightly before the
	/// gift stops.
	/// </summary>
	protected const float GIFT_CENTER_OF_SCREEN_TIME = 0.8f;
	protected const float GIFT_MOVE_TO_DESTINATION_DURATION = 1.0f;
	protected const float GIFT_GLOW_FADE = 0.75f;
	protected const float GIFT_GLOW_FADE_DURATION = 0.5f;
	protected const float MOVE_GIFT_TO_DESTINATION_TIME = 0.0f;

	protected const float UNLOCKED_ITEM_IN_TRAY_SCALE_UP = 1.2f;
	protected const float UNLOCKED_ITEM_IN_TRAY_SCALE_UP_DURATION = 0.2f;

	/// <summary>
	/// Defaults for m_UnlockedItemScale and m_UnlockedItemMaxScale, which subclasses can change per
	/// instance.
	/// </summary>
	protected const float UNLOCKED_ITEM_SCALE = 300;
	protected const float UNLOCKED_ITEM_MAX_SCALE = 400;

	protected const float DESTINATION_SHOW_DEFAULT_TIME = 0.6f;
	protected const float WAIT_BEFORE_SHOWING_DESTINATION = 3.0f;
	protected const float WAIT_BEFORE_HIDDING_DESTINATION = 1.0f;

	/// <summary>
	/// Duration of the linear godray-anchor rotation in RotateGiftGodrays.
	/// </summary>
	protected const float GIFT_GODRAYS_ROTATION_DURATION = 10;
	protected const float GIFT_GODRAYS_CONTAINER_END_SCALE = 1;
	protected const float GIFT_GODRAYS_FADE_DURATION = 0.25f;

	protected const float HIDE_GLOWS_START_TIME = 0.5f;

	protected const float REVEAL_GLOW_FADE_START_TIME = 0.5f;
	protected const float REVEAL_GLOW_SCALE_UP = 19;

	protected const float GLOW_CIRCLE_START_SCALE = 1;
	protected const float GLOW_CIRCLE_END_SCALE = 4f;
	protected const float GLOW_CIRCLE_DURATION = 0.5f;

	protected const float FADE_DURATION = 0.25f;

	protected const float GODRAYS_END_ALPHA = 0.25f;
	protected const float GODRAYS_SPIN_DURATION = 20;

	/// <summary>
	/// Indexed by m_TapCount - 1 for taps 1 to 3; the fourth tap starts the reveal instead of
	/// playing one.
	/// </summary>
	protected readonly string[] TAP_SFXs = new string[] { "BDH_PO_Tap_1", "BDH_PO_Tap_2", "BDH_PO_Tap_3" };
	protected const float GIFT_TAP_SCALE_UP = 1.1f;
	protected const float GIFT_LOOP_SCALE_UP = 1.2f;
	protected const float GIFT_SCALE_DURATION = 0.35f;
	protected const float GLOW_CIRCLE_PULSE_END_MULTIPLIER = 2.75f;
	protected const float GLOW_CIRCLE_PULSE_DURATION = 0.6f;
	protected const float GLOW_CIRCLE_PULSE_FADE_DURATION = 0.2f;

	/// <summary>
	/// Compared against the int m_TapCount; reaching 4 ends tapping.
	/// </summary>
	protected const float MAX_TAPS = 4;

	/// <summary>
	/// Period of m_InactivityTimer; every time it expires, a tap hint may play.
	/// </summary>
	protected const float INACTIVITY_TAP_VO_HINT_WAIT_TIME = 8;

	protected const string PAYOFF_GIFT_PREFAB_PATH = "Prefabs/UI/PayoffGift";
	#endregion

	#region memeber variables

	/// <summary>
	/// Holds the arrival sequence first, then is killed and rebuilt on each tap.
	/// </summary>
	protected Sequence m_GiftMovementSequence = null;
	protected Sequence m_GiftRevealSequence = null;
	protected Sequence m_MoveItemToDestinationSequence = null;

	protected Tweener m_GodraySpinLoop = null;
	protected Tweener m_GiftScaleLoop = null;
	protected Tweener m_GiftGodraysRotate = null;

	/// <summary>
	/// Baseline gift scale, read on arrival and multiplied by GIFT_TAP_SCALE_UP per tap: from
	/// baseline b, tap 1 gives 1.1b pulsing to 1.32b, and four taps give about 1.4641b.
	/// </summary>
	protected float m_GiftCurrentStartScale = 0;
	protected int m_TapCount = 0;

	protected ItemDataHolder m_ItemDataHolderToReveal = null;

	protected WinnableObject m_NextWinnableObject = null;

	/// <summary>
	/// Advances only when Update ticks it; Initialize attaches its callback.
	/// </summary>
	protected Timer m_InactivityTimer = new Timer(INACTIVITY_TAP_VO_HINT_WAIT_TIME, false);

	/// <summary>
	/// Holds the Time.time at which the last hint played, not the last tap; starting at 0 lets the
	/// first hint play once 8 s of game time have passed.
	/// </summary>
	protected float m_TimeSinceLastGiftTap = 0.0f;
	/// <summary>
	/// Makes hints alternate between the two voice lines.
	/// </summary>
	protected bool m_WasHint1LastPlayed = false;

	/// <summary>
	/// -1 is a sentinel for no cached volume, which makes FadeMusicBack restore to 1.
	/// </summary>
	protected float m_CachedMusicVolume = -1.0f;

	/// <summary>
	/// Lock state of the object captured just before it is granted.
	/// </summary>
	protected bool m_GiftLocked = false;

	protected Action m_OnPayoffCompleteAction = null;

	protected Action m_OnGiftMovedToCenterScreenAction = null;

	/// <summary>
	/// Zero when StartGiftPayoff is called without a destination.
	/// </summary>
	protected Vector3 m_DestinationPosition;
	#endregion
	#region properties

	public WinnableObject NextWinnableObject 
	{
		get { return m_NextWinnableObject; } 
		set { m_NextWinnableObject = value; }
	}
	#endregion

	/// <summary>
	/// Removing the handler before adding it keeps the same handler from being registered twice.
	/// </summary>
	public event Action OnGiftMovedToCenterScreenAction
	{
		add
		{
			m_OnGiftMovedToCenterScreenAction -= value;
			m_OnGiftMovedToCenterScreenAction += value;
		}
		remove { m_OnGiftMovedToCenterScreenAction -= value; }
	}

	/// <summary>
	/// Scale the revealed item tweens to while flying to m_DestinationPosition.
	/// </summary>
	protected Vector3 m_ItemScaleAtDestination = Vector3.one;
	protected float m_UnlockedItemScale = UNLOCKED_ITEM_SCALE;
	protected float m_UnlockedItemMaxScale = UNLOCKED_ITEM_MAX_SCALE;

	#region Monobehavior functions

	/// <summary>
	/// Without this tick, the inactivity timer never fires its callback.
	/// </summary>
	protected void Update()
	{
		m_InactivityTimer.Update();
	}

	/// <summary>
	/// Kills every stored tween and clears the timer callback, so no pending OnComplete or hint
	/// runs against a destroyed object.
	/// </summary>
	protected virtual void OnDestroy()
	{
		m_OnPayoffCompleteAction = null;

		m_TapButton.ButtonFiredResponse -= OnGiftTapped;

		if (m_GiftMovementSequence != null)
		{
			m_GiftMovementSequence.Kill();
			m_GiftMovementSequence = null;
		}

		if (m_GiftRevealSequence != null)
		{
			m_GiftRevealSequence.Kill();
			m_GiftRevealSequence = null;
		}

		if (m_MoveItemToDestinationSequence != null)
		{
			m_MoveItemToDestinationSequence.Kill();
			m_MoveItemToDestinationSequence = null;
		}

		if (m_GodraySpinLoop != null)
		{
			m_GodraySpinLoop.Kill();
			m_GodraySpinLoop = null;
		}

		if (m_GiftScaleLoop != null)
		{
			m_GiftScaleLoop.Kill();
			m_GiftScaleLoop = null;
		}

		if (m_GiftGodraysRotate != null)
		{
			m_GiftGodraysRotate.Kill();
			m_GiftGodraysRotate = null;
		}

		if(m_InactivityTimer != null)
		{
			m_InactivityTimer.m_OnDone = null;
			m_InactivityTimer.Stop();
		}

		m_ItemDataHolderToReveal = null;
	}

	#endregion

	/// <summary>
	/// Sets the completion action, lets the timer follow the pause manager, and routes its expiry
	/// to OnInactivityTimerDone.
	/// </summary>
	public virtual void Initialize(Action onPayoffCompleteAction = null)
	{
		m_OnPayoffCompleteAction = onPayoffCompleteAction;

		m_InactivityTimer.IsHandlingPauseManager = true;
		m_InactivityTimer.m_OnDone = OnInactivityTimerDone;
	}

	/// <summary>
	/// Resets the tap count, hooks the button, spawns the gift at the given x and y, starts the
	/// hint timer, pauses music for the looping jingle, and begins the move to centre.
	/// </summary>
	public virtual void StartGiftPayoff(Vector3 giftSpawningPosition, Vector3 itemDestination = default(Vector3))
	{
		m_TapCount = 0;

		// Unsubscribing first keeps OnGiftTapped from being registered twice if the payoff is
		// restarted.
		m_TapButton.ButtonFiredResponse -= OnGiftTapped;
		m_TapButton.ButtonFiredResponse += OnGiftTapped;

		m_DestinationPosition = itemDestination;

		// If the prefab cannot be loaded, the gift animation is skipped and the payoff completes
		// immediately.
		PayoffGift payoffGiftPrefab = Resources.Load<PayoffGift>(PAYOFF_GIFT_PREFAB_PATH);
		if (payoffGiftPrefab != null)
		{
			m_Gift = Instantiate(payoffGiftPrefab, transform);

			InitGift();

			m_Gift.transform.position = new Vector3(giftSpawningPosition.x, giftSpawningPosition.y, GIFT_Z_POSITION);

			m_InactivityTimer.Restart();

			// Cached before pausing so FadeMusicBack can restore the same volume.
			m_CachedMusicVolume = AudioManager.Instance.MusicVolume;
			AudioManager.Instance.PauseMusic();
			// The gift jingle loop plays only when music is not muted.
			if(!AudioManager.Instance.IsMusicMuted) AudioManager.Instance.PlayLoopingSFX("GiftPayoffloopingSFX", "BDH_Jingle_GiftLoop_Intro", "BDH_Jingle_GiftLoop", string.Empty, GameConstants.AudioVolumes.GIFT_PAYOFF_SFX_VOLUME, false );

			MoveGiftToCenterOfScreen();
		}
		else
		{
			//this shouldn't really happen...
			OnGiftMovedToDestination();
		}
	}

	protected virtual void InitGift()
	{
		if(m_Gift != null)
		{
			m_Gift.Init(m_MainTextureOverride);
		}
	}

	/// <summary>
	/// The base returns null, so the base reveal finds no item and completes at once.
	/// </summary>
	protected virtual WinnableObject GetItemToReveal()
	{
		return null;
	}

	/// <summary>
	/// Final step of every path, including failure paths; it runs OnPayoffComplete, which destroys
	/// this object.
	/// </summary>
	protected virtual void OnGiftMovedToDestination()
	{
		FadeMusicBack();

		OnPayoffComplete();
	}

	protected virtual void OnNextWinnableObjectUnlocked()
	{

	}

	protected virtual void ShowItemDestination(bool wasItemLocked, Action<bool, EliteUIPanel> onPanelShown = null)
	{

	}

	/// <summary>
	/// Requires m_NextWinnableObject to be set.
	/// </summary>
	protected virtual void OnItemDestinationShown(bool wasLocked)
	{
		m_NextWinnableObject.IsLocked = false;
	}

	protected virtual void OnGiftRevealStart()
	{
		VOController.PlayVoiceOver("GIFT_OPEN_RANDOM", null, 30f, string.Empty, null, false);

		AudioManager.Instance.PlaySFX( "BDH_PO_GiftReveal", false, 0.0f, 1.0f );
	}

	/// <summary>
	/// All gift godrays fade out over 0.25 s, while the front glow fade and the item's move and
	/// scale run for 1 s with InCirc easing, so the item accelerates into place. On completion, the
	/// sequence finishes the payoff.
	/// </summary>
	protected virtual void MoveItemToDestination()
	{
		m_MoveItemToDestinationSequence = DOTween.Sequence();

		m_MoveItemToDestinationSequence.OnComplete(OnGiftMovedToDestination);

		for(int i = 0; i < m_Gift.GodRaySpriteList.Count; i++)
		{
			AlriLix godRay = m_Gift.GodRaySpriteList[i];

			m_MoveItemToDestinationSequence.Insert(0, DOTween.ToAlpha(() => godRay.color, x => godRay.color = x, 0.0f, FADE_DURATION));
		}

		StopParticleSystems();

		// Dereferences m_ItemDataHolderToReveal, so this must only run after a reveal created it.
		m_MoveItemToDestinationSequence.Join(DOTween.ToAlpha(() => m_FrontRevealGlow.color, x => m_FrontRevealGlow.color = x, 0.0f, GIFT_MOVE_TO_DESTINATION_DURATION))
									   .Join(m_ItemDataHolderToReveal.transform.DOMove(m_DestinationPosition, GIFT_MOVE_TO_DESTINATION_DURATION).SetEase(Ease.InCirc))
									   .Join(m_ItemDataHolderToReveal.transform.DOScale(m_ItemScaleAtDestination, GIFT_MOVE_TO_DESTINATION_DURATION).SetEase(Ease.InCirc));

		AudioManager.Instance.PlaySFX( "BDH_PO_Reward2Tray", false, 0.0f, 1.0f );
	}

	/// <summary>
	/// The callback runs before Destroy, which then triggers OnDestroy's cleanup.
	/// </summary>
	protected virtual void OnPayoffComplete()
	{
		if(m_OnPayoffCompleteAction != null)
		{
			m_OnPayoffCompleteAction();
		}

		Destroy(this.gameObject);
	}

	/// <summary>
	/// Timeline: from 0 to 1 s, the gift moves to (0,0,z), rotates and grows to scale 5. At 0.8 s,
	/// arrival fires and the glow circle grows until 1.3 s while its alpha rises until 1.05 s and
	/// falls until 1.3 s. Godrays fade to 0.25 alpha from 0.7 s (0.8 + 0.5 − 0.5 − 0.1) to 0.95 s.
	/// </summary>
	protected void MoveGiftToCenterOfScreen()
	{
		m_GiftMovementSequence = DOTween.Sequence();

		m_GiftMovementSequence.Append(m_Gift.transform.DOMove(new Vector3(0, 0, m_Gift.transform.position.z), GIFT_MOVEMENT_DURATION))
							  .Join(m_Gift.transform.DORotate(GIFT_ROTATION_VECTOR, GIFT_MOVEMENT_DURATION, RotateMode.FastBeyond360))
							  .Join(m_Gift.transform.DOScale(Vector3.one * GIFT_END_SCALE, GIFT_MOVEMENT_DURATION))
							  .InsertCallback(GIFT_CENTER_OF_SCREEN_TIME, OnGiftMovedToCenterOfScreen)
							  .Insert(GIFT_CENTER_OF_SCREEN_TIME, m_GlowCircle.transform.DOScale(GLOW_CIRCLE_END_SCALE, GLOW_CIRCLE_DURATION))
							  .Insert(GIFT_CENTER_OF_SCREEN_TIME, DOTween.ToAlpha(() => m_GlowCircle.color, x => m_GlowCircle.color = x, 1.0f, FADE_DURATION))
									  .Insert(GIFT_CENTER_OF_SCREEN_TIME + FADE_DURATION, DOTween.ToAlpha(() => m_GlowCircle.color, x => m_GlowCircle.color = x, 0.0f, FADE_DURATION))
								 .Insert(GIFT_CENTER_OF_SCREEN_TIME + GLOW_CIRCLE_DURATION - GIFT_GLOW_FADE_DURATION - 0.1f, DOTween.ToAlpha(() => m_Godrays.color, x => m_Godrays.color = x, GODRAYS_END_ALPHA, FADE_DURATION));

		List<AlriLix> boxGlows = m_Gift.BoxGlowList;
		for (int i = 0; i < boxGlows.Count; i++)
		{
			AlriLix boxGlowSprite = boxGlows[i];

			m_GiftMovementSequence.Insert(GIFT_CENTER_OF_SCREEN_TIME, DOTween.ToAlpha(() => boxGlowSprite.color, x => boxGlowSprite.color = x, GIFT_GLOW_FADE, GIFT_GLOW_FADE_DURATION));
		}

		// Kept outside the sequence, so killing m_GiftMovementSequence on a tap leaves the spin
		// running, at 360° every 20 s.
		m_GodraySpinLoop = m_Godrays.transform.DORotate(GODRAYS_SPIN, GODRAYS_SPIN_DURATION, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1);

		AudioManager.Instance.PlaySFX( "BDH_PO_Gift2Center", false, 0.0f, 1.0f );
	}

	/// <summary>
	/// Enables tapping, starts a yoyo pulse to 1.2 times the current scale, starts the flour
	/// particles and raises the public event.
	/// </summary>
	protected void OnGiftMovedToCenterOfScreen()
	{
		m_TapButton.SetActive(true);

		m_GiftCurrentStartScale = m_Gift.transform.localScale.x;
		m_GiftScaleLoop = m_Gift.transform.DOScale(m_GiftCurrentStartScale * GIFT_LOOP_SCALE_UP, GIFT_SCALE_DURATION).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);

		m_FlourDropParticleSystem.Play();

		if (m_OnGiftMovedToCenterScreenAction != null)
		{
			m_OnGiftMovedToCenterScreenAction();
		}
	}

	protected void OnGiftTapped()
	{
		m_InactivityTimer.Restart();

		// Computed before the increment, so tap 1 lights godrays 0 and 1, tap 2 lights 2 and 3,
		// and tap 4 lights 6 and 7.
		int godrayIndex = m_TapCount * 2;

		m_TapCount++;

		// The count after the increment (1 to 4) is cast to the animation enum.
		m_Gift.PayoffGiftAnimationController.PlayAnimation((PayoffGiftAnimationController.eGiftAnimation)m_TapCount);

		m_FlourDropBurstParticleSystem.Play();

		// The old pulse is killed so it does not fight the new one at the larger scale.
		m_GiftScaleLoop.Kill();
		m_GiftCurrentStartScale = m_GiftCurrentStartScale * GIFT_TAP_SCALE_UP;

		m_Gift.transform.localScale = Vector3.one * m_GiftCurrentStartScale;
		m_GiftScaleLoop = m_Gift.transform.DOScale(m_Gift.transform.localScale * GIFT_LOOP_SCALE_UP, GIFT_SCALE_DURATION).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);

		// Kills whatever remains of the arrival or previous tap sequence; resetting the circle
		// lets it grow again from 1.
		m_GiftMovementSequence.Kill();
		m_GlowCircle.transform.localScale = Vector3.one * GLOW_CIRCLE_START_SCALE;

		m_GiftMovementSequence = DOTween.Sequence();

		m_GiftMovementSequence.Append(m_GlowCircle.transform.DOScale(GLOW_CIRCLE_END_SCALE, GLOW_CIRCLE_DURATION));

		// Each index is bounds-checked, so gifts with fewer godrays skip the missing ones.
		if (m_Gift.GodRayContainerList.Count > godrayIndex)
		{
			GameObject godrayContainer =  m_Gift.GodRayContainerList[godrayIndex];

			m_GiftMovementSequence.Join(godrayContainer.transform.DOScaleX(GIFT_GODRAYS_CONTAINER_END_SCALE, GIFT_GODRAYS_FADE_DURATION));
		}

		if (m_Gift.GodRaySpriteList.Count > godrayIndex)
		{
			AlriLix godraySprite = m_Gift.GodRaySpriteList[godrayIndex];

			m_GiftMovementSequence.Join(DOTween.ToAlpha(() => godraySprite.color, x => godraySprite.color = x, 1.0f, GIFT_GODRAYS_FADE_DURATION));
		}

		if (m_Gift.GodRayContainerList.Count > godrayIndex + 1)
		{
			GameObject secondGodrayContainer = m_Gift.GodRayContainerList[godrayIndex + 1];

			m_GiftMovementSequence.Join(secondGodrayContainer.transform.DOScaleX(GIFT_GODRAYS_CONTAINER_END_SCALE, GIFT_GODRAYS_FADE_DURATION));
		}

		if (m_Gift.GodRaySpriteList.Count > godrayIndex + 1)
		{
			AlriLix secondGodraySprite = m_Gift.GodRaySpriteList[godrayIndex + 1];

			m_GiftMovementSequence.Join(DOTween.ToAlpha(() => secondGodraySprite.color, x => secondGodraySprite.color = x, 1.0f, GIFT_GODRAYS_FADE_DURATION));
		}

		m_GiftMovementSequence.Join(DOTween.ToAlpha(() => m_GlowCircle.color, x => m_GlowCircle.color = x, 1.0f, FADE_DURATION));
		// Starts at 0.25 s, exactly when the joined fade-in ends, giving one flash.
		m_GiftMovementSequence.Insert(FADE_DURATION, DOTween.ToAlpha(() => m_GlowCircle.color, x => m_GlowCircle.color = x, 0.0f, FADE_DURATION));

		m_ConfettiParticleSystem.Play();

		if(m_TapCount >= MAX_TAPS)
		{
			m_TapButton.ButtonFiredResponse -= OnGiftTapped;

			StartGiftReveal();
		}
		else
		{
			// True only for taps 1 to 3, which map to TAP_SFXs entries 0 to 2.
			if( TAP_SFXs.Length > ( m_TapCount - 1 ) && m_TapCount > 0 )
			{
				AudioManager.Instance.PlaySFX( TAP_SFXs[ m_TapCount - 1 ], false, 0.0f, 1.0f );
			}
		}
	}

	/// <summary>
	/// Swaps the jingle for the payoff sting, stops hints and hides the button, then builds the
	/// item. It grants and animates the item, or finishes immediately when there is no object or no
	/// visual.
	/// </summary>
	protected virtual void StartGiftReveal()
	{
		AudioManager.Instance.StopLoopingSFX( "GiftPayoffloopingSFX", true );
		AudioManager.Instance.PlaySFX("BDH_Jingle_GiftPayoff", false, 0.0f, GameConstants.AudioVolumes.GIFT_PAYOFF_SFX_VOLUME);

		m_InactivityTimer.Stop();

		//Make this button inactive so the tutorial for the inventory can progress.
		m_TapButton.SetActive(false);

		InstantiateAndSetupItemToReveal();

		if (m_NextWinnableObject == null || m_ItemDataHolderToReveal == null)
		{
			OnGiftMovedToDestination();
		}
		else
		{
			// Captured before GainWinnableObject, so subclasses see the state the object had
			// before it was granted.
			m_GiftLocked = m_NextWinnableObject.IsLocked;

			ApplicationServices.Instance.WinnableObjectManagerService.GainWinnableObject(m_NextWinnableObject, 1);

			OnNextWinnableObjectUnlocked();

			m_GiftRevealSequence = DOTween.Sequence();

			m_BackRevealGlow.Alpha = 1.0f;
			m_FrontRevealGlow.Alpha = 1.0f;

			// The glow grows from zero over 0.5 s. The appended callback at 0.5 s makes the
			// zero-scaled item visible at m_UnlockedItemScale, and HideGlows runs at the same
			// moment. From 1.0 s, the item bounces to the max scale and back over 0.7 s. The
			// godray fade's completion kills the endless spin.
			m_FrontRevealGlow.transform.localScale = Vector3.one * 0;
			m_GiftRevealSequence.Insert(0.0f, m_FrontRevealGlow.transform.DOScale(Vector3.one * REVEAL_GLOW_SCALE_UP, FRONT_REVEAL_GLOW_SCALE_DURATION).SetEase(Ease.InOutSine))
								.AppendCallback(() => { m_ItemDataHolderToReveal.transform.localScale = Vector3.one * m_UnlockedItemScale; })
								.InsertCallback(HIDE_GLOWS_START_TIME, HideGlows)
								.InsertCallback(0.0f, RotateGiftGodrays)
								.Insert(FRONT_REVEAL_GLOW_FADE_START_TIME, DOTween.ToAlpha(() => m_FrontRevealGlow.color, x => m_FrontRevealGlow.color = x, 0.0f, FRONT_REVEAL_GLOW_FADE_DURATION))
								.Insert(1.0f, m_ItemDataHolderToReveal.transform.DOScale(m_UnlockedItemMaxScale, GIFT_SCALE_DURATION).SetLoops(2, LoopType.Yoyo)
			                                                    .SetEase(Ease.InOutSine))
								.OnStart(() => { OnGiftRevealStart(); } )
								.Join(DOTween.ToAlpha(() => m_BackRevealGlow.color, x => m_BackRevealGlow.color = x, 0.0f, FADE_DURATION))
								.Join(DOTween.ToAlpha(() => m_Godrays.color, x => m_Godrays.color = x, 0.0f, FADE_DURATION).OnComplete(() => { m_GodraySpinLoop.Kill(); }));
		}
	}

	/// <summary>
	/// Changes the colour only when the holder has an icon sprite.
	/// </summary>
	protected void SetIconHolderAlpha(ItemDataHolder itemDataHolder, Color color)
	{
		if (itemDataHolder.IconHolderSprite != null)
		{
			itemDataHolder.IconHolderSprite.color = color;
		}
	}

	/// <summary>
	/// Snaps the anchor to the start angles, then turns it linearly over 10 s; the result is stored
	/// so OnDestroy can kill it.
	/// </summary>
	protected void RotateGiftGodrays()
	{
		m_Gift.GodRayRotationAnchor.localEulerAngles = GIFT_GODRAYS_START_ROTATION;
		m_GiftGodraysRotate = m_Gift.GodRayRotationAnchor.DORotate(GIFT_GODRAYS_END_ROTATION, GIFT_GODRAYS_ROTATION_DURATION, RotateMode.FastBeyond360).SetEase(Ease.Linear);
	}

	protected void StopParticleSystems()
	{
		m_FlourDropParticleSystem.Stop();
		m_FlourDropBurstParticleSystem.Stop();
	}

	/// <summary>
	/// Stopped, set to loop and replayed, so the burst repeats until StopParticleSystems.
	/// </summary>
	protected void StartFlourDropBurstParticleSystem()
	{
		m_FlourDropBurstParticleSystem.Stop();
		ParticleSystem.MainModule flourDropBurstPasticleSystemMainModule = m_FlourDropBurstParticleSystem.main;
		flourDropBurstPasticleSystemMainModule.loop = true;
		m_FlourDropBurstParticleSystem.Play();
	}

	/// <summary>
	/// Hides the box glows instantly instead of fading them.
	/// </summary>
	protected void HideGlows()
	{
		List<AlriLix> boxGlows = m_Gift.BoxGlowList;
		for (int i = 0; i < boxGlows.Count; i++)
		{
			boxGlows[i].Alpha = 0.0f;
		}
	}

	/// <summary>
	/// For the special objects, this returns before choosing an item or creating a visual, which
	/// leaves m_ItemDataHolderToReveal null unless it was set elsewhere. That makes StartGiftReveal
	/// finish without a reveal.
	/// </summary>
	protected virtual void InstantiateAndSetupItemToReveal()
	{
		if( IsSpecialFTUXGiftObject() )
		{
			return;
		}

		m_NextWinnableObject = GetItemToReveal();

		if(m_NextWinnableObject != null && m_NextWinnableObject.TrayType != GameEnums.eTrayType.NONE)
		{
			TrayData trayData = TrayData.GetTrayData(m_NextWinnableObject.TrayType);

			// Tries the tray's own payoff visual first, then falls back to loading the icon prefab
			// from Resources.
			m_ItemDataHolderToReveal = trayData.CreateGiftPayoffVisual(m_NextWinnableObject.WinnableObjectName);

			if (m_ItemDataHolderToReveal == null)
			{
				ItemDataHolder itemDataHolder = Resources.Load<ItemDataHolder>(trayData.GetIconPath(m_NextWinnableObject.WinnableObjectName));
				if (itemDataHolder != null)
				{
					m_ItemDataHolderToReveal = Instantiate(itemDataHolder, transform);
				}
			}

			if (m_ItemDataHolderToReveal != null)
			{
				// Parenting under this object puts local offsets relative to it and means the
				// visual is destroyed along with it.
				m_ItemDataHolderToReveal.transform.parent = transform;

				if (m_ItemDataHolderToReveal.GiftVisual != null)
				{
					m_ItemDataHolderToReveal.GiftVisual.gameObject.SetActive(false);
				}

				if (m_ItemDataHolderToReveal.NumberedSprite != null)
				{
					m_ItemDataHolderToReveal.NumberedSprite.gameObject.SetActive(false);
				}

				// Moves the visual 200 units toward negative z, in front of its local origin.
				m_ItemDataHolderToReveal.transform.localPosition += Vector3.back * 200;

				// Zero scale keeps the item hidden until the reveal callback sets
				// m_UnlockedItemScale.
				m_ItemDataHolderToReveal.transform.localScale = Vector3.zero;
			}
		}
	}

	protected void TryPlayFirstTimeTapHint()
	{
		if( Time.time - m_TimeSinceLastGiftTap > WAIT_TIME_BETWEEN_TOUCHES )
		{
			// The chosen method flips m_WasHint1LastPlayed, so hints alternate 1, 2, 1, and so on.
			VOController.PlayVoiceOver(!m_WasHint1LastPlayed ? PlayGiftTap1() : PlayGiftTap2(), null, 30f, string.Empty, null, false);

			m_TimeSinceLastGiftTap = Time.time;
		}
	}

	/// <summary>
	/// Skips the hint while any voice-over is playing, and always restarts, so checks repeat every
	/// 8 s until StartGiftReveal stops the timer.
	/// </summary>
	protected void OnInactivityTimerDone()
	{
		if(!VOController.IsPlaying)
		{
			TryPlayFirstTimeTapHint();
		}

		m_InactivityTimer.Restart();
	}

	protected string PlayGiftTap1()
	{
		m_WasHint1LastPlayed = true;
		return "GIFT_TAP_HINT_1";
	}

	protected string PlayGiftTap2()
	{
		m_WasHint1LastPlayed = false;
		return "GIFT_TAP_HINT_2";
	}

	protected void FadeMusicBack()
	{
		AudioManager.Instance.PlayMusic();
		// Fades from silence up to the cached volume, or to 1 with no cache, then clears the
		// cache.
		AudioManager.Instance.FadeMusicVolume(0.0f, m_CachedMusicVolume != -1.0f ? m_CachedMusicVolume : 1.0f);
		m_CachedMusicVolume = -1.0f;
	}

	/// <summary>
	/// True only when the preset object's name is one of the two listed names; with no preset
	/// object, it returns false.
	/// </summary>
	protected bool IsSpecialFTUXGiftObject()
	{
		bool isSpecial = false;

		if( m_NextWinnableObject != null )
		{
			if( m_NextWinnableObject.WinnableObjectName == "Fridge0" || m_NextWinnableObject.WinnableObjectName == "Mixer" )
			{
				isSpecial = true;
			}
		}

		return isSpecial;
	}
}
