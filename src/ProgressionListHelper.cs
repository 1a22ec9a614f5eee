/*
 * A static catalogue of item-name lists: a fixed gift progression, a tray display order, rare,
 * legendary and life-event-exclusive decoration tiers, printable foods, and furniture keyed by
 * room id. Every collection is built once, when the type is first used. Each is exposed through a
 * property that returns the stored instance, so a change made by any caller is seen by all later
 * readers. No member here computes over the lists, so their meaning lies entirely in the exact,
 * case-sensitive strings and, where it matters, their order.
 */
using System.Collections.Generic;
using UnityEngine;

public static class ProgressionListHelper
{
#region Constants
	private const string GIFT_PROGRESSION_LIST_CONFIGURATIONS_KEY = "FixedGiftProgression";
	private const int GIFT_PROGRESSION_LIST_DEFAULT_INDEX = 16;

	public const float LEGENDARY_GIFT_RARITY = 10.0f;
	public const float RARE_GIFT_RARITY = 30.0f;
#endregion
#region Variables
	/// <summary>
	/// Fixed sequence of 28 item names, public and mutable, and returned as the same instance by
	/// FixedProgressionList. From start to end, entries starting with Wallpaper_ come in pairs that
	/// alternate with pairs of other names. Several of the non-wallpaper names, such as Toaster,
	/// PortableOrangeRadio, RockingPig and WallJukebox, are also in DecorationLegendary, and TeaPot
	/// is in DecorationRare.
	/// </summary>
	public static List<string> m_GiftProgressionList = new List<string>
	{
		"Wallpaper_Stripes_Large_01",
		"Wallpaper_db1385",
		"RoundWallClock",
		"Toaster",
		"Wallpaper_ZigZag_01",
		"Wallpaper_ff7400",
		"PortableOrangeRadio",
		"PhotoBarbie",
		"Wallpaper_FloorWoodColo01",
		"Wallpaper_f4f63c",
		"TeaPot",
		"WallLamp1Pink",
		"Wallpaper_Dots_bedsheet",
		"Wallpaper_25b6a7",
		"RecordPlayerPlantPattern",
		"PaintingBirds2",
		"Wallpaper_Bricks_Green",
		"Wallpaper_167f39",
		"FloaterUnicorn",
		"RockingPig",
		"WallPaper_Damask_Pink",
		"Wallpaper_f08fa7",
		"WallJukebox",
		"PetBed03",
		"Wallpaper_Bricks_Red",
		"Wallpaper_29b6fa",
		"FloorLamp3",
		"MapWorld1"
	};

