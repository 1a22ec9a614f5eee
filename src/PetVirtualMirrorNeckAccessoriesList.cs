/*
 * Holds a fixed catalogue of 30 pet neck accessories as PERMANENT WinnableObject records, built
 * once by a static initializer and exposed through a static property. It follows the same pattern
 * as the clothing catalogue. The second constructor argument is false for 20 entries: the first
 * five collars and the scarf and tie variants. It is true for the other 10, starting with the Chef
 * collar.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Used only through its static members. A GameObject instance of this component adds nothing, and
/// subclasses share the one protected static list.
/// </summary>
public class PetVirtualMirrorNeckAccessoriesList : MonoBehaviour
{
    // Here we give our Pet Neck Accessory Win Objects their unique Ids
    static protected List<WinnableObject> m_PetNeckObjects = new List<WinnableObject>
    {
        {new WinnableObject("PuppyCollarRookieInteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT)},
        {new WinnableObject("PuppyCollarDJInteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT)},
        {new WinnableObject("PuppyCollarHoneyInteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT)},
        {new WinnableObject("PuppyCollarTaffyInteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT)},
        {new WinnableObject("BlissaCollarInteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT)},
        {new WinnableObject("AnimalCollarChef01InteractiveObject", true, GameEnums.eWinnableObjectStatus.PERMANENT)},
        {new WinnableObject("AnimalCollarScarf01Tex01InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT)},
        {new WinnableObject("AnimalCollarScarf01Tex02InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT)},
        {new WinnableObject("AnimalCollarScarf02Tex01InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT)},
        {new WinnableObject("AnimalCollarScarf02Tex02InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT)},
        {new WinnableObject("AnimalCollarScarf03Tex04InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT)},
        {new WinnableObject("AnimalCollarScarf03Tex01InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT)},
        {new WinnableObject("AnimalCollarScarf03Tex02InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT)},
        {new WinnableObject("AnimalCollarScarf03Tex03InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT)},
        {new WinnableObject("AnimalCollarScarf04Tex01InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT)},
        {new WinnableObject("AnimalCollarScarf04Tex02InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT)},
        {new WinnableObject("AnimalCollarScarf05Tex01InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT)},
        {new WinnableObject("AnimalCollarScarf05Tex02InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT)},
        {new WinnableObject("AnimalCollarTie01Tex01InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT)},
        {new WinnableObject("AnimalCollarTie01Tex02InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT)},
        {new WinnableObject("AnimalCollarTie01Tex03InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT)},
        {new WinnableObject("AnimalCollarPainter01Tex01InteractiveObject", true, GameEnums.eWinnableObjectStatus.PERMANENT)},
        {new WinnableObject("AnimalCollarGameDevMic01Tex01InteractiveObject", true, GameEnums.eWinnableObjectStatus.PERMANENT)},
        {new WinnableObject("AnimalCollarGameDevMic01Tex02InteractiveObject", true, GameEnums.eWinnableObjectStatus.PERMANENT)},
        {new WinnableObject("AnimalCollarHipHopChain01Tex01InteractiveObject", true, GameEnums.eWinnableObjectStatus.PERMANENT)},
        {new WinnableObject("AnimalCollarHipHopChain01Tex02InteractiveObject", true, GameEnums.eWinnableObjectStatus.PERMANENT)},
        {new WinnableObject("AnimalCollarHipHopHeadPhones01Tex01InteractiveObject", true, GameEnums.eWinnableObjectStatus.PERMANENT)},
        {new WinnableObject("AnimalCollarHipHopHeadPhones01Tex02InteractiveObject", true, GameEnums.eWinnableObjectStatus.PERMANENT)},
        {new WinnableObject("AnimalCollarBonny01Tex01InteractiveObject", true, GameEnums.eWinnableObjectStatus.PERMANENT)},
        {new WinnableObject("AnimalCollarBonny01Tex02InteractiveObject", true, GameEnums.eWinnableObjectStatus.PERMANENT)}
    };

    /// <summary>
    /// Hands out the shared list by reference, so changes made through it are seen by every caller.
    /// Order is exactly as written, not sorted by suffix. For example, the Scarf03Tex04 entry sits
    /// at index 10, ahead of Scarf03Tex01 at index 11, so nothing should assume variant numbers
    /// rise with position.
    /// </summary>
    static public List<WinnableObject> WinnableObjects { get { return m_PetNeckObjects; } }
}
