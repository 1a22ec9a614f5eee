/*
 * Runs a hall slide event. On initialization it collects seated characters, floor objects and
 * objects on stair surfaces, snaps the stair objects down to their surface height, and records the
 * top stair's position. When the event starts, a DOTween sequence schedules each object's slide,
 * delayed by its distance from that top stair when the slide was recently activated. Each slide is
 * a chain of tweens: a speed-based move down to ball pit level, a vertical sink, a reposition,
 * then a resurface that attaches the object to a ball pit anchor or surface. Live tweens are
 * tracked in m_Tweeners, and the event stops once that list is empty and the sequence has stopped
 * playing.
 */
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using Random = UnityEngine.Random;

public class HallSlidingBEI : BaseEventInteraction
{
	#region Fields
	
	private const string DROP_PARTICLE_SYSTEM_PATH = "Prefabs/Gameplay/Effects/BallPitDropParticleSystem";
	private const string RESURFACE_PARTICLE_SYSTEM_PATH = "Prefabs/Gameplay/Effects/BallPitResurfaceParticleSystem";
	/// <summary>
	/// Slides are speed-based, so this is units per second rather than a duration: a 4-unit slide
	/// takes 0.5 s.
	/// </summary>
	private const float SPEED_IN_UNITS_PER_SECOND = 8.0f;
	/// <summary>
	/// Stair distance that maps to a full ratio of 1 in the start delay: delay = min(1.3, distance
	/// / 5.8) * 0.5, so 2.9 units gives 0.25 s and 10 units is capped at 0.65 s.
	/// </summary>
	private const float MAX_STAIRS_DISTANCE = 5.8f;
	private const float FRAMES_PERCENTAGE_OF_STAIR_ANIMATION = 0.5f;
	private const float DISAPEARING_ACT_DURATION = 0.5f;
	/// <summary>
	/// Offset added to the ball pit height, so sinking objects end 2 units below it before
	/// resurfacing.
	/// </summary>
	private const float DISAPEARING_ACT_DEPTH = -2.0f;
	/// <summary>
	/// Horizontal spacing between objects laid out in the ball pit, multiplied by how many objects
	/// have sunk so far.
	/// </summary>
	private const float OBJECTS_IN_BALLPIT_OFFSET_X = 0.6f;
	private const float MAX_DISTANCE_RATIO = 1.3f;
	/// <summary>
	/// Pool sizes; when every pooled system is in use, the oldest one is cut off and reused.
	/// </summary>
	private const int MAX_RESURFACE_PARTICLE_SYSTEM = 3;
	private const int MAX_DROP_PARTICLE_SYSTEM = 10;

	/// <summary>
	/// Holds the delayed start callbacks; while it is still playing, some slides have not begun, so
	/// the event must not end.
	/// </summary>
	protected Sequence m_SlideSequence;
	/// <summary>
	/// Every slide or sink tween still running; each completion removes its own tween before
	/// starting the next step.
	/// </summary>
	protected List<Tweener> m_Tweeners = new List<Tweener>();
	private List<ParticleSystem> m_DropParticleSystems;
	private List<ParticleSystem> m_ResurfaceParticleSystems;
	private List<InteractiveObject> m_SlidingObjects = new List<InteractiveObject>();
	private int m_CharacterSlideCount;
	/// <summary>
	/// Number of objects laid out in the ball pit so far; only Recycle resets it.
	/// </summary>
	private int m_ObjectsSlideCount;
	/// <summary>
	/// Position of the first stair surface's object, used as the reference point for the start
	/// delays.
	/// </summary>
	private Vector3 m_TopStairPosition;
	#endregion

	#region BaseEvent functions
	
	/// <summary>
	/// Resets the per-run state but keeps the particle pools, which are only rebuilt once cleanup
	/// has set them to null.
	/// </summary>
	public override void Recycle()
	{
		base.Recycle();
		
		// Internal values
		m_CharacterSlideCount = 0;
		m_ObjectsSlideCount = 0;
		m_SlidingObjects.Clear();
		m_Tweeners.Clear();
	}

