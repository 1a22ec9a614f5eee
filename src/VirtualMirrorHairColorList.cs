/*
 * Defines two parallel colour catalogues for hair, one of main colours and one of secondary
 * colours, each holding 26 WinnableObject entries built from a name, false and PERMANENT. A static
 * constructor fills both lists once, on first access to the class, and two static getters return
 * the shared list instances. Unlike the other catalogues, these lists are not split by character;
 * the same two lists serve every caller. Both lists run from 01 to 26 in order, so the entry at
 * index i in one list carries the same number as the entry at index i in the other.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Derives from MonoBehaviour but holds only static data, so nothing here depends on a component
/// instance or on Unity's update cycle.
/// </summary>
public class VirtualMirrorHairColorList : MonoBehaviour 
{
    /// <summary>
    /// Main colour entries, MainColor01 to MainColor26, stored in ascending order: index 0 holds 01
    /// and index 25 holds 26.
    /// </summary>
    protected static List<WinnableObject> m_HairMainColorObjects;
    /// <summary>
    /// Returns the live list rather than a copy, so a caller that adds or removes entries changes
    /// the list every other caller reads.
    /// </summary>
    public static List<WinnableObject> HairMainColorObjects {   get { return m_HairMainColorObjects; } }
    
    /// <summary>
    /// Secondary colour entries, with the same count of 26 and the same numbering as the main list.
    /// </summary>
    protected static List<WinnableObject> m_HairSecondaryColorObjects;
    /// <summary>
    /// Read-only property over the shared secondary list. Outside code cannot replace the
    /// reference, but it can still change the list's contents.
    /// </summary>
    public static List<WinnableObject> HairSecondaryColorObjects { get { return m_HairSecondaryColorObjects; } }
    /// <summary>
    /// C# runs this static constructor once per application domain, before any static member is
    /// used, so both getters return filled lists from the first read.
    /// </summary>
    static VirtualMirrorHairColorList()
    {
        // Built first, although neither list is read while the other is built, so swapping the two
        // assignments would change nothing. Entry n sits at index n - 1; for example, MainColor13
        // is at index 12.
        m_HairMainColorObjects = new List<WinnableObject>()
        {
            new WinnableObject("MainColor01InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("MainColor02InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("MainColor03InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("MainColor04InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("MainColor05InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("MainColor06InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("MainColor07InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("MainColor08InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("MainColor09InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("MainColor10InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("MainColor11InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("MainColor12InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("MainColor13InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("MainColor14InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("MainColor15InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("MainColor16InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("MainColor17InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("MainColor18InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("MainColor19InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("MainColor20InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("MainColor21InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("MainColor22InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("MainColor23InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("MainColor24InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("MainColor25InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("MainColor26InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
        };
            
        // Keep this list the same length and numbering as the main list. Adding MainColor27
        // without SecondaryColor27 would break the position match, leaving index 26 filled in the
        // main list but out of range here.
        m_HairSecondaryColorObjects = new List<WinnableObject>()
        {
            new WinnableObject("SecondaryColor01InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("SecondaryColor02InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("SecondaryColor03InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("SecondaryColor04InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("SecondaryColor05InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("SecondaryColor06InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("SecondaryColor07InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("SecondaryColor08InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("SecondaryColor09InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("SecondaryColor10InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("SecondaryColor11InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("SecondaryColor12InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("SecondaryColor13InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("SecondaryColor14InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("SecondaryColor15InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("SecondaryColor16InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("SecondaryColor17InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("SecondaryColor18InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("SecondaryColor19InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("SecondaryColor20InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("SecondaryColor21InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("SecondaryColor22InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("SecondaryColor23InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("SecondaryColor24InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("SecondaryColor25InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
            new WinnableObject("SecondaryColor26InteractiveObject", false, GameEnums.eWinnableObjectStatus.PERMANENT),
        };
    }
}
