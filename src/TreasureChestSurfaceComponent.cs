/*
 * A surface that accepts an object only if the base checks pass and the object has no character
 * animation anchor or an empty one. It disables an attached object's anchor while the object sits
 * on the surface.
 */
using UnityEngine;

public class TreasureChestSurfaceComponent : SurfaceComponent
{
    public override bool IsInteractiveObjectAcceptable(InteractiveObject interactiveObject, bool ignoreReceivingItemStatus = false)
    {
        bool isAcceptableFromBase = base.IsInteractiveObjectAcceptable(interactiveObject, ignoreReceivingItemStatus);

        if (isAcceptableFromBase)
        {
            // The extra check runs only when the base already accepts, so it can only narrow
            // acceptance.
            isAcceptableFromBase = IsInteractiveObjectAcceptableSpecialComponentCheck(interactiveObject);
        }

        return isAcceptableFromBase;
    }

    public override bool AttachObject(InteractiveObject attachingObject, out Vector3 attachPosition, bool snap = false)
    {
        CharacterAnimationAnchorComponent characterAnimationAnchor = attachingObject.GetInteractiveComponent<CharacterAnimationAnchorComponent>();

        if(characterAnimationAnchor != null)
        {
            // Disabled before the base attach runs; DetachObject re-enables it before the base
            // detach.
            characterAnimationAnchor.DisableAnchor = true;
        }

        return base.AttachObject(attachingObject, out attachPosition, snap);
    }

    public override void DetachObject(InteractiveObject detachingObject)
    {
        CharacterAnimationAnchorComponent characterAnimationAnchor = detachingObject.GetInteractiveComponent<CharacterAnimationAnchorComponent>();

        if (characterAnimationAnchor != null)
        {
            characterAnimationAnchor.DisableAnchor = false;
        }

        base.DetachObject(detachingObject);
    }

    private bool IsInteractiveObjectAcceptableSpecialComponentCheck(InteractiveObject interactiveObject)
    {
        CharacterAnimationAnchorComponent characterAnimationAnchor = interactiveObject.GetInteractiveComponent<CharacterAnimationAnchorComponent>();

        return characterAnimationAnchor == null || characterAnimationAnchor.IsEmpty;
    }
}
