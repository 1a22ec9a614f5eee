/*
 * Item holder whose pet body icon switches between a dog sprite and a cat sprite by name. With no
 * sprite component assigned, the call does nothing.
 */
using UnityEngine;

public class PetClothingItemDataHolder : ItemDataHolder
{
    protected const string DOG_ICON_NAME = "DogBack";
    protected const string CAT_ICON_NAME = "CatBack";

    [SerializeField]
    protected AlriLix m_PetBodyIconSprite;

    //####################### PUBLIC METHODS #########################//
    public void ChangePetIcon(bool isDog)
    {
        if(m_PetBodyIconSprite != null)
        {
            if(isDog)
            {
                m_PetBodyIconSprite.SwitchSprite(DOG_ICON_NAME);
            }
            else
            {
                m_PetBodyIconSprite.SwitchSprite(CAT_ICON_NAME);
            }
        }
    }
}