	/// <summary>
	/// Fails unless the base succeeds and HallSlideIsOn is present and true; succeeds only if at
	/// least one object was collected.
	/// </summary>
	public override bool TryInitializeEventInteraction(params KeyValuePair<string, object>[] parameters)
	{
		bool success = base.TryInitializeEventInteraction(parameters);
		if (!success)
		{
			return false;
		}
		
		// Validate if hall slide event has been initialized correctly
		if (!m_InitializationParameters.ContainsKey("HallSlideIsOn") || !(bool) m_InitializationParameters["HallSlideIsOn"])
		{
			return false;
		}
		
		List<BaseInteractiveComponent> characterAnchorComponentList = m_InitializationParameters[BaseEventInteraction.INIT_FEC_CHARACTER_ANIMATION_ANCHOR_COMPONENT_LIST_KEY] as List<BaseInteractiveComponent>;
		// Anchors without a character are skipped; characters go into the list before any objects.
		for (int i = 0; i < characterAnchorComponentList.Count; i++)
		{
			CharacterAnimationAnchorComponent characterAnchor = characterAnchorComponentList[i] as CharacterAnimationAnchorComponent;
			if (characterAnchor.Character != null)
			{
				// Store characters that sit down first
				m_SlidingObjects.Add(characterAnchor.Character);
			}
		}
		
		List<BaseInteractiveComponent> floorSurfaceComponentList = m_InitializationParameters[BaseEventInteraction.INIT_FEC_FLOOR_SURFACE_COMPONENT_LIST_KEY] as List<BaseInteractiveComponent>;
		for (int i = 0; i < floorSurfaceComponentList.Count; i++)
		{
			SurfaceComponent floorSurface = floorSurfaceComponentList[i] as SurfaceComponent;
			// Store objects on floor
			m_SlidingObjects.AddRange(floorSurface.AttachedObjects);
		}
		
		List<BaseInteractiveComponent> surfaceComponentList = m_InitializationParameters[BaseEventInteraction.INIT_FEC_SURFACE_COMPONENT_LIST_KEY] as List<BaseInteractiveComponent>;
		for (int i = 0; i < surfaceComponentList.Count; i++)
		{
			SurfaceComponent surface = surfaceComponentList[i] as SurfaceComponent;
			// Store objects that sit down on surfaces
			m_SlidingObjects.AddRange(surface.AttachedObjects);
			
			// Fully seat down objects on hall stairs
			for (int j = 0; j < surface.AttachedObjects.Count; j++)
			{
				InteractiveObject attachedObject = surface.AttachedObjects[j];
				// Any pending move is finished first, so the snap is not overridden; the object
				// keeps its x and z and takes the surface's y.
				attachedObject.CompleteMoveToSequence();
				attachedObject.SnapTo(new Vector3(attachedObject.transform.position.x, surface.transform.position.y, attachedObject.transform.position.z));
			}
		}

		// Assumes at least one stair surface; the first in the list is taken as the top stair.
		m_TopStairPosition = surfaceComponentList[0].InteractiveObject.transform.position;

		if (m_SlidingObjects.Count > 0)
		{
			m_IsInitialized = true;
			
			// The pools are built on the first successful initialization and reused on later ones
			// until cleanup clears them.
			if (m_DropParticleSystems == null)
			{
				GenerateParticleSystems();
			}
			
			return true;
		}
		else
		{
			m_SlidingObjects.Clear();
			return false;
		}
	}

	/// <summary>
	/// Objects that land while the event runs start sliding immediately, with no distance delay.
	/// </summary>
	protected override void ProcessObjectAdded(InteractiveObject objectAdded)
	{
		base.ProcessObjectAdded(objectAdded);
		
		// Register objects to slide when landed
		CharacterComponent character = objectAdded.GetInteractiveComponent<CharacterComponent>();
		if (character != null)
		{
			StartCharacterSliding(character);
		}
		else
		{
			// Objects need to accomplish Move To Sequence before starting slide
			objectAdded.CompleteMoveToSequence();
			StartObjectSliding(objectAdded);
		}
	}

