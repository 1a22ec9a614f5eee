/*
 * Holds the hairstyle catalogue, split into nine static lists: one for Barbie and one each for
 * Nikki, Daisy, Teresa, Renee, Ken, Chelsea, Skipper and Stacie. A static constructor fills all of
 * them once, and each list has a getter that returns its shared instance, so callers pick a
 * character's list and read entries from it. Each entry is a WinnableObject built from a name,
 * false and PERMANENT, so only the name varies.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A MonoBehaviour subclass with no instance members. The static lists exist whether or not any
/// component of this type is placed in a scene.
/// </summary>
public class VirtualMirrorHairList : MonoBehaviour 
{
    /// <summary>
    /// Barbie hairstyles, 5 entries, read through WinnableObjects.
    /// </summary>
    protected static List<WinnableObject> m_WinnableObjects;
    /// <summary>
    /// Returns the live list, so changes a caller makes persist for every later read.
    /// </summary>
    public static List<WinnableObject> WinnableObjects { get { return m_WinnableObjects; } }

    /// <summary>
    /// Nikki hairstyles, 3 entries.
    /// </summary>
    protected static List<WinnableObject> m_NikkiWinnableObjects;
    public static List<WinnableObject> NikkiWinnableObjects { get { return m_NikkiWinnableObjects; } }

    /// <summary>
    /// Daisy hairstyles, 3 entries. The first name, Hair04InteractiveObject, carries no character
    /// suffix, so a name alone does not show which list holds it.
    /// </summary>
    protected static List<WinnableObject> m_DaisyWinnableObjects;
    public static List<WinnableObject> DaisyWinnableObjects { get { return m_DaisyWinnableObjects; } }
    
    /// <summary>
    /// Teresa hairstyles, 4 entries. Hair05 comes after Hair28, so list order follows the written
    /// order, not the hair number.
    /// </summary>
    protected static List<WinnableObject> m_TeresaWinnableObjects;
    public static List<WinnableObject> TeresaWinnableObjects { get { return m_TeresaWinnableObjects; } }
    
    /// <summary>
    /// Renee hairstyles, 3 entries, with Hair11 between two names that carry the Renee suffix.
    /// </summary>
    protected static List<WinnableObject> m_ReneeWinnableObjects;
    public static List<WinnableObject> ReneeWinnableObjects { get { return m_ReneeWinnableObjects; } }

    /// <summary>
    /// Ken hairstyles, 3 entries, two of which are named MaleHair rather than Hair.
    /// </summary>
    protected static List<WinnableObject> m_KenWinnableObjects;
    public static List<WinnableObject> KenWinnableObjects { get { return m_KenWinnableObjects; } }
    
    /// <summary>
    /// Chelsea hairstyles, 3 entries, with Hair12 last even though its number is the lowest.
    /// </summary>
    protected static List<WinnableObject> m_ChelseaWinnableObjects;
    public static List<WinnableObject> ChelseaWinnableObjects { get { return m_ChelseaWinnableObjects; } }

    /// <summary>
    /// Skipper hairstyles, 3 entries, starting with the unsuffixed Hair02.
    /// </summary>
    protected static List<WinnableObject> m_SkipperWinnableObjects;
    public static List<WinnableObject> SkipperWinnableObjects { get { return m_SkipperWinnableObjects; } }
    
    /// <summary>
    /// Stacie hairstyles, 4 entries, Hair35 to Hair38 in ascending order.
    /// </summary>
    protected static List<WinnableObject> m_StacieWinnableObjects;
    public static List<WinnableObject> StacieWinnableObjects { get { return m_StacieWinnableObjects; } }
    
    /// <summary>
    /// Runs once, before any static member is first used, and assigns all nine lists in one pass,
    /// so no getter returns null after the class is first touched. Each line creates its own
    /// WinnableObject, so no instance is shared between lists, and no name in the shown lists
    /// appears twice. Nothing here checks that a name stays unique if lines are added, so a
    /// repeated name would simply produce a second entry.
    /// </summary>
    static VirtualMirrorHairList()
    {
        //Barbie List
        m_WinnableObjects = new List<WinnableObject>()
        {
            new WinnableObject("Hair01BarbieInteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Hair16InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Hair20InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Hair29BarbieInteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Hair33BarbieInteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT)
        };

        //Nikki List
        m_NikkiWinnableObjects = new List<WinnableObject>()
        {
            new WinnableObject("Hair06NikkiInteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Hair32NikkiInteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Hair34NikkiInteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT)
        };
            
        //Daisy List
        m_DaisyWinnableObjects = new List<WinnableObject>()
        {
            new WinnableObject("Hair04InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Hair09DaisyInteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Hair24DaisyInteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT)
        };
            
        //Teresa List
        m_TeresaWinnableObjects = new List<WinnableObject>()
        {
            new WinnableObject("Hair07TeresaInteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Hair21TeresaInteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Hair28TeresaInteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Hair05InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT)
        };
            
        //Renee List
        m_ReneeWinnableObjects = new List<WinnableObject>()
        {
            new WinnableObject("Hair10ReneeInteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Hair11InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Hair22ReneeInteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT)
        };

        //Ken List
        m_KenWinnableObjects = new List<WinnableObject>()
        {
            new WinnableObject("HairKen01InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("MaleHair03InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("MaleHair06InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
        };
            
        //Chelsea List
        m_ChelseaWinnableObjects = new List<WinnableObject>()
        {
            new WinnableObject("Hair25ChelseaInteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Hair26ChelseaInteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Hair12ChelseaInteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT)
        };
            
        //Skipper List
        m_SkipperWinnableObjects = new List<WinnableObject>()
        {
            new WinnableObject("Hair02InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Hair08SkipperInteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Hair30SkipperInteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT)
        };
            
        //Stacie List
        m_StacieWinnableObjects = new List<WinnableObject>()
        {
            new WinnableObject("Hair35StacieInteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Hair36StacieInteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Hair37StacieInteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("Hair38StacieInteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
        };
    }
}
