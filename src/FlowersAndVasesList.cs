/*
 * The static constructor builds nineteen LIMITED entries, all with true as the last argument: ten
 * flowers first, then nine vases. The flowers all pass false and 0. Among the vases, SmallVase1
 * and MediumVase2 pass false and 1, and the other seven pass true and 0. WinnableObjectList
 * returns the live list.
 */
using System.Collections.Generic;
using UnityEngine;

public class FlowersAndVasesList : MonoBehaviour
{
	#region Protected properties
	/// <summary>
	/// Protected static, so derived classes share this one list rather than getting their own.
	/// </summary>
	protected static List<WinnableObject> m_FlowerAndVaseObjects;
	#endregion

	#region Public properties
	/// <summary>
	/// Hands out the same list instance, so callers that modify it affect every other reader.
	/// </summary>
	public static List<WinnableObject> WinnableObjectList { get { return m_FlowerAndVaseObjects; } }

	#endregion
	static FlowersAndVasesList ()
	{
		// The flowers take indices 0 to 9 in alphabetical order, from Anemone to Tulip. The vases
		// take 10 to 18, from SmallVase1 to LargeVase3.
		m_FlowerAndVaseObjects = new List<WinnableObject> ();

		m_FlowerAndVaseObjects.Add (new WinnableObject ("Anemone", false, GameEnums.eWinnableObjectStatus.LIMITED, 0, true));
		m_FlowerAndVaseObjects.Add (new WinnableObject ("BirdOfParadise", false, GameEnums.eWinnableObjectStatus.LIMITED, 0, true));
		m_FlowerAndVaseObjects.Add (new WinnableObject ("Fuschia", false, GameEnums.eWinnableObjectStatus.LIMITED, 0, true));
		m_FlowerAndVaseObjects.Add (new WinnableObject ("Gerbera", false, GameEnums.eWinnableObjectStatus.LIMITED, 0, true));
		m_FlowerAndVaseObjects.Add (new WinnableObject ("Lavender", false, GameEnums.eWinnableObjectStatus.LIMITED, 0, true));
		m_FlowerAndVaseObjects.Add (new WinnableObject ("Lilies", false, GameEnums.eWinnableObjectStatus.LIMITED, 0, true));
		m_FlowerAndVaseObjects.Add (new WinnableObject ("Orchid", false, GameEnums.eWinnableObjectStatus.LIMITED, 0, true));
		m_FlowerAndVaseObjects.Add (new WinnableObject ("Rose", false, GameEnums.eWinnableObjectStatus.LIMITED, 0, true));
		m_FlowerAndVaseObjects.Add (new WinnableObject ("Sunflower", false, GameEnums.eWinnableObjectStatus.LIMITED, 0, true));
		m_FlowerAndVaseObjects.Add (new WinnableObject ("Tulip", false, GameEnums.eWinnableObjectStatus.LIMITED, 0, true));
		// SmallVase1 is one of only two vases that pass false with a fourth value of 1;
		// MediumVase2 at index 14 is the other.
		m_FlowerAndVaseObjects.Add (new WinnableObject ("SmallVase1", false, GameEnums.eWinnableObjectStatus.LIMITED, 1, true));
		// The remaining vases pass true and 0, the reverse pairing of SmallVase1 and MediumVase2.
		// Changing one entry's pair affects only that entry.
		m_FlowerAndVaseObjects.Add (new WinnableObject ("SmallVase2", true, GameEnums.eWinnableObjectStatus.LIMITED, 0, true));
		m_FlowerAndVaseObjects.Add (new WinnableObject ("SmallVase3", true, GameEnums.eWinnableObjectStatus.LIMITED, 0, true));
		m_FlowerAndVaseObjects.Add (new WinnableObject ("MediumVase1", true, GameEnums.eWinnableObjectStatus.LIMITED, 0, true));
		m_FlowerAndVaseObjects.Add (new WinnableObject ("MediumVase2", false, GameEnums.eWinnableObjectStatus.LIMITED, 1, true));
		m_FlowerAndVaseObjects.Add (new WinnableObject ("MediumVase3", true, GameEnums.eWinnableObjectStatus.LIMITED, 0, true));
		m_FlowerAndVaseObjects.Add (new WinnableObject ("LargeVase1", true, GameEnums.eWinnableObjectStatus.LIMITED, 0, true));
		m_FlowerAndVaseObjects.Add (new WinnableObject ("LargeVase2", true, GameEnums.eWinnableObjectStatus.LIMITED, 0, true));
		m_FlowerAndVaseObjects.Add (new WinnableObject ("LargeVase3", true, GameEnums.eWinnableObjectStatus.LIMITED, 0, true));

	}
}
