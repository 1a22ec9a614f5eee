/*
 * Runs a repeating pool splash fight among the non-animal characters attached to a pool surface,
 * with every step driven by timers that UpdateEvent ticks. Each cycle starts with one random
 * attacker and one random defender while everyone else watches; after a delay they turn to face
 * each other and the attacker splashes, possibly several times in a row. Round two reverses roles,
 * and round three has every character splash an assigned target before all laugh. The cycle then
 * ends, waits and starts over with fresh roles; a joining character restarts the cycle, and the
 * event stops once fewer than two remain.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class SplashAttackEventInteraction : BaseEventInteraction
{
	/// <summary>
	/// Stage of the current cycle; ProcessPostAttackLogics moves ROUND_1 to ROUND_2 to ROUND_3, and
	/// ProcessRoundStart sets it back to ROUND_1.
	/// </summary>
	private enum SplashRoyalRounds
	{
		NONE			= 0,
		ROUND_1			= 1,
		ROUND_2			= 2,
		ROUND_3			= 3,
	}

	/// <summary>
	/// Initial capacity for the role lists and the target dictionary; they still grow past it when
	/// more characters join.
	/// </summary>
	private const int PRE_ALLOCATED_CHARACTER_LIST_SPACE		= 5;

	/// <summary>
	/// Wait after roles are chosen before characters turn toward each other and the cycle's first
	/// attack begins.
	/// </summary>
	private const float ROUND_START_DELAY_TIME					= 2.0f;
	/// <summary>
	/// Time from the start of an attack until its reactions stop and the next attack or round is
	/// decided.
	/// </summary>
	private const float BETWEEN_ATTACKS_DELAY_TIME				= 1.2f;
	/// <summary>
	/// Delay after a role swap, and after final-round targets are assigned, before the attack
	/// starts.
	/// </summary>
	private const float POST_ROLE_SWAP_DELAY_TIME				= 0.75f;
	private const float FINAL_ROUND_ATTACK_SEQUENCE_DURATION	= 2.0f;
	/// <summary>
	/// How long everyone laughs after the final round before the cycle ends.
	/// </summary>
	private const float FINAL_ROUND_REACTION_SEQUENCE_DURATION	= 2.5f;
	/// <summary>
	/// Pause between the end of one cycle and the next ProcessRoundStart.
	/// </summary>
	private const float BETWEEN_ROUNDS_DELAY_TIME				= 7.0f;

	/// <summary>
	/// Cap on attacks per round, counting the round's opening attack.
	/// </summary>
	private const int MAX_CONSECUTIVE_ATTACK_ROUND				= 3;

	/// <summary>
	/// TryConsecutiveAttack adds another attack only when a roll between 0 and 1 is at most this
	/// value, so about 85% of eligible checks repeat the attack.
	/// </summary>
	private const float CONSECUTIVE_ATTACK_CHANCE				= 0.85f;

	/// <summary>
	/// Attacks started in the current round; StartAttackSequence increments it, and each new round
	/// resets it to zero.
	/// </summary>
	private int					m_ConsecutiveAttackRounds;

	/// <summary>
	/// Whether round two has already reversed roles in this cycle; ProcessRoundStart clears it.
	/// </summary>
	private bool				m_HasRoleSwapped;

	private	SplashRoyalRounds	m_CurrentRound;

	/// <summary>
	/// All three names are passed together to PlayRandom3DSFXUnderTransform for each splash.
	/// </summary>
	private readonly string[]	SPLASH_CLIPS						= new string[]
																		{
																			"BDH_Patio_PoolSplash_1",
																			"BDH_Patio_PoolSplash_2",
																			"BDH_Patio_PoolSplash_3"
																		};

	// Runtime Readonly

	private	WaterHandler						m_WaterHandler;

	// Collection

	private List<CharacterComponent>			m_AttachedCharacters		= new List<CharacterComponent>(PRE_ALLOCATED_CHARACTER_LIST_SPACE);

	/// <summary>
	/// DefineCharacterRoles puts every attached character into exactly one of attackers, defenders
	/// or observers, while the final round moves everyone into attackers and empties the other two
	/// lists.
	/// </summary>
	private List<CharacterComponent>			m_Attackers					= new List<CharacterComponent>(PRE_ALLOCATED_CHARACTER_LIST_SPACE);
	private List<CharacterComponent>			m_Defenders					= new List<CharacterComponent>(PRE_ALLOCATED_CHARACTER_LIST_SPACE);
	/// <summary>
	/// Also borrowed as scratch space by FinalRoundDefineCharacterRoles.
	/// </summary>
	private List<CharacterComponent>			m_Observers					= new List<CharacterComponent>(PRE_ALLOCATED_CHARACTER_LIST_SPACE);

	/// <summary>
	/// Final-round map from each attacker to the character it splashes; read only when
	/// SetCharacterLookAtEachOther is asked to use it.
	/// </summary>
	private Dictionary<CharacterComponent, CharacterComponent>		m_AttackerTargetDictionary	= new Dictionary<CharacterComponent, CharacterComponent>(PRE_ALLOCATED_CHARACTER_LIST_SPACE);

	//timers
	private Timer						m_RoundStartDelayTimer						= new Timer(ROUND_START_DELAY_TIME, false);
	/// <summary>
	/// Restarted by every attack; its callback chooses between another attack and the next round.
	/// </summary>
	private Timer						m_BetweenAttackWaitTimer					= new Timer(BETWEEN_ATTACKS_DELAY_TIME, false);
	/// <summary>
	/// Shared by round two after the swap and by round three after targets are assigned; either way
	/// its callback starts an attack.
	/// </summary>
	private Timer						m_PostRoleSwapWaitTimer						= new Timer(POST_ROLE_SWAP_DELAY_TIME, false);
	private Timer						m_FinalRoundReactionSequenceTimer			= new Timer(FINAL_ROUND_REACTION_SEQUENCE_DURATION, false);
	/// <summary>
	/// Started only by EndCurrentRound; its callback begins a fresh cycle.
	/// </summary>
	private Timer						m_BetweenRoundsDelayTimer					= new Timer(BETWEEN_ROUNDS_DELAY_TIME, false);
	/// <summary>
	/// Initializes this instance.
	/// </summary>
	public override bool TryInitializeEventInteraction(params KeyValuePair<string, object>[] parameters)
	{
		bool hasInitializedBaseEventInteraction		= base.TryInitializeEventInteraction(parameters);

		if(!hasInitializedBaseEventInteraction)
		{
			return false;
		}

		// The surface list parameter is required, since the pool and its characters are found
		// through it.
		if(!m_InitializationParameters.ContainsKey(INIT_FEC_SURFACE_COMPONENT_LIST_KEY))
		{
			return false;
		}

    // The water handler supplies the splash particle and the water height; m_WaterHandler stays
    // null if this room isn't found.
    Room roomRoofTerrace = GameServices.Instance.HouseService.GetRoomById("RoomRoofTerrace");
    if (roomRoofTerrace != null)
    {
      m_WaterHandler = roomRoofTerrace.GetRoomStaticObject<WaterHandler>("WaterHandler");
    }

		List<BaseInteractiveComponent> surfaceComponents	= m_InitializationParameters[INIT_FEC_SURFACE_COMPONENT_LIST_KEY] as List<BaseInteractiveComponent>;

		SurfaceComponent aPoolSurfaceComponent				= null;

		// Takes the first surface that is a PoolSurfaceComponent and ignores the rest.
		for(int i = 0; i < surfaceComponents.Count; i++)
		{
			aPoolSurfaceComponent	= surfaceComponents[i] as PoolSurfaceComponent;

			if(aPoolSurfaceComponent != null)
			{
				break;
			}
		}

		if(aPoolSurfaceComponent == null)
		{
			return false;
		}

		List<InteractiveObject> attachedObjects	= aPoolSurfaceComponent.AttachedObjects;

		// Collects every non-animal character on that pool; these become the participants.
		for(int j = 0; j < attachedObjects.Count; j++)
		{
			CharacterComponent aCharacterComponent		= attachedObjects[j].GetInteractiveComponent<CharacterComponent>();


			if(aCharacterComponent != null
				&& !(aCharacterComponent is AnimalCharacterComponent))
			{
				m_AttachedCharacters.Add(aCharacterComponent);
			}
		}

		// A fight needs at least two participants; on failure the list is emptied so no partial
		// state is kept.
		if(m_AttachedCharacters.Count <= 1)
		{
			m_AttachedCharacters.Clear();

			return false;
		}

		m_IsInitialized						= true;
		m_HasRoleSwapped					= false;
		m_CurrentRound = SplashRoyalRounds.ROUND_1;

		m_RoundStartDelayTimer.IsHandlingPauseManager			= true;
		m_BetweenAttackWaitTimer.IsHandlingPauseManager			= true;
		m_PostRoleSwapWaitTimer.IsHandlingPauseManager			= true;
		m_BetweenRoundsDelayTimer.IsHandlingPauseManager		= true;
		m_FinalRoundReactionSequenceTimer.IsHandlingPauseManager= true;

		// Four callbacks are added with += and the last is assigned; ProcessEventRecycled nulls
		// all five, so a recycled instance keeps no leftover handlers.
		m_RoundStartDelayTimer.m_OnDone							+= OnRoundStartDelayTimerDone;
		m_BetweenAttackWaitTimer.m_OnDone						+= OnBetweenAttackWaitTimerDone;
		m_PostRoleSwapWaitTimer.m_OnDone						+= OnPostRoleSwapWaitTimerDone;
		m_BetweenRoundsDelayTimer.m_OnDone						+= OnBetweenRoundDelayTimerDone;
		m_FinalRoundReactionSequenceTimer.m_OnDone				= OnFinalRoundReactionTimerDone;

		for(int i = 0; i < m_AttachedCharacters.Count; i++)
		{
			if(m_AttachedCharacters[i].CanClearHeadsUpDisplayForType(GameEnums.eCharacterHeadsUpDisplayType.CONVERSATION))
			{
				m_AttachedCharacters[i].ClearHeadsUpDisplayForType(GameEnums.eCharacterHeadsUpDisplayType.CONVERSATION);
			}
		}

		return true;
	}

	/// <summary>
	/// Updates the event.
	/// </summary>
	public override void UpdateEvent()
	{
		base.UpdateEvent();

		// Timers advance only here, so every step of the fight waits on UpdateEvent being called.
		m_RoundStartDelayTimer.Update();
		m_BetweenAttackWaitTimer.Update();
		m_PostRoleSwapWaitTimer.Update();
		m_BetweenRoundsDelayTimer.Update();
		m_FinalRoundReactionSequenceTimer.Update();
	}

	/// <summary>
	/// Processes the object removed on the interaction side. Can be implemented in a derived class
	/// </summary>
	public override void ProcessObjectRemoved(InteractiveObject objectRemoved)
	{
		base.ProcessObjectRemoved(objectRemoved);

		//  stop event if fewer than two characters are left, otherwise we <continue>
		CharacterComponent aCharacterComponent = objectRemoved.GetInteractiveComponent<CharacterComponent>();

		if(aCharacterComponent != null
			&& m_AttachedCharacters.Contains(aCharacterComponent))
		{
			// Drops the character from every role list and releases its HUD, gaze and body
			// rotation here, because later resets only reach characters still in those lists.
			m_AttachedCharacters.Remove(aCharacterComponent);

			m_Attackers.Remove(aCharacterComponent);
			m_Defenders.Remove(aCharacterComponent);
			m_Observers.Remove(aCharacterComponent);

			aCharacterComponent.ClearHeadsUpDisplayForType(GameEnums.eCharacterHeadsUpDisplayType.WISH);
			aCharacterComponent.StopLookAtTransform(false);
			aCharacterComponent.ResetBodyRotation(false);

			// With fewer than two left there is no one to fight, so the whole event stops.
			if(m_AttachedCharacters.Count < 2)
			{
				StopEvent();
			}
		}
	}

	/// <summary>
	/// Recycle this instance.
	/// </summary>
	public override void Recycle()
	{
		// Clears collections, stops timers and detaches their callbacks before the base recycles,
		// so no pending timer fires into the recycled instance.
		ProcessEventRecycled();

		base.Recycle();
	}

	/// <summary>
	/// Processes the object added on the interaction side. Can be implemented in a derived class
	/// </summary>
	protected override void ProcessObjectAdded(InteractiveObject objectAdded)
	{
		base.ProcessObjectAdded(objectAdded);

		CharacterComponent aCharacterComponent = objectAdded.GetInteractiveComponent<CharacterComponent>();

		if(aCharacterComponent != null
			&& !(aCharacterComponent is AnimalCharacterComponent)
			&& !m_AttachedCharacters.Contains(aCharacterComponent))
		{
			m_AttachedCharacters.Add(aCharacterComponent);

			if(aCharacterComponent.CanClearHeadsUpDisplayForType(GameEnums.eCharacterHeadsUpDisplayType.CONVERSATION))
			{
				aCharacterComponent.ClearHeadsUpDisplayForType(GameEnums.eCharacterHeadsUpDisplayType.CONVERSATION);
			}

			// A newcomer is in no role list, so the running round is ended; after the
			// between-rounds delay ProcessRoundStart draws roles again, newcomer included.
			EndCurrentRound();
		}
	}

	/// <summary>
	/// Processes the event started.
	/// </summary>
	protected override void ProcessEventStarted()
	{
		base.ProcessEventStarted();

		ProcessRoundStart();
	}

	/// <summary>
	/// Processes the event stopped.
	/// </summary>
	protected override void ProcessEventStopped()
	{
		base.ProcessEventStopped();

		for(int i = 0; i < m_AttachedCharacters.Count; i++)
		{
			m_AttachedCharacters[i].ClearHeadsUpDisplayForType(GameEnums.eCharacterHeadsUpDisplayType.WISH);
		}

		// Must come before the lists are cleared, since releasing gaze and rotation only reaches
		// characters still in the role lists.
		SetCharacterLookAtEachOther(false);

		m_AttachedCharacters.Clear();
		m_Attackers.Clear();
		m_Defenders.Clear();
		m_AttackerTargetDictionary.Clear();

		m_RoundStartDelayTimer.Stop();
		m_BetweenAttackWaitTimer.Stop();
		m_PostRoleSwapWaitTimer.Stop();
		m_BetweenRoundsDelayTimer.Stop();
		m_FinalRoundReactionSequenceTimer.Stop();
	}

	/// <summary>
	/// Processes the event clean up.
	/// </summary>
	protected override void ProcessEventCleanUp()
	{
		base.ProcessEventCleanUp();

		ProcessEventRecycled();

		// ValidateDataIntegrity recreates these collections if SetCharacterLookAtEachOther runs
		// after cleanup.
		m_AttachedCharacters			= null;

		m_Attackers						= null;
		m_Defenders						= null;

		m_AttackerTargetDictionary		= null;
	}

	/// <summary>
	/// Retrieves the character list.
	/// </summary>
	protected override void RetrieveCharacterList()
	{
		base.RetrieveCharacterList();

		// Appends the participants after the base has filled its list.
		m_CharactersInBEI.AddRange(m_AttachedCharacters);
	}

	/// <summary>
	/// Starts a cycle: draws fresh random roles, resets the attack count, swap flag and round, then
	/// waits ROUND_START_DELAY_TIME before OnRoundStartDelayTimerDone turns everyone and attacks.
	/// </summary>
	private void ProcessRoundStart()
	{
		DefineCharacterRoles(false);

		m_ConsecutiveAttackRounds				= 0;
		m_HasRoleSwapped						= false;
		m_CurrentRound							= SplashRoyalRounds.ROUND_1;

		m_RoundStartDelayTimer.Restart();
	}

	/// <summary>
	/// Either reverses the current roles or draws new ones, then puts everyone else into observers.
	/// Example with A attacking, B defending and C watching: a swap makes A the only defender and B
	/// and C attackers, leaving no observers. A fresh draw needs at least two attached characters,
	/// because the defender is drawn from those left after the attacker is removed.
	/// </summary>
	private void DefineCharacterRoles(bool swapExistingRoles = false)
	{
		// A swap needs both sides filled; otherwise a fresh draw is made even when a swap was
		// asked for.
		if(swapExistingRoles
			&& m_Attackers.Count > 0
			&& m_Defenders.Count > 0)
		{
			m_Defenders.Clear();
			m_Defenders.AddRange(m_Attackers);

			m_Attackers.Clear();
			m_Attackers.AddRange(m_AttachedCharacters);

			for(int i = 0; i < m_Defenders.Count; i++)
			{
				m_Attackers.Remove(m_Defenders[i]);
			}
		}
		else
		{
			m_Attackers.Clear();
			m_Defenders.Clear();

			CharacterComponent randomAttacker	= m_AttachedCharacters[Random.Range(0, m_AttachedCharacters.Count)];

			m_Attackers.Add(randomAttacker);

			m_Defenders.AddRange(m_AttachedCharacters);
			m_Defenders.Remove(randomAttacker);

			CharacterComponent randomDefender	= m_Defenders[Random.Range(0, m_Defenders.Count)];

			m_Defenders.Clear();
			m_Defenders.Add(randomDefender);
		}

		// setup observers
		m_Observers.Clear();

		for(int i = 0; i < m_AttachedCharacters.Count; i++)
		{
			CharacterComponent aCharacterComponent = m_AttachedCharacters[i];

			if(!m_Attackers.Contains(aCharacterComponent)
				&& !m_Defenders.Contains(aCharacterComponent))
			{
				m_Observers.Add(aCharacterComponent);
			}
		}
	}

	private void OnRoundStartDelayTimerDone()
	{
		// StartAttackSequence is passed as the completion callback of the last attacker's body
		// turn, so the first attack waits for that turn; it is only handed on when a defender
		// exists.
		SetCharacterLookAtEachOther(true, true, false, StartAttackSequence);
	}

	private void StartAttackSequence()
	{
		// Counts the attack toward the per-round cap before playing it.
		m_ConsecutiveAttackRounds++;

		// Every participant drops held objects, not only the attackers.
		AllCharactersDropItemsFromHand();

		PlayAttackSequenceAnimations();

		PlayAttackSequenceEmotionReactions();

		// After BETWEEN_ATTACKS_DELAY_TIME, OnBetweenAttackWaitTimerDone stops the reactions and
		// decides what comes next.
		m_BetweenAttackWaitTimer.Restart();
	}

	private void AllCharactersDropItemsFromHand()
	{
		for(int i = 0; i < m_AttachedCharacters.Count; i++)
		{
			if(m_AttachedCharacters[i] != null)
			{
				m_AttachedCharacters[i].DropObjects();
			}
		}
	}

	private void PlayAttackSequenceAnimations()
	{
		for(int i = 0; i < m_Attackers.Count; i++)
		{
			m_Attackers[i].CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.SPLASH_ATTACK);

			// The splash particle comes from the water handler and is placed for each attacker in
			// turn, one world unit in front of it at the water surface height.
			ParticleSystem splashAttack	= m_WaterHandler.GetWaterVFX(WaterHandler.eWaterVFXType.SPLASH_ATTACK);

			if(splashAttack != null)
			{
				// Forward is taken from the first child of the visual container, so the splash
				// follows the visible model's facing.
				Vector3 forward						= m_Attackers[i].InteractiveObject.GetInteractiveComponent<VisualBehaviourComponent>().VisualContainer.GetChild(0).transform.forward;
				Vector3 charPosition				= m_Attackers[i].InteractiveObject.transform.position + forward;
				Vector3 waterPlanePosition			= m_WaterHandler.WaterPlanePosition;
				Vector3 particlePos					= new Vector3(charPosition.x, waterPlanePosition.y, charPosition.z);
				Vector3 particleEulerAngles			= splashAttack.transform.eulerAngles;

				splashAttack.transform.position		= particlePos;
				// Setting forward aims the effect along the attacker's facing, and the next line
				// restores its original pitch and roll so only its yaw changes.
				splashAttack.transform.forward		= forward;
				splashAttack.transform.eulerAngles	= new Vector3(particleEulerAngles.x, splashAttack.transform.eulerAngles.y, particleEulerAngles.z);
				splashAttack.Play();

				AudioManager.Instance.PlayRandom3DSFXUnderTransform(SPLASH_CLIPS, splashAttack.gameObject, AudioManager.eSfxType.SFX, splashAttack.transform);
			}
		}

		for(int i = 0; i < m_Defenders.Count; i++)
		{
			m_Defenders[i].CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.SPLASH_DEFEND);
		}

		for(int i = 0; i < m_Observers.Count; i++)
		{
			m_Observers[i].CharacterAnimationController.PlayBodyTrigger(GameEnums.eCharacterAnimationTriggers.CHEER_AT);
		}
	}

	private void PlayAttackSequenceEmotionReactions()
	{
		// Attackers get no reaction icon; defenders panic and observers get excited.
		for(int i = 0; i < m_Defenders.Count; i++)
		{
			m_Defenders[i].CharacterReactionIconHandler.StartReactionSequence(GameEnums.eCharacterReactionType.PANIC, false);
		}

		for(int i = 0; i < m_Observers.Count; i++)
		{
			m_Observers[i].CharacterReactionIconHandler.StartReactionSequence(GameEnums.eCharacterReactionType.EXCITEMENT, false);
		}
	}

	private void OnBetweenAttackWaitTimerDone()
	{
		StopAttackSequenceEmotionReactions();

		ProcessPostAttackLogics();
	}

	private void StopAttackSequenceEmotionReactions()
	{
		// Stops reactions on every participant, whatever role they had.
		for(int i = 0; i < m_AttachedCharacters.Count; i++)
		{
			m_AttachedCharacters[i].CharacterReactionIconHandler.StopReactionSequence(false);
		}
	}

	private void ProcessPostAttackLogics()
	{
		bool consecutiveAttackTaken = false;

		// Every round first tries another attack and only advances when that is declined; round
		// three ends in the laughter sequence instead of a further round.
		switch(m_CurrentRound)
		{
			case SplashRoyalRounds.ROUND_1:
				consecutiveAttackTaken	= TryConsecutiveAttack();

				if(!consecutiveAttackTaken)
				{
					m_CurrentRound										= SplashRoyalRounds.ROUND_2;

					ProcessRoundLogic(m_CurrentRound);
				}
				break;
			case SplashRoyalRounds.ROUND_2:
				consecutiveAttackTaken	= TryConsecutiveAttack();

				if(!consecutiveAttackTaken)
				{
					m_CurrentRound										= SplashRoyalRounds.ROUND_3;

					ProcessRoundLogic(m_CurrentRound);
				}
				break;
			case SplashRoyalRounds.ROUND_3:
				consecutiveAttackTaken	= TryConsecutiveAttack();

				if(!consecutiveAttackTaken)
				{
					StartFinalRoundReactionSequence();
				}
				break;
		}
	}

	private void ProcessRoundLogic(SplashRoyalRounds currentRound)
	{
		// Each new round counts attacks from zero, so each round can hold up to
		// MAX_CONSECUTIVE_ATTACK_ROUND attacks.
		m_ConsecutiveAttackRounds					= 0;

		switch(currentRound)
		{
			case SplashRoyalRounds.ROUND_1:
				SetCharacterLookAtEachOther(true);
				StartAttackSequence();
				break;
			case SplashRoyalRounds.ROUND_2:
				// The swap starts the post-swap timer that launches the attack; the look-at call
				// then turns everyone toward a random member of the new opposing side.
				TryRoleSwap();
				SetCharacterLookAtEachOther(true);
				break;
			case SplashRoyalRounds.ROUND_3:
				StartFinalRoundAttackSequence();
				break;
		}
	}

	private bool TryConsecutiveAttack()
	{
		// The flag is set when the roll exceeds CONSECUTIVE_ATTACK_CHANCE, and an attack follows
		// only when the flag is clear and the cap isn't reached. Example: after the opening attack
		// the count is 1; rolls of 0.3 and 0.6 give attacks two and three, and a count of 3 then
		// blocks a fourth whatever the roll.
		bool isConsecutiveAttack		= Random.Range(0f, 1f) > CONSECUTIVE_ATTACK_CHANCE;

		if(m_ConsecutiveAttackRounds < MAX_CONSECUTIVE_ATTACK_ROUND
			&& !isConsecutiveAttack)
		{
			StartAttackSequence();

			return true;
		}

		return false;
	}

	private bool TryRoleSwap()
	{
		if(!m_HasRoleSwapped)
		{
			SwapRoles();

			return true;
		}

		return false;
	}

	private void SwapRoles()
	{
		DefineCharacterRoles(true);

		m_ConsecutiveAttackRounds			= 0;
		m_HasRoleSwapped					= true;

		// The attack begins only after POST_ROLE_SWAP_DELAY_TIME, through
		// OnPostRoleSwapWaitTimerDone.
		m_PostRoleSwapWaitTimer.Restart();
	}

	private void OnPostRoleSwapWaitTimerDone()
	{
		StartAttackSequence();
	}

	private void StartFinalRoundAttackSequence()
	{
		// Assigns each character a target, turns each attacker toward its own target, then reuses
		// the post-swap timer to start one attack in which everyone splashes.
		FinalRoundDefineCharacterRoles();

		SetFinalRoundCharactersLookAt();

		m_PostRoleSwapWaitTimer.Restart();
	}

	private void FinalRoundDefineCharacterRoles()
	{
		m_AttackerTargetDictionary.Clear();

		// The defender and observer lists are borrowed as scratch: availableTargets holds
		// characters not yet targeted, and availableObservers holds the candidates for the current
		// attacker.
		List<CharacterComponent> availableTargets		= m_Defenders;
		List<CharacterComponent> availableObservers		= m_Observers;

		availableTargets.Clear();
		availableTargets.AddRange(m_AttachedCharacters);

		for(int i = 0; i < m_AttachedCharacters.Count; i++)
		{
			CharacterComponent attacker					= m_AttachedCharacters[i];

			availableObservers.Clear();
			availableObservers.AddRange(availableTargets);
			availableObservers.Remove(attacker);

			// Only the attacker itself is left untargeted. Example with A, B, C where A took B and
			// B took A: C finds A, whose target B isn't C, so A is redirected to C and C takes B,
			// giving A→C, B→A, C→B.
			if(availableObservers.Count <= 0)
			{
				// search for a target from the already added and change so that the last attacker targets the current attacker
				for(int j = 0; j < m_AttachedCharacters.Count; j++)
				{
					if(m_AttackerTargetDictionary.ContainsKey(m_AttachedCharacters[j])
						&& m_AttackerTargetDictionary[m_AttachedCharacters[j]] != attacker)
					{
						CharacterComponent swapCharacter	= m_AttackerTargetDictionary[m_AttachedCharacters[j]];

						// swap
						m_AttackerTargetDictionary[m_AttachedCharacters[j]]	= attacker;
						m_AttackerTargetDictionary.Add(attacker, swapCharacter);

						availableTargets.Remove(attacker);

						break;
					}
				}
			}
			else
			{
				// A random untargeted character other than the attacker becomes its target and
				// leaves the pool, so no one is picked twice here.
				CharacterComponent randomObserver		= availableObservers[Random.Range(0, availableObservers.Count)];

				m_AttackerTargetDictionary.Add(attacker, randomObserver);

				availableTargets.Remove(randomObserver);
			}
		}

		m_Attackers.Clear();
		m_Defenders.Clear();
		m_Observers.Clear();

		// Everyone attacks and no one defends or watches, so this attack shows splashes but no
		// panic or excitement icons.
		m_Attackers.AddRange(m_AttachedCharacters);
	}

	private void SetFinalRoundCharactersLookAt()
	{
		// Turns off the random choice and turns on the dictionary, so each attacker faces its own
		// target.
		SetCharacterLookAtEachOther(true, false, true);
	}

	private void StartFinalRoundReactionSequence()
	{
		for(int i = 0; i < m_AttachedCharacters.Count; i++)
		{
			m_AttachedCharacters[i].CharacterReactionIconHandler.StartReactionSequence(GameEnums.eCharacterReactionType.LAUGHTER, false);

			// Sets the laughter blend value before firing the reaction trigger, so the reaction
			// animation uses that value.
			float value		= CharacterAnimationController.CHARACTER_REACTION_TO_BLEND_TREE_VALUE_DICTIONARY[GameEnums.eCharacterReactionType.LAUGHTER];

			m_AttachedCharacters[i].CharacterAnimationController.SetAnimatorFloat(GameEnums.eCharacterAnimationFloats.REACTION_INDEX, value);
			m_AttachedCharacters[i].CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.REACTION);
		}

		// After FINAL_ROUND_REACTION_SEQUENCE_DURATION, OnFinalRoundReactionTimerDone stops the
		// reactions and ends the cycle.
		m_FinalRoundReactionSequenceTimer.Restart();
	}

	private void OnFinalRoundReactionTimerDone()
	{
		StopAttackSequenceEmotionReactions();

		EndCurrentRound();
	}

	/// <summary>
	/// End current round, and clears timers
	/// </summary>
	protected virtual void EndCurrentRound()
	{
		// Releases gaze and rotation for characters in the role lists, stops all five timers so no
		// pending step fires, then starts only the between-rounds timer, which leads to
		// ProcessRoundStart.
		SetCharacterLookAtEachOther(false);

		m_RoundStartDelayTimer.Stop();
		m_BetweenAttackWaitTimer.Stop();
		m_PostRoleSwapWaitTimer.Stop();
		m_BetweenRoundsDelayTimer.Stop();
		m_FinalRoundReactionSequenceTimer.Stop();

		m_BetweenRoundsDelayTimer.Restart();
	}

	private void OnBetweenRoundDelayTimerDone()
	{
		ProcessRoundStart();
	}

	private void ProcessEventRecycled()
	{
		m_AttachedCharacters.Clear();
		m_Attackers.Clear();
		m_Defenders.Clear();
		m_AttackerTargetDictionary.Clear();

		m_RoundStartDelayTimer.Stop();
		m_BetweenAttackWaitTimer.Stop();
		m_PostRoleSwapWaitTimer.Stop();
		m_BetweenRoundsDelayTimer.Stop();
		m_FinalRoundReactionSequenceTimer.Stop();

		// Nulling the callbacks detaches this instance from its timers;
		// TryInitializeEventInteraction subscribes them again.
		m_RoundStartDelayTimer.m_OnDone						= null;
		m_BetweenAttackWaitTimer.m_OnDone					= null;
		m_PostRoleSwapWaitTimer.m_OnDone					= null;
		m_BetweenRoundsDelayTimer.m_OnDone					= null;
		m_FinalRoundReactionSequenceTimer.m_OnDone			= null;
	}

	/// <summary>
	/// Look At Each Other when called with true, stop look at when called with false. Optional random orientation
	/// </summary>
	/// <param name="lookAtEachOther">If set to <c>true</c> look at each other.</param>
	/// <param name="randomLookAt">If set to <c>true</c> random look at.</param>
	protected virtual void SetCharacterLookAtEachOther(bool lookAtEachOther, bool randomLookAt = true, bool useLookAtDictionary = false, TweenCallback onComplete = null)
	{
		ValidateDataIntegrity();

		if(lookAtEachOther)
		{
			// One random defender and one random attacker are drawn per call; all attackers face
			// that defender, and all defenders and observers face that attacker.
			CharacterComponent defender		= (m_Defenders.Count > 0) ? m_Defenders[Random.Range(0, m_Defenders.Count)] : null;
			CharacterComponent attacker		= (m_Attackers.Count > 0) ? m_Attackers[Random.Range(0, m_Attackers.Count)] : null;

			for(int i = 0; i < m_Attackers.Count; i++)
			{
				if(randomLookAt && defender != null)
				{
					m_Attackers[i].LookAtTransform(defender.HeadBoneTransform, Vector3.zero);

					// callback?
					if(i == m_Attackers.Count - 1 && onComplete != null)
					{
						m_Attackers[i].RotateBodyTowards(defender.transform.position, false, CharacterComponent.eBodyRotationBehaviour.UNLIMITED, -1f, onComplete);
					}
					else
					{
						m_Attackers[i].RotateBodyTowards(defender.transform.position, false, CharacterComponent.eBodyRotationBehaviour.UNLIMITED);
					}
				}
				else if(useLookAtDictionary
					&& m_AttackerTargetDictionary.ContainsKey(m_Attackers[i]))
				{
					CharacterComponent target	= m_AttackerTargetDictionary[m_Attackers[i]];

					m_Attackers[i].LookAtTransform(target.HeadBoneTransform, Vector3.zero);

					// callback?
					if(i == m_Attackers.Count - 1 && onComplete != null)
					{
						m_Attackers[i].RotateBodyTowards(target.InteractiveObject.transform.position, false, CharacterComponent.eBodyRotationBehaviour.UNLIMITED, -1f, onComplete);
					}
					else
					{
						m_Attackers[i].RotateBodyTowards(target.InteractiveObject.transform.position, false, CharacterComponent.eBodyRotationBehaviour.UNLIMITED);
					}
				}
			}

			for(int i = 0; i < m_Defenders.Count; i++)
			{
				if(randomLookAt && attacker != null)
				{
					m_Defenders[i].LookAtTransform(attacker.HeadBoneTransform, Vector3.zero);
					m_Defenders[i].RotateBodyTowards(attacker.transform.position, false, CharacterComponent.eBodyRotationBehaviour.UNLIMITED);
				}
			}

			for(int i = 0; i < m_Observers.Count; i++)
			{
				if(randomLookAt && attacker != null)
				{
					m_Observers[i].LookAtTransform(attacker.HeadBoneTransform, Vector3.zero);
					m_Observers[i].RotateBodyTowards(attacker.transform.position, false, CharacterComponent.eBodyRotationBehaviour.UNLIMITED);
				}
			}
		}
		else
		{
			// Releasing reaches only characters in the role lists.
			for(int i = 0; i < m_Attackers.Count; i++)
			{
				m_Attackers[i].StopLookAtTransform(false);
				m_Attackers[i].ResetBodyRotation(false);
			}

			for(int i = 0; i < m_Defenders.Count; i++)
			{
				m_Defenders[i].StopLookAtTransform(false);
				m_Defenders[i].ResetBodyRotation(false);
			}

			for(int i = 0; i < m_Observers.Count; i++)
			{
				m_Observers[i].StopLookAtTransform(false);
				m_Observers[i].ResetBodyRotation(false);
			}
		}
	}

	/// <summary>
	/// Runs before any look-at work: recreates collections nulled by ProcessEventCleanUp and strips
	/// null entries.
	/// </summary>
	private void ValidateDataIntegrity()
	{
		// dictionary clean up and lists too
		if(m_AttachedCharacters == null)
		{
			m_AttachedCharacters	= new List<CharacterComponent>();
		}

		if(m_Attackers == null)
		{
			m_Attackers				= new List<CharacterComponent>();
		}

		if(m_Defenders == null)
		{
			m_Defenders				= new List<CharacterComponent>();
		}

		if(m_Observers == null)
		{
			m_Observers				= new List<CharacterComponent>();
		}

		if(m_AttackerTargetDictionary == null)
		{
			m_AttackerTargetDictionary	= new Dictionary<CharacterComponent, CharacterComponent>();
		}

		// need to remove every possible null references on the collections used here

		for(int i = m_AttachedCharacters.Count - 1; i >= 0; i--)
		{
			if(m_AttachedCharacters.Count > i
				&& m_AttachedCharacters[i] == null)
			{
				m_AttachedCharacters.RemoveAt(i);
			}
		}

		for(int i = m_Attackers.Count - 1; i >= 0; i--)
		{
			if(m_Attackers.Count > i
				&& m_Attackers[i] == null)
			{
				m_Attackers.RemoveAt(i);
			}
		}

		for(int i = m_Defenders.Count - 1; i >= 0; i--)
		{
			if(m_Defenders.Count > i
				&& m_Defenders[i] == null)
			{
				m_Defenders.RemoveAt(i);
			}
		}

		for(int i = m_Observers.Count - 1; i >= 0; i--)
		{
			if(m_Observers.Count > i
				&& m_Observers[i] == null)
			{
				m_Observers.RemoveAt(i);
			}
		}

		int maxIterations	= 100;
		int iterations		= 0;
		bool wasValid		= false;

		// Removes one dictionary entry with a null target per pass, leaving the foreach right
		// after the removal and scanning again rather than continuing over a changed dictionary.
		// Passes are capped at 100, so at most 100 such entries go per call.
		while(!wasValid && iterations < maxIterations && m_AttackerTargetDictionary.Count > 0)
		{
			iterations++;
			wasValid		= true;

			foreach(var item in m_AttackerTargetDictionary)
			{
				if(item.Key != null && item.Value == null)
				{
					m_AttackerTargetDictionary.Remove(item.Key);

					wasValid	= false;

					break;
				}
			}
		}
	}
}
