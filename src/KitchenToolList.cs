/*
 * The static constructor builds seven PERMANENT kitchen tool entries in the three-argument form,
 * all with false as the second argument. WinnableObjectList returns that live list. The region
 * labelled as methods holds both the property and the constructor.
 */
using System.Collections.Generic;
using UnityEngine;

public class KitchenToolList : MonoBehaviour
{
	#region Protected properties
	/// <summary>
	/// Protected static, so derived classes share the same list.
	/// </summary>
	protected static List<WinnableObject> m_ToolObjects;
	#endregion

	#region Public methods
	public static List<WinnableObject> WinnableObjectList { get { return m_ToolObjects; } }


	static KitchenToolList()
	{
		m_ToolObjects = new List<WinnableObject> ();

		// Insertion order sets the indices, from SmallKnife at 0 to Saucepan at 6.
		m_ToolObjects.Add (new WinnableObject ("SmallKnife", false, GameEnums.eWinnableObjectStatus.PERMANENT));
		m_ToolObjects.Add (new WinnableObject ("RollingPin", false, GameEnums.eWinnableObjectStatus.PERMANENT));
		m_ToolObjects.Add (new WinnableObject ("MuffinTray", false, GameEnums.eWinnableObjectStatus.PERMANENT));
		m_ToolObjects.Add (new WinnableObject ("PieTray", false, GameEnums.eWinnableObjectStatus.PERMANENT));
		m_ToolObjects.Add (new WinnableObject ("CookingPan", false, GameEnums.eWinnableObjectStatus.PERMANENT));
		m_ToolObjects.Add (new WinnableObject ("SquareCookingPan", false, GameEnums.eWinnableObjectStatus.PERMANENT));
		m_ToolObjects.Add (new WinnableObject ("Saucepan", false, GameEnums.eWinnableObjectStatus.PERMANENT));
	}
	#endregion
}