	/// <summary>
	/// The only information this list carries is the position of each name, and the inline comments
	/// just group entries for readers, with Bath heading two separate groups. Matching is by exact
	/// string, so spellings such as TIssueBox, Magazin01 and Wallpaper_Marble_Geen must stay
	/// exactly as written to line up with names used elsewhere.
	/// </summary>
	private static List<string> m_TrayItemOrderList = new List<string>
	{
		"GardenSeed_TOMATO",
		"GardenSeed_STRAWBERRY",
		"GardenSeed_LEMON_TREE",
		"GardenShovel",
		"GardenWateringCan",
		"GardenFertilizer",
		"GardenAxe",
		
		// Appliances
		"TeaPot",
		"TeaPotChelsea",
		"Toaster",
		
		// Radios
		"PortableOrangeRadio",
		"PortablePinkRadio",
		"PortableBlueRadio",

		// Record players
		"RecordPlayerPlantPattern",
		"RecordPlayerRetroPattern",
		"RecordPlayerDaisyStyle",
		"RecordPlayerDisco",

		// Phones
		"PhoneBarbie",
		"PhoneBlue",
		"PhoneGreen",
		"PhoneOrange",
		"PhonePurple",
		"PhoneRed",

		// Makeup
		"TIssueBox",
		"MakeupPalette",
		"MakeupBrush01",
		"MakeupBrush02",
		"HandMirror",
		"HandMirrorBlue",
		"HandMirrorGreen",
		"PowderPuff01",
		"PowderPuff02",
		
		// Celeb Items
		"PhotoCamera",
		"WebCam",
		"SetOfKeys",
		"WomanWallet",
		"ManWallet",

		// Lamps
		"DeskClock",
		"DeskLamp",
		"DeskLamp2",
		"DeskLamp3",
		"DeskLamp4",
		"DecorativeLamp",
		"FloorLamp1",
		
		// Plants
		"FlowerVase1",
		"FlowerVase2",
		"FlowerVase3",
		
		"GreenPlant",
		"SmallPlant1",
		"SmallPlant2",
		"SmallPlant3",
		"MediumPlant1",
		"MediumPlant2",
		"MediumPlant3",
		"TallPlant1",
		"TallPlant2",
		"TallPlant3",

		//Furniture
		"Handbag1",
		"Handbag2",
		"Handbag3",
		"Handbag4",
		"Handbag5",
		"CushionRound01",
		"CushionRound02",
		"CushionRound03",
		"CushionRectangle01",
		"CushionSquare02",
		"CushionSquare03",
		"CushionSquare04",
		"CushionSquare05",
		"CushionFoxHead",
		"PlushToyCloud",
		"PlushToyElephant",
		"PlushToyRat",
		"StarCushion",
		"PlushToyDinosaur",
		
		// Rocking Toys
		"RockingPig",
		"RockingUnicorn",
		"RockingRudolph",

		// Sport
		"RubberDuck",
		"EightBall",
		"Basketball",
		"Beachball",

		// Pet stuff
		"PetSportBallGreen",
		"PetSportBallBlue",
		"PetSportBallPink",
		"PetSportBallPurple",
		"PetSportBallYellow",
		"PetYarnBall",
		"PetBone",
		"PetKongBlue",
		"PetKongPink",
		"PetBed01",
		"PetBed02",
		"PetBed03",
		"RedSledPetBed",
		"PetTent",
		
		// Floaters
		"FloaterSimpleOrange",
		"FloaterSimplePurple",
		"FloaterDonut",
		"FloaterWhale",
		"FloaterUnicorn",
		"ToyBoat",
		
		// Bath
		"Umbrella",
		
		// Desk trinkets
		"EarthGlobe",
		"SaturnGlobe",
		"JupiterGlobe",
		"CupcakeTrophy",
		"SoccerTrophy",
		"GoldenHotdog",
		"ArtTrophy",
		"FishBowl",

		// Books / Magazines
		"BarbieDiary",
		"Book01",
		"Book02",
		"Book03",
		"Book04",
		"Book05",
		"Book06",
		"Book07",
		"Book08",
		"Book09",
		"Book10",
		"Book11",
		"Book12",
		"Magazin01",
		"Magazin02",
		"Magazin03",
		"Magazin04",

		// Bath
		"PotPourri",
		"SoapHolder",
		
		// Places for Barbie
		"PrinceSword",
		"FairyWand",

		// Wall trinkets
		"WallLamp1Grey",
		"WallLamp1Green",
		"WallLamp1Pink",
		"WallLamp2",
		"WallLamp3",
		"WallLamp4",
		"WallPlant1",
		"WallPlant2",
		"WallPlant3",
		"RoundWallClock",
		"SquareWallClock",
		"WallClockCat",
		"WallJukebox",
		"PhotoBarbie",
		"PhotoHorse",
		"PaintingBirds2",
		"PaintingBirds1",
		"OceanSunset",
		"MapWorld1",
		"MapWorld2",
		"WallShelfLong",
		"WallShelfSmall",

		// Wallpapers
		"Wallpaper_Decorations_Grey",
		"Wallpaper_Decorations_White",
		"Wallpaper_HolidayLights",
		"Wallpaper_HolidayPattern_Pink",
		"Wallpaper_HolidayPattern_Red",
		"Wallpaper_HolidayPlaid_Green",
		"Wallpaper_HolidayPlaid_Red",
		"Wallpaper_HolidayStripes",
		"Wallpaper_Snowflakes_Blue",
		"Wallpaper_Snowflakes_Pink",
		"Wallpaper_Sparkles_Blue",
		"Wallpaper_Sparkles_Pink",
		"Wallpaper_Sparkles_White",


		"Wallpaper_FloorWoodColo01",
		"Wallpaper_FloorWood04",
		"Wallpaper_FloorWood03",
		"Wallpaper_FloorWood02",
		"Wallpaper_FloorWood01",
		"Wallpaper_FloorWood05",
		"Wallpaper_FloorWood06",
		
		"Wallpaper_WoodPoolDeck",
		"Wallpaper_WoodGarageDoor",
		"Wallpaper_FloorWoodColo06",
		"Wallpaper_FloorWoodColo07",
		"Wallpaper_FloorWoodColo04",
		"Wallpaper_FloorWoodColo02",
		"Wallpaper_FloorWoodColo05",
		"Wallpaper_FloorWoodColo03",
		
		"Wallpaper_Cabinet_Wood13",
		"Wallpaper_Cabinet_Wood08",
		"Wallpaper_CabinetWood03",
		"Wallpaper_CabinetWood02",
		"Wallpaper_CabinetWood01",
		"Wallpaper_CabinetWood",
		
		"Wallpaper_Cabinet_Wood12",
		"Wallpaper_Cabinet_Wood14",
		"Wallpaper_Cabinet_Wood11",
		"Wallpaper_Cabinet_Wood04",
		"Wallpaper_Cabinet_Wood05",
		"Wallpaper_Cabinet_Wood10",
		"Wallpaper_Cabinet_Wood09",
		"Wallpaper_Cabinet_Wood06",
		"Wallpaper_Cabinet_Wood07",
		
		"Wallpaper_BrickLivingRoom",
		"Wallpaper_Ceramic_01",
		"Wallpaper_Ceramic_03",
		"Wallpaper_Chevrons_01",
		"Wallpaper_Chevrons_02",
		"Wallpaper_Chevrons_03",
		"Wallpaper_Staircase",
		"Wallpaper_Carpet_Line",

		"Wallpaper_Stripes_Horizontal",
		"Wallpaper_Stripes_Large_01",
		"Wallpaper_Stripes_Vert_WarmGrey",
		"Wallpaper_Paper_Craft_Swirlies",
		"Wallpaper_Stripes_Vert_Pink",
		"Wallpaper_Stripes_Vert_WarmPink",
		"Wallpaper_Stripes_Vert_Beige",
		"Wallpaper_Stripes_Vert_WarmYellow",
		"Wallpaper_Stripes_Vert_Green",
		"Wallpaper_Stripes_Vert_Teal",

		"Wallpaper_ZigZag_01",
		"Wallpaper_ZigZag_03",
		"Wallpaper_ZigZag_06",
		"Wallpaper_ZigZag_04",
		"Wallpaper_ZigZag_02",
		"Wallpaper_ZigZag_05",

		"Wallpaper_Hearts_Pink",
		"Wallpaper_Hearts_Navy",
		"Wallpaper_Hearts_Black",
		"Wallpaper_Paper_Hearts",

		"Wallpaper_Mermaid_Pink",
		"Wallpaper_Mermaid_Peach",
		"Wallpaper_Mermaid_Yellow",
		"Wallpaper_Mermaid_BlueGreenPale",
		"Wallpaper_Mermaid_BleuGreen",
		"Wallpaper_Mermaid_DeepBlue",

		"Wallpaper_Paper_StarsPink",
		"Wallpaper_Paper_StarsPeach",
		"Wallpaper_Paper_StarsYellBlue",
		"Wallpaper_Paper_StarsViolet",
		"Wallpaper_Paper_StarsDarkBlue",

		"Wallpaper_Plaid_Red",
		"Wallpaper_Plaid_Green",
		"Wallpaper_Plaid_Blue",
		"Wallpaper_Paper_Plaid_Retro",

		"Wallpaper_Dots_01",
		"Wallpaper_Dots_02",
		"Wallpaper_Dots_03",
		"Wallpaper_Dots_bedsheet",
		"Wallpaper_Dots_Red",
		"Wallpaper_Paper_Dots",

		"Wallpaper_Quatrefoils_01",
		"Wallpaper_Quatrefoils_02",
		"Wallpaper_Quatrefoils_03",
		"Wallpaper_Quatrefoils_04",

		"Wallpaper_Rough_Diamonds_Grey",
		"Wallpaper_Rough_Diamonds_Blue",
		"Wallpaper_Rough_Diamonds_Purple",

		"Wallpaper_Large_Diamonds_06",
		"Wallpaper_Large_Diamonds_03",
		"Wallpaper_Large_Diamonds_01",
		"Wallpaper_Large_Diamonds_05",
		"Wallpaper_Large_Diamonds_04",
		"Wallpaper_Large_Diamonds_02",

		"Wallpaper_Small_Diamonds_InvertNeon",
		"Wallpaper_Small_Diamonds_Pink",
		"Wallpaper_Small_Diamonds_Yellow",
		"Wallpaper_Small_Diamonds_Neon",
		"Wallpaper_Small_Diamonds_Blue",

		"Wallpaper_Royal_Brown",
		"Wallpaper_Royal_Pink",
		"Wallpaper_Royal_LightBlue",

		"Wallpaper_Leaves_NonRetro_01",
		"Wallpaper_Leaves_Retro_01",
		"Wallpaper_Leaves_Retro_02",
		"Wallpaper_Leaves_Retro_03",

		"Wallpaper_Paper_Craft_Stars",
		"Wallpaper_Paper_Stars",

		"Wallpaper_Arrows_PinkGold",
		"Wallpaper_Arrows_Gold",
		"Wallpaper_Arrows_Green",
		"Wallpaper_Arrows_BlueGreen",
		"Wallpaper_Arrows_Blue",
		"Wallpaper_Arrows_Mauve",

		"Wallpaper_Bee_Pink",

		"Wallpaper_Cushion_01",
		"Wallpaper_Cushion_02",

		"Wallpaper_WardrobesDoor",

		"Wallpaper_TriangleColor_01",

		"Wallpaper_Pineapple",
		"Wallpaper_Banana_Cherries",

		"Wallpaper_FlameStitch_BlueGreen",
		"Wallpaper_FlameStitch_BluePurple",
		"Wallpaper_FlameStitch_PinkBanana",

		"Wallpaper_Leopard_Blue",
		"Wallpaper_Leopard_Green",
		"Wallpaper_Leopard_Pink",
		"Wallpaper_Leopard_Purple",
		"Wallpaper_Leopard_Yellow",

		"Wallpaper_Marble_Geen",
		"Wallpaper_Marble_Red",
		"Wallpaper_Marble_White",

		"Wallpaper_Mosaic_Blue",
		"Wallpaper_Mosaic_BluePink",
		"Wallpaper_Mosaic_GoldPurple",

		"Wallpaper_Wave_Blue",
		"Wallpaper_Wave_Green",
		"Wallpaper_Wave_Pink",
		
		"Wallpaper_Bricks_Blue",
		"Wallpaper_Bricks_Green",
		"Wallpaper_Bricks_Pink",
		"Wallpaper_Bricks_Red",
		"Wallpaper_Bricks_Yellow",

		"WallPaper_Damask_Pink",
		"WallPaper_Damask_Purple",
		"WallPaper_Damask_Turquoise",

		"WallPaper_Harlequin_01",
		"WallPaper_Harlequin_02",
		"WallPaper_Harlequin_03",
		"WallPaper_Harlequin_04",

		"Wallpaper_Flowers_01",
		"Wallpaper_Flowers_02",
		
		"Wallpaper_Ceramic_Turquoise",
		"Wallpaper_Ceramic_Yellow"
};
	/// <summary>
	/// Returns the private list itself, so Add, Remove or Sort called through this getter changes
	/// the order seen by every later reader, even though there is no setter.
	/// </summary>
	public static List<string> TrayItemOrderList
	{
		get { return m_TrayItemOrderList; }
	}

