/*
 * Holds a fixed catalogue of 48 pet clothing entries as WinnableObject records. A static field
 * initializer builds it and one static property hands it out. C# runs the initializer before the
 * class is first used, so the list exists before any caller reads the property, and no setup call
 * or scene instance is needed. Every entry is PERMANENT. The second constructor argument is false
 * for the first entry and for the seven plain Top01 to Top03 texture variants, and true for the
 * other 40. Every caller shares the one list instance the property returns.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Derives from MonoBehaviour but has only static members, so callers reach the catalogue through
/// the type name. Adding this component to a GameObject neither creates nor changes the list. The
/// field is protected rather than private, so subclasses read and write this same static list, not
/// a copy of their own.
/// </summary>
public class PetVirtualMirrorClothingList : MonoBehaviour
{
    // Here we give our Pet Clothing Win Objects their unique Ids
    static protected List<WinnableObject> m_PetClothingObjects = new List<WinnableObject>
    {
        {new WinnableObject("AnimalTopOutfit01Tex01InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT)},
        {new WinnableObject("AnimalTopChef01Tex01InteractiveObject", true, GameEnums.eWinnableObjectStatus.PERMANENT)},
        {new WinnableObject("AnimalTop01Tex01InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT)},
        {new WinnableObject("AnimalTop01Tex02InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT)},
        {new WinnableObject("AnimalTop02Tex01InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT)},
        {new WinnableObject("AnimalTop02Tex02InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT)},
        {new WinnableObject("AnimalTop03Tex01InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT)},
        {new WinnableObject("AnimalTop03Tex02InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT)},
        {new WinnableObject("AnimalTop03Tex03InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT)},
        {new WinnableObject("AnimalTopDress01Tex01InteractiveObject", true, GameEnums.eWinnableObjectStatus.PERMANENT)},
        {new WinnableObject("AnimalTopDress01Tex02InteractiveObject", true, GameEnums.eWinnableObjectStatus.PERMANENT)},
        {new WinnableObject("AnimalTopDress02Tex01InteractiveObject", true, GameEnums.eWinnableObjectStatus.PERMANENT)},
        {new WinnableObject("AnimalTopDress02Tex02InteractiveObject", true, GameEnums.eWinnableObjectStatus.PERMANENT)},
        {new WinnableObject("AnimalTopDress02Tex03InteractiveObject", true, GameEnums.eWinnableObjectStatus.PERMANENT)},
        {new WinnableObject("AnimalTopDress02Tex04InteractiveObject", true, GameEnums.eWinnableObjectStatus.PERMANENT)},
        {new WinnableObject("AnimalTopBathrobe01Tex01InteractiveObject", true, GameEnums.eWinnableObjectStatus.PERMANENT)},
        {new WinnableObject("AnimalTopBathrobe01Tex02InteractiveObject", true, GameEnums.eWinnableObjectStatus.PERMANENT)},
        {new WinnableObject("AnimalTopPyjama01Tex01InteractiveObject", true, GameEnums.eWinnableObjectStatus.PERMANENT)},
        {new WinnableObject("AnimalTopPyjama01Tex02InteractiveObject", true, GameEnums.eWinnableObjectStatus.PERMANENT)},
        {new WinnableObject("AnimalTopPyjama01Tex03InteractiveObject", true, GameEnums.eWinnableObjectStatus.PERMANENT)},
        {new WinnableObject("AnimalTopPyjama01Tex04InteractiveObject", true, GameEnums.eWinnableObjectStatus.PERMANENT)},
        {new WinnableObject("AnimalTopSurfer01Tex01InteractiveObject", true, GameEnums.eWinnableObjectStatus.PERMANENT)},
        {new WinnableObject("AnimalTopSurfer01Tex02InteractiveObject", true, GameEnums.eWinnableObjectStatus.PERMANENT)},
        {new WinnableObject("AnimalTopWaterSuit01Tex01InteractiveObject", true, GameEnums.eWinnableObjectStatus.PERMANENT)},
        {new WinnableObject("AnimalTopWaterSuit01Tex02InteractiveObject", true, GameEnums.eWinnableObjectStatus.PERMANENT)},
        {new WinnableObject("AnimalTopWaterSuitShorts01Tex01InteractiveObject", true, GameEnums.eWinnableObjectStatus.PERMANENT)},
        {new WinnableObject("AnimalTopWaterSuitShorts01Tex02InteractiveObject", true, GameEnums.eWinnableObjectStatus.PERMANENT)},
        {new WinnableObject("AnimalTopWaterSuitShark01Tex01InteractiveObject", true, GameEnums.eWinnableObjectStatus.PERMANENT)},
        {new WinnableObject("AnimalTopWaterSuitShark01Tex02InteractiveObject", true, GameEnums.eWinnableObjectStatus.PERMANENT)},
        {new WinnableObject("AnimalTopYoga01Tex01InteractiveObject", true, GameEnums.eWinnableObjectStatus.PERMANENT)},
        {new WinnableObject("AnimalTopYoga01Tex02InteractiveObject", true, GameEnums.eWinnableObjectStatus.PERMANENT)},
        {new WinnableObject("AnimalTopGarden01Tex01InteractiveObject", true, GameEnums.eWinnableObjectStatus.PERMANENT)},
        {new WinnableObject("AnimalTopGarden01Tex02InteractiveObject", true, GameEnums.eWinnableObjectStatus.PERMANENT)},
        {new WinnableObject("AnimalTopHipHop01Tex01InteractiveObject", true, GameEnums.eWinnableObjectStatus.PERMANENT)},
        {new WinnableObject("AnimalTopHipHop01Tex02InteractiveObject", true, GameEnums.eWinnableObjectStatus.PERMANENT)},
        {new WinnableObject("AnimalTopHipHop02Tex01InteractiveObject", true, GameEnums.eWinnableObjectStatus.PERMANENT)},
        {new WinnableObject("AnimalTopHipHop02Tex02InteractiveObject", true, GameEnums.eWinnableObjectStatus.PERMANENT)},
        {new WinnableObject("AnimalTopGameDev01Tex01InteractiveObject", true, GameEnums.eWinnableObjectStatus.PERMANENT)},
        {new WinnableObject("AnimalTopGameDev01Tex02InteractiveObject", true, GameEnums.eWinnableObjectStatus.PERMANENT)},
        {new WinnableObject("AnimalTopPainter01Tex01InteractiveObject", true, GameEnums.eWinnableObjectStatus.PERMANENT)},
        {new WinnableObject("AnimalTopBallerina01Tex01InteractiveObject", true, GameEnums.eWinnableObjectStatus.PERMANENT)},
        {new WinnableObject("AnimalTopBallerina01Tex02InteractiveObject", true, GameEnums.eWinnableObjectStatus.PERMANENT)},
        {new WinnableObject("AnimalTopJeanJacket01Tex01InteractiveObject", true, GameEnums.eWinnableObjectStatus.PERMANENT)},
        {new WinnableObject("AnimalTopJeanJacket01Tex02InteractiveObject", true, GameEnums.eWinnableObjectStatus.PERMANENT)},
        {new WinnableObject("AnimalTopDanceDress01Tex01InteractiveObject", true, GameEnums.eWinnableObjectStatus.PERMANENT)},
        {new WinnableObject("AnimalTopDanceDress01Tex02InteractiveObject", true, GameEnums.eWinnableObjectStatus.PERMANENT)},
        {new WinnableObject("AnimalTopBonny01Tex01InteractiveObject", true, GameEnums.eWinnableObjectStatus.PERMANENT)},
        {new WinnableObject("AnimalTopBonny01Tex02InteractiveObject", true, GameEnums.eWinnableObjectStatus.PERMANENT)}
    };

    /// <summary>
    /// Returns the field itself, not a copy, so an Add, Remove or Clear by any caller changes what
    /// every later reader sees for the rest of the run. The field is read on each call, so if a
    /// subclass assigns a new list, readers get that one from then on. Entries come back in
    /// initializer order. For example, index 0 is the Outfit01 entry and index 1 is the Chef top.
    /// List does not reject a duplicate id added later, so keeping ids unique rests on the callers.
    /// </summary>
    static public List<WinnableObject> WinnableObjects { get { return m_PetClothingObjects; } }
}
