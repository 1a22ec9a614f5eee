/*
 * The static constructor builds eighteen pet toy entries, all in the three-argument form with true
 * and LIMITED, and WinnableObjectList returns them as one live list shared by all callers. Because
 * the class keeps only static state, the list does not depend on any MonoBehaviour instance
 * existing.
 */
using System.Collections.Generic;
using UnityEngine;

public class PetToysList : MonoBehaviour
{
	#region Protected properties
	/// <summary>
	/// Protected static, so derived classes share this one list.
	/// </summary>
	protected static List<WinnableObject> m_PetToyObjects;
	#endregion

	#region Public properties
	/// <summary>
	/// Returns the list itself, so changes made through it are visible to every reader.
	/// </summary>
	public static List<WinnableObject> WinnableObjectList { get { return m_PetToyObjects; } }
	#endregion

	static PetToysList ()
	{
		m_PetToyObjects = new List<WinnableObject> ();

		// Indices follow insertion order: PetTent is 0, the three numbered beds are 1 to 3, and
		// the two Kong colours are 4 and 5.
		m_PetToyObjects.Add (new WinnableObject ("PetTent", true, GameEnums.eWinnableObjectStatus.LIMITED));
		m_PetToyObjects.Add (new WinnableObject ("PetBed01", true, GameEnums.eWinnableObjectStatus.LIMITED));
		m_PetToyObjects.Add (new WinnableObject ("PetBed02", true, GameEnums.eWinnableObjectStatus.LIMITED));
		m_PetToyObjects.Add (new WinnableObject ("PetBed03", true, GameEnums.eWinnableObjectStatus.LIMITED));
		m_PetToyObjects.Add (new WinnableObject ("PetKongBlue", true, GameEnums.eWinnableObjectStatus.LIMITED));
		m_PetToyObjects.Add (new WinnableObject ("PetKongPink", true, GameEnums.eWinnableObjectStatus.LIMITED));
		m_PetToyObjects.Add (new WinnableObject ("RockingPig", true, GameEnums.eWinnableObjectStatus.LIMITED));
		m_PetToyObjects.Add (new WinnableObject ("RockingUnicorn", true, GameEnums.eWinnableObjectStatus.LIMITED));
		m_PetToyObjects.Add (new WinnableObject ("PetBone", true, GameEnums.eWinnableObjectStatus.LIMITED));
		m_PetToyObjects.Add (new WinnableObject ("PetYarnBall", true, GameEnums.eWinnableObjectStatus.LIMITED));
		// The five sport ball colours sit together at indices 10 to 14, from Blue to Yellow.
		m_PetToyObjects.Add (new WinnableObject ("PetSportBallBlue", true, GameEnums.eWinnableObjectStatus.LIMITED));
		m_PetToyObjects.Add (new WinnableObject ("PetSportBallGreen", true, GameEnums.eWinnableObjectStatus.LIMITED));
		m_PetToyObjects.Add (new WinnableObject ("PetSportBallPink", true, GameEnums.eWinnableObjectStatus.LIMITED));
		m_PetToyObjects.Add (new WinnableObject ("PetSportBallPurple", true, GameEnums.eWinnableObjectStatus.LIMITED));
		m_PetToyObjects.Add (new WinnableObject ("PetSportBallYellow", true, GameEnums.eWinnableObjectStatus.LIMITED));
		// RubberDuck, RockingRudolph and RedSledPetBed close the list at 15, 16 and 17.
		m_PetToyObjects.Add (new WinnableObject ("RubberDuck", true, GameEnums.eWinnableObjectStatus.LIMITED));
		m_PetToyObjects.Add (new WinnableObject ("RockingRudolph", true, GameEnums.eWinnableObjectStatus.LIMITED));
		m_PetToyObjects.Add (new WinnableObject ("RedSledPetBed", true, GameEnums.eWinnableObjectStatus.LIMITED));
	}
}
