/*
 * Holds two fixed catalogs of top entries: fifty-eight general ones, mixing dresses, swimsuits,
 * tops, yoga tops and bathrobes, and eleven whose names start with Ken. Each entry is a
 * WinnableObject built from a name string, a boolean and
 * GameEnums.eWinnableObjectStatus.PERMANENT. A static constructor fills both lists once, and two
 * getter-only static properties return those same list instances. The backing fields are named
 * after tops while the properties use the WinnableObjects and KenWinnableObjects names of the hat
 * and shoe list classes, so callers can treat all three alike.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A MonoBehaviour in name only: every member is static, so no scene object or component instance
/// is needed to read the catalogs.
/// </summary>
public class VirtualMirrorTopsList : MonoBehaviour
{
    #region - Members -

    /// <summary>
    /// Set once by the static constructor; protected static, so a subclass could reach or reassign
    /// it and the properties would follow.
    /// </summary>
    protected static List<WinnableObject> m_TopObjects;
    /// <summary>
    /// Backs KenWinnableObjects; kept apart from the general list, so searching one never returns
    /// entries of the other.
    /// </summary>
    protected static List<WinnableObject> m_KenTopObjects;

    #endregion

    #region - Properties -

    /// <summary>
    /// The property name differs from the field it returns; renaming either one must keep this
    /// pairing, or the getter will return the other list.
    /// </summary>
    public static List<WinnableObject> WinnableObjects { get { return m_TopObjects; } }
    /// <summary>
    /// Hands out the live list, not a copy, so a change made by any caller is seen by every later
    /// reader in the same run.
    /// </summary>
    public static List<WinnableObject> KenWinnableObjects { get { return m_KenTopObjects; } }

    #endregion

    #region - Unity Methods -

    /// <summary>
    /// The runtime runs this once, before the first static member of the type is read; if any
    /// WinnableObject constructor throws here, type initialization fails and every later property
    /// read throws too.
    /// </summary>
    static VirtualMirrorTopsList()
    {
        // Grouping is only partial: BarbieSwimSuit07, ChelseaDress14Tex01, TopYoga02Tex07,
        // BarbieSwimSuit08, Top18Tex01 and Top16Tex01 come after the bathrobes, so Dress01Tex01 is
        // at index 0 and Top16Tex01 at index 57. Top14Tex01 is the only entry in all six lists of
        // the three catalogs built with true as the second argument; every other entry passes
        // false, and every entry uses PERMANENT. Names are plain strings, so a misspelling still
        // compiles.
        m_TopObjects = new List<WinnableObject>()
        {
            new WinnableObject("Dress01Tex01InteractiveObject",                     false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Dress02Tex01InteractiveObject",                     false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Dress02Tex02InteractiveObject",                     false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Dress03Tex01InteractiveObject",                     false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Dress04Tex01InteractiveObject",                     false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Dress05Tex01InteractiveObject",                     false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Dress06Tex01InteractiveObject",                     false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Dress07Tex01InteractiveObject",                     false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Dress08Tex01InteractiveObject",                     false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Dress09Tex01InteractiveObject",                     false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Dress10Tex01InteractiveObject",                     false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Dress11Tex01InteractiveObject",                     false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Dress12Tex01InteractiveObject",                     false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Dress13Tex01InteractiveObject",                     false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("BarbieSwimSuitInteractiveObject",                   false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("BarbieSwimSuit02InteractiveObject",                 false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("BarbieSwimSuit03InteractiveObject",                 false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("BarbieSwimSuit04InteractiveObject",                 false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("BarbieSwimSuit05InteractiveObject",                 false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("BarbieSwimSuit06InteractiveObject",                 false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("TopChef01Tex01InteractiveObject",                   false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Top01Tex01InteractiveObject",                       false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Top02Tex01InteractiveObject",                       false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Top02Tex02InteractiveObject",                       false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Top02Tex03InteractiveObject",                       false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Top02Tex04InteractiveObject",                       false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Top03Tex01InteractiveObject",                       false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Top04Tex01InteractiveObject",                       false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Top04Tex02InteractiveObject",                       false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Top04Tex03InteractiveObject",                       false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Top04Tex04InteractiveObject",                       false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Top05Tex01InteractiveObject",                       false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Top06Tex01InteractiveObject",                       false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Top07Tex01InteractiveObject",                       false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Top09Tex01InteractiveObject",                       false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Top10Tex01InteractiveObject",                       false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Top11Tex01InteractiveObject",                       false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Top12Tex01InteractiveObject",                       false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Top13Tex01InteractiveObject",                       false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Top13Tex02InteractiveObject",                       false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Top13Tex03InteractiveObject",                       false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Top14Tex01InteractiveObject",                       true,  GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("TopYoga02Tex01InteractiveObject",                   false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("TopYoga02Tex02InteractiveObject",                   false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("TopYoga02Tex03InteractiveObject",                   false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("TopYoga02Tex04InteractiveObject",                   false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("TopYoga02Tex05InteractiveObject",                   false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("TopYoga02Tex06InteractiveObject",                   false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Bathrobes01Tex01InteractiveObject",                 false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Bathrobes01Tex02InteractiveObject",                 false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Bathrobes01Tex03InteractiveObject",                 false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Bathrobes01Tex04InteractiveObject",                 false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("BarbieSwimSuit07InteractiveObject",                 false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("ChelseaDress14Tex01InteractiveObject",              false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("TopYoga02Tex07InteractiveObject",                   false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("BarbieSwimSuit08InteractiveObject",                 false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Top18Tex01InteractiveObject",                       false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Top16Tex01InteractiveObject",                       false, GameEnums.eWinnableObjectStatus.PERMANENT),
        };

        // Eleven entries: KenTop00 and KenTop01 have three texture variants each, KenTop04 has
        // two, there is no KenTop02, and KenBathrobes01Tex01 is last at index 10.
        m_KenTopObjects = new List<WinnableObject>()
        {
            new WinnableObject("KenTop00Tex01InteractiveObject",                    false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("KenTop00Tex02InteractiveObject",                    false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("KenTop00Tex03InteractiveObject",                    false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("KenTop01Tex01InteractiveObject",                    false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("KenTop01Tex02InteractiveObject",                    false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("KenTop01Tex03InteractiveObject",                    false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("KenTop03Tex01InteractiveObject",                    false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("KenTop04Tex01InteractiveObject",                    false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("KenTop04Tex02InteractiveObject",                    false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("KenTop05Tex01InteractiveObject",                    false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("KenBathrobes01Tex01InteractiveObject",              false, GameEnums.eWinnableObjectStatus.PERMANENT),
        };
    }

    #endregion
}
