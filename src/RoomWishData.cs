/*
 * Holds static tables of which craftable objects each room wishes for and what each object needs.
 * GetCraftableObjectsPerRoom maps a room ID to object names, and GetCraftableObjectRequirements
 * maps such a name to its requirement groups, so callers can chain the two. Both lookups fall back
 * to a new empty list for unknown keys.
 */
using System.Collections.Generic;

public static class RoomWishData
{
    /// <summary>
    /// The kitchen wishes for Sandwich and PieCooked, both of which are keys in the requirements
    /// table; the bedroom entry is present but empty.
    /// </summary>
    private static readonly Dictionary<string, List<string>> CraftableObjectsWishPerRoom = new Dictionary<string, List<string>>
    {
        {GameConstants.HouseInfo.KITCHEN_ROOM_ID, new List<string> { "Sandwich", "PieCooked" }},
		{GameConstants.HouseInfo.RALVOVIK_BEDROOM_ROOM_ID, new List<string> { }}
    };

    /// <summary>
    /// Each object maps to a list of requirement groups: PieCooked has two groups (four items from
    /// Flour to Pie Crust, then sixteen fillings), and Sandwich has one group needing one Bread and
    /// two SlicedBread.
    /// </summary>
    private static readonly Dictionary<string, List<List<CraftableObjectRequirement>>> CraftableObjectsRequirements = new Dictionary<string, List<List<CraftableObjectRequirement>>>()
    {
        {"PieCooked", new List<List<CraftableObjectRequirement>>{ 
			new List<CraftableObjectRequirement>{new CraftableObjectRequirement("Flour", 1),  new CraftableObjectRequirement("Dough", 1), new CraftableObjectRequirement("Flat Dough", 1), new CraftableObjectRequirement("Pie Crust", 1)}, 
			new List<CraftableObjectRequirement>{
				new CraftableObjectRequirement("Apple", 1),  
				new CraftableObjectRequirement("Tomato", 1), 
				new CraftableObjectRequirement("SlicedTomato", 1), 
				new CraftableObjectRequirement("Banana", 1),
				new CraftableObjectRequirement("Orange", 1),
				new CraftableObjectRequirement("Strawberry", 1),
				new CraftableObjectRequirement("SteakCooked", 1),
				new CraftableObjectRequirement("SteakRaw", 1),
				new CraftableObjectRequirement("SlicedFishCooked", 1),
				new CraftableObjectRequirement("SlicedFishRaw", 1),
				new CraftableObjectRequirement("HoneyGlazedHam", 1),
				new CraftableObjectRequirement("GlazedHamSlice", 1),
				new CraftableObjectRequirement("Ham", 1),
				new CraftableObjectRequirement("HamSlice", 1),
				new CraftableObjectRequirement("FishRaw", 1),
				new CraftableObjectRequirement("FishCooked", 1)
			} 
		}},
		{"Sandwich", new List<List<CraftableObjectRequirement>>{ new List<CraftableObjectRequirement>{ new CraftableObjectRequirement("Bread", 1), new CraftableObjectRequirement("SlicedBread", 2)}}}
    };

    /// <summary>
    /// A hit returns the stored list itself, so changing it changes the static table; a miss
    /// returns a fresh empty list. A null roomID makes TryGetValue throw.
    /// </summary>
    public static List<string> GetCraftableObjectsPerRoom(string roomID)
    {
        List<string> craftableObjects;
        return CraftableObjectsWishPerRoom.TryGetValue(roomID, out craftableObjects) ? craftableObjects : new List<string>();
    }

    /// <summary>
    /// Same pattern as the room lookup: an unknown name such as "Bread" yields a new empty list,
    /// not null.
    /// </summary>
    public static List<List<CraftableObjectRequirement>> GetCraftableObjectRequirements(string objectName)
    {
        List<List<CraftableObjectRequirement>> requirements;
        return CraftableObjectsRequirements.TryGetValue(objectName, out requirements) ? requirements : new List<List<CraftableObjectRequirement>>();
    }

    public class CraftableObjectRequirement 
    {
        public string craftableObjectName;
        public int amountRequired;

        public CraftableObjectRequirement(string name, int amount)
        {
            craftableObjectName = name;
            amountRequired = amount;
        }
    }
}
