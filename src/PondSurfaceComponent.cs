/*
 * A pool-type surface that limits its water behaviour by attribute. Character attach and detach
 * processing, enter-water effects and dripping run only for objects with the ANIMAL attribute.
 * HUMAN characters are instead placed with an extra serialized offset. The water handler is looked
 * up in the garden room, and an attach sound plays after each successful attach while no loading
 * screen is showing.
 */
using UnityEngine;

public class PondSurfaceComponent : PoolSurfaceComponent
{
    [SerializeField]
    protected Vector3 m_CharacterAttachOffset;

    public override bool AttachObject(InteractiveObject attachingObject, bool snap = false)
    {
        // The sound plays only if the base attach reports success.
        bool returnValue = base.AttachObject(attachingObject, snap);

        if (returnValue)
        {
            PlayAttachSFX();
        }

        return returnValue;
    }

    protected override void ProcessCharacterAttached(CharacterComponent characterComponent, Vector3 attachingPosition)
    {
        if(InteractiveObjectHelper.HasAttribute(characterComponent.InteractiveObject, GameEnums.eAttributes.ANIMAL))
        {
            base.ProcessCharacterAttached(characterComponent, attachingPosition);
        }
    }

    protected override void ProcessCharacterDetached(CharacterComponent characterComponent)
    {
        if (InteractiveObjectHelper.HasAttribute(characterComponent.InteractiveObject, GameEnums.eAttributes.ANIMAL))
        {
            base.ProcessCharacterDetached(characterComponent);
        }
    }

    protected override Vector3 AttachGridSpaceToSurface(InteractiveObject attachingObject, GridSpace attachingGridSpace, Cell bestFitCell, bool snap = false)
    {
        // The offset is added to the position the base computed from the best-fit cell, so it
        // shifts human characters relative to the normal snap point; other objects keep the base
        // position.
        Vector3 returnPosition = base.AttachGridSpaceToSurface(attachingObject, attachingGridSpace, bestFitCell, snap);
        CharacterComponent characterComponentAttached = attachingObject.GetInteractiveComponent<CharacterComponent>();

        if (characterComponentAttached != null && InteractiveObjectHelper.HasAttribute(characterComponentAttached.InteractiveObject, GameEnums.eAttributes.HUMAN))
        {
            returnPosition += m_CharacterAttachOffset;
        }

        return returnPosition;
    }

    protected override void InitializeWaterHandler()
    {
        // Looks the handler up in the garden room by id; if the room is missing, the handler field
        // is left as it was and an error is logged.
        Room targetRoom = GameServices.Instance.HouseService.GetRoomById("RoomGarden");

        if (targetRoom != null)
        {
            m_WaterHandler = targetRoom.GetRoomStaticObject<WaterHandler>("WaterHandler");
        }
        else
        {
            Debug.LogError("[Garden Pond FEC] Cannot find WaterHandler, initialization failed.");
        }
    }

    protected override void TriggerOnEnterWaterEffects(InteractiveObject attachingObject, bool snap)
    {
        if (InteractiveObjectHelper.HasAttribute(attachingObject, GameEnums.eAttributes.ANIMAL))
        {
            base.TriggerOnEnterWaterEffects(attachingObject, snap);
        }
    }

    protected override void SetWaterDrippingStatus(InteractiveObject interactiveObject, bool active)
    {
        if (InteractiveObjectHelper.HasAttribute(interactiveObject, GameEnums.eAttributes.ANIMAL))
        {
            base.SetWaterDrippingStatus(interactiveObject, active);
        }
    }

    protected void PlayAttachSFX()
    {
        // Skipped while the loading screen shows, so attaches made during loading stay silent.
        if (!ApplicationServices.Instance.LoadingScreenService.IsShowing)
        {
            AudioManager.Instance.PlaySFX("BDH_Garden_PondStand", false, 0f, 1f);
        }
    }

}
