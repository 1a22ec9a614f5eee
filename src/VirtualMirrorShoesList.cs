/*
 * Holds two fixed catalogs of shoe entries: thirty-four general ones and five whose names start
 * with Ken. Every entry is built from a name string, a false flag and
 * GameEnums.eWinnableObjectStatus.PERMANENT. A static constructor fills both lists once, before
 * the type's statics are first read, and two getter-only static properties expose those same list
 * instances. The property names match the hat and top list classes, so code can read all three
 * catalogs the same way.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Inherits MonoBehaviour yet uses nothing from it; all members are static, so attaching the
/// component to an object adds no data of its own.
/// </summary>
public class VirtualMirrorShoesList : MonoBehaviour
{
    #region - Members -

    /// <summary>
    /// Set once in the static constructor and never replaced here; protected lets a subclass reach
    /// or reassign it.
    /// </summary>
    protected static List<WinnableObject> m_WinnableObjects;
    /// <summary>
    /// Kept separate from the general list, so a lookup in one never sees names from the other.
    /// </summary>
    protected static List<WinnableObject> m_KenWinnableObjects;

    #endregion

    #region - Properties -

    /// <summary>
    /// Having no setter stops callers from replacing the list, but not from changing its contents,
    /// since the same List object is returned each time.
    /// </summary>
    public static List<WinnableObject> WinnableObjects { get { return m_WinnableObjects; } }
    public static List<WinnableObject> KenWinnableObjects { get { return m_KenWinnableObjects; } }

    #endregion

    #region - Unity Methods -

    /// <summary>
    /// Runs once, on first use of the type; an exception from any WinnableObject constructor here
    /// makes the type unusable and later property reads throw.
    /// </summary>
    static VirtualMirrorShoesList()
    {
        // The list is not in strict numeric order: Shoe17, Shoe19 and Shoe20 have no entry, and
        // ChelseaShoe01Tex01 sits between Shoe18Tex01 and Shoe21Tex01, so Shoe01Tex01 is at index
        // 0 and Shoe21Tex01 at index 33. Names are plain strings, so a misspelling still compiles,
        // and List does not reject a name written twice.
        m_WinnableObjects = new List<WinnableObject>()
        {
            new WinnableObject("Shoe01Tex01InteractiveObject",                  false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Shoe01Tex02InteractiveObject",                  false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Shoe01Tex03InteractiveObject",                  false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Shoe01Tex04InteractiveObject",                  false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Shoe01Tex05InteractiveObject",                  false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Shoe02Tex01InteractiveObject",                  false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Shoe02Tex02InteractiveObject",                  false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Shoe03Tex01InteractiveObject",                  false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Shoe03Tex02InteractiveObject",                  false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Shoe04Tex01InteractiveObject",                  false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Shoe04Tex02InteractiveObject",                  false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Shoe04Tex03InteractiveObject",                  false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Shoe05Tex01InteractiveObject",                  false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Shoe06Tex01InteractiveObject",                  false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Shoe07Tex01InteractiveObject",                  false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Shoe08Tex01InteractiveObject",                  false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Shoe08Tex02InteractiveObject",                  false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Shoe09Tex01InteractiveObject",                  false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Shoe09Tex02InteractiveObject",                  false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Shoe10Tex01InteractiveObject",                  false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Shoe10Tex02InteractiveObject",                  false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Shoe11Tex01InteractiveObject",                  false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Shoe12Tex01InteractiveObject",                  false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Shoe13Tex01InteractiveObject",                  false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Shoe13Tex02InteractiveObject",                  false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Shoe13Tex03InteractiveObject",                  false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Shoe13Tex04InteractiveObject",                  false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Shoe13Tex05InteractiveObject",                  false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Shoe14Tex01InteractiveObject",                  false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Shoe15Tex01InteractiveObject",                  false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Shoe16Tex01InteractiveObject",                  false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Shoe18Tex01InteractiveObject",                  false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("ChelseaShoe01Tex01InteractiveObject",           false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Shoe21Tex01InteractiveObject",                  false, GameEnums.eWinnableObjectStatus.PERMANENT),
        };

        // Five entries: KenShoe01 has two texture variants and KenShoe02 to KenShoe04 one each,
        // giving indices 0 to 4.
        m_KenWinnableObjects = new List<WinnableObject>()
        {
            new WinnableObject("KenShoe01Tex01InteractiveObject",               false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("KenShoe01Tex02InteractiveObject",               false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("KenShoe02Tex01InteractiveObject",               false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("KenShoe03Tex01InteractiveObject",               false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("KenShoe04Tex01InteractiveObject",               false, GameEnums.eWinnableObjectStatus.PERMANENT),
        };
    }

    #endregion
}
