/*
 * The static constructor builds a one-entry list, "Fridge0", LIMITED with true, which
 * WinnableObjectList returns as a live, shared list.
 */
using System.Collections.Generic;
using UnityEngine;

public class OutOfTrayList : MonoBehaviour
{
	#region Protected properties
	protected static List<WinnableObject> m_OutOfTrayObjects;
	#endregion

	#region Public properties
	public static List<WinnableObject> WinnableObjectList { get { return m_OutOfTrayObjects; } }
	#endregion

	static OutOfTrayList ()
	{
		m_OutOfTrayObjects = new List<WinnableObject> ();

		//Fridge0
		m_OutOfTrayObjects.Add (new WinnableObject ("Fridge0", true, GameEnums.eWinnableObjectStatus.LIMITED));
	}
}
