/*
 * The static constructor fills a list of ten flower seed entries, and WinnableObjectList returns
 * that live, shared list. Every entry passes the same values: false, CONSUMABLE, 0 and false.
 * Unlike CropSeedsList, no separate name list is built here, so names are only reachable through
 * each entry.
 */
using System.Collections.Generic;
using UnityEngine;

public class FlowerSeedsList : MonoBehaviour
{
	#region Protected properties
	/// <summary>
	/// Protected static, so the single list is shared with any derived class and filled once per
	/// type.
	/// </summary>
	protected static List<WinnableObject> m_SeedObjects;
	#endregion

	#region Public properties
	/// <summary>
	/// No copy is made, so changes made through this getter are seen by all later readers.
	/// </summary>
	public static List<WinnableObject> WinnableObjectList { get { return m_SeedObjects; } }
	#endregion

	static  FlowerSeedsList ()
	{
		// Entries keep insertion order, from SUNFLOWER at index 0 to GERBERA at index 9.
		m_SeedObjects = new List<WinnableObject> ();
		//Flower seeds
		m_SeedObjects.Add (new WinnableObject ("GardenSeed_SUNFLOWER", false, GameEnums.eWinnableObjectStatus.CONSUMABLE, 0, false));
		m_SeedObjects.Add (new WinnableObject ("GardenSeed_TULIP", false, GameEnums.eWinnableObjectStatus.CONSUMABLE, 0, false));
		m_SeedObjects.Add (new WinnableObject ("GardenSeed_ROSE", false, GameEnums.eWinnableObjectStatus.CONSUMABLE, 0, false));
		m_SeedObjects.Add (new WinnableObject ("GardenSeed_LILIES", false, GameEnums.eWinnableObjectStatus.CONSUMABLE, 0, false));
		m_SeedObjects.Add (new WinnableObject ("GardenSeed_BIRD_OF_PARADISE", false, GameEnums.eWinnableObjectStatus.CONSUMABLE, 0, false));
		m_SeedObjects.Add (new WinnableObject ("GardenSeed_ANEMONE", false, GameEnums.eWinnableObjectStatus.CONSUMABLE, 0, false));
		m_SeedObjects.Add (new WinnableObject ("GardenSeed_ORCHID", false, GameEnums.eWinnableObjectStatus.CONSUMABLE, 0, false));
		m_SeedObjects.Add (new WinnableObject ("GardenSeed_LAVENDER", false, GameEnums.eWinnableObjectStatus.CONSUMABLE, 0, false));
		m_SeedObjects.Add (new WinnableObject ("GardenSeed_FUSCHIA", false, GameEnums.eWinnableObjectStatus.CONSUMABLE, 0, false));
		m_SeedObjects.Add (new WinnableObject ("GardenSeed_GERBERA", false, GameEnums.eWinnableObjectStatus.CONSUMABLE, 0, false));
	}
}
