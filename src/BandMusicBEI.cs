/*
 * Runs the music band event on a piece of furniture by keeping a list of characters on stage who
 * are playing an instrument, either through an animation anchor or by holding an instrument in
 * both hands on a floor surface. TryInitializeEventInteraction builds that list from the
 * controller's parameters and succeeds only when the list is non-empty. The add, remove and hand
 * callbacks keep the list current and stop the event when it empties. Starting and stopping
 * publish the soft dance music data through a notifier and register or unregister it, and both
 * recycling and clean-up release that data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BandMusicBEI : BaseEventInteraction
{
	/// <summary>
	/// Controller passed in under INIT_FEC_OBJECT; it supplies the reference object and position
	/// anchor used to build the soft dance data.
	/// </summary>
	protected MusicBandFurnitureEventController m_MusicBandFEC;
	/// <summary>
	/// Created only when initialization finds at least one musician, and set back to null by
	/// CleanUpSoftDanceVariables; NotifyEventService does nothing while it is null.
	/// </summary>
	protected SoftDanceAudioSourceData m_SoftDancingData;
	/// <summary>
	/// Created with a null argument during initialization; it carries the start and stop messages
	/// and is cleaned up together with the soft dance data.
	/// </summary>
	protected BaseComponentNotifier m_EventNotifier;

	// Members.
	protected List<CharacterComponent> m_CharactersOnStage = new List<CharacterComponent>();

	public override void Recycle()
	{
		// The stage list and soft dance data are released before base.Recycle, so the m_OnRecycled
		// callback raised there already sees this instance emptied.
		m_CharactersOnStage.Clear();
		CleanUpSoftDanceVariables();

		base.Recycle();
	}

	public override bool TryInitializeEventInteraction(params KeyValuePair<string, object>[] parameters)
	{
		// The base call fails when already initialized and otherwise copies the parameters into
		// m_InitializationParameters; it does not set m_IsInitialized, which happens below only
		// when a musician is found.
		bool result = base.TryInitializeEventInteraction(parameters);
		if (result == false)
		{
			return false;
		}

		// All three keys are required; a missing one fails initialization with the parameters
		// already stored and the status already STOPPED.
		if (m_InitializationParameters.ContainsKey(INIT_FEC_CHARACTER_ANIMATION_ANCHOR_COMPONENT_LIST_KEY) == false ||
			m_InitializationParameters.ContainsKey(INIT_FEC_FLOOR_SURFACE_COMPONENT_LIST_KEY) == false ||
			m_InitializationParameters.ContainsKey(INIT_FEC_OBJECT) == false)
		{
			return false;
		}

		m_MusicBandFEC = m_InitializationParameters[INIT_FEC_OBJECT] as MusicBandFurnitureEventController;
		if (m_MusicBandFEC == null)
		{
			return false;
		}

		// Add all animation anchors referring to a non-null character.
		List<BaseInteractiveComponent> animationAnchorComponentList = m_InitializationParameters[INIT_FEC_CHARACTER_ANIMATION_ANCHOR_COMPONENT_LIST_KEY] as List<BaseInteractiveComponent>;
		for (int i = 0; i < animationAnchorComponentList.Count; ++i)
		{
			CharacterAnimationAnchorComponent animationAnchorComponent = animationAnchorComponentList[i] as CharacterAnimationAnchorComponent;
			if (animationAnchorComponent.Character != null)
			{
				m_CharactersOnStage.Add(animationAnchorComponent.Character.GetInteractiveComponent<CharacterComponent>());
			}
		}

		// Add all objects placed on any of the floor surface components.
		List<BaseInteractiveComponent> surfaceComponentList = m_InitializationParameters[INIT_FEC_FLOOR_SURFACE_COMPONENT_LIST_KEY] as List<BaseInteractiveComponent>;
		// Floor objects count only if IsPlayingMusic accepts them, so a character standing on the
		// floor without an instrument is left out.
		for (int i = 0; i < surfaceComponentList.Count; ++i)
		{
			SurfaceComponent surfaceComponent = surfaceComponentList[i] as SurfaceComponent;
			for (int j = 0; j < surfaceComponent.AttachedObjects.Count; ++j)
			{
				if (IsPlayingMusic(surfaceComponent.AttachedObjects[j]))
				{
					m_CharactersOnStage.Add(surfaceComponent.AttachedObjects[j].GetInteractiveComponent<CharacterComponent>());
				}
			}
		}
		
		// Example: two anchors with one occupied, plus a floor holding three objects of which one
		// character holds an instrument, give a count of 2 and the event initializes; with no
		// matches it returns false and creates neither the soft dance data nor the notifier.
		if(m_CharactersOnStage.Count > 0)
		{
			m_IsInitialized = true;
			m_SoftDancingData = new SoftDanceAudioSourceData(m_MusicBandFEC.SoftDanceBEIReferenceObject, GameConstants.SOFT_DANCE_MUSIC_RADIUSES.MUSIC_BAND_RADIUS, m_MusicBandFEC.SoftDanceBEIPositionAnchor.position);
			m_EventNotifier = BaseInteractiveComponent.ComponentNotiferFactory.CreateNotifier(null);
			return true;
		}
		return false;
	}

	public override void ProcessObjectRemoved(InteractiveObject objectRemoved)
	{
		base.ProcessObjectRemoved(objectRemoved);

		CharacterComponent removedChar = objectRemoved.GetInteractiveComponent<CharacterComponent>();
		if (removedChar != null) 
		{ 
			m_CharactersOnStage.Remove(removedChar);
			// The count is checked whether or not Remove found the character, so removing any
			// character while the list is already empty also stops the event.
			if (m_CharactersOnStage.Count <= 0)
			{
				StopEvent();
			}
		}
	}

	public override void ProcessObjectInHandsAdded(string handModifiedKey, InteractiveObject characterObject, InteractiveObject objectAdded)
    {
        base.ProcessObjectInHandsAdded(handModifiedKey, characterObject, objectAdded);

        // A character already listed is not added again, so a single Remove takes it off the
        // list and the event stops when the last listed character leaves.
        if (objectAdded.Attributes.Contains(GameEnums.eAttributes.MUSIC_INSTRUMENT))
        {
			CharacterComponent addedChar = characterObject.GetInteractiveComponent<CharacterComponent>();
			if (m_CharactersOnStage.Contains(addedChar) == false)
			{
				m_CharactersOnStage.Add(addedChar);
			}
        }
    }

    public override void ProcessObjectInHandsRemoved(string handModifiedKey, InteractiveObject characterObject)
    {
        base.ProcessObjectInHandsRemoved(handModifiedKey, characterObject);

		CharacterComponent removedChar = characterObject.GetInteractiveComponent<CharacterComponent>();
		// A listed character is dropped whatever left their hands; the event stops only when this
		// call actually removed someone and left the list empty.
		bool isRemoved = m_CharactersOnStage.Remove(removedChar);

		if (isRemoved && m_CharactersOnStage.Count == 0)
		{
			StopEvent();
		}
	}

    public override void DrawGizmos()
    {
        base.DrawGizmos();
    }

    // ----- Protected Functions -----------------------------------------------------------------------------------------------

    protected override void ProcessEventStarted()
    {
        base.ProcessEventStarted();
		// Runs after the base hook, once StartEvent has already set the status to STARTED.
		NotifyEventService(true);
    }

    protected override void ProcessEventStopped()
    {
        base.ProcessEventStopped();
		NotifyEventService(false);
    }

    protected override void ProcessObjectAdded(InteractiveObject objectAdded)
    {
        base.ProcessObjectAdded(objectAdded);

		// Unlike ProcessObjectInHandsAdded, no Contains check is made before adding here.
		if(IsPlayingMusic(objectAdded))
		{
			 m_CharactersOnStage.Add(objectAdded.GetInteractiveComponent<CharacterComponent>());
		}
    }

    protected override void RetrieveCharacterList()
    {
        // TryValidateSocialWishes clears m_CharactersInBEI before calling this, so appending the
        // stage list rebuilds it from scratch on each validation.
        base.RetrieveCharacterList();

		// Get all characters staged.
        m_CharactersInBEI.AddRange(m_CharactersOnStage);
    }

	protected override void ProcessEventCleanUp()
	{
		base.ProcessEventCleanUp();
		// Reached from the base CleanUp after the parameters and character list have been
		// released.
		CleanUpSoftDanceVariables();
	}

	private bool IsPlayingMusic(InteractiveObject interactiveObject)
	{
		CharacterComponent character = interactiveObject.GetInteractiveComponent<CharacterComponent>();
		if (character != null)
		{
			// An instrument held in both hands is checked first; otherwise a character on an
			// animation anchor counts when the anchor's object carries MUSIC_INSTRUMENT. Objects
			// without a character component give false.
			InteractiveObject instrument = character.CharacterHandsManager.GetInteractiveObjectInHand(GameEnums.eCharacterHand.BOTH);
			if (instrument != null &&
				instrument.Attributes.Contains(GameEnums.eAttributes.MUSIC_INSTRUMENT))
			{
				return true;
			}

			if (character.CharacterAnimationAnchorComponent != null)
			{
				return character.CharacterAnimationAnchorComponent.InteractiveObject.Attributes.Contains(
					GameEnums.eAttributes.MUSIC_INSTRUMENT);
			}
			
		}
		return false;
	}

	private void NotifyEventService(bool hasEventStarted)
	{
		// Both guards make start and stop no-ops before a successful initialization or after
		// CleanUpSoftDanceVariables.
		if (m_SoftDancingData == null)
		{
			return;
		}

		if (m_EventNotifier == null)
		{
			return;
		}

		// The field name marks start or stop and the data travels with it; in both cases
		// registration or unregistration follows the notification.
		string fieldName = hasEventStarted ? "SoftDanceMusicStarted" : "SoftDanceMusicStopped";
		m_EventNotifier.Notify(
			new KeyValuePair<string, object>(fieldName, true),
			new KeyValuePair<string, object>("SoftDanceMusicSourceData", m_SoftDancingData)
		);

		if (hasEventStarted)
		{
			m_SoftDancingData.RegisterSoftDanceData();
		}
		else
		{
			m_SoftDancingData.UnregisterSoftDanceData();
		}
	}

	private void CleanUpSoftDanceVariables()
	{
		// Each field is nulled after its own cleanup, so a later call, such as Recycle followed by
		// ProcessEventCleanUp, finds nothing left to release.
		if (m_SoftDancingData != null)
		{
			m_SoftDancingData.Cleanup();
			m_SoftDancingData = null;
		}

		if (m_EventNotifier != null)
		{
			m_EventNotifier.CleanUp();
			m_EventNotifier = null;
		}
	}
}