	// Rare items we want to showcase in decorate menu.
	private static List<string> m_DecorationRare = new List<string>
	{
		"PlushToyCloud",
		"TeaPot",
		"SoccerBall",
		"SoccerTrophy",
		"CushionSquare04",
		"CushionRound02",
		"ArtTrophy",
		"PlushToyElephant",
		"CushionSquare02",
		"CupcakeTrophy",
		"EarthGlobe",
		"CushionRectangle01",
		"CushionRound01",
		"JupiterGlobe",
		"CushionSquare03",
		"WallLamp4",
		"FloorLamp2",
		"GoldenHotdog",
		"Beachball",
		"Magazin04",
		"CushionSquare05",
		"PinkStarBaseballBat",
		"PhotoHorse",
		"Book08",
		"WallClockCat",
		"CushionFoxHead"
	};

	/// <summary>
	/// Returns the shared rare-tier list. Its membership does not depend on TrayItemOrderList:
	/// SoccerBall, FloorLamp2 and PinkStarBaseballBat appear here but have no tray position. No
	/// name in it appears in DecorationLegendary.
	/// </summary>
	public static List<string> DecorationRare
	{
		get
		{
			return m_DecorationRare;
		}
	}

	// Really rare items that we never want to have worked into the shuffle.
	private static List<string> m_DecorationLegendary = new List<string>
	{
		"Toaster",
		"PortableOrangeRadio",
		"RecordPlayerPlantPattern",
		"PlushToyRat",
		"TeaPotChelsea",
		"PortableBlueRadio",
		"StarCushion",
		"FloorLamp1",
		"PortablePinkRadio",
		"RecordPlayerDaisyStyle",
		"RecordPlayerRetroPattern",
		"FloaterDonut",
		"FloaterWhale",
		"FloaterSimplePurple",
		"FloaterUnicorn",
		"FishBowl",
		"TurtleAquarium",
		"PetBed01",
		"PetBed02",
		"PetBed03",
		"PetTent",
		"RockingPig",
		"RockingUnicorn",
		"RecordPlayerDisco",
		"PlushToyDinosaur",
		"EightBall",
		"WallJukebox"
	};

