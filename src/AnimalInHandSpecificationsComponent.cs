using UnityEngine;

/// <summary>
/// Basic inHand specification for animals that can be carried.
/// </summary>
public class AnimalInHandSpecificationsComponent : InHandSpecificationsComponent
{
    public override void SetCurrentCharacterHandsManager(CharacterHandsManager characterHandsManager)
    {
        base.SetCurrentCharacterHandsManager(characterHandsManager);

        // A null hands manager means the animal was put down.
        bool isPickedUp = characterHandsManager != null;

        // check if this animal fullfilled a wish
        CharacterComponent characterComponent = null;
        if(m_InteractiveObject != null)
        {
            characterComponent = m_InteractiveObject.GetInteractiveComponent<CharacterComponent>();
        }

        // if this animal is a character, and the character is currently fullfilling a wish, ask the wish what to do
        if (characterComponent != null &&
            characterHandsManager != null &&
            characterHandsManager.CharacterComponent != null &&
            characterHandsManager.CharacterComponent.InteractiveObject != null)
            {
                var wishReceiver = characterComponent.WishReceiver;
                // The wish is validated with the carrying character as the one delivering the
                // animal.
                if (isPickedUp && wishReceiver != null)
                {
                    wishReceiver.ValidateWish(characterHandsManager.CharacterComponent.InteractiveObject);
                }
            }

        if (m_InteractiveObject != null)
        {
            // While carried, the animal is left out of room saves.
            m_InteractiveObject.IsSavableByRoom = !isPickedUp;
        }

        // update current cached state for this character
        if (!ApplicationServices.IsInstanceNull && characterComponent != null)
        {
            ApplicationServices.Instance.CharactersService.UpdateCharacterInfo(characterComponent);
        }

    }
}    
