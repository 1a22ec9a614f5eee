/*
 * Places the pet character on an inspector-assigned anchor in the virtual mirror. It falls back to
 * base placement when no anchor is set, then records the height of the top of the character.
 */
using UnityEngine;

public class PetVirtualMirrorCharacterController : BaseVirtualRoomCharacterController
{
    [SerializeField]
    protected Transform m_PetCharacterAnchor;

    protected override void InitializeCharacterAnchor()
    {
        if (m_PetCharacterAnchor == null)
        {
            base.InitializeCharacterAnchor();
        }
        else
        {
            m_Character.transform.parent = m_PetCharacterAnchor;
            m_Character.transform.position = m_PetCharacterAnchor.position;
            // The cat offset is added to the local position once it sits on the anchor.
            if (InteractiveObjectHelper.HasAttribute(m_Character, GameEnums.eAttributes.CAT))
            {
                // Cats get this extra shift relative to the anchor; other pets get none.
                m_Character.transform.localPosition += new Vector3(0.02f, 0.02f, -0.21f);
            }
            m_Character.transform.localEulerAngles = Vector3.zero;
            m_Character.transform.localScale = Vector3.one;
            // Taken after the transform reset: the wish receiver's world height plus the
            // configured extra height.
            m_TopOfCharacterPosition = m_Character.GetInteractiveComponent<CharacterComponent>().WishReceiver.transform.position.y + m_TopOfCharacterExtraHeight;
        }
    }
}
