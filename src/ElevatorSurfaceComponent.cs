using UnityEngine;

public class ElevatorSurfaceComponent : SurfaceComponent
{
    [SerializeField]
    protected Transform m_RejectedItemAnchor;

    public override bool AttachObject(InteractiveObject attachingObject, bool snap = false)
    {
        // The exclusion check runs before attaching, and a refused object is never passed to the
        // base surface.
        bool isAttached = HandleElevatorRejectedObjects(attachingObject);

        isAttached = isAttached && base.AttachObject(attachingObject, snap);

        if (isAttached)
		{
			// Objects on the lift are left out of room saving while they sit on it.
			attachingObject.IsSavableByRoom = false;
		}

		return isAttached;
    }

    public override void DetachObject(InteractiveObject detachingObject)
    {
        base.DetachObject(detachingObject);

		detachingObject.IsSavableByRoom = true;
	}

    /// <summary>
    /// Checks for attaching objects (and object that might be already atteched when placing ends) and makes sure object with attributes that cannot be put on 
    /// elevator specified in exclusion list will be rejected (not attached) and teleported to a predefined point.
    /// </summary>
    private bool HandleElevatorRejectedObjects(InteractiveObject attachingObject)
    {
        // True when the object has an excluded attribute, so true here means refused.
        bool isAttachable = InteractiveObjectHelper.AttributeListIntersectionCheck(attachingObject.Attributes, AttributeExclusionList);
        if (isAttachable)
        {
            return false; // reject the current building object, it does not return gets attached to the surgace in calling method
        }

        bool returnVal = true; //return value meaning if building object is successfully attached or not

        //Following section checks for the building object's incoming child object and also all staked object upon this building object and cheks for exclusion attributes
        //if exclusion occures, it rejects all the child. 
        CharacterComponent character = attachingObject.GetInteractiveComponent<CharacterComponent>();
        if (character != null)
        {
            //for rejection case, attached/held objects are teleported to a safe place and interaction data are registered for its falling.
            InteractiveObject leftHeldObject = character.CharacterHandsManager.GetInteractiveObjectInHand(GameEnums.eCharacterHand.LEFT);
            InteractiveObject rightHeldObject = character.CharacterHandsManager.GetInteractiveObjectInHand(GameEnums.eCharacterHand.RIGHT);

            // A character is never refused itself; only held items with an excluded attribute
            // anywhere in their stack are dropped at the anchor.
            if (leftHeldObject != null)
            {
                var stakedObjects = InteractiveObjectHelper.GetAllChildInteractiveObjects(leftHeldObject);

                bool hasAttributeToReject = stakedObjects.Exists(i => InteractiveObjectHelper.AttributeListIntersectionCheck(i.Attributes, AttributeExclusionList));

                //check for the held object has any attribute needs to be rejected
                if (hasAttributeToReject)
                {
                    character.CharacterHandsManager.OnObjectRemovedFromHand(leftHeldObject);
                    leftHeldObject.transform.position = m_RejectedItemAnchor.position;
                    // Gives the moved item fall data so it drops from the anchor.
                    GameServices.Instance.InteractionManagerService.RegisterSimulatedDragEndDataVerticalOnly(leftHeldObject);
                }
            }
            // When both hands hold the same object it is handled once.
            if (rightHeldObject != null && rightHeldObject != leftHeldObject)
            {
                var stakedObjects = InteractiveObjectHelper.GetAllChildInteractiveObjects(rightHeldObject);

                bool hasAttributeToReject = stakedObjects.Exists(i => InteractiveObjectHelper.AttributeListIntersectionCheck(i.Attributes, AttributeExclusionList));

                //check for the held object has any attribute needs to be rejected
                if (hasAttributeToReject)
                {
                    character.CharacterHandsManager.OnObjectRemovedFromHand(rightHeldObject);
                    rightHeldObject.transform.position = m_RejectedItemAnchor.position;
                    GameServices.Instance.InteractionManagerService.RegisterSimulatedDragEndDataVerticalOnly(rightHeldObject);
                }
            }

        }
        else //if current building object is not character (non character object coming near elevator case)
        {
            var stakedObjects = InteractiveObjectHelper.GetAllChildInteractiveObjects(attachingObject);

            bool hasAttributeToReject = stakedObjects.Exists(i => InteractiveObjectHelper.AttributeListIntersectionCheck(i.Attributes, AttributeExclusionList));
            if (hasAttributeToReject)
            {
                attachingObject.transform.position = m_RejectedItemAnchor.position;

                //updating InteractionManager interaction, room object list, simulation data
                GameServices.Instance.InteractionManagerService.UnregisterInteractiveObjectFromBuffers(attachingObject);
                GameServices.Instance.InteractionManagerService.RegisterSimulatedDragEndDataVerticalOnly(attachingObject);
                GameServices.Instance.HouseService.UpdateObjectInRoomLists(attachingObject, false);
            }
            returnVal = !hasAttributeToReject;
        }
        return returnVal;
    }
}
