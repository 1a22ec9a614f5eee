/*
 * Resting carpet state. On entry it calls SetEnableOverheadJump(true, false) on every animal
 * attached to the carpet surface, reversing the context's SetEnableOverheadJump(false, true) made
 * when a floor switch tap is accepted. It reports CARPET, which the context saves.
 */
using UnityEngine;

public class CDACarpetState : BaseCDAProcessorState
{
    public override void OnBegin()
    {
        base.OnBegin();

        TryReEnableAnimalComponentsOverheadJumpFlags();
    }

    public override CarpetDanceArenaContext.eFloorState GetFloorState()
    {
        return CarpetDanceArenaContext.eFloorState.CARPET;
    }

    private void TryReEnableAnimalComponentsOverheadJumpFlags()
    {
        var attachedObjects = CurrentCDAObjectAccessor.CarpetSurfaceComponent.AttachedObjects;

        for (var i = 0; i < attachedObjects.Count; ++i)
        {
            var interactiveObject = attachedObjects[i];

            // Null objects, objects without a CharacterComponent and non-animal characters are
            // skipped; the component is looked up again for the cast.
            if (interactiveObject != null
            && interactiveObject.GetInteractiveComponent<CharacterComponent>() != null
            && interactiveObject.GetInteractiveComponent<CharacterComponent>() is AnimalCharacterComponent)
            {
                var character = interactiveObject.GetInteractiveComponent<CharacterComponent>() as AnimalCharacterComponent;
                character.SetEnableOverheadJump(true, false);
            }
        }
    }
}