	/// <summary>
	/// Returns the shared legendary-tier list, which has no names in common with DecorationRare, so
	/// as initialized a name sits in at most one of the two tiers. TeaPotChelsea here and TeaPot in
	/// the rare list are distinct strings. TurtleAquarium has no entry in TrayItemOrderList.
	/// </summary>
	public static List<string> DecorationLegendary
	{
		get
		{
			return m_DecorationLegendary;
		}
	}

	// Rare items we dont want to select from the rare item pool because they are life event exclusive.
	private static List<string> m_DecorationLifeEventExclusive = new List<string>
	{
		"RockingRudolph",
		"RedSledPetBed"
	};

	/// <summary>
	/// Returns the shared two-name list. RockingRudolph and RedSledPetBed both have tray positions
	/// but appear in neither DecorationRare nor DecorationLegendary.
	/// </summary>
	public static List<string> DecorationLifeEventExclusive
	{
		get
		{
			return m_DecorationLifeEventExclusive;
		}
	}

	/// <summary>
	/// Food item names in one flat list; the inline comments only group them for readers, and
	/// duplicates would simply appear twice, since List allows them.
	/// </summary>
	private static List<string> m_PrintableFoodList = new List<string>
	{
		// food prep
		"Flour",
		"RiceBag",
		"Noodles",
		"Sugar",
		"Butter",
		"Egg",
		"HoneyJar",
		"CocoaPowder",
		"GroundBeefBall_Raw",
		"SteakRaw",
		"SausageRaw",
		"TofuWhole",
		
		// drinks
		"MilkCarton",
		"OrangeJuiceCarton",
		
		// meat
		"Pepperoni",
		"Ham",
		"WholeTurkey_Raw",
		"FishRaw",
		
		// buns
		"HotDogBreadRaw",
		"BurgerBunTop",
		"BurgerBunBottom",
		
		// pet food
		"CatChowBox",
		"DogChowBox",
		
		// snacks and frozen goodies
		"RocketPopsicle",
		"PopcornPack",
		"Cheese"
	};

