/*
 * Builds a fixed list of consumable WinnableObject entries once, in a static constructor, and
 * exposes that single list through a static property so every reader shares the same instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class BakeryList : MonoBehaviour
{
    /// <summary>
    /// Returns the list itself rather than a copy, so an Add or Remove made through it is seen by
    /// every other reader.
    /// </summary>
    public static List<WinnableObject> WinnableObjectList => m_BakeryObjects;
    
    protected static List<WinnableObject> m_BakeryObjects;

    /// <summary>
    /// Runs once, before the first access to any static member of the class, so the list is
    /// complete by the time WinnableObjectList is read.
    /// </summary>
    static BakeryList()
    {
        List<WinnableObject> bakeryObjects = new List<WinnableObject>();

        bakeryObjects.Add(new WinnableObject("Cheese", false, GameEnums.eWinnableObjectStatus.CONSUMABLE, 1));
        bakeryObjects.Add(new WinnableObject("MilkCarton", false, GameEnums.eWinnableObjectStatus.CONSUMABLE, 1));
        bakeryObjects.Add(new WinnableObject("Butter", false, GameEnums.eWinnableObjectStatus.CONSUMABLE, 1));
        // Every entry given 0 as its fourth argument also passes a fifth argument of true; the
        // entries given 1 or 3 leave that argument out.
        bakeryObjects.Add(new WinnableObject("Dough", false, GameEnums.eWinnableObjectStatus.CONSUMABLE, 0, true));
        bakeryObjects.Add(new WinnableObject("FlatDough", false, GameEnums.eWinnableObjectStatus.CONSUMABLE, 0, true));
        bakeryObjects.Add(new WinnableObject("BlankCookedPasta", false, GameEnums.eWinnableObjectStatus.CONSUMABLE, 0, true));
        bakeryObjects.Add(new WinnableObject("Bread", false, GameEnums.eWinnableObjectStatus.CONSUMABLE, 1));
        bakeryObjects.Add(new WinnableObject("RiceBall", false, GameEnums.eWinnableObjectStatus.CONSUMABLE, 0, true));
        bakeryObjects.Add(new WinnableObject("BurgerBunBottom", false, GameEnums.eWinnableObjectStatus.CONSUMABLE, 3));
        bakeryObjects.Add(new WinnableObject("BurgerBunTop", false, GameEnums.eWinnableObjectStatus.CONSUMABLE, 3));
        bakeryObjects.Add(new WinnableObject("HotDogBreadRaw", false, GameEnums.eWinnableObjectStatus.CONSUMABLE, 3));
        bakeryObjects.Add(new WinnableObject("OrangeJuiceCarton", false, GameEnums.eWinnableObjectStatus.CONSUMABLE, 1));

        m_BakeryObjects = bakeryObjects;
    }
}
