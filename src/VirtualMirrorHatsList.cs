/*
 * Builds two fixed catalogs of hat entries: twelve general ones and nine whose names start with
 * Ken. Each entry is a WinnableObject made from a name string, a false flag and
 * GameEnums.eWinnableObjectStatus.PERMANENT. The static constructor fills both lists once, and the
 * two static properties hand those same list objects to every caller.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Derives from MonoBehaviour but declares no instance members or Unity callbacks, so the data is
/// read through the class name and needs no component on any object.
/// </summary>
public class VirtualMirrorHatsList : MonoBehaviour
{
    #region - Members -

    /// <summary>
    /// Written only by the static constructor here; being protected static, a subclass could
    /// reassign it, and the properties would then return the new list.
    /// </summary>
    protected static List<WinnableObject> m_WinnableObjects;
    protected static List<WinnableObject> m_KenWinnableObjects;
    #endregion

    #region - Properties -

    /// <summary>
    /// Returns the live list rather than a copy, so an Add, Remove or reorder by any caller is seen
    /// by every other reader for the rest of the run.
    /// </summary>
    public static List<WinnableObject> WinnableObjects { get { return m_WinnableObjects; } }
    public static List<WinnableObject> KenWinnableObjects { get { return m_KenWinnableObjects; } }

    #endregion

    #region - Unity Methods -

    /// <summary>
    /// The runtime runs this once, before the first access to a static member of the type; if a
    /// WinnableObject constructor throws here, type initialization fails and later reads of these
    /// properties throw too.
    /// </summary>
    static VirtualMirrorHatsList()
    {
        m_WinnableObjects = new List<WinnableObject>()
        {
            new WinnableObject("Hat05_Tex01InteractiveObject",                  false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Hat05_Tex02InteractiveObject",                  false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Hat05_Tex03InteractiveObject",                  false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Hat05_Tex04InteractiveObject",                  false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Hat05_Tex05InteractiveObject",                  false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Hat06_Tex01InteractiveObject",                  false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Hat11_Tex01InteractiveObject",                  false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Hat11_Tex02InteractiveObject",                  false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Hat11_Tex03InteractiveObject",                  false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Hat12_Tex01InteractiveObject",                  false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Hat12_Tex02InteractiveObject",                  false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Hat12_Tex03InteractiveObject",                  false, GameEnums.eWinnableObjectStatus.PERMANENT),
        };

        // Entries keep their written order, so index 0 is KenHat01_Tex01 and index 8 is
        // KenHat08_Tex01; there is no KenHat07 entry, and appending new names at the end leaves
        // existing indices unchanged.
        m_KenWinnableObjects = new List<WinnableObject>()
        {
            new WinnableObject("KenHat01_Tex01InteractiveObject",               false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("KenHat01_Tex02InteractiveObject",               false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("KenHat02_Tex01InteractiveObject",               false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("KenHat02_Tex02InteractiveObject",               false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("KenHat03_Tex01InteractiveObject",               false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("KenHat04_Tex01InteractiveObject",               false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("KenHat05_Tex01InteractiveObject",               false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("KenHat06_Tex01InteractiveObject",               false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("KenHat08_Tex01InteractiveObject",               false, GameEnums.eWinnableObjectStatus.PERMANENT),
        };
    }

    #endregion
}