	/// <summary>
	/// Returns the stored list, so an edit made through it is visible to every reader.
	/// </summary>
	public static List<string> PrintableFoodList
	{
		get
		{
			return m_PrintableFoodList;
		}
	}

	/// <summary>
	/// Keyed by room-id constants from GameConstants.HouseInfo. Readonly stops only reassignment of
	/// the field; the dictionary and its lists can still be changed through RoomSpecificFurniture.
	/// The bedroom key maps to an empty list, so looking it up gives no furniture rather than a
	/// missing key.
	/// </summary>
	private static readonly Dictionary<string, List<string>> m_RoomSpecificFurniture = new Dictionary<string, List<string>>
	{
		{
			GameConstants.HouseInfo.KITCHEN_ROOM_ID,
			new List<string>
			{
				"Fridge0",
				"DiningTable0",
				"DiningTableRetro",
				"DiningBarJuicer",
			}
		},
		{
			GameConstants.HouseInfo.RALVOVIK_BEDROOM_ROOM_ID,
			new List<string>()
		}
	};

	/// <summary>
	/// Only the two room ids above exist as initialized. For any other id the indexer throws
	/// KeyNotFoundException, while TryGetValue returns false.
	/// </summary>
	public static Dictionary<string, List<string>> RoomSpecificFurniture
	{
		get
		{
			return m_RoomSpecificFurniture;
		}
	}
#endregion
#region Properties
	/// <summary>
	/// Same object as the public m_GiftProgressionList field, so writes through either name are
	/// seen through both.
	/// </summary>
	public static List<string> FixedProgressionList
	{
		get { return m_GiftProgressionList; }
	}
#endregion
}
