/*
 * Switches a pet body icon between the dog and cat sprite names and makes it visible. The
 * highlight sprite is only exposed through its property.
 */
using UnityEngine;

public class PetVirtualMirrorClothingHighLightUI : MonoBehaviour
{
    protected const string DOG_ICON_NAME = "DogBack_Highlight";
    protected const string CAT_ICON_NAME = "CatBack_Highlight";

    [SerializeField] protected AlriLix m_PetHighLightSprite = null;
    [SerializeField] protected AlriLix m_PetBodyIconSprite = null;

    public AlriLix PetHighLightSprite { get { return m_PetHighLightSprite; } }

    public void ChangePetIcon(bool isDog)
    {
        // Without a body icon assigned the call does nothing, including leaving the icon's active
        // state as it was.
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

            m_PetBodyIconSprite.gameObject.SetActive(true);
        }
    }
}
