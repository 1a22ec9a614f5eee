/*
 * Keeps a fixed catalogue of crop seed entries and a matching list of their names, both built once
 * by the static constructor before any static member is first read. The constructor fills the
 * object list first. It then creates the name list and calls GenerateSeedList to copy the names
 * across, so SeedNames reflects the object list only as it stood at that moment.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public static class CropSeedsList
{
	#region Private properties
	/// <summary>
	/// This same instance is handed out by WinnableObjectList, so adding or removing entries
	/// through the getter changes it for every caller but leaves m_SeedNames unchanged.
	/// </summary>
	private static List<WinnableObject> m_SeedObjects;
	private static List<string> m_SeedNames;
	#endregion

	#region Public properties
	public static List<WinnableObject> WinnableObjectList { get { return m_SeedObjects; } }
	/// <summary>
	/// The getter returns the live list, which is filled once in the static constructor and never
	/// rebuilt.
	/// </summary>
	public static List<string> SeedNames { get { return m_SeedNames; } }
	#endregion

	static CropSeedsList ()
	{
		m_SeedObjects = new List<WinnableObject> ();
		// Every seed entry here passes false, CONSUMABLE, 0 and false. List order is insertion
		// order: TOMATO is at index 0 and CANDY_CANE at index 12.
		m_SeedObjects.Add (new WinnableObject ("GardenSeed_TOMATO", false, GameEnums.eWinnableObjectStatus.CONSUMABLE, 0, false));
		m_SeedObjects.Add (new WinnableObject ("GardenSeed_STRAWBERRY", false, GameEnums.eWinnableObjectStatus.CONSUMABLE, 0, false));
		m_SeedObjects.Add (new WinnableObject ("GardenSeed_BROCCOLI", false, GameEnums.eWinnableObjectStatus.CONSUMABLE, 0, false));
		m_SeedObjects.Add (new WinnableObject ("GardenSeed_GREEN_PEPPER", false, GameEnums.eWinnableObjectStatus.CONSUMABLE, 0, false));
		m_SeedObjects.Add (new WinnableObject ("GardenSeed_POTATO", false, GameEnums.eWinnableObjectStatus.CONSUMABLE, 0, false));
		m_SeedObjects.Add (new WinnableObject ("GardenSeed_CARROT", false, GameEnums.eWinnableObjectStatus.CONSUMABLE, 0, false));
		m_SeedObjects.Add (new WinnableObject ("GardenSeed_WATERMELON", false, GameEnums.eWinnableObjectStatus.CONSUMABLE, 0, false));
		m_SeedObjects.Add (new WinnableObject ("GardenSeed_CORN", false, GameEnums.eWinnableObjectStatus.CONSUMABLE, 0, false));
		m_SeedObjects.Add (new WinnableObject ("GardenSeed_LETTUCE", false, GameEnums.eWinnableObjectStatus.CONSUMABLE, 0, false));
		m_SeedObjects.Add (new WinnableObject ("GardenSeed_PINEAPPLE", false, GameEnums.eWinnableObjectStatus.CONSUMABLE, 0, false));
		m_SeedObjects.Add (new WinnableObject ("GardenSeed_CUCUMBER", false, GameEnums.eWinnableObjectStatus.CONSUMABLE, 0, false));
		m_SeedObjects.Add (new WinnableObject ("GardenSeed_COTTON_CANDY", false, GameEnums.eWinnableObjectStatus.CONSUMABLE, 0, false));
		m_SeedObjects.Add (new WinnableObject ("GardenSeed_CANDY_CANE", false, GameEnums.eWinnableObjectStatus.CONSUMABLE, 0, false));

		// The name list has to exist before GenerateSeedList runs, because that method adds to it
		// without a null check.
		m_SeedNames = new List<string> ();
		GenerateSeedList ();
	}

	static void GenerateSeedList()
	{
		foreach (WinnableObject winnableObject in m_SeedObjects)
		{
			// Skips null entries and names that are null or empty, keeps duplicates, and preserves
			// source order. All thirteen names above are non-empty, so SeedNames ends with
			// thirteen names, starting with "GardenSeed_TOMATO".
			if (winnableObject != null && !string.IsNullOrEmpty (winnableObject.WinnableObjectName))
			{
				m_SeedNames.Add (winnableObject.WinnableObjectName);
			}
		}
	}
}
