/*
 * Holds scene references for an animation test setup and, on Awake, initializes each object in the
 * interactive-object list in list order. The apple, bread and knife fields and the character and
 * customization lists are only serialized here, and none of them is read by this code.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnimationTester : MonoBehaviour
{
    [SerializeField]
    protected InteractiveObject m_Apple;
    [SerializeField]
    protected InteractiveObject m_Bread;
    [SerializeField]
    protected InteractiveObject m_Knife;

    [SerializeField]
    protected List<InteractiveObject> m_InteractiveObject = new List<InteractiveObject>();

    [SerializeField]
    protected List<CharacterComponent> m_CharacterComponent = new List<CharacterComponent>();
    [SerializeField]
    protected List<CharacterCustomizationComponent> m_TopCustomization = new List<CharacterCustomizationComponent>();
    [SerializeField]
    protected List<CharacterCustomizationComponent> m_BottomCustomization = new List<CharacterCustomizationComponent>();
    [SerializeField]
    protected List<CharacterCustomizationComponent> m_HeadCustomization = new List<CharacterCustomizationComponent>();
    [SerializeField]
    protected List<CharacterCustomizationComponent> m_ShoesCustomization = new List<CharacterCustomizationComponent>();
    [SerializeField]
    protected List<CharacterCustomizationComponent> m_NeckCustomization = new List<CharacterCustomizationComponent>();

    protected void Awake()
    {
        // Runs in Awake, so the listed objects are initialized before any Start callbacks of
        // objects loaded with the scene.
        for (int i = 0; i < m_InteractiveObject.Count; i++)
        {
            m_InteractiveObject[i].Initialize();
        }
    }
}
