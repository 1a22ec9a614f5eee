/*
 * Holds nine tree seed entries as CONSUMABLE WinnableObject records, built once when the class is
 * first used. Each passes false, then 0 and false through the five-argument constructor, where the
 * protein list passes 99 in that position.
 */
using System.Collections.Generic;
using UnityEngine;

public class TreeSeedsList : MonoBehaviour
{
    // Here we give our Tree Seed Win Objects their unique Ids
    static protected List<WinnableObject> m_SeedObjects = new List<WinnableObject>
    {
        {new WinnableObject("GardenSeed_LEMON_TREE", false, GameEnums.eWinnableObjectStatus.CONSUMABLE, 0, false)},
        {new WinnableObject("GardenSeed_APPLE_TREE", false, GameEnums.eWinnableObjectStatus.CONSUMABLE, 0, false)},
        {new WinnableObject("GardenSeed_SWIRLY_LOLLIPOP_TREE", false, GameEnums.eWinnableObjectStatus.CONSUMABLE, 0, false)},
        {new WinnableObject("GardenSeed_BANANA_TREE", false, GameEnums.eWinnableObjectStatus.CONSUMABLE, 0, false)},
        {new WinnableObject("GardenSeed_ORANGE_TREE", false, GameEnums.eWinnableObjectStatus.CONSUMABLE, 0, false)},
        {new WinnableObject("GardenSeed_CHERRY_TREE", false, GameEnums.eWinnableObjectStatus.CONSUMABLE, 0, false)},
        {new WinnableObject("GardenSeed_KIWI_TREE", false, GameEnums.eWinnableObjectStatus.CONSUMABLE, 0, false)},
        {new WinnableObject("GardenSeed_MANGO_TREE", false, GameEnums.eWinnableObjectStatus.CONSUMABLE, 0, false)},
        {new WinnableObject("GardenSeed_GRAPE_TREE", false, GameEnums.eWinnableObjectStatus.CONSUMABLE, 0, false)}
    };

    /// <summary>
    /// Exposes the one static list by reference in initializer order, from the lemon seed at index
    /// 0 to the grape seed at index 8.
    /// </summary>
    static public List<WinnableObject> WinnableObjectList { get { return m_SeedObjects; } }
}
