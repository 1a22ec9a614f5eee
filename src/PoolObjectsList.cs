/*
 * The static constructor builds nine pool entries, all in the three-argument form with true and
 * LIMITED, and WinnableObjectList exposes them as the live list. The constructor runs once per
 * type, before first static use.
 */
using System.Collections.Generic;
using UnityEngine;

public class PoolObjectsList : MonoBehaviour
{
	#region Protected properties
	/// <summary>
	/// Protected static, so derived classes share this one list.
	/// </summary>
	protected static List<WinnableObject> m_PoolObjects;
	#endregion

	#region Public properties
	public static List<WinnableObject> WinnableObjectList { get { return m_PoolObjects; } }
	#endregion

	static PoolObjectsList ()
	{
		// Insertion order sets the indices: the five floaters take 0 to 4, then ToyBoat, Beachball
		// and the two pails take 5 to 8.
		m_PoolObjects = new List<WinnableObject> ();

		//Pool
		m_PoolObjects.Add (new WinnableObject ("FloaterDonut", true, GameEnums.eWinnableObjectStatus.LIMITED));
		m_PoolObjects.Add (new WinnableObject ("FloaterSimpleOrange", true, GameEnums.eWinnableObjectStatus.LIMITED));
		m_PoolObjects.Add (new WinnableObject ("FloaterSimplePurple", true, GameEnums.eWinnableObjectStatus.LIMITED));
		m_PoolObjects.Add (new WinnableObject ("FloaterUnicorn", true, GameEnums.eWinnableObjectStatus.LIMITED));
		m_PoolObjects.Add (new WinnableObject ("FloaterWhale", true, GameEnums.eWinnableObjectStatus.LIMITED));
		m_PoolObjects.Add (new WinnableObject ("ToyBoat", true, GameEnums.eWinnableObjectStatus.LIMITED));
		m_PoolObjects.Add (new WinnableObject ("Beachball", true, GameEnums.eWinnableObjectStatus.LIMITED));
		m_PoolObjects.Add (new WinnableObject ("DolphinWaterPail", true, GameEnums.eWinnableObjectStatus.LIMITED));
		m_PoolObjects.Add (new WinnableObject ("PinkWaterPail", true, GameEnums.eWinnableObjectStatus.LIMITED));
	}
}
