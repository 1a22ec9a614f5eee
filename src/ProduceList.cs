/*
 * The static constructor builds twenty-two produce entries, each with false, CONSUMABLE, 0 and
 * true, and WinnableObjectList returns the live list. These names do not follow the CropSeedsList
 * pattern. For example, "GardenSeed_POTATO" pairs with "PotatoRaw", "GardenSeed_CANDY_CANE" with
 * "CandyCaneFood", and "GardenSeed_PINEAPPLE" with "Pineapple_Whole", so no single string rule
 * turns a seed name into a produce name.
 */
using System.Collections.Generic;
using UnityEngine;

public class ProduceList : MonoBehaviour
{
	#region Protected properties
	/// <summary>
	/// Protected static, so one list is shared with any derived class.
	/// </summary>
	protected static List<WinnableObject> m_FoodObjects;
	#endregion

	#region Public methods
	/// <summary>
	/// Returns the same instance every time, so edits made through it persist for all callers.
	/// </summary>
	public static List<WinnableObject> WinnableObjectList { get { return m_FoodObjects; } }

	static ProduceList()
	{
		// The order is not alphabetical: Tomato at index 8 follows GreenPepper, and the last six
		// entries are not sorted. List<T>.BinarySearch would therefore need a sort first, while a
		// linear search works as is.
		m_FoodObjects = new List<WinnableObject> ();
		m_FoodObjects.Add (new WinnableObject ("Apple", false, GameEnums.eWinnableObjectStatus.CONSUMABLE, 0, true));
		m_FoodObjects.Add (new WinnableObject ("Banana", false, GameEnums.eWinnableObjectStatus.CONSUMABLE, 0, true));
		m_FoodObjects.Add (new WinnableObject ("Broccoli", false, GameEnums.eWinnableObjectStatus.CONSUMABLE, 0, true));
		m_FoodObjects.Add (new WinnableObject ("Carrot", false, GameEnums.eWinnableObjectStatus.CONSUMABLE, 0, true));
		m_FoodObjects.Add (new WinnableObject ("Cherries", false, GameEnums.eWinnableObjectStatus.CONSUMABLE, 0, true));
		m_FoodObjects.Add (new WinnableObject ("Corn", false, GameEnums.eWinnableObjectStatus.CONSUMABLE, 0, true));
		m_FoodObjects.Add (new WinnableObject ("Grapes", false, GameEnums.eWinnableObjectStatus.CONSUMABLE, 0, true));
		// "GreenPepper" and "Tomato" are the produce names for GardenSeed_GREEN_PEPPER and
		// GardenSeed_TOMATO; case and separators differ from the seed names.
		m_FoodObjects.Add (new WinnableObject ("GreenPepper", false, GameEnums.eWinnableObjectStatus.CONSUMABLE, 0, true));
		m_FoodObjects.Add (new WinnableObject ("Tomato", false, GameEnums.eWinnableObjectStatus.CONSUMABLE, 0, true));
		m_FoodObjects.Add (new WinnableObject ("Kiwi", false, GameEnums.eWinnableObjectStatus.CONSUMABLE, 0, true));
		m_FoodObjects.Add (new WinnableObject ("Lemon", false, GameEnums.eWinnableObjectStatus.CONSUMABLE, 0, true));
		m_FoodObjects.Add (new WinnableObject ("Lettuce", false, GameEnums.eWinnableObjectStatus.CONSUMABLE, 0, true));
		m_FoodObjects.Add (new WinnableObject ("Orange", false, GameEnums.eWinnableObjectStatus.CONSUMABLE, 0, true));
		// The name carries a "Raw" suffix, so stripping the seed prefix from "GardenSeed_POTATO"
		// does not produce this name.
		m_FoodObjects.Add (new WinnableObject ("PotatoRaw", false, GameEnums.eWinnableObjectStatus.CONSUMABLE, 0, true));
		m_FoodObjects.Add (new WinnableObject ("Strawberry", false, GameEnums.eWinnableObjectStatus.CONSUMABLE, 0, true));
		m_FoodObjects.Add (new WinnableObject ("Watermelon", false, GameEnums.eWinnableObjectStatus.CONSUMABLE, 0, true));
		m_FoodObjects.Add (new WinnableObject ("CottonCandy", false, GameEnums.eWinnableObjectStatus.CONSUMABLE, 0, true));
		// The name carries a "Food" suffix, unlike "CottonCandy" just above it.
		m_FoodObjects.Add (new WinnableObject ("CandyCaneFood", false, GameEnums.eWinnableObjectStatus.CONSUMABLE, 0, true));
		m_FoodObjects.Add (new WinnableObject ("Lollipop", false, GameEnums.eWinnableObjectStatus.CONSUMABLE, 0, true));
		// Pineapple and Mango carry a "_Whole" suffix; Cucumber, the last entry at index 21, has
		// no suffix.
		m_FoodObjects.Add (new WinnableObject ("Pineapple_Whole", false, GameEnums.eWinnableObjectStatus.CONSUMABLE, 0, true));
		m_FoodObjects.Add (new WinnableObject ("Mango_Whole", false, GameEnums.eWinnableObjectStatus.CONSUMABLE, 0, true));
		m_FoodObjects.Add (new WinnableObject ("Cucumber", false, GameEnums.eWinnableObjectStatus.CONSUMABLE, 0, true));

	}
	#endregion
}
