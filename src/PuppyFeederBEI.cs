/*
 * Collects listeners for a group conversation at a feeder: an added object joins only if it has
 * the ANIMAL attribute and a character whose idle animation is playing. It is never added twice
 * and never added when it is the current speaker.
 */
using System;
using UnityEngine;

// PuppyFeederBEI
public class PuppyFeederBEI : GroupConversationEventInteraction
{
    public PuppyFeederBEI() : base() { }

    protected override void ProcessObjectAdded(InteractiveObject objectAdded)
    {
        if (IsInteractiveObjectEligible(objectAdded))
        {
            CharacterComponent characterComponent = objectAdded.GetInteractiveComponent<CharacterComponent>();
            if (characterComponent != null &&
               !m_Listeners.Contains(characterComponent) &&
               m_Speaker != characterComponent)
            {
                m_Listeners.Add(characterComponent);
            }
        }
    }

    protected override bool IsInteractiveObjectEligible(InteractiveObject targetObject)
    {
        if (InteractiveObjectHelper.IsAttributeContainedInList(targetObject.Attributes, GameEnums.eAttributes.ANIMAL))
        {
            CharacterComponent characterComponent = targetObject.GetInteractiveComponent<CharacterComponent>();
            // An animal without a character component, or one not currently idle, is rejected.
            return characterComponent != null && characterComponent.CharacterAnimationController.IsIdleAnimPlaying;
        }

        return false;
    }
}
