/*
 * Spawns heart balloons in the house as rewards for player and character actions, and saves the
 * cooldown state that limits how often they appear. Static game events (wishes, container
 * openings, styling, transformations, eating, dish washing) feed handlers that decide how many
 * balloons to spawn, mostly through a per-action cooldown timer and a chance roll, and then call
 * SpawnBalloons. A one-second polling timer tracks characters on screen doing activities and arms
 * a fifteen-second timer that rewards one of them. Initialize must run before any event or spawn,
 * because it creates the lists that SpawnBalloons and the polling code use. CleanUp and
 * OnApplicationQuit save the timers and the seen-transformation list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TelraTia.Extensions;
using UnityEngine;

public class HeartBalloonSpawner : MonoBehaviour
{
	/// <summary>
	/// One cooldown timer per reward action; DISCOVERY gets the longer 120 s duration. The timers
	/// are not started here, and CheckHeartRewardActionTimer treats an unstarted timer as a
	/// guaranteed spawn.
	/// </summary>
	private readonly Dictionary<GameEnums.eHeartRewardActionType, Timer> m_RewardActionTimers = new Dictionary<GameEnums.eHeartRewardActionType, Timer>()
	{
		{ GameEnums.eHeartRewardActionType.TRANSFORMATION, new Timer(BALLOON_SPAWN_TIMER_DURATION, false) },
		{ GameEnums.eHeartRewardActionType.DISCOVERY, new Timer(DISCOVERY_BALLOON_SPAWN_TIMER_DURATION, false) },
		{ GameEnums.eHeartRewardActionType.CHARACTER_EATING, new Timer(BALLOON_SPAWN_TIMER_DURATION, false) },
		{ GameEnums.eHeartRewardActionType.CHARACTER_STYLING, new Timer(BALLOON_SPAWN_TIMER_DURATION, false) },
		{ GameEnums.eHeartRewardActionType.CHARACTER_ACTIVITY, new Timer(BALLOON_SPAWN_TIMER_DURATION, false) }
	};
	
	private const int FTUX_BALLOON_AMOUNT = 5;
	
	private const float BALLOON_SPAWN_MINIMUM_DISTANCE_X = 1.3f;
	
	private const float BALLOON_OFFSET_Z = -2f;
	
	private const float BALLOON_HEIGHT_OFFSET = 1f;
	
	private const float BALLOON_SPAWN_RADIUS_SPAWN_LEFT_LIMIT = 0.1f;
	
	private const float BALLOON_SPAWN_RADIUS_SPAWN_RIGHT_LIMIT = 0.9f;
	
	private const float BALLOON_MOVE_DURATION = 3f;
	
	private const float BALLOON_MOVE_DURATION_RANDOM_OFFSET = 0.8f;
	
	private const float BALLOON_SCALE_DURATION = 0.5f;
	
	private const float BALLOON_DEFAULT_START_SCALE = 0f;

	private const float VIEWPORT_HALF = 0.5f;

	private const float VIEWPORT_FULL = 1f;

	private const float HEART_SPAWN_DEPTH_OFFSET = 11f;

	private const float ACTIVITY_POLLING_TIMER = 1f;

	private const float ACTIVITY_HEART_GENERATION = 15f;

	private const float BALLOON_SPAWN_TIMER_DURATION = 60f;

	private const float DISCOVERY_BALLOON_SPAWN_TIMER_DURATION = 120f;

	private const int BALLOON_TIMER_BASED_SPAWN_AMOUNT = 1;
	
	private const int POOL_INITIAL_SIZE = 6;

	private const string TRANSFORMATION_SEEN_LIST_KEY = "TransformationSeenListKey";
	
	private const float DISCOVERY_START_SCALE = 0.5f;
	
	private readonly Vector3 DISCOVERY_ADDED_VECTOR = new Vector3(0f, 0.375f, 0f);
	
	private readonly Vector3 EATING_ADDED_VECTOR = new Vector3(0f, 0.5f, 0f);
	
	private readonly string[] BALOON_CLIP_NAMES = new string[] { "BDH_UI_HeartSpawn_1", "BDH_UI_HeartSpawn_2", "BDH_UI_HeartSpawn_3" };

	/// <summary>
	/// Pairs of (balloon count, percent). The percents add up to 100 and are summed in order as a
	/// cumulative roll in OnWishCompleted.
	/// </summary>
	private static readonly List<KeyValuePair<int, float>> WISH_BALLOON_SPAWN_PERCENTAGE = new List<KeyValuePair<int, float>>()
	{
		new KeyValuePair<int, float>(3, 30f), //Chance that a wish balloons spawn X balloons (empty balloons)
		new KeyValuePair<int, float>(4, 35f),
		new KeyValuePair<int, float>(5, 20f),
		new KeyValuePair<int, float>(6, 15f)
	};

	/// <summary>
	/// Pairs of (seconds left on the cooldown, percent chance), in rising order of seconds.
	/// CheckHeartRewardActionTimer uses the first pair whose threshold is at or above the time
	/// left.
	/// </summary>
	private static readonly List<KeyValuePair<float, float>> TIMER_BASED_BALLOON_SPAWN_PERCENTAGE = new List<KeyValuePair<float, float>>()
	{
		new KeyValuePair<float, float>(10f, 0f),
		new KeyValuePair<float, float>(30f, 10f),
		new KeyValuePair<float, float>(BALLOON_SPAWN_TIMER_DURATION, 25f)
	};
	
	private static readonly List<KeyValuePair<float, float>> DISCOVERY_TIMER_BASED_BALLOON_SPAWN_PERCENTAGE = new List<KeyValuePair<float, float>>()
	{
		new KeyValuePair<float, float>(20f, 0f),
		new KeyValuePair<float, float>(BALLOON_SPAWN_TIMER_DURATION, 10f),
		new KeyValuePair<float, float>(DISCOVERY_BALLOON_SPAWN_TIMER_DURATION, 25f)
	};
	
	private static readonly List<KeyValuePair<float, float>> TRANSFORMATION_TIMER_BASED_BALLOON_SPAWN_PERCENTAGE = new List<KeyValuePair<float, float>>()
	{
		new KeyValuePair<float, float>(10f, 0f),
		new KeyValuePair<float, float>(30f, 25f),
		new KeyValuePair<float, float>(BALLOON_SPAWN_TIMER_DURATION, 50f)
	};

	// Temp since new activity updates aren't implemented yet
	private static readonly List<GameEnums.eActivityType> SPECIAL_RULES_ACTIVITIES = new List<GameEnums.eActivityType>()
	{
		GameEnums.eActivityType.DISHWASHING
	};

	/// <summary>
	/// Copied into each balloon's HeartBalloonTapComponent when it is spawned, so changing it later
	/// affects only balloons spawned afterwards.
	/// </summary>
	public Action<Vector3, int> m_OnBalloonPoppedAction;
	
	[SerializeField]
	protected InteractiveObject m_HeartBalloonPrefab;
	
	[SerializeField]
	protected float m_HeartBallonSpawnTargetDepth = HEART_SPAWN_DEPTH_OFFSET;

	/// <summary>
	/// Started and stopped by PollActiveActivitiesInFrustrum. When it finishes, one active
	/// character is rewarded.
	/// </summary>
	private Timer m_ActivityHeartGenerationTimer = new Timer(ACTIVITY_HEART_GENERATION, false);

	private Timer m_ActivityPollingTimer = new Timer(ACTIVITY_POLLING_TIMER, false);

	private float m_HeightTarget;

	private float m_HeightRandomOffset;

	private Hashtable m_TransformationFirstTimeHashtable;

	private List<string> m_TransformationSeenList;

	/// <summary>
	/// Reused buffer returned by GetCharactersInFrustrumDoingAnActivity. It is cleared on every
	/// call, so callers must not keep it across calls.
	/// </summary>
	private List<CharacterComponent> m_CharacterInFrustrumDoingAnActivity;

	/// <summary>
	/// Characters already rewarded while their current activity continues. The polling pass drops
	/// them once they stop, so a new activity can earn another reward.
	/// </summary>
	private List<CharacterComponent> m_CharactersRewardedFromActivity;

	/// <summary>
	/// Holds only the most recent batch from SpawnBalloons, because each successful spawn clears it
	/// first. PopAllBalloons and OnDiscovery both depend on this.
	/// </summary>
	private List<InteractiveObject> m_CachedBalloonList;

	private GameEnums.eCharacters m_CachedLastCharacterInActivityRewarded;

	private BaseTapOpenComponent m_CurrentlyOpeningComponent;

	// Temp since new activity updates aren't implemented yet
	private int m_KitchenSinkDishesWashed = 0;

	private const string KITCHEN_SINK_INTERACTIVE_OBJECT = "KitchenSinkInteractiveObject";

	private const int DISHES_WASHED_THRESHHOLD = 15;

	/// <summary>
	/// Stored so OnDiscoveryContainerOpened can unsubscribe it. Only one pending discovery is
	/// tracked, so a later discovery replaces both this field and m_CurrentlyOpeningComponent.
	/// </summary>
	private Action m_TemporaryDiscoveryCallback;

	protected void Update()
	{
		// These Timer.Update calls are the only place these timers advance.
		foreach (KeyValuePair<GameEnums.eHeartRewardActionType, Timer> timerIt in m_RewardActionTimers)
		{
			timerIt.Value.Update();
		}
		m_ActivityHeartGenerationTimer.Update();
		m_ActivityPollingTimer.Update();
	}

	protected void OnApplicationQuit()
	{
		SaveTimers();
		SaveTransformationSeenList();
	}
	
	public void Initialize()
	{
		// Loads the persisted table and copies the stored ArrayList into a typed list. If the key
		// is missing, the seen list starts empty.
		m_TransformationFirstTimeHashtable = ApplicationServices.Instance.SaveManagerService.LoadTransformationSeenList();
		m_TransformationSeenList = new List<string>();
		if (m_TransformationFirstTimeHashtable.ContainsKey(TRANSFORMATION_SEEN_LIST_KEY))
		{
			ArrayList transformationArrayList = (ArrayList)m_TransformationFirstTimeHashtable[TRANSFORMATION_SEEN_LIST_KEY];
			for (int i = 0; i < transformationArrayList.Count; ++i)
			{
				m_TransformationSeenList.Add((string)transformationArrayList[i]);
			}
		}
		m_CharacterInFrustrumDoingAnActivity = new List<CharacterComponent>();
		m_CharactersRewardedFromActivity = new List<CharacterComponent>();
		m_CachedBalloonList = new List<InteractiveObject>();
		foreach (KeyValuePair<GameEnums.eHeartRewardActionType, Timer> timerIt in m_RewardActionTimers)
		{
			// Missing entries default to 60 s, so a value below 60 means the timer was running
			// when it was saved, and it resumes with the saved time left. For example, a stored 42
			// restarts the timer at 42 s.
			float savedTimeLeft = SaveManager.Instance.Load(timerIt.Key.ToString(), BALLOON_SPAWN_TIMER_DURATION);
			if (savedTimeLeft < BALLOON_SPAWN_TIMER_DURATION)
			{
				timerIt.Value.Start(savedTimeLeft);
			}
		}
		// The done handlers are attached before the polling timer starts, so the first poll
		// already has its callback.
		m_ActivityHeartGenerationTimer.IsHandlingPauseManager = true;
		m_ActivityHeartGenerationTimer.m_OnDone = new Timer.OnDone(OnActivityHeartGenerationTimerDone);

		m_ActivityPollingTimer.IsHandlingPauseManager = true;
		m_ActivityPollingTimer.m_OnDone = new Timer.OnDone(PollActiveActivitiesInFrustrum);
		m_ActivityPollingTimer.Start();

		// These are static events, so the handlers keep this instance reachable until CleanUp
		// removes them.
		WishBubbleBase.m_OnWishSuccess += OnWishCompleted;
		BaseTapOpenComponent.m_StaticOnContainerOpened += OnDiscovery;
		BaseSceneTransitionCharacterAnchorComponent.m_OnLeavingVirtualMirror += OnStyling;
		CharacterCustomizations.m_StaticOnCustomizationDroppedOnCharacter += OnStyling;
		TransformationComponent.m_OnResultInstantiated += OnTransformation;
		CharacterComponent.m_StaticOnFoodConsumptionDone += OnEating;

		// Temp since New activity updates aren't implemented yet
		InteractiveObject kitchenSink = GameServices.Instance.InteractiveObjectManagerService.FindInteractiveObjectByName(KITCHEN_SINK_INTERACTIVE_OBJECT);
		// The sink is looked up by name once. If it is absent, dish washing never gives rewards.
		if (kitchenSink != null)
		{
			KitchenSinkComponent kitchenSinkComponent = kitchenSink.GetInteractiveComponent<KitchenSinkComponent>();
			kitchenSinkComponent.m_OnWashNextDish += OnDishWashed;
		}
	}


	public void CleanUp()
	{
		// Saving happens before the lists and callbacks are released. Calling Initialize again is
		// needed before this instance can spawn balloons after this.
		SaveTimers();
		SaveTransformationSeenList();
		if (m_CharacterInFrustrumDoingAnActivity != null)
		{
			m_CharacterInFrustrumDoingAnActivity.Clear();
			m_CharacterInFrustrumDoingAnActivity = null;
		}
		if (m_CharactersRewardedFromActivity != null)
		{
			m_CharactersRewardedFromActivity.Clear();
			m_CharactersRewardedFromActivity = null;
		}
		m_OnBalloonPoppedAction = null;
		m_ActivityHeartGenerationTimer.Stop();
		m_ActivityHeartGenerationTimer.m_OnDone = null;
		m_ActivityPollingTimer.Stop();
		m_ActivityPollingTimer.m_OnDone = null;
		if (m_CachedBalloonList != null)
		{
			m_CachedBalloonList.Clear();
			m_CachedBalloonList = null;
		}
		m_CurrentlyOpeningComponent = null;

		// Mirrors the subscriptions made in Initialize, so static events stop calling into this
		// instance.
		WishBubbleBase.m_OnWishSuccess -= OnWishCompleted;
		BaseTapOpenComponent.m_StaticOnContainerOpened -= OnDiscovery;
		BaseSceneTransitionCharacterAnchorComponent.m_OnLeavingVirtualMirror -= OnStyling;
		CharacterCustomizations.m_StaticOnCustomizationDroppedOnCharacter -= OnStyling;
		TransformationComponent.m_OnResultInstantiated -= OnTransformation;
		CharacterComponent.m_StaticOnFoodConsumptionDone -= OnEating;
	}

	public void SpawnBalloons(Vector3 startingPosition, int amount, float startScale = BALLOON_DEFAULT_START_SCALE, bool startMovementInstantly = true)
	{
		// All early exits happen before m_CachedBalloonList is cleared, so a skipped spawn leaves
		// the previous batch in the list.
		if (PauseManager.IsInstanceNull || PauseManager.Instance.IsPaused)
		{
			return;
		}
		if (!BDHVideoMode.IsInstanceNull && BDHVideoMode.Instance.IsHidingUI)
		{
			return;
		}
		if (GameServices.IsInstanceNull)
		{
			return;
		}
		
		// Spawns are limited to positions inside a room. Presentation telemetry is sent only for
		// spawns that pass this check.
		Room roomAtPosition = GameServices.Instance.HouseService.GetRoomContainingPosition(startingPosition);
		if (roomAtPosition != null)
		{
			Telemetry.HeartBalloon_Presented(roomAtPosition.RoomData.RoomId);
		}
		else
		{
			// Trying to spawn balloons is outside the bounds of the house
			return;
		}
		
		if (GameServices.Instance.FTUXService.IsFirstTimeBalloonEarnedFTUX)
		{
			GameServices.Instance.FTUXService.DoFirstTimeBalloonEarnedFTUX();
		}
		
		m_CachedBalloonList.Clear();
		
		SetupHeightVariables(startingPosition);

		// Splits a band centred on the start X into one 1.3-wide slot per balloon. With amount 3
		// at x = 0 the band is 3.9 wide, and the slots are [-1.95, -0.65], [-0.65, 0.65] and
		// [0.65, 1.95]. Each slot's Y is m_HeightTarget.
		float totalSpawnDistance = (float)amount * BALLOON_SPAWN_MINIMUM_DISTANCE_X;
		Vector3 spawnLimitLeft = new Vector3(startingPosition.x + (-totalSpawnDistance / 2f), m_HeightTarget, startingPosition.z);
		Vector3 spawnLimitRight = spawnLimitLeft + new Vector3(BALLOON_SPAWN_MINIMUM_DISTANCE_X, 0f, 0f);
		for (int i = 0; i < amount; ++i)
		{
			// Each balloon starts at the spawn point and at the given scale (0 by default), then
			// moves to its end position when StartMovementSequence runs.
			InteractiveObject newBalloon = Instantiate(m_HeartBalloonPrefab, transform);
			newBalloon.Initialize();
			newBalloon.transform.position = startingPosition;
			newBalloon.transform.localScale = Vector3.one * startScale;
			
			Vector3 endPosition = CalculateBalloonEndPosition(spawnLimitLeft, spawnLimitRight, startingPosition);
			
			HeartBalloonTapComponent heartBalloonComponent = newBalloon.GetInteractiveComponent<HeartBalloonTapComponent>();
			heartBalloonComponent.m_OnPopped = m_OnBalloonPoppedAction;
			heartBalloonComponent.EndPosition = endPosition;
			
			m_CachedBalloonList.Add(newBalloon);
			
			// OnDiscovery passes false here so the balloon waits inside the container until it is
			// opened.
			if (startMovementInstantly)
			{
				heartBalloonComponent.StartMovementSequence();
			}
			
			// Moves to the next slot. The left edge takes the old right edge, and the right edge
			// moves another 1.3 units.
			spawnLimitLeft = spawnLimitRight;
			spawnLimitRight += new Vector3(BALLOON_SPAWN_MINIMUM_DISTANCE_X, 0f, 0f);
			
			// Plays one randomly chosen spawn clip per balloon, attached to that balloon.
			AudioManager.Instance.PlayRandom3DSFXUnderTransform(BALOON_CLIP_NAMES, newBalloon.gameObject, AudioManager.eSfxType.SFX, newBalloon.transform);
		}
	}

	/// <summary>
	/// Pops only the latest batch, then empties the list. Entries destroyed meanwhile are skipped
	/// by the null checks.
	/// </summary>
	public void PopAllBalloons()
	{
		if (m_CachedBalloonList != null)
		{
			for (int i = 0; i < m_CachedBalloonList.Count; ++i)
			{
				if (m_CachedBalloonList[i] != null)
				{
					HeartBalloonTapComponent heartBalloonComponent = m_CachedBalloonList[i].GetInteractiveComponent<HeartBalloonTapComponent>();
					if (heartBalloonComponent != null)
					{
						heartBalloonComponent.PopBalloon();
					}
				}
			}
			m_CachedBalloonList.Clear();
		}
	}
	
	protected bool CheckHeartRewardActionTimer(GameEnums.eHeartRewardActionType action)
	{
		Timer actionTimer;
		if (m_RewardActionTimers.TryGetValue(action, out actionTimer))
		{
			// An unstarted timer sets the chance to 100, so any roll below 100 succeeds. A success
			// restarts the cooldown at 60 s, which moves the odds back into the list lookup for
			// the next event.
			float random = UnityEngine.Random.Range(0f, 100f);
			float currentPercentage = 0f;
			if (!actionTimer.IsStarted)
			{
				currentPercentage = 100f;
			}
			else
			{
				List<KeyValuePair<float, float>> timerPercentageList = GetTimerBasedSpawnPercentageList(action);
				for (int i = 0; i < timerPercentageList.Count; ++i)
				{
					KeyValuePair<float, float> percentageInfo = timerPercentageList[i];
					// Each list entry is (time-left threshold, percentage): the first entry whose
					// threshold is at or above the remaining time wins. With 45s left on a 60s
					// timer the default list picks 25%, with 20s left it picks 10%, with 5s left
					// 0%; if no threshold matches the chance stays 0.
					if (actionTimer.TimeLeft <= percentageInfo.Key)
					{
						currentPercentage = percentageInfo.Value;
						break;
					}
				}
			}
			if (random < currentPercentage)
			{
				actionTimer.Start(BALLOON_SPAWN_TIMER_DURATION);
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// DISCOVERY and TRANSFORMATION have their own tables. Every other action uses the default
	/// table.
	/// </summary>
	protected List<KeyValuePair<float, float>> GetTimerBasedSpawnPercentageList(GameEnums.eHeartRewardActionType action)
	{
		switch(action)
		{
			case GameEnums.eHeartRewardActionType.DISCOVERY:
				return DISCOVERY_TIMER_BASED_BALLOON_SPAWN_PERCENTAGE;
			case GameEnums.eHeartRewardActionType.TRANSFORMATION:
				return TRANSFORMATION_TIMER_BASED_BALLOON_SPAWN_PERCENTAGE;
			default:
				return TIMER_BASED_BALLOON_SPAWN_PERCENTAGE;
		}
	}

	protected void OnWishCompleted(Vector3 startingPosition)
	{
		int totalCandyBalloons = 0;
		
		// During a locked FTUX a completed wish always gives exactly 5 balloons, with no roll.
		if (!GameServices.IsInstanceNull && GameServices.Instance.FTUXService.IsInLockedFTUX)
		{
			totalCandyBalloons = FTUX_BALLOON_AMOUNT;
		}
		else
		{
			// Cumulative roll over 30/35/20/15. For example, a roll of 50 passes 30 but falls
			// below 65, which gives 4 balloons. A roll of 90 reaches the last entry, which gives
			// 6. A roll that matches no entry leaves the count at 0.
			float random = UnityEngine.Random.Range(0f, 100f);
			float currentPercentage = 0f;
			for (int i = 0; i < WISH_BALLOON_SPAWN_PERCENTAGE.Count; ++i)
			{
				KeyValuePair<int, float> percentageInfo = WISH_BALLOON_SPAWN_PERCENTAGE[i];
				currentPercentage += percentageInfo.Value;
				if (random < currentPercentage)
				{
					totalCandyBalloons = percentageInfo.Key;
					break;
				}
			}
		}
		SpawnBalloons(startingPosition, totalCandyBalloons, BALLOON_DEFAULT_START_SCALE);
	}
	
	protected void OnDiscovery(BaseTapOpenComponent tappedComponent)
	{
		// Unity's overloaded null check catches a destroyed component whose static subscription is
		// still in place.
		if (this == null || gameObject == null) // Not attached to a gameobject anymore
		{
			return;
		}
		if (!BDHVideoMode.IsInstanceNull && BDHVideoMode.Instance.IsHidingUI)
		{
			return;
		}
		// A null tappedComponent passes this check but is stopped by the next condition.
		if (tappedComponent != null && !tappedComponent.GeneratesHeartBalloonOnOpen)
		{
			return;
		}
		if (!GameServices.IsInstanceNull && GameServices.Instance.FTUXService.IsInLockedFTUX)
		{
			return;
		}
		// Picks one random receiving component. For a surface, it picks a random collider's bounds
		// centre and that collider's transform. For a stackable, it picks a random anchor. Any
		// other type leaves the position at zero.
		if (tappedComponent != null && tappedComponent.AffectedReceivingComponents != null && tappedComponent.AffectedReceivingComponents.Count > 0)
		{
			Vector3 discoveryPosition = Vector3.zero;
			BaseInteractiveComponent randomReceivingComponent = tappedComponent.AffectedReceivingComponents[UnityEngine.Random.Range(0, tappedComponent.AffectedReceivingComponents.Count)];
			Transform spawnPosition = tappedComponent.transform;
			SurfaceComponent receivingSurface = randomReceivingComponent as SurfaceComponent;
			StackableComponent receivingStackableComponent = randomReceivingComponent as StackableComponent;
			if (receivingSurface != null && spawnPosition != null)
			{
				if (receivingSurface.SurfaceColliders != null && receivingSurface.SurfaceColliders.Count > 0)
				{
					Collider randomCollider = receivingSurface.SurfaceColliders[UnityEngine.Random.Range(0, receivingSurface.SurfaceColliders.Count)];
					discoveryPosition = randomCollider.bounds.center;
					spawnPosition = randomCollider.transform;
				}
			}
			else if (receivingStackableComponent != null && spawnPosition != null)
			{
				if (receivingStackableComponent.Anchors.Count > 0)
				{
					spawnPosition = receivingStackableComponent.Anchors[UnityEngine.Random.Range(0, receivingStackableComponent.Anchors.Count)].transform;
					discoveryPosition = spawnPosition.position;
				}
			}
			// A zero position means no spot was found. The && keeps the cooldown roll from
			// running, or restarting the timer, in that case.
			if (discoveryPosition != Vector3.zero && CheckHeartRewardActionTimer(GameEnums.eHeartRewardActionType.DISCOVERY))
			{
				// The balloon is raised slightly, starts at half scale and does not move yet. It
				// is parented to the chosen spot so it stays with the container's contents.
				SpawnBalloons(discoveryPosition + DISCOVERY_ADDED_VECTOR, BALLOON_TIMER_BASED_SPAWN_AMOUNT, DISCOVERY_START_SCALE, false);
				if (m_CachedBalloonList.Count > 0)
				{
					InteractiveObject balloon = m_CachedBalloonList[0];
					if (balloon != null)
					{
						balloon.transform.parent = spawnPosition;
					}

					m_CurrentlyOpeningComponent = tappedComponent;
					// The lambda captures this balloon, so opening the container releases the same
					// balloon that was spawned here.
					m_TemporaryDiscoveryCallback = new Action(() => { OnDiscoveryContainerOpened(balloon); });
					tappedComponent.m_OnOpened += m_TemporaryDiscoveryCallback;
				}
			}
		}
	}

	/// <summary>
	/// Moves the balloon back under the spawner and starts its flight, then detaches the stored
	/// callback so a later opening does not fire it again.
	/// </summary>
	protected void OnDiscoveryContainerOpened(InteractiveObject balloon)
	{
		if (this != null && gameObject != null && transform != null
			&& balloon != null && balloon.gameObject != null && balloon.transform != null)
		{
			balloon.transform.parent = transform;
			HeartBalloonTapComponent heartBalloonComponent = balloon.GetInteractiveComponent<HeartBalloonTapComponent>();
			if (heartBalloonComponent != null)
			{
				heartBalloonComponent.StartMovementSequence();
			}

			if (m_CurrentlyOpeningComponent != null && m_CurrentlyOpeningComponent.m_OnOpened != null)
			{
				m_CurrentlyOpeningComponent.m_OnOpened -= m_TemporaryDiscoveryCallback;
				m_CurrentlyOpeningComponent = null;
			}
		}
		else
		{
			Debudge.LogException("HeartBalloonSpawner::OnDiscoveryContainerOpened->balloon is Null!");
		}
	}
	
	protected void OnTransformation(InteractiveObject spawnedInteractiveObject)
	{
		if (!GameServices.IsInstanceNull && GameServices.Instance.FTUXService.IsInLockedFTUX)
		{
			return;
		}
		// Records each transformation result name once. The list is saved through
		// SaveTransformationSeenList.
		if (!m_TransformationSeenList.Contains(spawnedInteractiveObject.CachedName))
		{
			m_TransformationSeenList.Add(spawnedInteractiveObject.CachedName);
		}
		// Only one balloon, gated by the transformation cooldown table, which gives higher odds
		// than the default table.
		if (CheckHeartRewardActionTimer(GameEnums.eHeartRewardActionType.TRANSFORMATION))
		{
			SpawnBalloons(spawnedInteractiveObject.transform.position, BALLOON_TIMER_BASED_SPAWN_AMOUNT);
		}
	}
	
	/// <summary>
	/// Called both when leaving the mirror and when a customization is dropped on a character. The
	/// room check comes before the roll, so positions outside the house do not use up the styling
	/// cooldown.
	/// </summary>
	protected void OnStyling(Vector3 position)
	{
		if (!GameServices.IsInstanceNull)
		{
			if (GameServices.Instance.FTUXService.IsInLockedFTUX)
			{
				return;
			}
			Room roomAtPosition = GameServices.Instance.HouseService.GetRoomContainingPosition(position);
			if (roomAtPosition != null && CheckHeartRewardActionTimer(GameEnums.eHeartRewardActionType.CHARACTER_STYLING))
			{
				SpawnBalloons(position, BALLOON_TIMER_BASED_SPAWN_AMOUNT);
			}
		}
	}
	
	protected void OnEating(Vector3 position)
	{
		if (GameServices.Instance.FTUXService.IsInLockedFTUX)
		{
			return;
		}
		// The balloon starts 0.5 units above the reported eating position.
		if (CheckHeartRewardActionTimer(GameEnums.eHeartRewardActionType.CHARACTER_EATING))
		{
			SpawnBalloons(position + EATING_ADDED_VECTOR, BALLOON_TIMER_BASED_SPAWN_AMOUNT);
		}
	}

	// Temp since new activity updates aren't implemented yet
	protected void OnDishWashed(Vector3 position)
	{
		if (GameServices.Instance.FTUXService.IsInLockedFTUX)
		{
			return;
		}

		// The counter is reset only when a spawn happens with the sink visible. If 15 is reached
		// while the sink is off-screen, the next dish washed on screen spawns a balloon.
		m_KitchenSinkDishesWashed++;

		if (m_KitchenSinkDishesWashed >= DISHES_WASHED_THRESHHOLD)
		{
			InteractiveObject kitchenSink = GameServices.Instance.InteractiveObjectManagerService.FindInteractiveObjectByName(KITCHEN_SINK_INTERACTIVE_OBJECT);
			if (kitchenSink != null && GameServices.Instance.InteractiveObjectManagerService.IsInteractiveObjectInCameraFrustrum(kitchenSink, 0f, 0f))
			{
				m_KitchenSinkDishesWashed = 0;
				SpawnBalloons(position, BALLOON_TIMER_BASED_SPAWN_AMOUNT);
			}
		}
	}

	protected void OnActivityHeartGenerationTimerDone()
	{
		//Reward activity characters with hearts
		List<CharacterComponent> charactersDoingActivity = GetCharactersInFrustrumDoingAnActivity();
		// When more than one candidate is available, the character rewarded last time is dropped
		// so the same one is not picked twice in a row.
		if (m_CachedLastCharacterInActivityRewarded != GameEnums.eCharacters.NONE && charactersDoingActivity.Count > 1)
		{
			for (int i = charactersDoingActivity.Count - 1; i >= 0; --i)
			{
				CharacterComponent character = charactersDoingActivity[i];
				if (character.CharacterName == m_CachedLastCharacterInActivityRewarded)
				{
					charactersDoingActivity.Remove(character);
					break;
				}
			}
		}
		// Removes characters already rewarded during their current activity. The pick below is
		// uniform over the remaining characters.
		charactersDoingActivity.RemoveAll(c => m_CharactersRewardedFromActivity.Contains(c));
		if (charactersDoingActivity.Count > 0)
		{
			CharacterComponent character = charactersDoingActivity[UnityEngine.Random.Range(0, charactersDoingActivity.Count)];
			m_CachedLastCharacterInActivityRewarded = character.CharacterName;

			// One balloon spawns at the character's wish receiver, the spot wish balloons use for
			// that character.
			SpawnBalloons(character.WishReceiver.transform.position, BALLOON_TIMER_BASED_SPAWN_AMOUNT);

			// The activity name comes from the animation anchor, or is POOL_SWIM when standing on
			// a pool surface. Telemetry is skipped when neither applies.
			string activity = string.Empty;
			if (character.CharacterAnimationAnchorComponent != null)
			{
				activity = character.CharacterAnimationAnchorComponent.ActivityType.ToString().EnumToAssetName();
			}
			else if (character.InteractiveObject.SurfaceAnchor != null && character.InteractiveObject.SurfaceAnchor is PoolSurfaceComponent)
			{
				activity = GameEnums.eActivityType.POOL_SWIM.ToString().EnumToAssetName();
			}
			if (!string.IsNullOrEmpty(activity))
			{
				Telemetry.Activity_HeartBalloonEarned(activity);

				CustomTelem.CharacterToTelemetryDictionary[character.CharacterName].m_ActivityHeartBalloonEarned(activity);
			}

			m_CharactersRewardedFromActivity.Add(character);
		}
	}

	protected void PollActiveActivitiesInFrustrum()
	{
		//check amount of active activates and remove any that started last reward session
		List<CharacterComponent> activeCharacters = GetCharactersInFrustrumDoingAnActivity();
		// Prunes rewarded characters who are no longer active and in view.
		m_CharactersRewardedFromActivity.RemoveAll(c => !activeCharacters.Contains(c));
		// The generation timer runs only while at least one character qualifies. An already
		// running timer is left alone so its countdown keeps going.
		if (activeCharacters.Count == 0)
		{
			m_ActivityHeartGenerationTimer.Stop();
		}
		else if (!m_ActivityHeartGenerationTimer.IsStarted)
		{
			//Start timer if it is not already started
			m_ActivityHeartGenerationTimer.Start();
		}
		// Restarting the polling timer here makes polling repeat about once per second.
		m_ActivityPollingTimer.Start();
	}
	
	private void SetupHeightVariables(Vector3 startingPosition)
	{
		// Maps the top half of the screen to world Y at the start point's depth. The target is the
		// midpoint of that half. The random offset is half that span minus 1. For example, bottom
		// 2 and top 6 give a target of 4 and an offset of 1.
		Camera gameSceneCamera = CameraManager.Instance["GameSceneCamera"];
		float playerDistance = startingPosition.z - gameSceneCamera.transform.position.z;
		float topConversion = gameSceneCamera.ViewportToWorldPoint(new Vector3(VIEWPORT_HALF, VIEWPORT_FULL, playerDistance)).y;
		float bottomConversion = gameSceneCamera.ViewportToWorldPoint(new Vector3(VIEWPORT_HALF, VIEWPORT_HALF, playerDistance)).y;
		m_HeightTarget = (topConversion + bottomConversion) / 2f;
		m_HeightRandomOffset = m_HeightTarget - bottomConversion - BALLOON_HEIGHT_OFFSET;
	}
	
	private Vector3 CalculateBalloonEndPosition(Vector3 leftBound, Vector3 rightBound, Vector3 startingPosition)
	{
		// X falls within 0.1 to 0.9 units right of the slot's left edge, so neighbouring balloons
		// keep a gap.
		float levitateX = UnityEngine.Random.Range(leftBound.x + BALLOON_SPAWN_RADIUS_SPAWN_LEFT_LIMIT, leftBound.x + BALLOON_SPAWN_RADIUS_SPAWN_RIGHT_LIMIT);
		// If the start X lies in this slot, the lowest Y is 1 above the start point. Otherwise it
		// is target minus offset. With target 4 and offset 1, Y falls between 3 and 5.
		float levitateLimitMin = (startingPosition.x >= leftBound.x && startingPosition.x <= rightBound.x) ? startingPosition.y + BALLOON_HEIGHT_OFFSET : leftBound.y - m_HeightRandomOffset;
		float levitateY = UnityEngine.Random.Range(levitateLimitMin, leftBound.y + m_HeightRandomOffset);
		float levitateZ = m_HeartBallonSpawnTargetDepth;
		return new Vector3(levitateX, levitateY, levitateZ);
	}
	
	private void SaveTimers()
	{
		// Only running timers are written. The stored time left is what Initialize later reads
		// back.
		foreach (KeyValuePair<GameEnums.eHeartRewardActionType, Timer> timerIt in m_RewardActionTimers)
		{
			if (timerIt.Value.IsStarted)
			{
				SaveManager.Instance.Save(timerIt.Key.ToString(), timerIt.Value.TimeLeft);
			}
		}
	}

	private void SaveTransformationSeenList()
	{
		// The hashtable holds the list object itself, so clearing the list after the save also
		// empties that hashtable entry. Skipped if Initialize never ran.
		if (m_TransformationFirstTimeHashtable != null)
		{
			m_TransformationFirstTimeHashtable.Clear();
			m_TransformationFirstTimeHashtable.Add(TRANSFORMATION_SEEN_LIST_KEY, m_TransformationSeenList);
			ApplicationServices.Instance.SaveManagerService.SaveTransformationSeenList(m_TransformationFirstTimeHashtable);
			m_TransformationSeenList.Clear();
		}
	}

	private List<CharacterComponent> GetCharactersInFrustrumDoingAnActivity()
	{
		List<CharacterComponent> validSeenCharacters = ApplicationServices.Instance.CharactersService.GetCharactersInCurrentlySeenRooms();
		m_CharacterInFrustrumDoingAnActivity.Clear();

		for (int i = 0; i < validSeenCharacters.Count; ++i)
		{
			CharacterComponent character = validSeenCharacters[i];
			// Temp since new activity updates aren't implemented yet
			if ((character.IsInActivity() && !SPECIAL_RULES_ACTIVITIES.Contains(character.CharacterAnimationAnchorComponent.ActivityType)) || IsConsideredInActivityForHeartGenerationPurposes(character))
			{
				// A character must also be within the camera frustum, not just in a room that is
				// currently seen.
				if (ApplicationServices.Instance.CharactersService.IsCharacterInFrustrum(character.CharacterName))
				{
					m_CharacterInFrustrumDoingAnActivity.Add(character);
				}
			}
		}
		return m_CharacterInFrustrumDoingAnActivity;
	}

	/// <summary>
	/// Covers states that IsInActivity does not report: standing on a pool surface, reading, or
	/// playing a draggable instrument.
	/// </summary>
	private bool IsConsideredInActivityForHeartGenerationPurposes(CharacterComponent character)
	{
		return ((character.InteractiveObject.SurfaceAnchor != null && character.InteractiveObject.SurfaceAnchor is PoolSurfaceComponent)
				|| character.CharacterHandsManager.IsReading || character.CharacterHandsManager.IsPlayingDraggableInstrument);
	}
}
