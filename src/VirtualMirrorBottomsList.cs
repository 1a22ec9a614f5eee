/*
 * Supplies the catalogue of lower-body clothing entries for Barbie and for Ken as two static lists
 * that a static constructor fills once. Every entry is a WinnableObject made from a name, false
 * and PERMANENT, so entries differ only by name, which pairs a model number with a texture number.
 * Consumers read the lists through the two static getters, which hand out the shared List
 * instances rather than copies.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Inherits MonoBehaviour only to be a Unity component type. The class has no instance state, so
/// the lists are the same whether zero or many instances exist.
/// </summary>
public class VirtualMirrorBottomsList : MonoBehaviour 
{
    /// <summary>
    /// Barbie bottoms, 25 entries. For example, Bottom02 has six textures and BottomYoga02 has
    /// eight, and the last entry is Bottom11Tex01.
    /// </summary>
    protected static List<WinnableObject> m_BottomObjects;
    /// <summary>
    /// Getter with no setter that gives the caller the live list, so editing it changes what every
    /// later reader sees.
    /// </summary>
    public static List<WinnableObject> WinnableObjects { get { return m_BottomObjects; } }

    /// <summary>
    /// Ken bottoms, 13 entries spread over KenBottom01 to KenBottom05, held apart from the Barbie
    /// list.
    /// </summary>
    protected static List<WinnableObject> m_KenBottomObjects;
    /// <summary>
    /// Returns the shared Ken list instance and follows the same no-copy rule as WinnableObjects.
    /// </summary>
    public static List<WinnableObject> KenWinnableObjects { get { return m_KenBottomObjects; } }

    /// <summary>
    /// Runs once, on the first use of a static member, and assigns both lists before any getter
    /// returns. The order here is the order callers see, so inserting a line in the middle shifts
    /// the index of every entry after it. Appending at the end keeps existing positions, for
    /// example Bottom11Tex01 at index 24.
    /// </summary>
    static VirtualMirrorBottomsList()
    {
        //Barbie List
        m_BottomObjects = new List<WinnableObject>()
        {
            new WinnableObject("Bottom01Tex01InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Bottom01Tex02InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Bottom02Tex01InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Bottom02Tex02InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Bottom02Tex03InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Bottom02Tex04InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Bottom02Tex05InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Bottom02Tex06InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Bottom03Tex01InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Bottom03Tex02InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Bottom04Tex01InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Bottom05Tex01InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Bottom06Tex01InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Bottom07Tex01InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Bottom07Tex02InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Bottom07Tex03InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("BottomYoga02Tex01InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("BottomYoga02Tex02InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("BottomYoga02Tex03InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("BottomYoga02Tex04InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("BottomYoga02Tex05InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("BottomYoga02Tex06InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("BottomYoga02Tex07InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("BottomYoga02Tex08InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Bottom11Tex01InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
        };
        
        //Ken List
        m_KenBottomObjects = new List<WinnableObject>()
        {
            new WinnableObject("KenBottom01Tex01InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("KenBottom01Tex02InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("KenBottom01Tex03InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("KenBottom01Tex04InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("KenBottom01Tex05InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("KenBottom02Tex01InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("KenBottom02Tex02InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("KenBottom02Tex03InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("KenBottom02Tex04InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("KenBottom03Tex01InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("KenBottom03Tex02InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("KenBottom04Tex01InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("KenBottom05Tex01InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
        };
    }
}
