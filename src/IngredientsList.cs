/*
 * The static constructor builds sixteen CONSUMABLE ingredient entries, all with false as the
 * second argument. Fifteen of them pass false last, with a fourth value of 2, 1 or 5. ChocolateBar
 * alone passes 0 and true. WinnableObjectList returns the live, shared list.
 */
using System.Collections.Generic;
using UnityEngine;

public class IngredientsList : MonoBehaviour
{
	#region Protected properties
	/// <summary>
	/// Protected static, so one list serves this class and any derived class.
	/// </summary>
	protected static List<WinnableObject> m_IngredientsObjects;
	#endregion

	#region Public properties
	/// <summary>
	/// The getter exposes the list itself, not a copy.
	/// </summary>
	public static List<WinnableObject> WinnableObjectList { get { return m_IngredientsObjects; } }

	#endregion

	static IngredientsList()
	{
		m_IngredientsObjects = new List<WinnableObject> ();

		// The first six entries, Flour through Sugar at indices 0 to 5, pass 2 as the fourth
		// argument.
		m_IngredientsObjects.Add (new WinnableObject ("Flour",false,GameEnums.eWinnableObjectStatus.CONSUMABLE, 2, false));
		m_IngredientsObjects.Add (new WinnableObject ("Noodles",false,GameEnums.eWinnableObjectStatus.CONSUMABLE, 2, false));
		m_IngredientsObjects.Add (new WinnableObject ("HoneyJar",false,GameEnums.eWinnableObjectStatus.CONSUMABLE, 2, false));
		m_IngredientsObjects.Add (new WinnableObject ("RiceBag",false,GameEnums.eWinnableObjectStatus.CONSUMABLE, 2, false));
		m_IngredientsObjects.Add (new WinnableObject ("PopcornPack",false,GameEnums.eWinnableObjectStatus.CONSUMABLE, 2, false));
		m_IngredientsObjects.Add (new WinnableObject ("Sugar",false,GameEnums.eWinnableObjectStatus.CONSUMABLE, 2, false));
		// The spices, sprinkles and bottled condiments pass 1. That makes eight entries with 1,
		// against six with 2.
		m_IngredientsObjects.Add (new WinnableObject ("OreganoSpices",false,GameEnums.eWinnableObjectStatus.CONSUMABLE, 1, false));
		m_IngredientsObjects.Add (new WinnableObject ("PaprikaSpices",false,GameEnums.eWinnableObjectStatus.CONSUMABLE, 1, false));
		m_IngredientsObjects.Add (new WinnableObject ("TurmericSpices",false,GameEnums.eWinnableObjectStatus.CONSUMABLE, 1, false));
		m_IngredientsObjects.Add (new WinnableObject ("Pepper",false,GameEnums.eWinnableObjectStatus.CONSUMABLE, 1, false));
		m_IngredientsObjects.Add (new WinnableObject ("Salt",false,GameEnums.eWinnableObjectStatus.CONSUMABLE, 1, false));
		// CocoaPowder, at index 11, is the only entry that passes 5.
		m_IngredientsObjects.Add (new WinnableObject ("CocoaPowder",false,GameEnums.eWinnableObjectStatus.CONSUMABLE, 5, false));
		m_IngredientsObjects.Add (new WinnableObject ("CandySprinkles",false,GameEnums.eWinnableObjectStatus.CONSUMABLE, 1, false));
		m_IngredientsObjects.Add (new WinnableObject ("KetchupBottle",false,GameEnums.eWinnableObjectStatus.CONSUMABLE, 1, false));
		m_IngredientsObjects.Add (new WinnableObject ("MustardBottle",false,GameEnums.eWinnableObjectStatus.CONSUMABLE, 1, false));
		// ChocolateBar, the last entry at index 15, uses the 0 and true pairing that every
		// ProduceList entry uses instead of the ingredient pattern.
		m_IngredientsObjects.Add (new WinnableObject ("ChocolateBar",false,GameEnums.eWinnableObjectStatus.CONSUMABLE, 0, true));
	}
}
