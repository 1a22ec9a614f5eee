/*
 * Holds two fixed catalogues of wearable accessory entries, a Barbie list and a Ken list, which
 * the static constructor builds once and which read-only static properties expose. Each entry is a
 * WinnableObject created from a name string, the flag false and the status PERMANENT, so the name
 * is the only thing that differs between entries. Callers read the lists through the class itself
 * and need no component instance. The same two List objects are handed to every caller, so a
 * change made by one caller is seen by all the others.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Derives from MonoBehaviour but declares no instance members or Unity callbacks. All its data is
/// static, so attaching it to a GameObject adds nothing per object, and reading the lists does not
/// need it in a scene.
/// </summary>
public class VirtualMirrorAccessoriesList : MonoBehaviour 
{
    /// <summary>
    /// Backing list for WinnableObjects, which the static constructor assigns with 44 entries in
    /// the order written. Because the field is protected, a subclass could reassign it, and the
    /// property would then return that new list.
    /// </summary>
    protected static List<WinnableObject> m_AccessoryObjects;
    /// <summary>
    /// Returns the stored list reference itself, not a copy. With no setter, callers cannot replace
    /// the list, but they can still add, remove or reorder items, and that changes it for every
    /// later reader.
    /// </summary>
    public static List<WinnableObject> WinnableObjects { get { return m_AccessoryObjects; } }

    /// <summary>
    /// Backing list for KenWinnableObjects, which the static constructor fills with 3 glasses
    /// entries. It is kept separate from the Barbie list so the two sets never mix.
    /// </summary>
    protected static List<WinnableObject> m_KenAccessoryObjects;
    /// <summary>
    /// Follows the same sharing rule as WinnableObjects: every call returns the one Ken list
    /// instance.
    /// </summary>
    public static List<WinnableObject> KenWinnableObjects { get { return m_KenAccessoryObjects; } }

    /// <summary>
    /// C# runs this once, before the first access to any static member of the class, so the
    /// properties return the filled lists from the first read on. Entries keep the order written
    /// here, grouped by model and then by texture number; for example, Acc06 contributes Tex01 to
    /// Tex07, which is seven entries. Nothing checks names for duplicates, and List&lt;T&gt; would
    /// simply keep both. To add an item, add a line to the right list with the same false and
    /// PERMANENT arguments as its neighbours.
    /// </summary>
    static VirtualMirrorAccessoriesList()
    {
        //Barbie List
        m_AccessoryObjects = new List<WinnableObject>()
        {
            new WinnableObject("GlassesBarbie01InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("GlassesBarbie02InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("HatBarbie01InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("HatBarbie02InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("HatBarbie03InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Acc01_Tex01InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Acc01_Tex02InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Acc01_Tex03InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Acc01_Tex04InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Acc02_Tex01InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Acc02_Tex02InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Acc02_Tex03InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Acc02_Tex04InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Acc03_Tex01InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Acc03_Tex02InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Acc03_Tex03InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Acc03_Tex04InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Acc05_Tex01InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Acc05_Tex02InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Acc05_Tex03InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Acc05_Tex04InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Acc05_Tex05InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Acc06_Tex01InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Acc06_Tex02InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Acc06_Tex03InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Acc06_Tex04InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Acc06_Tex05InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Acc06_Tex06InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Acc06_Tex07InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Headphone02_Tex01InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Headphone02_Tex02InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Headphone02_Tex03InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Headphone03_Tex01InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Headphone03_Tex02InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Headphone03_Tex03InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Hat08_Tex01InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Hat08_Tex02InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Hat08_Tex03InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Hat09_Tex01InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Hat09_Tex02InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Hat09_Tex03InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Hat10_Tex01InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Hat10_Tex02InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Hat10_Tex03InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
        };
        
        //Ken List
        m_KenAccessoryObjects = new List<WinnableObject>()
        {
            new WinnableObject("KenGlasses01Tex01InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("KenGlasses01Tex02InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("KenGlasses02Tex01InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
        };
    }
}
