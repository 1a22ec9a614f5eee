/*
 * Controls the music band furniture: it creates a BandMusicBEI and hands it to the event service
 * when a character on its floor surface takes a music instrument into both hands. Attaching to the
 * floor subscribes to that character's hand changes and detaching unsubscribes, so only characters
 * currently on the floor can trigger the event. It also exposes the reference object and anchor
 * that BandMusicBEI uses for its soft dance data.
 */
using System;
using UnityEngine;

public class MusicBandFurnitureEventController : BaseFurnitureEventController
{
	[Header("Music Band FEC - Components")]
	[SerializeField] protected InteractiveObject m_SoftDanceBEIReferenceObject;
	[SerializeField] protected Transform m_SoftDanceBEIPositionAnchor;

    public InteractiveObject SoftDanceBEIReferenceObject { get { return m_SoftDanceBEIReferenceObject; } }
    public Transform SoftDanceBEIPositionAnchor { get { return m_SoftDanceBEIPositionAnchor; } }

    protected override void GenerateBEI()
    {
        base.GenerateBEI();

        // Band Music EB.
        BaseEventInteraction bandMusicBEI = new BandMusicBEI();
        SetupBEI(bandMusicBEI, true, 1, true, true);
    }

    public override void OnAllInteractiveObjectsInitialized()
    {
        base.OnAllInteractiveObjectsInitialized();

        // Only the first floor surface component is hooked, so other floor surfaces raise no
        // callbacks here.
        SurfaceComponent floorTarget = m_RequestedComponentDictionary[eRequestedComponentType.FLOOR_SURFACE_COMPONENT][0] as SurfaceComponent;
        floorTarget.m_OnAttached += OnCharacterAttachedToSurface;
        floorTarget.m_OnDetached += OnCharacterDetachedFromSurface;
    }

    protected void OnCharacterAttachedToSurface(Transform transform, InteractiveObject interactiveObject)
    {
		CharacterComponent character = interactiveObject.GetInteractiveComponent<CharacterComponent>();
        if (character != null)
        {
		    character.CharacterHandsManager.m_OnBothHandsStatusChanged += OnCharacterHandStatusChanged;
        }
    }

    protected void OnCharacterDetachedFromSurface(Transform transform, InteractiveObject interactiveObject)
    {
		CharacterComponent character = interactiveObject.GetInteractiveComponent<CharacterComponent>();
        if (character != null)
        {
		    character.CharacterHandsManager.m_OnBothHandsStatusChanged -= OnCharacterHandStatusChanged;
        }
    }

    protected void OnCharacterHandStatusChanged(bool added, InteractiveObject interactiveObject)
    {
        // Nothing happens when an item leaves the hands, when it is not an instrument, or while
        // any event is already active.
        if (added &&
            interactiveObject.Attributes.Contains(GameEnums.eAttributes.MUSIC_INSTRUMENT) &&
            !IsAnyBEIActive())
        {
            BaseEventInteraction eventInteraction = TryFindValidBEI(null);
		    if (eventInteraction != null)
		    {
				GameServices.Instance.EventService.ProcessBEI(eventInteraction);
		    }
        }
    }
}
