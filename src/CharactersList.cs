/*
 * Builds the list of character WinnableObject entries once, in a static constructor, and exposes
 * it through a static property; every entry is PERMANENT and none passes a count argument.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharactersList : MonoBehaviour
{
    /// <summary>
    /// Hands out the shared list instance, so changes made through it are visible to all callers.
    /// </summary>
    public static List<WinnableObject> WinnableObjectList => m_CharacterObjects;

    protected static List<WinnableObject> m_CharacterObjects;

    /// <summary>
    /// Runs before the first static member access, so m_CharacterObjects is filled before
    /// WinnableObjectList returns it.
    /// </summary>
    static CharactersList()
    {
        List<WinnableObject> characterObjects = new List<WinnableObject>();

        // The first entry is the only one in this list created with false as its second argument;
        // the thirteen after it all pass true.
        characterObjects.Add(new WinnableObject("BarbieInteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT));
        characterObjects.Add(new WinnableObject("KenInteractiveObject", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        characterObjects.Add(new WinnableObject("NikkiInteractiveObject", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        characterObjects.Add(new WinnableObject("TeresaInteractiveObject", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        characterObjects.Add(new WinnableObject("SkipperInteractiveObject", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        characterObjects.Add(new WinnableObject("ReneeInteractiveObject", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        characterObjects.Add(new WinnableObject("DaisyInteractiveObject", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        characterObjects.Add(new WinnableObject("TaffyInteractiveObject", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        characterObjects.Add(new WinnableObject("DJInteractiveObject", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        characterObjects.Add(new WinnableObject("HoneyInteractiveObject", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        characterObjects.Add(new WinnableObject("RookieInteractiveObject", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        characterObjects.Add(new WinnableObject("BlissaInteractiveObject", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        characterObjects.Add(new WinnableObject("ChelseaInteractiveObject", true, GameEnums.eWinnableObjectStatus.PERMANENT));
        characterObjects.Add(new WinnableObject("StacieInteractiveObject", true, GameEnums.eWinnableObjectStatus.PERMANENT));

        // The field is assigned only after all fourteen entries are added, so readers never see a
        // partly built list.
        m_CharacterObjects = characterObjects;
    }
}