	protected override void ProcessEventStarted()
	{
		base.ProcessEventStarted();

		m_SlideSequence = DOTween.Sequence();
		for (int i = 0; i < m_SlidingObjects.Count; i++)
		{
			// Disable all interactions with objects
			SetInteractiveObjectInteractable(m_SlidingObjects[i], false);
			InteractiveObject slidingObject = m_SlidingObjects[i];

			float bottomToTopWaitTime = 0;
			// Calculate wait time for stair inter rhythm
			if (m_InitializationParameters.ContainsKey("HallSlideRecentlyActivated") && (bool) m_InitializationParameters["HallSlideRecentlyActivated"])
			{
				float distanceToTopStair = Vector3.Distance(m_TopStairPosition, slidingObject.transform.position);
				float distanceRatio = Mathf.Min(MAX_DISTANCE_RATIO, distanceToTopStair / MAX_STAIRS_DISTANCE);
				// With no recent activation the delay stays 0, so every object starts at the same
				// moment.
				bottomToTopWaitTime = distanceRatio * FRAMES_PERCENTAGE_OF_STAIR_ANIMATION;
			}
			
			// Loop objects that are passed into sliding event would start sliding
			CharacterComponent character = slidingObject.GetInteractiveComponent<CharacterComponent>();
			if (character != null)
			{
				// The callback captures this iteration's character, so each one starts at its own
				// offset.
				m_SlideSequence.InsertCallback(bottomToTopWaitTime, delegate
				{
					StartCharacterSliding(character);
				});
			}
			else
			{
				m_SlideSequence.InsertCallback(bottomToTopWaitTime, delegate
				{
					// Objects need to accomplish Move To Sequence before starting slide
					slidingObject.CompleteMoveToSequence();
					StartObjectSliding(slidingObject);
				});
			}
		}
	}

	/// <summary>
	/// Returns the first anchor that has no character and is accepting items, or null;
	/// StartCharacterSliding then does nothing for that character.
	/// </summary>
	protected BaseInteractiveComponent GetFirstAvailableBallpitAnchor()
	{
		List<CharacterAnimationAnchorComponent> characterAnimationAnchorComponentList = m_InitializationParameters["HallSlideBallpitAnchorList"] as List<CharacterAnimationAnchorComponent>;
		for (int i = 0; i < characterAnimationAnchorComponentList.Count; i++)
		{
			CharacterAnimationAnchorComponent characterAnimationAnchor = characterAnimationAnchorComponentList[i];
			if (characterAnimationAnchor != null && characterAnimationAnchor.Character == null /* object is empty */ && characterAnimationAnchor.IsReceivingItems /* object can accept drop */)
			{
				return characterAnimationAnchor;
			}
		}
		return null;
	}

	/// <summary>
	/// Kills the sequence and all tweens, then destroys the pooled particles; nulling m_Tweeners
	/// makes later StartCharacterSliding calls return early.
	/// </summary>
	protected override void ProcessEventCleanUp()
	{
		base.ProcessEventCleanUp();

		if (m_SlideSequence != null)
		{
			m_SlideSequence.Kill();
		}
		if (m_SlidingObjects != null)
		{
			m_SlidingObjects.Clear();
			m_SlidingObjects = null;
		}
		if (m_Tweeners != null)
		{
			for (int i = 0; i < m_Tweeners.Count; i++)
			{
				Tweener tweener = m_Tweeners[i];
				tweener.Kill();
			}
			m_Tweeners.Clear();
			m_Tweeners = null;
		}
		if (m_DropParticleSystems != null)
		{
			for (int i = 0; i < m_DropParticleSystems.Count; i++)
			{
				ParticleSystem particleSystem = m_DropParticleSystems[i];
				Object.Destroy(particleSystem.gameObject);
			}
			m_DropParticleSystems.Clear();
			m_DropParticleSystems = null;
		}
		if (m_ResurfaceParticleSystems != null)
		{
			for (int i = 0; i < m_ResurfaceParticleSystems.Count; i++)
			{
				ParticleSystem particleSystem = m_ResurfaceParticleSystems[i];
				Object.Destroy(particleSystem.gameObject);
			}
			m_ResurfaceParticleSystems.Clear();
			m_ResurfaceParticleSystems = null;
		}
	}
	
