/*
 * Holds a fixed catalogue of 68 prop entries as WinnableObject records. A static field initializer
 * creates the catalogue before the class is first used, and one static property returns it. Unlike
 * the clothing and neck lists, every entry here is LIMITED rather than PERMANENT. All 68 pass true
 * as the second constructor argument. Ids here are plain names without the InteractiveObject
 * suffix the pet lists use, so lookups that compare ids across catalogues must match the exact
 * strings written here. The property is named WinnableObjectList rather than WinnableObjects, the
 * name the two pet lists use.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Only static members are declared, so the MonoBehaviour base adds nothing to how the catalogue is
/// reached. The type name is enough, and attaching the component creates no separate list. The
/// field is protected, so a subclass sees and can replace this same static list.
/// </summary>
public class PropsList : MonoBehaviour
{
    // Here we give our Prop Win Objects their unique Ids
    static protected List<WinnableObject> m_PropObjects = new List<WinnableObject>
    {
        {new WinnableObject("PlushToyCloud", true, GameEnums.eWinnableObjectStatus.LIMITED)},
        {new WinnableObject("PlushToyDinosaur", true, GameEnums.eWinnableObjectStatus.LIMITED)},
        {new WinnableObject("PlushToyElephant", true, GameEnums.eWinnableObjectStatus.LIMITED)},
        {new WinnableObject("PlushToyRat", true, GameEnums.eWinnableObjectStatus.LIMITED)},
        {new WinnableObject("StarCushion", true, GameEnums.eWinnableObjectStatus.LIMITED)},
        {new WinnableObject("CushionFoxHead", true, GameEnums.eWinnableObjectStatus.LIMITED)},
        {new WinnableObject("CushionBow", true, GameEnums.eWinnableObjectStatus.LIMITED)},
        {new WinnableObject("CushionRectangle01", true, GameEnums.eWinnableObjectStatus.LIMITED)},
        {new WinnableObject("CushionRound01", true, GameEnums.eWinnableObjectStatus.LIMITED)},
        {new WinnableObject("CushionRound02", true, GameEnums.eWinnableObjectStatus.LIMITED)},
        {new WinnableObject("CushionRound03", true, GameEnums.eWinnableObjectStatus.LIMITED)},
        {new WinnableObject("CushionSquare02", true, GameEnums.eWinnableObjectStatus.LIMITED)},
        {new WinnableObject("CushionSquare03", true, GameEnums.eWinnableObjectStatus.LIMITED)},
        {new WinnableObject("CushionSquare04", true, GameEnums.eWinnableObjectStatus.LIMITED)},
        {new WinnableObject("CushionSquare05", true, GameEnums.eWinnableObjectStatus.LIMITED)},
        {new WinnableObject("OttomanRound01", true, GameEnums.eWinnableObjectStatus.LIMITED)},
        {new WinnableObject("OttomanRound02", true, GameEnums.eWinnableObjectStatus.LIMITED)},
        {new WinnableObject("OttomanSquared01", true, GameEnums.eWinnableObjectStatus.LIMITED)},
        {new WinnableObject("OttomanSquared02", true, GameEnums.eWinnableObjectStatus.LIMITED)},
        {new WinnableObject("FairyWand", true, GameEnums.eWinnableObjectStatus.LIMITED)},
        {new WinnableObject("PrinceSword", true, GameEnums.eWinnableObjectStatus.LIMITED)},
        {new WinnableObject("PinkStarBaseballBat", true, GameEnums.eWinnableObjectStatus.LIMITED)},
        {new WinnableObject("Umbrella", true, GameEnums.eWinnableObjectStatus.LIMITED)},
        {new WinnableObject("Handbag1", true, GameEnums.eWinnableObjectStatus.LIMITED)},
        {new WinnableObject("Handbag2", true, GameEnums.eWinnableObjectStatus.LIMITED)},
        {new WinnableObject("Handbag3", true, GameEnums.eWinnableObjectStatus.LIMITED)},
        {new WinnableObject("Handbag4", true, GameEnums.eWinnableObjectStatus.LIMITED)},
        {new WinnableObject("Handbag5", true, GameEnums.eWinnableObjectStatus.LIMITED)},
        {new WinnableObject("EightBall", true, GameEnums.eWinnableObjectStatus.LIMITED)},
        {new WinnableObject("Basketball", true, GameEnums.eWinnableObjectStatus.LIMITED)},
        {new WinnableObject("SoccerBall", true, GameEnums.eWinnableObjectStatus.LIMITED)},
        {new WinnableObject("WoodenBlockA", true, GameEnums.eWinnableObjectStatus.LIMITED)},
        {new WinnableObject("WoodenBlockB", true, GameEnums.eWinnableObjectStatus.LIMITED)},
        {new WinnableObject("WoodenBlockC", true, GameEnums.eWinnableObjectStatus.LIMITED)},
        {new WinnableObject("SoapHolder", true, GameEnums.eWinnableObjectStatus.LIMITED)},
        {new WinnableObject("HandMirror", true, GameEnums.eWinnableObjectStatus.LIMITED)},
        {new WinnableObject("HandMirrorBlue", true, GameEnums.eWinnableObjectStatus.LIMITED)},
        {new WinnableObject("HandMirrorGreen", true, GameEnums.eWinnableObjectStatus.LIMITED)},
        {new WinnableObject("PhoneBarbie", true, GameEnums.eWinnableObjectStatus.LIMITED)},
        {new WinnableObject("PhoneBlue", true, GameEnums.eWinnableObjectStatus.LIMITED)},
        {new WinnableObject("PhoneGreen", true, GameEnums.eWinnableObjectStatus.LIMITED)},
        {new WinnableObject("PhoneOrange", true, GameEnums.eWinnableObjectStatus.LIMITED)},
        {new WinnableObject("PhonePurple", true, GameEnums.eWinnableObjectStatus.LIMITED)},
        {new WinnableObject("PhoneRed", true, GameEnums.eWinnableObjectStatus.LIMITED)},
        {new WinnableObject("SetOfKeys", true, GameEnums.eWinnableObjectStatus.LIMITED)},
        {new WinnableObject("WomanWallet", true, GameEnums.eWinnableObjectStatus.LIMITED)},
        {new WinnableObject("ManWallet", true, GameEnums.eWinnableObjectStatus.LIMITED)},
        {new WinnableObject("ArtTrophy", true, GameEnums.eWinnableObjectStatus.LIMITED)},
        {new WinnableObject("CupcakeTrophy", true, GameEnums.eWinnableObjectStatus.LIMITED)},
        {new WinnableObject("SoccerTrophy", true, GameEnums.eWinnableObjectStatus.LIMITED)},
        {new WinnableObject("PhotoCamera", true, GameEnums.eWinnableObjectStatus.LIMITED)},
        {new WinnableObject("WebCam", true, GameEnums.eWinnableObjectStatus.LIMITED)},
        {new WinnableObject("EarthGlobe", true, GameEnums.eWinnableObjectStatus.LIMITED)},
        {new WinnableObject("JupiterGlobe", true, GameEnums.eWinnableObjectStatus.LIMITED)},
        {new WinnableObject("SaturnGlobe", true, GameEnums.eWinnableObjectStatus.LIMITED)},
        {new WinnableObject("GoldenHotdog", true, GameEnums.eWinnableObjectStatus.LIMITED)},
        {new WinnableObject("PortableOrangeRadio", true, GameEnums.eWinnableObjectStatus.LIMITED)},
        {new WinnableObject("PortableBlueRadio", true, GameEnums.eWinnableObjectStatus.LIMITED)},
        {new WinnableObject("PortablePinkRadio", true, GameEnums.eWinnableObjectStatus.LIMITED)},
        {new WinnableObject("RecordPlayerDisco", true, GameEnums.eWinnableObjectStatus.LIMITED)},
        {new WinnableObject("RecordPlayerPlantPattern", true, GameEnums.eWinnableObjectStatus.LIMITED)},
        {new WinnableObject("RecordPlayerDaisyStyle", true, GameEnums.eWinnableObjectStatus.LIMITED)},
        {new WinnableObject("RecordPlayerRetroPattern", true, GameEnums.eWinnableObjectStatus.LIMITED)},
        {new WinnableObject("RecordGold", true, GameEnums.eWinnableObjectStatus.LIMITED)},
        {new WinnableObject("RecordLime", true, GameEnums.eWinnableObjectStatus.LIMITED)},
        {new WinnableObject("RecordPink", true, GameEnums.eWinnableObjectStatus.LIMITED)},
        {new WinnableObject("RecordPurple", true, GameEnums.eWinnableObjectStatus.LIMITED)},
        {new WinnableObject("RecordTeal", true, GameEnums.eWinnableObjectStatus.LIMITED)}
    };

    /// <summary>
    /// Returns the live list, not a copy. An Add or Remove by one caller changes the catalogue for
    /// every other caller until the program ends. The field is read on each call, so a subclass
    /// that assigns a new list is picked up at once. Entries keep initializer order. For example,
    /// index 0 is PlushToyCloud and the last index, 67, is RecordTeal, so a count-based loop runs 0
    /// to 67. Duplicate ids are not rejected by List, so uniqueness depends on the entries as
    /// typed.
    /// </summary>
    static public List<WinnableObject> WinnableObjectList { get { return m_PropObjects;}}
}
