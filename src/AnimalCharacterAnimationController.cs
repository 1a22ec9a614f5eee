/*
 * Drives animal-specific animations. It fires triggers for eating in a bowl, pushing a feeder
 * button, a jump-and-catch sequence and dressing-up reactions. It relays the matching animation
 * moments to callbacks that callers register. Init subscribes to the in-hand specification
 * component's assignment event and moves the eating particles onto a bone. OnDestroy clears every
 * callback field and removes that subscription. The On* relay methods are not called anywhere in
 * this class, so outside code must call them for the registered callbacks to run. The sitting,
 * standing and pool-layer overrides do nothing, which suppresses that part of the base behaviour
 * for animals.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class AnimalCharacterAnimationController : CharacterAnimationController
{
	/// <summary>
	/// Callback for when the personality feeder animations complete
	/// </summary>
	public Action m_OnEatInBowlLoopDone;
	/// <summary>
	/// Invoked by OnPushFeederButtonDone and OnFeederButtonPushed. These fields are public, so a
	/// direct assignment replaces anything added through RegisterToEatInBowlActions.
	/// </summary>
	public Action m_OnPushFeederButtonDone;
	public Action m_OnFeederButtonPushed;

	/// <summary>
	/// Callback for when the aerial catch animations complete
	/// </summary>
	public Action m_OnJumpInitiationDone;
	/// <summary>
	/// Filled from the parameter named OnAttachObjectToMouthAction in RegisterToJumpActions and
	/// invoked by OnMouthCatchObject.
	/// </summary>
	public Action m_OnMouthCatchObject;
	public Action m_OnJumpCatchDone;
	public Action m_OnJumpLandingDone;
	public Action m_OnDropObjectDone;

	/// <summary>
	/// Specifications component used to determine type of animal, and therefore get in hand animation controller :(
	/// </summary>
	[SerializeField] protected InHandSpecificationsComponent m_InHandSpecificationComponent;
	/// <summary>
	/// Indexed by the specification component's CurrentCharacterAnimationTriggerIndex in
	/// OnAnimalAssignedToCharacter, so it needs an entry for every index that component can report;
	/// a missing one throws ArgumentOutOfRangeException.
	/// </summary>
	[SerializeField] protected List<GameEnums.eCharacterAnimationTriggers> m_InCharacterHandAnimationsTrigger = new List<GameEnums.eCharacterAnimationTriggers>();

	// Particle effect for special eating feedback
	[SerializeField] protected ParticleSystem m_EatingParticles = null;
	/// <summary>
	/// Used as a key into the bone dictionary in Init whenever m_EatingParticles is set; a name
	/// missing from that dictionary throws KeyNotFoundException.
	/// </summary>
	[SerializeField] protected string m_EatingParticlesBoneName;

	// Animation Property Accessors
	public bool IsHoldObjectPlaying
	{ get { return IsAnimPlaying("ANIMAL_HOLD_OBJECT"); } }

	public bool IsEatingInBowl
	{ get { return IsAnimPlaying("EATING_IN_BOWL_TAG"); } }

	public bool IsPlayfulAnticipationAnimPlaying
	{ get { return IsAnimPlaying("PLAYFUL_ANTICIPATION"); } }

	public override bool CanReceiveObjects
	{
		get
		{
			// True if any one of the idle, sit, playful anticipation or bath states holds; in any
			// other state the animal refuses objects.
			return IsIdleAnimPlaying || IsSitAnimPlaying || IsPlayfulAnticipationAnimPlaying || IsInBath;
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		m_OnEatInBowlLoopDone = null;
		m_OnPushFeederButtonDone = null;
		m_OnFeederButtonPushed = null;

		m_OnJumpInitiationDone = null;
		m_OnMouthCatchObject = null;
		m_OnJumpCatchDone = null;
		m_OnJumpLandingDone = null;
		m_OnDropObjectDone = null;

		// Undoes the subscription made in Init, so a destroyed controller no longer plays triggers
		// when the component assigns a hands manager.
		m_InHandSpecificationComponent.m_OnCharacterHandsManagerAssigned -= OnAnimalAssignedToCharacter;
	}

	public override void Init(CharacterHandsManager characterHandsManager, Dictionary<string, Transform> boneDictionnary,
		CharacterComponent characterComponent)
	{
		base.Init(characterHandsManager, boneDictionnary, characterComponent);

		// Each Init call adds one more handler, and OnDestroy removes one, so the two calls must
		// stay paired.
		m_InHandSpecificationComponent.m_OnCharacterHandsManagerAssigned += OnAnimalAssignedToCharacter;

		if (m_EatingParticles != null)
		{
			// Parenting to the bone makes the particles follow that bone's movement instead of
			// staying where they were placed.
			m_EatingParticles.transform.SetParent(boneDictionnary[m_EatingParticlesBoneName]);
		}
	}

	public override void OnNewCustomizationAdded(CharacterCustomizationComponent characterCustomizationComponent)
	{
		List<GameEnums.eCharacterCustomizationBodyParts> bodyParts = characterCustomizationComponent.BodyParts;

		// An empty list plays nothing. Otherwise only the first body part chooses the reaction.
		if (bodyParts.Count > 0)
		{
			switch (bodyParts[0])
			{
				case GameEnums.eCharacterCustomizationBodyParts.TOP:
					// The integer overload of Range excludes its maximum, so it returns 1 or 2 and
					// each TOP variant plays half the time.
					if (UnityEngine.Random.Range(1, 3) == 1)
						PlayTrigger(GameEnums.eCharacterAnimationTriggers.NEW_CUSTOMIZATION_TOP01);
					else
						PlayTrigger(GameEnums.eCharacterAnimationTriggers.NEW_CUSTOMIZATION_TOP02);
					break;
				case GameEnums.eCharacterCustomizationBodyParts.HAT:
					PlayTrigger(GameEnums.eCharacterAnimationTriggers.NEW_CUSTOMIZATION_HEAD);
					break;
				case GameEnums.eCharacterCustomizationBodyParts.GLASSES:
					PlayTrigger(GameEnums.eCharacterAnimationTriggers.NEW_CUSTOMIZATION_GLASSES);
					break;
				case GameEnums.eCharacterCustomizationBodyParts.NECK:
					PlayTrigger(GameEnums.eCharacterAnimationTriggers.NEW_CUSTOMIZATION_NECK);
					break;
				default:
					// Any part not listed above, including unexpected values, falls back to the
					// head reaction.
					PlayTrigger(GameEnums.eCharacterAnimationTriggers.NEW_CUSTOMIZATION_HEAD);
					break;
			}
		}
	}

	public override int PlayRandomSpecialIdleAnimation()
	{
		// Stays -1 outside GAME_SCENE, while the hands manager holds an interactive object, or
		// when no special-idle shuffle bag exists. This method only picks a code and plays nothing
		// itself.
		int specialIdleCode = -1;
		if (FlowManager.Instance.CurrentView.Key == "GAME_SCENE")
		{
			if ((m_CharacterHandsManager as AnimalHandsManager).CurrentInteractiveObject == null
				&& m_CharacterAnimShuffleIntBagDictionary.ContainsKey(SPECIAL_IDLE_SHUFFLE_BAG_ID))
			{
				specialIdleCode = m_CharacterAnimShuffleIntBagDictionary[SPECIAL_IDLE_SHUFFLE_BAG_ID].Next();
			}
		}

		return specialIdleCode;
	}

	public override void ConsumeFood(InteractiveObject interactiveObject, GameEnums.eCharacterHand handHoldingObject)
	{
		// Marks the food as unavailable before the EAT trigger fires, so interaction handling
		// cannot pick the same object again while it is being eaten.
		m_CurrentlyBeingConsumeInteractiveObject = interactiveObject;

		// The food has been eaten, we remove it from the objects the character can still interact with
		m_CurrentlyBeingConsumeInteractiveObject.IsIgnoredByInteractionManager = true;
		m_CurrentlyBeingConsumeInteractiveObject.IsInteractable = false;

		PlayTrigger(GameEnums.eCharacterAnimationTriggers.EAT);

		// The consumption callback runs within this same call, right after the trigger is set, not
		// when the EAT animation ends.
		if (m_OnFoodConsumptionAnimationDone != null)
		{
			m_OnFoodConsumptionAnimationDone(interactiveObject);
		}
	}

	public void PlayEatInBowlAnimation()
	{
		PlayTrigger(GameEnums.eCharacterAnimationTriggers.EAT_IN_BOWL);
	}

	public void PlayEatInBowlDoneAnimation()
	{
		PlayTrigger(GameEnums.eCharacterAnimationTriggers.EAT_IN_BOWL_DONE);
	}

	public void PlayDeceptionAnimation()
	{
		PlayTrigger(GameEnums.eCharacterAnimationTriggers.DECEPTION);
	}

	public void PlayPushFeederButtonAnimation()
	{
		PlayTrigger(GameEnums.eCharacterAnimationTriggers.PUSH_FEEDER_BUTTON);
	}

	public void PlayPlayfulAnticipationAnimation()
	{
		PlayTrigger(GameEnums.eCharacterAnimationTriggers.PLAYFUL_ANTICIPATION);
	}

	public void PlayInitiateJumpAnimation()
	{
		PlayTrigger(GameEnums.eCharacterAnimationTriggers.INITIATE_JUMP);
	}

	public void PlayCatchObjectInTheAir()
	{
		PlayTrigger(GameEnums.eCharacterAnimationTriggers.CATCH_OBJECT_IN_THE_AIR);
	}

	public void PlayLandingAnimation()
	{
		PlayTrigger(GameEnums.eCharacterAnimationTriggers.JUMP_LANDING);
	}

	public void PlayDropObjectBarkAnimation()
	{
		PlayTrigger(GameEnums.eCharacterAnimationTriggers.DROP_OBJECT_BARK);
	}

	public void OnBowlEmpty()
	{
		// Reacts only while an animation tagged EATING_IN_BOWL_TAG is playing; if the bowl empties
		// at any other time, nothing happens.
		if (this.IsEatingInBowl)
		{
			this.PlayTrigger(GameEnums.eCharacterAnimationTriggers.IDLE_HAPPY);
		}
	}

	public void RegisterToEatInBowlActions(Action OnEatInBowlLoopDoneAction, Action OnPushFeederButtonDoneAction, Action OnFeederButtonPushedAction)
	{
		// Delegates combine, so registering the same handler twice makes it run twice. The
		// unregister methods must receive the same delegate instances to remove them.
		m_OnEatInBowlLoopDone += OnEatInBowlLoopDoneAction;
		m_OnPushFeederButtonDone += OnPushFeederButtonDoneAction;
		m_OnFeederButtonPushed += OnFeederButtonPushedAction;
	}

	public void UnregisterToEatInBowlActions(Action OnEatInBowlLoopDoneAction, Action OnPushFeederButtonDoneAction, Action OnFeederButtonPushedAction)
	{
		m_OnEatInBowlLoopDone -= OnEatInBowlLoopDoneAction;
		m_OnPushFeederButtonDone -= OnPushFeederButtonDoneAction;
		m_OnFeederButtonPushed -= OnFeederButtonPushedAction;
	}

	public void RegisterToJumpActions(Action OnJumpInitiationDoneAction, Action OnAttachObjectToMouthAction, Action OnJumpCatchDoneAction, Action OnJumpLandingDoneAction, Action OnDropObjectDoneAction)
	{
		m_OnJumpInitiationDone += OnJumpInitiationDoneAction;
		m_OnMouthCatchObject += OnAttachObjectToMouthAction;
		m_OnJumpCatchDone += OnJumpCatchDoneAction;
		m_OnJumpLandingDone += OnJumpLandingDoneAction;
		m_OnDropObjectDone += OnDropObjectDoneAction;
	}

	public void UnregisterToJumpActions(Action OnJumpInitiationDoneAction, Action OnAttachObjectToMouthAction, Action OnJumpCatchDoneAction, Action OnJumpLandingDoneAction, Action OnDropObjectDoneAction)
	{
		m_OnJumpInitiationDone -= OnJumpInitiationDoneAction;
		m_OnMouthCatchObject -= OnAttachObjectToMouthAction;
		m_OnJumpCatchDone -= OnJumpCatchDoneAction;
		m_OnJumpLandingDone -= OnJumpLandingDoneAction;
		m_OnDropObjectDone -= OnDropObjectDoneAction;
	}

	public void OnEatInBowlLoopDone()
	{
		// The field is null when no handler is registered, and invoking a null delegate would
		// throw NullReferenceException. Every relay below uses the same guard.
		if (m_OnEatInBowlLoopDone != null)
		{
			m_OnEatInBowlLoopDone();
		}
	}

	public void OnPushFeederButtonDone()
	{
		if (m_OnPushFeederButtonDone != null)
		{
			m_OnPushFeederButtonDone();
		}
	}

	public void OnFeederButtonPushed()
	{
		if (m_OnFeederButtonPushed != null)
		{
			m_OnFeederButtonPushed();
		}
	}

	public void PlayEatingParticles()
	{
		if (m_EatingParticles != null)
		{
			// Stopping first makes Play restart the burst from the beginning, even if it is
			// already playing.
			m_EatingParticles.Stop();
			m_EatingParticles.Play();
		}
	}

	public void OnJumpInitiationDone()
	{
		if (m_OnJumpInitiationDone != null)
		{
			m_OnJumpInitiationDone();
		}
	}

	public void OnMouthCatchObject()
	{
		if (m_OnMouthCatchObject != null)
		{
			m_OnMouthCatchObject();
		}
	}

	public void OnJumpCatchDone()
	{
		if (m_OnJumpCatchDone != null)
		{
			m_OnJumpCatchDone();
		}
	}

	public void OnJumpLandingDone()
	{
		if (m_OnJumpLandingDone != null)
		{
			m_OnJumpLandingDone();
		}
	}

	public void OnDropObjectDone()
	{
		if (m_OnDropObjectDone != null)
		{
			m_OnDropObjectDone();
		}
	}

	#region No force stand up and nothing sit
	/// <summary>
	/// Left empty so that base stand-up logic never runs for animals, because they have no sitting
	/// or forced stand-up animation.
	/// </summary>
	public override void StandUp(bool doSeamlessAssist = true)
	{
		// Nothing to do, animals don't have a sitting animation or force stand up animation so they are alway standing
	}

	public override void StandUpImmediately()
	{
		// Nothing to do, animals don't have a sitting animation or force stand up animation, so they are always standing
	}

	public override void Sit(GameEnums.eCharacterSitIdleAnimationType sitAnimationType)
	{
		// Nothing to do, animals don't have any sitting animation
	}
	#endregion No force stand up and nothing sit

	#region No positive and negative feedback anim layer
	// Animals don't have layer weight, so just don't do anything
	public override void SetPoolLayerWeightStatus(bool isPoolLayerActive)
	{
		// nothing to do
	}
	#endregion No positive and negative feedback anim layer

	/// <summary>
	/// Runs whenever the specification component raises its assignment event. It plays the trigger
	/// stored at the component's current index.
	/// </summary>
	protected void OnAnimalAssignedToCharacter()
	{
		PlayTrigger(m_InCharacterHandAnimationsTrigger[m_InHandSpecificationComponent.CurrentCharacterAnimationTriggerIndex]);
	}
}
