/*
 * Holds static tables of pet head accessory IDs for the virtual mirror.
 * PET_HEAD_ACCESSORY_ID_TO_EAR_REMOVAL maps each hat, bow, cap, mohawk or similar ID to an
 * eOnAnimaEarRemovalType value. WinnableObjects exposes one WinnableObject per accessory, and this
 * list also includes the glasses. Both tables are static fields built once for the type, so every
 * caller shares the same instances for the life of the program.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Derives from MonoBehaviour but uses only static members, so no instance or scene object is
/// needed to read the tables.
/// </summary>
public class PetVirtualMirrorHeadAccessoriesList : MonoBehaviour
{
    /// <summary>
    /// Keys are exact, case-sensitive ID strings under default Dictionary comparison. The indexer
    /// throws KeyNotFoundException for an ID that is not listed, such as the AnimalGlasses IDs that
    /// appear only in the list below; TryGetValue returns false instead. Only the HipHopCap and
    /// HatPainter IDs map to RIGHT, and the rest use NONE or BOTH. readonly fixes only the
    /// reference, so callers can still add or change entries.
    /// </summary>
    public static readonly Dictionary<string, GameEnums.eOnAnimaEarRemovalType> PET_HEAD_ACCESSORY_ID_TO_EAR_REMOVAL = new Dictionary<string, GameEnums.eOnAnimaEarRemovalType>()
    {
        { "AnimalHat01Tex01InteractiveObject", GameEnums.eOnAnimaEarRemovalType.NONE },
        { "AnimalHat02Tex01InteractiveObject", GameEnums.eOnAnimaEarRemovalType.BOTH },
        { "AnimalHat02Tex02InteractiveObject", GameEnums.eOnAnimaEarRemovalType.BOTH },
        { "AnimalHat03Tex01InteractiveObject", GameEnums.eOnAnimaEarRemovalType.BOTH },
        { "AnimalHat03Tex02InteractiveObject", GameEnums.eOnAnimaEarRemovalType.BOTH },
        { "AnimalHat04Tex01InteractiveObject", GameEnums.eOnAnimaEarRemovalType.BOTH },
        { "AnimalHat04Tex02InteractiveObject", GameEnums.eOnAnimaEarRemovalType.BOTH },
        { "AnimalHat04Tex03InteractiveObject", GameEnums.eOnAnimaEarRemovalType.BOTH },
        { "AnimalHat05Tex01InteractiveObject", GameEnums.eOnAnimaEarRemovalType.BOTH },
        { "AnimalHat05Tex02InteractiveObject", GameEnums.eOnAnimaEarRemovalType.BOTH },

        { "AnimalHeadBow01Tex01InteractiveObject", GameEnums.eOnAnimaEarRemovalType.NONE },
        { "AnimalHeadBow01Tex02InteractiveObject", GameEnums.eOnAnimaEarRemovalType.NONE },
 
        { "AnimalHatChef01Tex01InteractiveObject", GameEnums.eOnAnimaEarRemovalType.NONE },
 
        { "AnimalHipHopCap01Tex01InteractiveObject", GameEnums.eOnAnimaEarRemovalType.RIGHT },
        { "AnimalHipHopCap01Tex02InteractiveObject", GameEnums.eOnAnimaEarRemovalType.RIGHT },
 
        { "AnimalHipHopHat01Tex01InteractiveObject", GameEnums.eOnAnimaEarRemovalType.BOTH },
        { "AnimalHipHopHat01Tex02InteractiveObject", GameEnums.eOnAnimaEarRemovalType.BOTH },

        { "AnimalHatPainter01Tex01InteractiveObject", GameEnums.eOnAnimaEarRemovalType.RIGHT },
 
        { "AnimalMohawk01Tex01InteractiveObject", GameEnums.eOnAnimaEarRemovalType.NONE },
        { "AnimalMohawk01Tex02InteractiveObject", GameEnums.eOnAnimaEarRemovalType.NONE },
         
        { "AnimalHatBonny01Tex01InteractiveObject", GameEnums.eOnAnimaEarRemovalType.BOTH },
        { "AnimalHatBonny01Tex02InteractiveObject", GameEnums.eOnAnimaEarRemovalType.BOTH }
    };

    /// <summary>
    /// Every entry uses PERMANENT status. The second constructor argument is false for the
    /// AnimalHat01 to AnimalHat05 IDs and the AnimalGlasses01 pair, and true for all the others.
    /// The head IDs appear in the same order as in the dictionary above, with the glasses IDs added
    /// at the end.
    /// </summary>
    protected static List<WinnableObject> m_PetHeadObjects = new List<WinnableObject>
    {
        new WinnableObject("AnimalHat01Tex01InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
        new WinnableObject("AnimalHat02Tex01InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
        new WinnableObject("AnimalHat02Tex02InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
        new WinnableObject("AnimalHat03Tex01InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
        new WinnableObject("AnimalHat03Tex02InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
        new WinnableObject("AnimalHat04Tex01InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
        new WinnableObject("AnimalHat04Tex02InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
        new WinnableObject("AnimalHat04Tex03InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
        new WinnableObject("AnimalHat05Tex01InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
        new WinnableObject("AnimalHat05Tex02InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),

        new WinnableObject("AnimalHeadBow01Tex01InteractiveObject", true, GameEnums.eWinnableObjectStatus.PERMANENT),
        new WinnableObject("AnimalHeadBow01Tex02InteractiveObject", true, GameEnums.eWinnableObjectStatus.PERMANENT),

        new WinnableObject("AnimalHatChef01Tex01InteractiveObject", true, GameEnums.eWinnableObjectStatus.PERMANENT),

        new WinnableObject("AnimalHipHopCap01Tex01InteractiveObject", true, GameEnums.eWinnableObjectStatus.PERMANENT),
        new WinnableObject("AnimalHipHopCap01Tex02InteractiveObject", true, GameEnums.eWinnableObjectStatus.PERMANENT),

        new WinnableObject("AnimalHipHopHat01Tex01InteractiveObject", true, GameEnums.eWinnableObjectStatus.PERMANENT),
        new WinnableObject("AnimalHipHopHat01Tex02InteractiveObject", true, GameEnums.eWinnableObjectStatus.PERMANENT),

        new WinnableObject("AnimalHatPainter01Tex01InteractiveObject", true, GameEnums.eWinnableObjectStatus.PERMANENT),

        new WinnableObject("AnimalMohawk01Tex01InteractiveObject", true, GameEnums.eWinnableObjectStatus.PERMANENT),
        new WinnableObject("AnimalMohawk01Tex02InteractiveObject", true, GameEnums.eWinnableObjectStatus.PERMANENT),

        new WinnableObject("AnimalHatBonny01Tex01InteractiveObject", true, GameEnums.eWinnableObjectStatus.PERMANENT),
        new WinnableObject("AnimalHatBonny01Tex02InteractiveObject", true, GameEnums.eWinnableObjectStatus.PERMANENT),

        new WinnableObject("AnimalGlasses01Tex01InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
        new WinnableObject("AnimalGlasses01Tex02InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),

        new WinnableObject("AnimalGlassesGameDev01Tex01InteractiveObject", true, GameEnums.eWinnableObjectStatus.PERMANENT),
        new WinnableObject("AnimalGlassesGameDev01Tex02InteractiveObject", true, GameEnums.eWinnableObjectStatus.PERMANENT),

        new WinnableObject("AnimalGlassesGoogles01Tex01InteractiveObject", true, GameEnums.eWinnableObjectStatus.PERMANENT),

        new WinnableObject("AnimalGlassesHipHop01Tex01InteractiveObject", true, GameEnums.eWinnableObjectStatus.PERMANENT),
        new WinnableObject("AnimalGlassesHipHop01Tex02InteractiveObject", true, GameEnums.eWinnableObjectStatus.PERMANENT),

        new WinnableObject("AnimalGlassesShades01Tex01InteractiveObject", true, GameEnums.eWinnableObjectStatus.PERMANENT),
        new WinnableObject("AnimalGlassesShades01Tex02InteractiveObject", true, GameEnums.eWinnableObjectStatus.PERMANENT),
    };

    /// <summary>
    /// Returns the live static list, not a copy, so changes made by one caller are seen by every
    /// other caller.
    /// </summary>
    public static List<WinnableObject> WinnableObjects { get { return m_PetHeadObjects; } }
}
