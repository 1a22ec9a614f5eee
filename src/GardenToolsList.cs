/*
 * The static constructor builds four gardening entries: three PERMANENT tools in the
 * three-argument form, and GardenFertilizer as the one CONSUMABLE entry in the five-argument form.
 */
using System.Collections.Generic;
using UnityEngine;

public class GardenToolsList : MonoBehaviour
{
	#region Protected properties
	protected static List<WinnableObject> m_WinnableObjects;
	#endregion

	#region Public properties
	/// <summary>
	/// This property is named WinnableObjectsList, with an extra "s" compared with the other
	/// catalogues, so code written for the other name will not compile against this class.
	/// </summary>
	public static List<WinnableObject> WinnableObjectsList { get { return m_WinnableObjects; } }

	static GardenToolsList ()
	{
		m_WinnableObjects = new List<WinnableObject> ();

		//Gardening Tools
		m_WinnableObjects.Add (new WinnableObject ("GardenShovel", false, GameEnums.eWinnableObjectStatus.PERMANENT));
		m_WinnableObjects.Add (new WinnableObject ("GardenWateringCan", false, GameEnums.eWinnableObjectStatus.PERMANENT));
		// The only five-argument entry in this list, passing 0 and true, at index 2 between the
		// watering can and the axe.
		m_WinnableObjects.Add (new WinnableObject ("GardenFertilizer", false, GameEnums.eWinnableObjectStatus.CONSUMABLE, 0, true));
		m_WinnableObjects.Add (new WinnableObject ("GardenAxe", false, GameEnums.eWinnableObjectStatus.PERMANENT));
	}
	#endregion
}