	protected override void RetrieveCharacterList()
	{
		base.RetrieveCharacterList();
		
		// Adds only the sliding objects that carry a CharacterComponent, after whatever the base
		// collected.
		for (int i = 0; i < m_SlidingObjects.Count; i++)
		{
			CharacterComponent character = m_SlidingObjects[i].GetInteractiveComponent<CharacterComponent>();
			if (character != null)
			{
				m_CharactersInBEI.Add(character);
			}
		}
	}

	#endregion

	#region Character Movement Sequence

	private void StartCharacterSliding(CharacterComponent characterComponent)
	{
		// Without a ball pit anchor list there is nowhere to land, so the slide is skipped.
		if (characterComponent == null || !m_InitializationParameters.ContainsKey("HallSlideBallpitAnchorList") || m_Tweeners == null)
		{
			return;
		}
		
		BaseInteractiveComponent ballpitAnchor = GetFirstAvailableBallpitAnchor();
		if (ballpitAnchor != null && characterComponent.InteractiveObject != null)
		{
			// The anchor is closed to new items here and reopened in StartCharacterResurface, so
			// each anchor takes one character in flight.
			Vector3 ballpitPosition = ballpitAnchor.transform.position;
			// Block new character joining BEI
			ballpitAnchor.IsReceivingItems = false;
			// Force Character to do drop activity
			characterComponent.WishReceiver.ForceValidateActivityWish(GameEnums.eActivityType.POOL_SLIDE);
			// Prevent player from interacting with moving character to avoid further move issues
			SetInteractiveObjectInteractable(characterComponent.InteractiveObject, false);

			// Only Adults (that have CharacterAnimationAnchorComponent) need new position x to land in ball pit while other characters just need to ride straight down
			Vector3 landingPosition = characterComponent.CharacterAnimationAnchorComponent != null ? new Vector3(characterComponent.InteractiveObject.transform.position.x, ballpitPosition.y, ballpitPosition.z) : characterComponent.InteractiveObject.transform.position;
			// Create moving tweener to slide down
			Tweener slideTweener = characterComponent.InteractiveObject.transform.DOMove(landingPosition, SPEED_IN_UNITS_PER_SECOND).SetSpeedBased().SetEase(Ease.InQuad);
			// The completion handler receives the same reserved anchor, so the sink and the
			// resurface target the anchor that was claimed here.
			slideTweener.OnComplete(delegate
			{
				OnCharacterSlideTweenerDone(slideTweener, characterComponent, ballpitAnchor);
			});
			// Registering the tween keeps the end check from firing while this character is still
			// moving.
			m_Tweeners.Add(slideTweener);
			
			// Play Hall Slide SFX
			if (GameConstants.CHARACTER_TO_SPECIES.ContainsKey(characterComponent.CharacterName))
			{
				// Only characters found in the species map get a slide sound; humans also drop
				// what they are holding.
				GameEnums.eSpeciesType species = GameConstants.CHARACTER_TO_SPECIES[characterComponent.CharacterName];
				if (species == GameEnums.eSpeciesType.HUMAN)
				{
					AudioManager.Instance.Play3DSFXUnderTransform(characterComponent.gameObject, AudioManager.eSfxType.SFX, characterComponent.transform, "BDH_Hall_HumanSlide");
					// Drop attached item when sliding
					characterComponent.DropObjects(characterComponent.transform, false);
				}
				else if (species == GameEnums.eSpeciesType.DOG)
				{
					AudioManager.Instance.Play3DSFXUnderTransform(characterComponent.gameObject, AudioManager.eSfxType.SFX, characterComponent.transform, "BDH_Hall_PuppySlide");
				}
				else if (species == GameEnums.eSpeciesType.CAT)
				{
					AudioManager.Instance.Play3DSFXUnderTransform(characterComponent.gameObject, AudioManager.eSfxType.SFX, characterComponent.transform, "BDH_Hall_CatSlide");
				}
			}
			
			// Play Animation for Character
			characterComponent.CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.SLIDE_START, true);
		}
	}
	
	private void OnCharacterSlideTweenerDone(Tweener tweener, CharacterComponent characterComponent, BaseInteractiveComponent ballpitAnchor)
	{
		if (characterComponent == null)
		{
			return;
		}
		
		// Removing the finished tween before adding the sink tween keeps the list from briefly
		// emptying between the two steps.
		m_Tweeners.Remove(tweener);
		StartCharacterDispearingAct(characterComponent, ballpitAnchor as CharacterAnimationAnchorComponent);
		
		// Play particle for character dropping into the pit
		m_CharacterSlideCount++;
		// The drop effect plays where the slide ended, at the bottom of the stairs.
		ParticleSystem particleSystem = RequestParticleSystem(m_DropParticleSystems);
		particleSystem.transform.position = characterComponent.InteractiveObject.transform.position;
		particleSystem.Play();
	}

	private void StartCharacterDispearingAct(CharacterComponent characterComponent, CharacterAnimationAnchorComponent ballPitAnchor)
	{
		// Sinks to the anchor's per-character height plus the negative depth over 0.5 s.
		Tweener dispearingTween = characterComponent.InteractiveObject.transform.DOMoveY(ballPitAnchor.GetCharacterAnchor(characterComponent.CharacterName).position.y + DISAPEARING_ACT_DEPTH, DISAPEARING_ACT_DURATION);
		dispearingTween.OnComplete(delegate
		{
			OnCharacterVanished(dispearingTween, characterComponent, ballPitAnchor);
		});
		m_Tweeners.Add(dispearingTween);
	}
	
	private void OnCharacterVanished(Tweener tweener, CharacterComponent characterComponent, CharacterAnimationAnchorComponent ballPitAnchor)
	{
		// While still hidden below the surface, the character jumps to the anchor's x, keeping its
		// sunk y and its z.
		m_Tweeners.Remove(tweener);

		// Move Character to ball pit at its initialized z
		characterComponent.InteractiveObject.transform.position = new Vector3(ballPitAnchor.GetCharacterAnchor(characterComponent.CharacterName).position.x, characterComponent.InteractiveObject.transform.position.y, characterComponent.InteractiveObject.transform.position.z);
		
		StartCharacterResurface(characterComponent, ballPitAnchor);
	}

	/// <summary>
	/// The character is released from its stair seat, or from its surface if it has no seat anchor,
	/// and then handed to the ball pit anchor.
	/// </summary>
	private void StartCharacterResurface(CharacterComponent characterComponent, CharacterAnimationAnchorComponent ballPitAnchor)
	{
		// Unregister Hall stair slide from character
		if (characterComponent.CharacterAnimationAnchorComponent != null)
		{
			characterComponent.CharacterAnimationAnchorComponent.OnCharacterRemoved();
		}
		else if (characterComponent.InteractiveObject.SurfaceAnchor != null)
		{
			characterComponent.InteractiveObject.SurfaceAnchor.DetachObject(characterComponent.InteractiveObject);
		}
		
		// Listen to character move to animation anchor
		characterComponent.InteractiveObject.AddOnMoveToAnimationAnchorAction(OnCharacterMovedToBallPitAnchor);
		// Register Ball pit character animation anchor
		ballPitAnchor.ProcessInteraction(characterComponent.InteractiveObject, GameEnums.eActionType.DROPPED_ON);
		// Allow new character joining BEI again
		ballPitAnchor.IsReceivingItems = true;
		
		// Force character to play standing animation
		characterComponent.CharacterAnimationController.SetAnimatorFloat(GameEnums.eCharacterAnimationFloats.SIT_TYPE_INDEX, 3f);
		// Play Animation for Character
		characterComponent.CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.SLIDE_RESURFACE, true);
		
		// Play particle for character appearing from ball pit
		ParticleSystem particleSystem = RequestParticleSystem(m_ResurfaceParticleSystems);
		// The resurface effect plays at the ball pit anchor's object rather than at the character.
		particleSystem.transform.position = ballPitAnchor.InteractiveObject.transform.position;
		particleSystem.Play();
		
		// Event end on all characters resurfaced
		if (m_Tweeners.Count == 0 && !m_SlideSequence.IsPlaying())
		{
			OnAllTweenersDone();
		}
	}
	
	private void OnCharacterMovedToBallPitAnchor(InteractiveObject characterObject)
	{
		characterObject.RemoveOnMoveToAnimationAnchorAction(OnCharacterMovedToBallPitAnchor);
		
		// Allow player to interact with character again after done sitting
		SetInteractiveObjectInteractable(characterObject, true);
	}

	#endregion

	#region Object Movement Sequence

	/// <summary>
	/// Every non-character object targets the first ball pit anchor's y and z and keeps its own x.
	/// </summary>
	private void StartObjectSliding(InteractiveObject slidingObject)
	{
		// Disable item interaction until sliding is done
		SetInteractiveObjectInteractable(slidingObject, false);
		
		// Create moving tweener to slide down
		Vector3 ballpitPosition = ((List<CharacterAnimationAnchorComponent>)m_InitializationParameters["HallSlideBallpitAnchorList"])[0].transform.position;
		Tweener slideTweener = slidingObject.transform.DOMove(new Vector3(slidingObject.transform.position.x, ballpitPosition.y, ballpitPosition.z), SPEED_IN_UNITS_PER_SECOND).SetSpeedBased().SetEase(Ease.InQuad);
		slideTweener.OnComplete(delegate
		{
			OnObjectSlideTweenerDone(slideTweener, slidingObject);
		});
		m_Tweeners.Add(slideTweener);
	}

	private void OnObjectSlideTweenerDone(Tweener tweener, InteractiveObject slidingObject)
	{
		// Removed before the sink tween is added, for the same reason as in the character chain.
		m_Tweeners.Remove(tweener);
		StartObjectDispearingAct(slidingObject);
		
		// Play particle for object dropping into the pit
		ParticleSystem particleSystem = RequestParticleSystem(m_DropParticleSystems);
		particleSystem.transform.position = slidingObject.transform.position;
		particleSystem.Play();
	}
	
	private void StartObjectDispearingAct(InteractiveObject slidingObject)
	{
		// Objects sink relative to the first anchor's height, not a per-object anchor.
		float ballpitY = ((List<CharacterAnimationAnchorComponent>) m_InitializationParameters["HallSlideBallpitAnchorList"])[0].transform.position.y;
		Tweener dispearingTween = slidingObject.transform.DOMoveY(ballpitY + DISAPEARING_ACT_DEPTH, DISAPEARING_ACT_DURATION);
		dispearingTween.OnComplete(delegate
		{
			OnObjectVanished(dispearingTween, slidingObject);
		});
		m_Tweeners.Add(dispearingTween);
	}
	
	private void OnObjectVanished(Tweener tweener, InteractiveObject slidingObject)
	{
		m_Tweeners.Remove(tweener);
		
		SurfaceComponent ballPitSurface = m_InitializationParameters["HallSlideBallpitSurface"] as SurfaceComponent;
		// Calculate next position for object along the ball pit
		m_ObjectsSlideCount++;
		slidingObject.transform.eulerAngles = Vector3.zero;
		slidingObject.transform.position = new Vector3(ballPitSurface.InteractiveObject.transform.position.x + m_ObjectsSlideCount * OBJECTS_IN_BALLPIT_OFFSET_X, slidingObject.transform.position.y, ballPitSurface.InteractiveObject.transform.position.z);
		
		StartObjectResurface(slidingObject, ballPitSurface);
	}

	private void StartObjectResurface(InteractiveObject slidingObject, SurfaceComponent ballPitSurface)
	{
		// Unregister Hall stair slide from object
		slidingObject.SurfaceAnchor.DetachObject(slidingObject);
		// Register Ball pit surface
		bool success = ballPitSurface.AttachObject(slidingObject, false);
		// Enable item interaction again after sliding is done
		SetInteractiveObjectInteractable(slidingObject, true);
		
		// Play particle for object appearing from ball pit
		ParticleSystem particleSystem = RequestParticleSystem(m_ResurfaceParticleSystems);
		particleSystem.transform.position = slidingObject.transform.position;
		particleSystem.Play();
		
		// Event end after cleaning up hall slide and last item in pit sequence
		if (m_Tweeners.Count == 0 && !m_SlideSequence.IsPlaying())
		{
			OnAllTweenersDone();
		}

		// Spawn object again if can't reattach to new surface
		if (!success)
		{
			// If the pit surface refuses the object, it is spawned again instead of being left
			// unattached below the surface.
			slidingObject.Spawn(-1, true);
		}
	}

	#endregion

	#region Sliding

	/// <summary>
	/// Reached only from the two resurface steps, once nothing is left running.
	/// </summary>
	private void OnAllTweenersDone()
	{
		StopEvent();
	}

	#endregion

	#region Particle System

	/// <summary>
	/// One instance is loaded from Resources and the rest are cloned from it, giving 10 drop and 3
	/// resurface systems, all parented to the ball pit surface.
	/// </summary>
	private void GenerateParticleSystems()
	{		
		m_DropParticleSystems = new List<ParticleSystem>(MAX_DROP_PARTICLE_SYSTEM);
		m_ResurfaceParticleSystems = new List<ParticleSystem>(MAX_RESURFACE_PARTICLE_SYSTEM);
		
		SurfaceComponent ballpitSurface = m_InitializationParameters["HallSlideBallpitSurface"] as SurfaceComponent;
		Transform ballpitTransform = ballpitSurface.transform;
		ParticleSystem dropParticleSystem = Object.Instantiate(Resources.Load<ParticleSystem>(DROP_PARTICLE_SYSTEM_PATH), ballpitTransform);
		m_DropParticleSystems.Add(dropParticleSystem);
		for (int i = 1; i < MAX_DROP_PARTICLE_SYSTEM; i++)
		{
			m_DropParticleSystems.Add(Object.Instantiate(dropParticleSystem, ballpitTransform));
		}

		ParticleSystem resurfaceParticleSystem = Object.Instantiate(Resources.Load<ParticleSystem>(RESURFACE_PARTICLE_SYSTEM_PATH), ballpitTransform);
		m_ResurfaceParticleSystems.Add(resurfaceParticleSystem);
		for (int i = 1; i < MAX_RESURFACE_PARTICLE_SYSTEM; i++)
		{
			m_ResurfaceParticleSystems.Add(Object.Instantiate(resurfaceParticleSystem, ballpitTransform));
		}
	}

	/// <summary>
	/// Round-robin: the head is cleared, stopped and moved to the tail, so with 10 drop systems the
	/// 11th request reuses the first; the list must not be empty.
	/// </summary>
	private ParticleSystem RequestParticleSystem(List<ParticleSystem> list)
	{
		ParticleSystem particleSystem = list[0];
		particleSystem.Clear(true);
		particleSystem.Stop();
		list.Remove(particleSystem);
		list.Add(particleSystem);
		return particleSystem;
	}

	#endregion

	#region Utils
	
	/// <summary>
	/// Both flags are set together so the object can be neither dragged nor tapped; null is
	/// ignored.
	/// </summary>
	private void SetInteractiveObjectInteractable(InteractiveObject interactiveObject, bool isInteractable)
	{
		if (interactiveObject != null)
		{
			interactiveObject.IsDraggable = isInteractable;
			interactiveObject.IsInteractable = isInteractable;
		}
	}
	
	#endregion
}
