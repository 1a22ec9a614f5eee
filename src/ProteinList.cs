/*
 * Holds ten protein entries as CONSUMABLE WinnableObject records. Each is built with the
 * five-argument constructor, passing false, then 99 and false after the status. The tree seed list
 * passes 0 in that same position instead.
 */
using System.Collections.Generic;
using UnityEngine;

public class ProteinList : MonoBehaviour
{
    // Here we give our Protein Win Objects their unique Ids
    static protected List<WinnableObject> m_ProteinObjects = new List<WinnableObject>
    {
        {new WinnableObject("Egg", false, GameEnums.eWinnableObjectStatus.CONSUMABLE, 99, false)},
        {new WinnableObject("FishRaw", false, GameEnums.eWinnableObjectStatus.CONSUMABLE, 99, false)},
        {new WinnableObject("Ham", false, GameEnums.eWinnableObjectStatus.CONSUMABLE, 99, false)},
        {new WinnableObject("SausageRaw", false, GameEnums.eWinnableObjectStatus.CONSUMABLE, 99, false)},
        {new WinnableObject("Pepperoni", false, GameEnums.eWinnableObjectStatus.CONSUMABLE, 99, false)},
        {new WinnableObject("GroundBeef_Raw", false, GameEnums.eWinnableObjectStatus.CONSUMABLE, 99, false)},
        {new WinnableObject("SteakRaw", false, GameEnums.eWinnableObjectStatus.CONSUMABLE, 99, false)},
        {new WinnableObject("WholeTurkey_Raw", false, GameEnums.eWinnableObjectStatus.CONSUMABLE, 99, false)},
        {new WinnableObject("Drumstick_Raw", false, GameEnums.eWinnableObjectStatus.CONSUMABLE, 99, false)},
        {new WinnableObject("TofuWhole", false, GameEnums.eWinnableObjectStatus.CONSUMABLE, 99, false)}
    };

    /// <summary>
    /// Returns the shared static list itself, so changes made through it reach every caller.
    /// </summary>
    static public List<WinnableObject> WinnableObjectList { get { return m_ProteinObjects; } }
}
