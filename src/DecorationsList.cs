/*
 * Builds the decoration catalogue in a static constructor, which runs once before
 * WinnableObjectList is first read, so readers see the complete list. All 58 entries use the
 * three-argument form with true as the second argument. The first 56 are LIMITED and only the last
 * two are PERMANENT. The class derives from MonoBehaviour, but its only state is a static field,
 * so the list belongs to the type and not to any component instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class DecorationsList : MonoBehaviour
{
	#region Protected properties
	/// <summary>
	/// Protected static, so derived classes read and write this one list; a static field in C# is
	/// not duplicated per subclass.
	/// </summary>
	protected static List<WinnableObject> m_DecorationObjects;
	#endregion

	#region Public properties
	/// <summary>
	/// Returns the live list with no copy, so any caller that adds, removes or reorders entries
	/// changes what every later reader sees.
	/// </summary>
	public static List<WinnableObject> WinnableObjectList { get { return m_DecorationObjects; } }
	#endregion

	static DecorationsList ()
	{
		// The list is created empty and then filled in the order of the Add calls below. That
		// order defines each entry's index: RoundWallClock is 0, WallJukebox is 11, and inserting
		// a line in the middle shifts every later index by one.
		m_DecorationObjects = new List<WinnableObject> ();

		m_DecorationObjects.Add (new WinnableObject ("RoundWallClock", true, GameEnums.eWinnableObjectStatus.LIMITED));
		m_DecorationObjects.Add (new WinnableObject ("SquareWallClock", true, GameEnums.eWinnableObjectStatus.LIMITED));
		m_DecorationObjects.Add (new WinnableObject ("WallClockCat", true, GameEnums.eWinnableObjectStatus.LIMITED));
		m_DecorationObjects.Add (new WinnableObject ("PaintingBirds1", true, GameEnums.eWinnableObjectStatus.LIMITED));
		m_DecorationObjects.Add (new WinnableObject ("PaintingBirds2", true, GameEnums.eWinnableObjectStatus.LIMITED));
		m_DecorationObjects.Add (new WinnableObject ("PhotoBarbie", true, GameEnums.eWinnableObjectStatus.LIMITED));
		m_DecorationObjects.Add (new WinnableObject ("MapWorld1", true, GameEnums.eWinnableObjectStatus.LIMITED));
		m_DecorationObjects.Add (new WinnableObject ("OceanSunset", true, GameEnums.eWinnableObjectStatus.LIMITED));
		m_DecorationObjects.Add (new WinnableObject ("PhotoHorse", true, GameEnums.eWinnableObjectStatus.LIMITED));
		m_DecorationObjects.Add (new WinnableObject ("MapWorld2", true, GameEnums.eWinnableObjectStatus.LIMITED));
		m_DecorationObjects.Add (new WinnableObject ("MapDreamtopia", true, GameEnums.eWinnableObjectStatus.LIMITED));
		m_DecorationObjects.Add (new WinnableObject ("WallJukebox", true, GameEnums.eWinnableObjectStatus.LIMITED));

		// The blank line above exists only in the source; the list has no sections. CandleSconce
		// simply continues at index 12 with the same arguments.
		m_DecorationObjects.Add (new WinnableObject ("CandleSconce", true, GameEnums.eWinnableObjectStatus.LIMITED));
		m_DecorationObjects.Add (new WinnableObject ("WallShelfLong", true, GameEnums.eWinnableObjectStatus.LIMITED));
		m_DecorationObjects.Add (new WinnableObject ("WallShelfSmall", true, GameEnums.eWinnableObjectStatus.LIMITED));
		m_DecorationObjects.Add (new WinnableObject ("DeskLamp", true, GameEnums.eWinnableObjectStatus.LIMITED));
		// DeskLamp4 is added before DeskLamp3, so the list does not follow the numeric suffix:
		// DeskLamp2 is 16, DeskLamp4 is 17 and DeskLamp3 is 18.
		m_DecorationObjects.Add (new WinnableObject ("DeskLamp2", true, GameEnums.eWinnableObjectStatus.LIMITED));
		m_DecorationObjects.Add (new WinnableObject ("DeskLamp4", true, GameEnums.eWinnableObjectStatus.LIMITED));
		m_DecorationObjects.Add (new WinnableObject ("DeskLamp3", true, GameEnums.eWinnableObjectStatus.LIMITED));
		m_DecorationObjects.Add (new WinnableObject ("FloorLamp1", true, GameEnums.eWinnableObjectStatus.LIMITED));
		m_DecorationObjects.Add (new WinnableObject ("FloorLamp2", true, GameEnums.eWinnableObjectStatus.LIMITED));
		m_DecorationObjects.Add (new WinnableObject ("FloorLamp3", true, GameEnums.eWinnableObjectStatus.LIMITED));
		m_DecorationObjects.Add (new WinnableObject ("FloorLamp4", true, GameEnums.eWinnableObjectStatus.LIMITED));
		// The WallLamp1 colour variants are not adjacent: Grey is at 23, WallLamp2 sits at 24,
		// then Pink is at 25 and Green at 26.
		m_DecorationObjects.Add (new WinnableObject ("WallLamp1Grey", true, GameEnums.eWinnableObjectStatus.LIMITED));
		m_DecorationObjects.Add (new WinnableObject ("WallLamp2", true, GameEnums.eWinnableObjectStatus.LIMITED));
		m_DecorationObjects.Add (new WinnableObject ("WallLamp1Pink", true, GameEnums.eWinnableObjectStatus.LIMITED));
		m_DecorationObjects.Add (new WinnableObject ("WallLamp1Green", true, GameEnums.eWinnableObjectStatus.LIMITED));
		m_DecorationObjects.Add (new WinnableObject ("WallLamp3", true, GameEnums.eWinnableObjectStatus.LIMITED));
		m_DecorationObjects.Add (new WinnableObject ("WallLamp4", true, GameEnums.eWinnableObjectStatus.LIMITED));
		// Plants and vases come in runs of three with ascending suffixes, from SmallPlant1 at 29
		// through WallPlant3 at 43.
		m_DecorationObjects.Add (new WinnableObject ("SmallPlant1", true, GameEnums.eWinnableObjectStatus.LIMITED));
		m_DecorationObjects.Add (new WinnableObject ("SmallPlant2", true, GameEnums.eWinnableObjectStatus.LIMITED));
		m_DecorationObjects.Add (new WinnableObject ("SmallPlant3", true, GameEnums.eWinnableObjectStatus.LIMITED));
		m_DecorationObjects.Add (new WinnableObject ("MediumPlant1", true, GameEnums.eWinnableObjectStatus.LIMITED));
		m_DecorationObjects.Add (new WinnableObject ("MediumPlant2", true, GameEnums.eWinnableObjectStatus.LIMITED));
		m_DecorationObjects.Add (new WinnableObject ("MediumPlant3", true, GameEnums.eWinnableObjectStatus.LIMITED));
		m_DecorationObjects.Add (new WinnableObject ("FlowerVase1", true, GameEnums.eWinnableObjectStatus.LIMITED));
		m_DecorationObjects.Add (new WinnableObject ("FlowerVase2", true, GameEnums.eWinnableObjectStatus.LIMITED));
		m_DecorationObjects.Add (new WinnableObject ("FlowerVase3", true, GameEnums.eWinnableObjectStatus.LIMITED));
		m_DecorationObjects.Add (new WinnableObject ("TallPlant1", true, GameEnums.eWinnableObjectStatus.LIMITED));
		m_DecorationObjects.Add (new WinnableObject ("TallPlant2", true, GameEnums.eWinnableObjectStatus.LIMITED));
		m_DecorationObjects.Add (new WinnableObject ("TallPlant3", true, GameEnums.eWinnableObjectStatus.LIMITED));
		m_DecorationObjects.Add (new WinnableObject ("WallPlant1", true, GameEnums.eWinnableObjectStatus.LIMITED));
		m_DecorationObjects.Add (new WinnableObject ("WallPlant2", true, GameEnums.eWinnableObjectStatus.LIMITED));
		m_DecorationObjects.Add (new WinnableObject ("WallPlant3", true, GameEnums.eWinnableObjectStatus.LIMITED));
		// TeaPot through CandleTrio fill indices 44 to 55, ending the LIMITED entries.
		m_DecorationObjects.Add (new WinnableObject ("TeaPot", true, GameEnums.eWinnableObjectStatus.LIMITED));
		m_DecorationObjects.Add (new WinnableObject ("TeaPotChelsea", true, GameEnums.eWinnableObjectStatus.LIMITED));
		m_DecorationObjects.Add (new WinnableObject ("Toaster", true, GameEnums.eWinnableObjectStatus.LIMITED));
		m_DecorationObjects.Add (new WinnableObject ("DeskClock", true, GameEnums.eWinnableObjectStatus.LIMITED));
		m_DecorationObjects.Add (new WinnableObject ("FishBowl", true, GameEnums.eWinnableObjectStatus.LIMITED));
		m_DecorationObjects.Add (new WinnableObject ("TurtleAquarium", true, GameEnums.eWinnableObjectStatus.LIMITED));
		m_DecorationObjects.Add (new WinnableObject ("PotPourri", true, GameEnums.eWinnableObjectStatus.LIMITED));
		m_DecorationObjects.Add (new WinnableObject ("CandleBowl", true, GameEnums.eWinnableObjectStatus.LIMITED));
		m_DecorationObjects.Add (new WinnableObject ("CandleDIY", true, GameEnums.eWinnableObjectStatus.LIMITED));
		m_DecorationObjects.Add (new WinnableObject ("CandleSmallRound", true, GameEnums.eWinnableObjectStatus.LIMITED));
		m_DecorationObjects.Add (new WinnableObject ("CandleStick", true, GameEnums.eWinnableObjectStatus.LIMITED));
		m_DecorationObjects.Add (new WinnableObject ("CandleTrio", true, GameEnums.eWinnableObjectStatus.LIMITED));

		// These are the only PERMANENT entries in this catalogue, at indices 56 and 57 of 58.
		// Nothing checks for duplicate names, so adding an existing name again would create a
		// second entry.
		m_DecorationObjects.Add (new WinnableObject ("BlueBunnyEars", true, GameEnums.eWinnableObjectStatus.PERMANENT));
		m_DecorationObjects.Add (new WinnableObject ("PinkBunnyEars", true, GameEnums.eWinnableObjectStatus.PERMANENT));
	}
}
