using System.Collections.Generic;
using System.Linq;

using TelraTia.UnityIAP;

using DG.Tweening;

using UnityEngine;

/// <summary>
/// Base Manager class for the Virtual Room,
/// handle setup and change of Tray for each type listed in eTrayType.
/// </summary>
public class BaseVirtualTrayHandler : MonoBehaviour
{
	/// <summary>
	/// Default depth offset added to an icon's z position so it sits in front of its tray entry. It
	/// is read only through SelectedIconOffsetZValue, which a subclass may override.
	/// </summary>
	private const float SELECTED_ICON_OFFSET_Z = 0.1f;

	/// <summary>
	/// Extra y added to an icon's position on any tray for which IsHairTray is true, so hair
	/// highlights sit higher than clothing highlights.
	/// </summary>
	protected const float HAIR_ICON_OFFSET_Y = 5.0f;
	
	/// <summary>
	/// Resources paths for the regular highlight icon prefab. PopulateItemDictionary uses the
	/// high-end path when the texture-quality tier is MID or HIGH, and the low-end path otherwise.
	/// </summary>
	protected const string LOW_END_ALRILIX_PATH  = "Prefabs/Gameplay/BarbieBedroom/Hotspots/VirtualSceneCommon/SelectedItemIconLowEnd";
	protected const string HIGH_END_ALRILIX_PATH = "Prefabs/Gameplay/BarbieBedroom/Hotspots/VirtualSceneCommon/SelectedItemIconHighEnd";

	/// <summary>
	/// Pet variants of the icon prefab paths, used by PopulateItemDictionary when isAnimal is true
	/// and no custom path is given.
	/// </summary>
	protected const string LOW_END_PET_ICON_HIGHLIGHT_ALRILIX_PATH  = "Prefabs/Gameplay/BarbieBedroom/Hotspots/PetVirtualMirrorHotSpot/PetVirtualMirrorSpecificsPrefabs/PetSelectedItemIconLowEnd";
	protected const string HIGH_END_PET_ICON_HIGHLIGHT_ALRILIX_PATH = "Prefabs/Gameplay/BarbieBedroom/Hotspots/PetVirtualMirrorHotSpot/PetVirtualMirrorSpecificsPrefabs/PetSelectedItemIconHighEnd";

	/// <summary>
	/// Number of highlight icons each tray type gets, which is also the most entries
	/// UpdateSelectedItemIcons will highlight at once on that tray. Trays set to 2 are the ones
	/// that two body parts share (GLASSES and HAT both map to the accessories and pet
	/// head-accessories trays), so two worn items can be marked. Any tray type passed to
	/// PopulateItemDictionary or UpdateSelectedItemIcons needs an entry here, or the indexer throws
	/// KeyNotFoundException.
	/// </summary>
	protected static readonly Dictionary<GameEnums.eTrayType, int> SELECTED_ITEM_DICTIONARY_COUNT = new Dictionary<GameEnums.eTrayType, int>
	{
		{ GameEnums.eTrayType.HAIR_STYLING_HAIR_TRAY, 1 },
		{ GameEnums.eTrayType.HAIR_STYLING_MAIN_COLOR_TRAY, 1 },
		{ GameEnums.eTrayType.HAIR_STYLING_SECONDARY_COLOR_TRAY, 1 },
		{ GameEnums.eTrayType.HAIR_STYLING_KEN_HAIR_TRAY, 1 },
		{ GameEnums.eTrayType.HAIR_STYLING_KEN_MAIN_COLOR_TRAY, 1 },
		{ GameEnums.eTrayType.HAIR_STYLING_KEN_SECONDARY_COLOR_TRAY, 1 },

		{ GameEnums.eTrayType.VIRTUAL_MIRROR_ACCESSORIES_TRAY, 2},
		{ GameEnums.eTrayType.VIRTUAL_MIRROR_TOPS_TRAY, 1},
		{ GameEnums.eTrayType.VIRTUAL_MIRROR_BOTTOMS_TRAY, 1},
		{ GameEnums.eTrayType.VIRTUAL_MIRROR_SHOES_TRAY, 1},
		{ GameEnums.eTrayType.VIRTUAL_MIRROR_KEN_ACCESSORIES_TRAY, 2},
		{ GameEnums.eTrayType.VIRTUAL_MIRROR_KEN_TOPS_TRAY, 1},
		{ GameEnums.eTrayType.VIRTUAL_MIRROR_KEN_BOTTOMS_TRAY, 1},
		{ GameEnums.eTrayType.VIRTUAL_MIRROR_KEN_SHOES_TRAY, 1},

		{ GameEnums.eTrayType.HAIR_STYLING_CHELSEA_HAIR_TRAY, 1 },
		{ GameEnums.eTrayType.HAIR_STYLING_DAISY_HAIR_TRAY, 1 },
		{ GameEnums.eTrayType.HAIR_STYLING_NIKKI_HAIR_TRAY, 1 },
		{ GameEnums.eTrayType.HAIR_STYLING_RENEE_HAIR_TRAY, 1 },
		{ GameEnums.eTrayType.HAIR_STYLING_SKIPPER_HAIR_TRAY, 1 },
		{ GameEnums.eTrayType.HAIR_STYLING_STACIE_HAIR_TRAY, 1 },
		{ GameEnums.eTrayType.HAIR_STYLING_TERESA_HAIR_TRAY, 1 },

		{ GameEnums.eTrayType.VIRTUAL_MIRROR_HAT_TRAY, 1 },
		{ GameEnums.eTrayType.VIRTUAL_MIRROR_HAT_KEN_TRAY, 1 },
		{ GameEnums.eTrayType.PET_VIRTUAL_MIRROR_CLOTHING_TRAY, 1},
		{ GameEnums.eTrayType.PET_VIRTUAL_MIRROR_HEAD_ACCESSORIES_TRAY, 2},
		{ GameEnums.eTrayType.PET_VIRTUAL_MIRROR_NECK_ACCESSORIES_TRAY, 1},
	};

	/// <summary>
	/// Default body-part-to-tray map. WearRandomClothing uses it for items with the CLOTHING_FEMALE
	/// attribute, and GetCurrentBodyTrayType returns it for RALVOVIK and for any character without
	/// its own case. GLASSES and HAT share one tray, which is why that tray has two icon slots.
	/// There is no NECK key, so looking up NECK in this map throws.
	/// </summary>
	protected readonly Dictionary<GameEnums.eCharacterCustomizationBodyParts, GameEnums.eTrayType> m_BodyPartToTrayTypeDictionary = new Dictionary
		<GameEnums.eCharacterCustomizationBodyParts, GameEnums.eTrayType>
	{
		{ GameEnums.eCharacterCustomizationBodyParts.TOP,		GameEnums.eTrayType.VIRTUAL_MIRROR_TOPS_TRAY},
		{ GameEnums.eCharacterCustomizationBodyParts.BOTTOM,	GameEnums.eTrayType.VIRTUAL_MIRROR_BOTTOMS_TRAY},
		{ GameEnums.eCharacterCustomizationBodyParts.SHOES,		GameEnums.eTrayType.VIRTUAL_MIRROR_SHOES_TRAY},
		{ GameEnums.eCharacterCustomizationBodyParts.GLASSES,	GameEnums.eTrayType.VIRTUAL_MIRROR_ACCESSORIES_TRAY},
		{ GameEnums.eCharacterCustomizationBodyParts.HAT,		GameEnums.eTrayType.VIRTUAL_MIRROR_ACCESSORIES_TRAY},
		{ GameEnums.eCharacterCustomizationBodyParts.HAIR,		GameEnums.eTrayType.HAIR_STYLING_HAIR_TRAY}
	};
	/// <summary>
	/// Same body parts as the default map, but each goes to its Ken-specific tray.
	/// WearRandomClothing uses this map for any non-animal item that lacks CLOTHING_FEMALE.
	/// </summary>
	protected readonly Dictionary<GameEnums.eCharacterCustomizationBodyParts, GameEnums.eTrayType> m_KenBodyPartToTrayTypeDictionary = new Dictionary
		<GameEnums.eCharacterCustomizationBodyParts, GameEnums.eTrayType>
	{
		{ GameEnums.eCharacterCustomizationBodyParts.TOP,		GameEnums.eTrayType.VIRTUAL_MIRROR_KEN_TOPS_TRAY},
		{ GameEnums.eCharacterCustomizationBodyParts.BOTTOM,	GameEnums.eTrayType.VIRTUAL_MIRROR_KEN_BOTTOMS_TRAY},
		{ GameEnums.eCharacterCustomizationBodyParts.SHOES,		GameEnums.eTrayType.VIRTUAL_MIRROR_KEN_SHOES_TRAY},
		{ GameEnums.eCharacterCustomizationBodyParts.GLASSES,	GameEnums.eTrayType.VIRTUAL_MIRROR_KEN_ACCESSORIES_TRAY	},
		{ GameEnums.eCharacterCustomizationBodyParts.HAT,		GameEnums.eTrayType.VIRTUAL_MIRROR_KEN_ACCESSORIES_TRAY	},
		{ GameEnums.eCharacterCustomizationBodyParts.HAIR,		GameEnums.eTrayType.HAIR_STYLING_KEN_HAIR_TRAY	}
	};

	/// <summary>
	/// Same as the default map except that HAIR goes to the Chelsea hair tray; returned for the
	/// CHELSEA character.
	/// </summary>
	protected readonly Dictionary<GameEnums.eCharacterCustomizationBodyParts, GameEnums.eTrayType> m_ChelseaBodyPartToTrayTypeDictionary = new Dictionary
		<GameEnums.eCharacterCustomizationBodyParts, GameEnums.eTrayType>
	{
		{ GameEnums.eCharacterCustomizationBodyParts.TOP,		GameEnums.eTrayType.VIRTUAL_MIRROR_TOPS_TRAY},
		{ GameEnums.eCharacterCustomizationBodyParts.BOTTOM,	GameEnums.eTrayType.VIRTUAL_MIRROR_BOTTOMS_TRAY},
		{ GameEnums.eCharacterCustomizationBodyParts.SHOES,		GameEnums.eTrayType.VIRTUAL_MIRROR_SHOES_TRAY},
		{ GameEnums.eCharacterCustomizationBodyParts.GLASSES,	GameEnums.eTrayType.VIRTUAL_MIRROR_ACCESSORIES_TRAY},
		{ GameEnums.eCharacterCustomizationBodyParts.HAT,		GameEnums.eTrayType.VIRTUAL_MIRROR_ACCESSORIES_TRAY},
		{ GameEnums.eCharacterCustomizationBodyParts.HAIR,		GameEnums.eTrayType.HAIR_STYLING_CHELSEA_HAIR_TRAY}
	};

	/// <summary>
	/// Same as the default map except that HAIR goes to the Daisy hair tray; returned for DAISY.
	/// </summary>
	protected readonly Dictionary<GameEnums.eCharacterCustomizationBodyParts, GameEnums.eTrayType> m_DaisyBodyPartToTrayTypeDictionary = new Dictionary
		<GameEnums.eCharacterCustomizationBodyParts, GameEnums.eTrayType>
	{
		{ GameEnums.eCharacterCustomizationBodyParts.TOP,		GameEnums.eTrayType.VIRTUAL_MIRROR_TOPS_TRAY},
		{ GameEnums.eCharacterCustomizationBodyParts.BOTTOM,	GameEnums.eTrayType.VIRTUAL_MIRROR_BOTTOMS_TRAY},
		{ GameEnums.eCharacterCustomizationBodyParts.SHOES,		GameEnums.eTrayType.VIRTUAL_MIRROR_SHOES_TRAY},
		{ GameEnums.eCharacterCustomizationBodyParts.GLASSES,	GameEnums.eTrayType.VIRTUAL_MIRROR_ACCESSORIES_TRAY},
		{ GameEnums.eCharacterCustomizationBodyParts.HAT,		GameEnums.eTrayType.VIRTUAL_MIRROR_ACCESSORIES_TRAY},
		{ GameEnums.eCharacterCustomizationBodyParts.HAIR,		GameEnums.eTrayType.HAIR_STYLING_DAISY_HAIR_TRAY}
	};

	/// <summary>
	/// Same as the default map except that HAIR goes to the Nikki hair tray; returned for NIKKI.
	/// </summary>
	protected readonly Dictionary<GameEnums.eCharacterCustomizationBodyParts, GameEnums.eTrayType> m_NikkiBodyPartToTrayTypeDictionary = new Dictionary
		<GameEnums.eCharacterCustomizationBodyParts, GameEnums.eTrayType>
	{
		{ GameEnums.eCharacterCustomizationBodyParts.TOP,		GameEnums.eTrayType.VIRTUAL_MIRROR_TOPS_TRAY},
		{ GameEnums.eCharacterCustomizationBodyParts.BOTTOM,	GameEnums.eTrayType.VIRTUAL_MIRROR_BOTTOMS_TRAY},
		{ GameEnums.eCharacterCustomizationBodyParts.SHOES,		GameEnums.eTrayType.VIRTUAL_MIRROR_SHOES_TRAY},
		{ GameEnums.eCharacterCustomizationBodyParts.GLASSES,	GameEnums.eTrayType.VIRTUAL_MIRROR_ACCESSORIES_TRAY},
		{ GameEnums.eCharacterCustomizationBodyParts.HAT,		GameEnums.eTrayType.VIRTUAL_MIRROR_ACCESSORIES_TRAY},
		{ GameEnums.eCharacterCustomizationBodyParts.HAIR,		GameEnums.eTrayType.HAIR_STYLING_NIKKI_HAIR_TRAY}
	};

	/// <summary>
	/// Same as the default map except that HAIR goes to the Renee hair tray; returned for RENEE.
	/// </summary>
	protected readonly Dictionary<GameEnums.eCharacterCustomizationBodyParts, GameEnums.eTrayType> m_ReneeBodyPartToTrayTypeDictionary = new Dictionary
		<GameEnums.eCharacterCustomizationBodyParts, GameEnums.eTrayType>
	{
		{ GameEnums.eCharacterCustomizationBodyParts.TOP,		GameEnums.eTrayType.VIRTUAL_MIRROR_TOPS_TRAY},
		{ GameEnums.eCharacterCustomizationBodyParts.BOTTOM,	GameEnums.eTrayType.VIRTUAL_MIRROR_BOTTOMS_TRAY},
		{ GameEnums.eCharacterCustomizationBodyParts.SHOES,		GameEnums.eTrayType.VIRTUAL_MIRROR_SHOES_TRAY},
		{ GameEnums.eCharacterCustomizationBodyParts.GLASSES,	GameEnums.eTrayType.VIRTUAL_MIRROR_ACCESSORIES_TRAY},
		{ GameEnums.eCharacterCustomizationBodyParts.HAT,		GameEnums.eTrayType.VIRTUAL_MIRROR_ACCESSORIES_TRAY},
		{ GameEnums.eCharacterCustomizationBodyParts.HAIR,		GameEnums.eTrayType.HAIR_STYLING_RENEE_HAIR_TRAY}
	};

	/// <summary>
	/// Same as the default map except that HAIR goes to the Skipper hair tray; returned for
	/// SKIPPER.
	/// </summary>
	protected readonly Dictionary<GameEnums.eCharacterCustomizationBodyParts, GameEnums.eTrayType> m_SkipperBodyPartToTrayTypeDictionary = new Dictionary
		<GameEnums.eCharacterCustomizationBodyParts, GameEnums.eTrayType>
	{
		{ GameEnums.eCharacterCustomizationBodyParts.TOP,		GameEnums.eTrayType.VIRTUAL_MIRROR_TOPS_TRAY},
		{ GameEnums.eCharacterCustomizationBodyParts.BOTTOM,	GameEnums.eTrayType.VIRTUAL_MIRROR_BOTTOMS_TRAY},
		{ GameEnums.eCharacterCustomizationBodyParts.SHOES,		GameEnums.eTrayType.VIRTUAL_MIRROR_SHOES_TRAY},
		{ GameEnums.eCharacterCustomizationBodyParts.GLASSES,	GameEnums.eTrayType.VIRTUAL_MIRROR_ACCESSORIES_TRAY},
		{ GameEnums.eCharacterCustomizationBodyParts.HAT,		GameEnums.eTrayType.VIRTUAL_MIRROR_ACCESSORIES_TRAY},
		{ GameEnums.eCharacterCustomizationBodyParts.HAIR,		GameEnums.eTrayType.HAIR_STYLING_SKIPPER_HAIR_TRAY}
	};

	/// <summary>
	/// Same as the default map except that HAIR goes to the Stacie hair tray; returned for STACIE.
	/// </summary>
	protected readonly Dictionary<GameEnums.eCharacterCustomizationBodyParts, GameEnums.eTrayType> m_StacieBodyPartToTrayTypeDictionary = new Dictionary
		<GameEnums.eCharacterCustomizationBodyParts, GameEnums.eTrayType>
	{
		{ GameEnums.eCharacterCustomizationBodyParts.TOP,		GameEnums.eTrayType.VIRTUAL_MIRROR_TOPS_TRAY},
		{ GameEnums.eCharacterCustomizationBodyParts.BOTTOM,	GameEnums.eTrayType.VIRTUAL_MIRROR_BOTTOMS_TRAY},
		{ GameEnums.eCharacterCustomizationBodyParts.SHOES,		GameEnums.eTrayType.VIRTUAL_MIRROR_SHOES_TRAY},
		{ GameEnums.eCharacterCustomizationBodyParts.GLASSES,	GameEnums.eTrayType.VIRTUAL_MIRROR_ACCESSORIES_TRAY},
		{ GameEnums.eCharacterCustomizationBodyParts.HAT,		GameEnums.eTrayType.VIRTUAL_MIRROR_ACCESSORIES_TRAY},
		{ GameEnums.eCharacterCustomizationBodyParts.HAIR,		GameEnums.eTrayType.HAIR_STYLING_STACIE_HAIR_TRAY}
	};

	/// <summary>
	/// Same as the default map except that HAIR goes to the Teresa hair tray; returned for TERESA.
	/// </summary>
	protected readonly Dictionary<GameEnums.eCharacterCustomizationBodyParts, GameEnums.eTrayType> m_TeresaBodyPartToTrayTypeDictionary = new Dictionary
		<GameEnums.eCharacterCustomizationBodyParts, GameEnums.eTrayType>
	{
		{ GameEnums.eCharacterCustomizationBodyParts.TOP,		GameEnums.eTrayType.VIRTUAL_MIRROR_TOPS_TRAY},
		{ GameEnums.eCharacterCustomizationBodyParts.BOTTOM,	GameEnums.eTrayType.VIRTUAL_MIRROR_BOTTOMS_TRAY},
		{ GameEnums.eCharacterCustomizationBodyParts.SHOES,		GameEnums.eTrayType.VIRTUAL_MIRROR_SHOES_TRAY},
		{ GameEnums.eCharacterCustomizationBodyParts.GLASSES,	GameEnums.eTrayType.VIRTUAL_MIRROR_ACCESSORIES_TRAY},
		{ GameEnums.eCharacterCustomizationBodyParts.HAT,		GameEnums.eTrayType.VIRTUAL_MIRROR_ACCESSORIES_TRAY},
		{ GameEnums.eCharacterCustomizationBodyParts.HAIR,		GameEnums.eTrayType.HAIR_STYLING_TERESA_HAIR_TRAY}
	};

	/// <summary>
	/// Pet map covering only TOP, NECK, GLASSES and HAT. GLASSES and HAT both land on the
	/// head-accessories tray, which has two icon slots. A pet item listing BOTTOM, SHOES or HAIR
	/// would throw KeyNotFoundException in WearRandomClothing's lookup.
	/// </summary>
	protected readonly Dictionary<GameEnums.eCharacterCustomizationBodyParts, GameEnums.eTrayType> m_PetVirtualMirrorBodyPartToTrayTypeDictionary = new Dictionary
		<GameEnums.eCharacterCustomizationBodyParts, GameEnums.eTrayType>
	{
		{ GameEnums.eCharacterCustomizationBodyParts.TOP,		GameEnums.eTrayType.PET_VIRTUAL_MIRROR_CLOTHING_TRAY},
		{ GameEnums.eCharacterCustomizationBodyParts.NECK,		GameEnums.eTrayType.PET_VIRTUAL_MIRROR_NECK_ACCESSORIES_TRAY},
		{ GameEnums.eCharacterCustomizationBodyParts.GLASSES,	GameEnums.eTrayType.PET_VIRTUAL_MIRROR_HEAD_ACCESSORIES_TRAY},
		{ GameEnums.eCharacterCustomizationBodyParts.HAT,		GameEnums.eTrayType.PET_VIRTUAL_MIRROR_HEAD_ACCESSORIES_TRAY},
	};

	/// <summary>
	/// Contains the association between the item id of the clothing
	/// and the name of the corresponding sprite highlight. This cannot be done by a simple naming convention
	/// because the highlight sprites names do not match exactly.
	/// </summary>
	protected static readonly Dictionary<string, string> ClothingHighlightDictionary = new Dictionary<string, string>
	{
		{ "Bottom01Tex01InteractiveObject", "Bottom01_Highlight" },
		{ "Bottom01Tex02InteractiveObject", "Bottom01_Highlight" },
		{ "Bottom02Tex01InteractiveObject", "Bottom02_Highlight" },
		{ "Bottom02Tex02InteractiveObject", "Bottom02_Highlight" },
		{ "Bottom02Tex03InteractiveObject", "Bottom02_Highlight" },
		{ "Bottom02Tex04InteractiveObject", "Bottom02_Highlight" },
		{ "Bottom02Tex05InteractiveObject", "Bottom02_Highlight" },
		{ "Bottom02Tex06InteractiveObject", "Bottom02_Highlight" },
		{ "Bottom03Tex01InteractiveObject", "Bottom03_Highlight" },
		{ "Bottom03Tex02InteractiveObject", "Bottom03_Highlight" },
		{ "Bottom04Tex01InteractiveObject", "Bottom04_Highlight" },
		{ "Bottom05Tex01InteractiveObject", "Bottom05_Highlight" },
		{ "Bottom06Tex01InteractiveObject", "Bottom06_Highlight" },
		{ "Bottom07Tex01InteractiveObject", "Bottom07_Highlight" },
		{ "Bottom07Tex02InteractiveObject", "Bottom07_Highlight" },
		{ "Bottom07Tex03InteractiveObject", "Bottom07_Highlight" },
		{ "Dress01Tex01InteractiveObject", "Dress01_Highlight" },
		{ "Dress02Tex01InteractiveObject", "Dress02_Highlight" },
		{ "Dress02Tex02InteractiveObject", "Dress02_Highlight" },
		{ "Dress03Tex01InteractiveObject", "Dress03_Highlight" },
		{ "Dress04Tex01InteractiveObject", "Dress04_Highlight" },
		{ "Dress05Tex01InteractiveObject", "Dress05_Highlight" },
		{ "Dress06Tex01InteractiveObject", "Dress06-7_Highlight" },
		{ "Dress07Tex01InteractiveObject", "Dress06-7_Highlight" },
		{ "Dress08Tex01InteractiveObject", "Dress08_Highlight" },
		{ "Dress09Tex01InteractiveObject", "Dress09_Highlight" },
		{ "Dress10Tex01InteractiveObject", "Dress10_Highlight" },
		{ "Dress11Tex01InteractiveObject", "Dress11_Highlight" },
		{ "Dress12Tex01InteractiveObject", "Dress12_Highlight" },
		{ "Dress13Tex01InteractiveObject", "Dress13_Highlight" },
		{ "BarbieSwimSuitInteractiveObject", "Swimsuit01_Highlight" },
		{ "BarbieSwimSuit02InteractiveObject", "Swimsuit02_Highlight" },
		{ "BarbieSwimSuit03InteractiveObject", "Swimsuit03_Highlight" },
		{ "BarbieSwimSuit04InteractiveObject", "Swimsuit04_Highlight" },
		{ "BarbieSwimSuit05InteractiveObject", "Swimsuit05_Highlight" },
		{ "BarbieSwimSuit06InteractiveObject", "Swimsuit06_Highlight" },
		{ "TopChef01Tex01InteractiveObject", "TopChef_Highlight" },
		{ "GlassesBarbie01InteractiveObject", "Glasses01_Highlight" },
		{ "GlassesBarbie02InteractiveObject", "Glasses02_Highlight" },
		{ "HatBarbie01InteractiveObject", "Hat01_Highlight" },
		{ "HatBarbie02InteractiveObject", "Hat02_Highlight" },
		{ "HatBarbie03InteractiveObject", "Hat03_Highlight" },
		{ "HatBarbie04InteractiveObject", "Hat04_Highlight" },
		{ "HatBarbieChefInteractiveObject", "HatChef_Highlight" },
		{ "Shoe01Tex01InteractiveObject", "Shoes01_Highlight" },
		{ "Shoe01Tex02InteractiveObject", "Shoes01_Highlight" },
		{ "Shoe01Tex03InteractiveObject", "Shoes01_Highlight" },
		{ "Shoe01Tex04InteractiveObject", "Shoes01_Highlight" },
		{ "Shoe01Tex05InteractiveObject", "Shoes01_Highlight" },
		{ "Shoe02Tex01InteractiveObject", "Shoes02_Highlight" },
		{ "Shoe02Tex02InteractiveObject", "Shoes02_Highlight" },
		{ "Shoe03Tex01InteractiveObject", "Shoes03_Highlight" },
		{ "Shoe03Tex02InteractiveObject", "Shoes03_Highlight" },
		{ "Shoe04Tex01InteractiveObject", "Shoes04_Highlight" },
		{ "Shoe04Tex02InteractiveObject", "Shoes04_Highlight" },
		{ "Shoe04Tex03InteractiveObject", "Shoes04_Highlight" },
		{ "Shoe05Tex01InteractiveObject", "Shoes05_Highlight" },
		{ "Shoe06Tex01InteractiveObject", "Shoes06_Highlight" },
		{ "Shoe07Tex01InteractiveObject", "Shoes07_Highlight" },
		{ "Shoe08Tex01InteractiveObject", "Shoes08_Highlight" },
		{ "Shoe08Tex02InteractiveObject", "Shoes08_Highlight" },
		{ "Shoe09Tex01InteractiveObject", "Shoes09_Highlight" },
		{ "Shoe09Tex02InteractiveObject", "Shoes09_Highlight" },
		{ "Shoe10Tex01InteractiveObject", "Shoes10_Highlight" },
		{ "Shoe10Tex02InteractiveObject", "Shoes10_Highlight" },
		{ "Shoe11Tex01InteractiveObject", "Shoes11_Highlight" },
		{ "Shoe12Tex01InteractiveObject", "Shoes12_Highlight" },
		{ "Shoe13Tex01InteractiveObject", "Shoes13_Highlight" },
		{ "Shoe13Tex02InteractiveObject", "Shoes13_Highlight" },
		{ "Shoe13Tex03InteractiveObject", "Shoes13_Highlight" },
		{ "Shoe13Tex04InteractiveObject", "Shoes13_Highlight" },
		{ "Shoe13Tex05InteractiveObject", "Shoes13_Highlight" },
		{ "Shoe14Tex01InteractiveObject", "Shoes14_Highlight" },
		{ "Shoe15Tex01InteractiveObject", "Shoes15_Highlight" },
		{ "Shoe16Tex01InteractiveObject", "Shoes16_Highlight" },
		{ "Shoe18Tex01InteractiveObject", "Shoes18_Highlight" },
		{ "Top01Tex01InteractiveObject", "Top01_Highlight" },
		{ "Top02Tex01InteractiveObject", "Top02_Highlight" },
		{ "Top02Tex02InteractiveObject", "Top02_Highlight" },
		{ "Top02Tex03InteractiveObject", "Top02_Highlight" },
		{ "Top02Tex04InteractiveObject", "Top02_Highlight" },
		{ "Top03Tex01InteractiveObject", "Top03_Highlight" },
		{ "Top04Tex01InteractiveObject", "Top04_Highlight" },
		{ "Top04Tex02InteractiveObject", "Top04_Highlight" },
		{ "Top04Tex03InteractiveObject", "Top04_Highlight" },
		{ "Top04Tex04InteractiveObject", "Top04_Highlight" },
		{ "Top05Tex01InteractiveObject", "Top05_Highlight" },
		{ "Top06Tex01InteractiveObject", "Top06_Highlight" },
		{ "Top07Tex01InteractiveObject", "Top07_Highlight" },
		{ "Top09Tex01InteractiveObject", "Top09_Highlight" },
		{ "Top10Tex01InteractiveObject", "Top10_Highlight" },
		{ "Top11Tex01InteractiveObject", "Top11_Highlight" },
		{ "Top12Tex01InteractiveObject", "Top12_Highlight" },
		{ "Top13Tex01InteractiveObject", "Top13_Highlight" },
		{ "Top13Tex02InteractiveObject", "Top13_Highlight" },
		{ "Top13Tex03InteractiveObject", "Top13_Highlight" },
		{ "Top14Tex01InteractiveObject", "Top14_Highlight" },
		{ "TopYoga02Tex01InteractiveObject", "TopYoga_Highlight" },
		{ "TopYoga02Tex02InteractiveObject", "TopYoga_Highlight" },
		{ "TopYoga02Tex03InteractiveObject", "TopYoga_Highlight" },
		{ "TopYoga02Tex04InteractiveObject", "TopYoga_Highlight" },
		{ "TopYoga02Tex05InteractiveObject", "TopYoga_Highlight" },
		{ "TopYoga02Tex06InteractiveObject", "TopYoga_Highlight" },
		{ "BottomYoga02Tex01InteractiveObject", "BottomYoga_Highlight" },
		{ "BottomYoga02Tex02InteractiveObject", "BottomYoga_Highlight" },
		{ "BottomYoga02Tex03InteractiveObject", "BottomYoga_Highlight" },
		{ "BottomYoga02Tex04InteractiveObject", "BottomYoga_Highlight" },
		{ "BottomYoga02Tex05InteractiveObject", "BottomYoga_Highlight" },
		{ "BottomYoga02Tex06InteractiveObject", "BottomYoga_Highlight" },
		{ "BottomYoga02Tex07InteractiveObject", "BottomYoga_Highlight" },
		{ "KenTop00Tex01InteractiveObject", "KenTop00_Highlight" },
		{ "KenTop00Tex02InteractiveObject", "KenTop00_Highlight" },
		{ "KenTop00Tex03InteractiveObject", "KenTop00_Highlight" },
		{ "KenTop01Tex01InteractiveObject", "KenTop01_Highlight" },
		{ "KenTop01Tex02InteractiveObject", "KenTop01_Highlight" },
		{ "KenTop01Tex03InteractiveObject", "KenTop01_Highlight" },
		{ "KenTop03Tex01InteractiveObject", "KenTop03_HighLight" },
		{ "KenTop04Tex01InteractiveObject", "KenTop04_HighLight" },
		{ "KenTop04Tex02InteractiveObject", "KenTop04_HighLight" },
		{ "KenTop05Tex01InteractiveObject", "KenTop05_HighLight" },
		{ "KenBottom01Tex01InteractiveObject", "KenBottom01_Highlight" },
		{ "KenBottom01Tex02InteractiveObject", "KenBottom01_Highlight" },
		{ "KenBottom01Tex03InteractiveObject", "KenBottom01_Highlight" },
		{ "KenBottom01Tex04InteractiveObject", "KenBottom01_Highlight" },
		{ "KenBottom01Tex05InteractiveObject", "KenBottom01_Highlight" },
		{ "KenBottom02Tex01InteractiveObject", "KenBottom02_Highlight" },
		{ "KenBottom02Tex02InteractiveObject", "KenBottom02_Highlight" },
		{ "KenBottom02Tex03InteractiveObject", "KenBottom02_Highlight" },
		{ "KenBottom02Tex04InteractiveObject", "KenBottom02_Highlight" },
		{ "KenBottom03Tex01InteractiveObject", "KenBottom03_Highlight" },
		{ "KenBottom03Tex02InteractiveObject", "KenBottom03_Highlight" },
		{ "KenBottom04Tex01InteractiveObject", "KenBottom04_Highlight" },
		{ "KenBottom05Tex01InteractiveObject", "KenBottom05_Highlight" },
		{ "KenShoe01Tex01InteractiveObject", "KenShoes01_Highlight" },
		{ "KenShoe01Tex02InteractiveObject", "KenShoes01_Highlight" },
		{ "KenShoe02Tex01InteractiveObject", "KenShoes02_HighLight" },
		{ "KenShoe03Tex01InteractiveObject", "KenShoes03_Highlight" },
		{ "KenShoe04Tex01InteractiveObject", "KenShoes04_Highlight" },
		{ "KenGlasses01Tex01InteractiveObject", "KenGlasses01_Highlight" },
		{ "KenGlasses01Tex02InteractiveObject", "KenGlasses01_Highlight" },
		{ "KenGlasses02Tex01InteractiveObject", "KenGlasses02_Highlight" },
		{ "Bathrobes01Tex01InteractiveObject", "Bathrobe_Highlight" },
		{ "Bathrobes01Tex02InteractiveObject", "Bathrobe_Highlight" },
		{ "Bathrobes01Tex03InteractiveObject", "Bathrobe_Highlight" },
		{ "Bathrobes01Tex04InteractiveObject", "Bathrobe_Highlight" },
		{ "KenBathrobes01Tex01InteractiveObject", "Bathrobe_Highlight" },

		{ "MainColor01InteractiveObject", "Bottle_Icon_Highlights" },
		{ "MainColor02InteractiveObject", "Bottle_Icon_Highlights" },
		{ "MainColor03InteractiveObject", "Bottle_Icon_Highlights" },
		{ "MainColor04InteractiveObject", "Bottle_Icon_Highlights" },
		{ "MainColor05InteractiveObject", "Bottle_Icon_Highlights" },
		{ "MainColor06InteractiveObject", "Bottle_Icon_Highlights" },
		{ "MainColor07InteractiveObject", "Bottle_Icon_Highlights" },
		{ "MainColor08InteractiveObject", "Bottle_Icon_Highlights" },
		{ "MainColor09InteractiveObject", "Bottle_Icon_Highlights" },
		{ "MainColor10InteractiveObject", "Bottle_Icon_Highlights" },
		{ "MainColor11InteractiveObject", "Bottle_Icon_Highlights" },
		{ "MainColor12InteractiveObject", "Bottle_Icon_Highlights" },
		{ "MainColor13InteractiveObject", "Bottle_Icon_Highlights" },
		{ "MainColor14InteractiveObject", "Bottle_Icon_Highlights" },
		{ "MainColor15InteractiveObject", "Bottle_Icon_Highlights" },
		{ "MainColor16InteractiveObject", "Bottle_Icon_Highlights" },
		{ "MainColor17InteractiveObject", "Bottle_Icon_Highlights" },
		{ "MainColor18InteractiveObject", "Bottle_Icon_Highlights" },
		{ "MainColor19InteractiveObject", "Bottle_Icon_Highlights" },
		{ "MainColor20InteractiveObject", "Bottle_Icon_Highlights" },
		{ "MainColor21InteractiveObject", "Bottle_Icon_Highlights" },
		{ "MainColor22InteractiveObject", "Bottle_Icon_Highlights" },
		{ "MainColor23InteractiveObject", "Bottle_Icon_Highlights" },
		{ "MainColor24InteractiveObject", "Bottle_Icon_Highlights" },
		{ "MainColor25InteractiveObject", "Bottle_Icon_Highlights" },
		{ "MainColor26InteractiveObject", "Bottle_Icon_Highlights" },

		{ "SecondaryColor01InteractiveObject", "HighlightBottle_Icon_Highlight" },
		{ "SecondaryColor02InteractiveObject", "HighlightBottle_Icon_Highlight" },
		{ "SecondaryColor03InteractiveObject", "HighlightBottle_Icon_Highlight" },
		{ "SecondaryColor04InteractiveObject", "HighlightBottle_Icon_Highlight" },
		{ "SecondaryColor05InteractiveObject", "HighlightBottle_Icon_Highlight" },
		{ "SecondaryColor06InteractiveObject", "HighlightBottle_Icon_Highlight" },
		{ "SecondaryColor07InteractiveObject", "HighlightBottle_Icon_Highlight" },
		{ "SecondaryColor08InteractiveObject", "HighlightBottle_Icon_Highlight" },
		{ "SecondaryColor09InteractiveObject", "HighlightBottle_Icon_Highlight" },
		{ "SecondaryColor10InteractiveObject", "HighlightBottle_Icon_Highlight" },
		{ "SecondaryColor11InteractiveObject", "HighlightBottle_Icon_Highlight" },
		{ "SecondaryColor12InteractiveObject", "HighlightBottle_Icon_Highlight" },
		{ "SecondaryColor13InteractiveObject", "HighlightBottle_Icon_Highlight" },
		{ "SecondaryColor14InteractiveObject", "HighlightBottle_Icon_Highlight" },
		{ "SecondaryColor15InteractiveObject", "HighlightBottle_Icon_Highlight" },
		{ "SecondaryColor16InteractiveObject", "HighlightBottle_Icon_Highlight" },
		{ "SecondaryColor17InteractiveObject", "HighlightBottle_Icon_Highlight" },
		{ "SecondaryColor18InteractiveObject", "HighlightBottle_Icon_Highlight" },
		{ "SecondaryColor19InteractiveObject", "HighlightBottle_Icon_Highlight" },
		{ "SecondaryColor20InteractiveObject", "HighlightBottle_Icon_Highlight" },
		{ "SecondaryColor21InteractiveObject", "HighlightBottle_Icon_Highlight" },
		{ "SecondaryColor22InteractiveObject", "HighlightBottle_Icon_Highlight" },
		{ "SecondaryColor23InteractiveObject", "HighlightBottle_Icon_Highlight" },
		{ "SecondaryColor24InteractiveObject", "HighlightBottle_Icon_Highlight" },
		{ "SecondaryColor25InteractiveObject", "HighlightBottle_Icon_Highlight" },
		{ "SecondaryColor26InteractiveObject", "HighlightBottle_Icon_Highlight" },

		{ "Hair01BarbieInteractiveObject", "Hair01Highlight" },
		{ "Hair02InteractiveObject", "Hair02Highlight" },
		{ "Hair03InteractiveObject", "Hair03Highlight" },
		{ "Hair04InteractiveObject", "Hair04Highlight" },
		{ "Hair05InteractiveObject", "Hair05Highlight" },
		{ "Hair06NikkiInteractiveObject", "Hair06Highlight" },
		{ "Hair07TeresaInteractiveObject", "Hair07Highlight" },
		{ "Hair08SkipperInteractiveObject", "Hair08Highlight" },
		{ "Hair09DaisyInteractiveObject", "Hair09Highlight" },
		{ "Hair10ReneeInteractiveObject", "Hair10Highlight" },
		{ "Hair11InteractiveObject", "Hair11Highlight" },
		{ "Hair12ChelseaInteractiveObject", "Hair12Highlight" },
		{ "Hair14InteractiveObject", "Hair14Highlight" },
		{ "Hair15InteractiveObject", "Hair15Highlight" },
		{ "Hair16InteractiveObject", "Hair16Highlight" },
		{ "Hair18InteractiveObject", "Hair18Highlight" },
		{ "Hair19InteractiveObject", "Hair19Highlight" },
		{ "Hair20InteractiveObject", "Hair20Highlight" },
		{ "HairKen01InteractiveObject", "HairKen01Highlight" },
		{ "MaleHair03InteractiveObject", "HairKen03Highlight" },
		{ "MaleHair06InteractiveObject", "HairKen06Highlight" },
		{ "MaleHair09InteractiveObject", "HairKen09Highlight" },

		{ "Acc01_Tex01InteractiveObject", "Acc01_Highlight" },
		{ "Acc01_Tex02InteractiveObject", "Acc01_Highlight" },
		{ "Acc01_Tex03InteractiveObject", "Acc01_Highlight" },
		{ "Acc01_Tex04InteractiveObject", "Acc01_Highlight" },
		{ "Acc02_Tex01InteractiveObject", "Acc02_Highlight" },
		{ "Acc02_Tex02InteractiveObject", "Acc02_Highlight" },
		{ "Acc02_Tex03InteractiveObject", "Acc02_Highlight" },
		{ "Acc02_Tex04InteractiveObject", "Acc02_Highlight" },
		{ "Acc03_Tex01InteractiveObject", "Acc03_Highlight" },
		{ "Acc03_Tex02InteractiveObject", "Acc03_Highlight" },
		{ "Acc03_Tex03InteractiveObject", "Acc03_Highlight" },
		{ "Acc03_Tex04InteractiveObject", "Acc03_Highlight" },
		{ "Acc04_Tex01InteractiveObject", "Acc04_Highlight" },
		{ "Acc04_Tex02InteractiveObject", "Acc04_Highlight" },
		{ "Acc04_Tex03InteractiveObject", "Acc04_Highlight" },
		{ "Acc04_Tex04InteractiveObject", "Acc04_Highlight" },
		{ "Acc05_Tex01InteractiveObject", "Acc05_Highlight" },
		{ "Acc05_Tex02InteractiveObject", "Acc05_Highlight" },
		{ "Acc05_Tex03InteractiveObject", "Acc05_Highlight" },
		{ "Acc05_Tex04InteractiveObject", "Acc05_Highlight" },
		{ "Acc05_Tex05InteractiveObject", "Acc05_Highlight" },
		{ "Acc06_Tex01InteractiveObject", "Acc06_Highlight" },
		{ "Acc06_Tex02InteractiveObject", "Acc06_Highlight" },
		{ "Acc06_Tex03InteractiveObject", "Acc06_Highlight" },
		{ "Acc06_Tex04InteractiveObject", "Acc06_Highlight" },
		{ "Acc06_Tex05InteractiveObject", "Acc06_Highlight" },
		{ "Acc06_Tex06InteractiveObject", "Acc06_Highlight" },
		{ "Acc06_Tex07InteractiveObject", "Acc06_Highlight" },
		{ "Hat05_Tex01InteractiveObject", "Hat05_Highlight" },
		{ "Hat05_Tex02InteractiveObject", "Hat05_Highlight" },
		{ "Hat05_Tex03InteractiveObject", "Hat05_Highlight" },
		{ "Hat05_Tex04InteractiveObject", "Hat05_Highlight" },
		{ "Hat05_Tex05InteractiveObject", "Hat05_Highlight" },
		{ "Hat06_Tex01InteractiveObject", "Hat06_Highlight" },
		{ "Hat08_Tex01InteractiveObject", "Hat08_Highlight" },
		{ "Hat08_Tex02InteractiveObject", "Hat08_Highlight" },
		{ "Hat08_Tex03InteractiveObject", "Hat08_Highlight" },
		{ "Hat09_Tex01InteractiveObject", "Hat09_Highlight" },
		{ "Hat09_Tex02InteractiveObject", "Hat09_Highlight" },
		{ "Hat09_Tex03InteractiveObject", "Hat09_Highlight" },
		{ "Hat10_Tex01InteractiveObject", "Hat10_Highlight" },
		{ "Hat10_Tex02InteractiveObject", "Hat10_Highlight" },
		{ "Hat10_Tex03InteractiveObject", "Hat10_Highlight" },
		{ "Hat11_Tex01InteractiveObject", "Hat11_Highlight" },
		{ "Hat11_Tex02InteractiveObject", "Hat11_Highlight" },
		{ "Hat11_Tex03InteractiveObject", "Hat11_Highlight" },
		{ "Hat12_Tex01InteractiveObject", "Hat12_Highlight" },
		{ "Hat12_Tex02InteractiveObject", "Hat12_Highlight" },
		{ "Hat12_Tex03InteractiveObject", "Hat12_Highlight" },
		{ "KenHat01_Tex01InteractiveObject", "KenHat01_Highlight" },
		{ "KenHat01_Tex02InteractiveObject", "KenHat01_Highlight" },
		{ "KenHat02_Tex01InteractiveObject", "KenHat02_Highlight" },
		{ "KenHat02_Tex02InteractiveObject", "KenHat02_Highlight" },
		{ "KenHat03_Tex01InteractiveObject", "KenHat03_Highlight" },
		{ "KenHat04_Tex01InteractiveObject", "KenHat04_Highlight" },
		{ "KenHat05_Tex01InteractiveObject", "KenHat05_Highlight" },
		{ "KenHat06_Tex01InteractiveObject", "KenHat06_Highlight" },
		{ "KenHat07_Tex01InteractiveObject", "KenHat07_Highlight" },
		{ "KenHat08_Tex01InteractiveObject", "KenHat08_Highlight" },
		{ "Headphone02_Tex01InteractiveObject", "Headphones01_Highlight" },
		{ "Headphone02_Tex02InteractiveObject", "Headphones01_Highlight" },
		{ "Headphone02_Tex03InteractiveObject", "Headphones01_Highlight" },
		{ "Headphone03_Tex01InteractiveObject", "Headphones02_Highlight" },
		{ "Headphone03_Tex02InteractiveObject", "Headphones02_Highlight" },
		{ "Headphone03_Tex03InteractiveObject", "Headphones02_Highlight" },

		{ "TopYoga02Tex07InteractiveObject", "TopYoga_Highlight" },
		{ "ChelseaDress14Tex01InteractiveObject", "Dress14_Highlight" },
		{ "ChelseaShoe01Tex01InteractiveObject", "Shoes20_Highlight" },
		{ "BarbieSwimSuit07InteractiveObject", "Swimsuit07_Highlight" },
		{ "BottomYoga02Tex08InteractiveObject", "BottomYoga_Highlight" },
		{ "Hair21TeresaInteractiveObject", "Hair21Highlight" },
		{ "Hair22ReneeInteractiveObject", "Hair22Highlight" },
		{ "Hair23TeresaInteractiveObject", "Hair23Highlight" },
		{ "Hair24DaisyInteractiveObject", "Hair24Highlights" },
		{ "Hair25ChelseaInteractiveObject", "Hair25Highlight" },
		{ "Hair26ChelseaInteractiveObject", "Hair26Highlight" },
		{ "Hair28TeresaInteractiveObject", "Hair28Highlights" },
		{ "Hair29BarbieInteractiveObject", "Hair29BarbieHighlight"},
		{ "Hair30SkipperInteractiveObject", "Hair30SkipperHighlight"},
		{ "Hair32NikkiInteractiveObject", "Hair32NikkiHighlight"},
		{ "Hair33BarbieInteractiveObject", "Hair33BarbieHighlight" },
		{ "Hair34NikkiInteractiveObject", "Hair34Nikki_Highlight" },
		{ "Hair35StacieInteractiveObject", "Hair35StacieHighlight" },
		{ "Hair36StacieInteractiveObject", "Hair36StacieHighlight" },
		{ "Hair37StacieInteractiveObject", "Hair37StacieHighlight" },
		{ "Hair38StacieInteractiveObject", "Hair38StacieHighlight" },
		{ "Shoe21Tex01InteractiveObject", "Shoes21_Highlight" },
		{ "Bottom11Tex01InteractiveObject", "Bottom11_Highlight" },
		{ "Top18Tex01InteractiveObject", "Top18_Highlight" },
		{ "BarbieSwimSuit08InteractiveObject", "Swimsuit08_Highlight" },
		{ "Top16Tex01InteractiveObject", "Top16_Highlight" },

		{ "BlissaCollarInteractiveObject", "PetsCollar06_Highlight" },
		{ "PuppyCollarDJInteractiveObject", "PetsCollar04_Highlight" },
		{ "PuppyCollarHoneyInteractiveObject", "PetsCollar03_Highlight" },
		{ "PuppyCollarRookieInteractiveObject", "PetsCollar02_Highlight" },
		{ "PuppyCollarTaffyInteractiveObject", "PetsCollar01_Highlight" },
		{ "AnimalCollarChef01InteractiveObject", "ChefCollar_Highlight" },
		{ "AnimalCollarScientific01Tex01InteractiveObject", "BunnyCollar_Highlight" },
		{ "AnimalCollarScarf01Tex01InteractiveObject", "PetsScarf01_Highlight" },
		{ "AnimalCollarScarf01Tex02InteractiveObject", "PetsScarf01_Highlight" },
		{ "AnimalCollarScarf02Tex01InteractiveObject", "PetsScarf02_Highlight" },
		{ "AnimalCollarScarf02Tex02InteractiveObject", "PetsScarf02_Highlight" },
		{ "AnimalCollarScarf03Tex01InteractiveObject", "PetsScarf03_Highlight" },
		{ "AnimalCollarScarf03Tex02InteractiveObject", "PetsScarf03_Highlight" },
		{ "AnimalCollarScarf03Tex03InteractiveObject", "PetsScarf03_Highlight" },
		{ "AnimalCollarScarf03Tex04InteractiveObject", "PetsScarf03_Highlight" },
		{ "AnimalCollarScarf04Tex01InteractiveObject", "PetsScarf04_Highlight" },
		{ "AnimalCollarScarf04Tex02InteractiveObject", "PetsScarf04_Highlight" },
		{ "AnimalCollarScarf05Tex01InteractiveObject", "PetsScarf05_Highlight" },
		{ "AnimalCollarScarf05Tex02InteractiveObject", "PetsScarf05_Highlight" },
		{ "AnimalCollarTie01Tex01InteractiveObject", "PetsTie01_Highlight" },
		{ "AnimalCollarTie01Tex02InteractiveObject", "PetsTie01_Highlight" },
		{ "AnimalCollarTie01Tex03InteractiveObject", "PetsTie01_Highlight" },
		{ "AnimalCollarPainter01Tex01InteractiveObject", "PainterScarf01_Highlight" },
		{ "AnimalCollarGameDevMic01Tex01InteractiveObject", "GameDevMic_Highlight" },
		{ "AnimalCollarGameDevMic01Tex02InteractiveObject", "GameDevMic_Highlight" },
		{ "AnimalCollarHipHopChain01Tex01InteractiveObject", "HipHopChain01_Highlight" },
		{ "AnimalCollarHipHopChain01Tex02InteractiveObject", "HipHopChain01_Highlight" },
		{ "AnimalCollarHipHopHeadPhones01Tex01InteractiveObject", "HipHopHeadphone01_Highlight" },
		{ "AnimalCollarHipHopHeadPhones01Tex02InteractiveObject", "HipHopHeadphone01_Highlight" },
		{ "AnimalCollarBonny01Tex01InteractiveObject", "BunnyCollar_Highlight" },
		{ "AnimalCollarBonny01Tex02InteractiveObject", "BunnyCollar_Highlight" },

		{ "AnimalHat01Tex01InteractiveObject", "PetsHat01_Highlight" },
		{ "AnimalHatChef01Tex01InteractiveObject", "HatChef_Highlight" },
		{ "AnimalHipHopCap01Tex01InteractiveObject", "HipHopCap01_Highlight" },
		{ "AnimalHipHopCap01Tex02InteractiveObject", "HipHopCap01_Highlight" },
		{ "AnimalHatPainter01Tex01InteractiveObject", "PainterHat01_Highlight" },
		{ "AnimalHat02Tex01InteractiveObject", "PetsHat02_Hightlight" },
		{ "AnimalHat02Tex02InteractiveObject", "PetsHat02_Hightlight" },
		{ "AnimalHat03Tex01InteractiveObject", "PetsHat03_Highlight" },
		{ "AnimalHat03Tex02InteractiveObject", "PetsHat03_Highlight" },
		{ "AnimalHat04Tex01InteractiveObject", "PetsHat04_Highlight" },
		{ "AnimalHat04Tex02InteractiveObject", "PetsHat04_Highlight" },
		{ "AnimalHat04Tex03InteractiveObject", "PetsHat04_Highlight" },
		{ "AnimalHat05Tex01InteractiveObject", "PetsHat05_Highlight" },
		{ "AnimalHat05Tex02InteractiveObject", "PetsHat05_Highlight" },
		{ "AnimalHeadBow01Tex01InteractiveObject", "PetsHeadBow_Highlight" },
		{ "AnimalHeadBow01Tex02InteractiveObject", "PetsHeadBow_Highlight" },
		{ "AnimalHipHopHat01Tex01InteractiveObject", "HipHopHat01_Highlight" },
		{ "AnimalHipHopHat01Tex02InteractiveObject", "HipHopHat01_Highlight" },
		{ "AnimalMohawk01Tex01InteractiveObject", "Puppy_Mohawk01_Highlight" },
		{ "AnimalMohawk01Tex02InteractiveObject", "Puppy_Mohawk01_Highlight" },
		{ "AnimalHatBonny01Tex01InteractiveObject", "BunnyHat_Highlight" },
		{ "AnimalHatBonny01Tex02InteractiveObject", "BunnyHat_Highlight" },
		{ "AnimalGlassesScientific01Tex01InteractiveObject", "PetsScientificGlasses_Highlight" },
		{ "AnimalGlassesGameDev01Tex01InteractiveObject", "GameDevGlasses_Highlight" },
		{ "AnimalGlassesGameDev01Tex02InteractiveObject", "GameDevGlasses_Highlight" },
		{ "AnimalGlasses01Tex01InteractiveObject", "PetsGlasses01_Highlight" },
		{ "AnimalGlasses01Tex02InteractiveObject", "PetsGlasses01_Highlight" },
		{ "AnimalGlassesGoogles01Tex01InteractiveObject", "PetsGoogles01_Highlight" },
		{ "AnimalGlassesShades01Tex01InteractiveObject", "Puppy_Shades01_Highlight" },
		{ "AnimalGlassesShades01Tex02InteractiveObject", "Puppy_Shades01_Highlight" },
		{ "AnimalGlassesHipHop01Tex01InteractiveObject", "HipHopGlass01_Highlight" },
		{ "AnimalGlassesHipHop01Tex02InteractiveObject", "HipHopGlass01_Highlight" },

		{ "AnimalTopBathrobe01Tex01InteractiveObject", "Bathrobe_Highlight" },
		{ "AnimalTopBathrobe01Tex02InteractiveObject", "Bathrobe_Highlight" },
		{ "AnimalTopOutfit01Tex01InteractiveObject", "Outfit01_Highlight" },
		{ "AnimalTopPyjama01Tex01InteractiveObject", "Pyjama01_Highlight" },
		{ "AnimalTopPyjama01Tex02InteractiveObject", "Pyjama01_Highlight" },
		{ "AnimalTopPyjama01Tex03InteractiveObject", "Pyjama01_Highlight" },
		{ "AnimalTopPyjama01Tex04InteractiveObject", "Pyjama01_Highlight" },
		{ "AnimalTopSurfer01Tex01InteractiveObject", "SurferOutfit_Highlight" },
		{ "AnimalTopSurfer01Tex02InteractiveObject", "SurferOutfit_Highlight" },
		{ "AnimalTopYoga01Tex01InteractiveObject", "YogaOutfit_Highlight" },
		{ "AnimalTopYoga01Tex02InteractiveObject", "YogaOutfit_Highlight" },
		{ "AnimalTopGarden01Tex01InteractiveObject", "GardenOutfit_Highlight" },
		{ "AnimalTopGarden01Tex02InteractiveObject", "GardenOutfit_Highlight" },
		{ "AnimalTopGarden01Tex03InteractiveObject", "GardenOutfit_Highlight" },
		{ "AnimalTopGarden01Tex04InteractiveObject", "GardenOutfit_Highlight" },
		{ "AnimalTopHipHop01Tex01InteractiveObject", "HipHop01_Highlight" },
		{ "AnimalTopHipHop01Tex02InteractiveObject", "HipHop01_Highlight" },
		{ "AnimalTopHipHop02Tex01InteractiveObject", "HipHop02_Highlight" },
		{ "AnimalTopHipHop02Tex02InteractiveObject", "HipHop02_Highlight" },
		{ "AnimalTopGameDev01Tex01InteractiveObject", "GameDev_Highlight" },
		{ "AnimalTopGameDev01Tex02InteractiveObject", "GameDev_Highlight" },
		{ "AnimalTopPainter01Tex01InteractiveObject", "PainterOutfit01_Highlight" },
		{ "AnimalTop01Tex01InteractiveObject", "Top01_Highlight" },
		{ "AnimalTop01Tex02InteractiveObject", "Top01_Highlight" },
		{ "AnimalTop02Tex01InteractiveObject", "Top02_Highlight" },
		{ "AnimalTop02Tex02InteractiveObject", "Top02_Highlight" },
		{ "AnimalTop03Tex01InteractiveObject", "Top03_Highlight" },
		{ "AnimalTop03Tex02InteractiveObject", "Top03_Highlight" },
		{ "AnimalTop03Tex03InteractiveObject", "Top03_Highlight" },
		{ "AnimalTopDress01Tex01InteractiveObject", "Dress01_Highlight" },
		{ "AnimalTopDress01Tex02InteractiveObject", "Dress01_Highlight" },
		{ "AnimalTopDress02Tex01InteractiveObject", "Dress02_Highlight" },
		{ "AnimalTopDress02Tex02InteractiveObject", "Dress02_Highlight" },
		{ "AnimalTopDress02Tex03InteractiveObject", "Dress02_Highlight" },
		{ "AnimalTopDress02Tex04InteractiveObject", "Dress02_Highlight" },
		{ "AnimalTopDanceDress01Tex01InteractiveObject", "DanceDress01_Highlight" },
		{ "AnimalTopDanceDress01Tex02InteractiveObject", "DanceDress01_Highlight" },
		{ "AnimalTopChef01Tex01InteractiveObject", "ChefOutfit_Highlight" },
		{ "AnimalTopJeanJacket01Tex01InteractiveObject", "JeanJacket01_Highlight" },
		{ "AnimalTopJeanJacket01Tex02InteractiveObject", "JeanJacket01_Highlight" },
		{ "AnimalTopBallerina01Tex01InteractiveObject", "Ballerina_Highlight" },
		{ "AnimalTopBallerina01Tex02InteractiveObject", "Ballerina_Highlight" },
		{ "AnimalTopWaterSuit01Tex01InteractiveObject", "WaterSuit_Highlight" },
		{ "AnimalTopWaterSuit01Tex02InteractiveObject", "WaterSuit_Highlight" },
		{ "AnimalTopWaterSuitShorts01Tex01InteractiveObject", "WaterSuitShort_Highlight" },
		{ "AnimalTopWaterSuitShorts01Tex02InteractiveObject", "WaterSuitShort_Highlight" },
		{ "AnimalTopWaterSuitShark01Tex01InteractiveObject", "WaterSuitShark_Highlight" },
		{ "AnimalTopWaterSuitShark01Tex02InteractiveObject", "WaterSuitShark_Highlight" },
		{ "AnimalTopBonny01Tex01InteractiveObject", "BunnyOutfit__Highlight" },
		{ "AnimalTopBonny01Tex02InteractiveObject", "BunnyOutfit__Highlight" },
	};
	/// <summary>
	/// Contains all the trays related to the current Virtual Character.
	/// </summary>
	protected Dictionary<GameEnums.eTrayType, Tray> m_TrayDictionary;

	/// <summary>
	/// Contains the highlight icons of the selected items for each tray type.
	/// </summary>
	protected Dictionary<GameEnums.eTrayType, List<SelectedItem>> m_SelectedItemDictionary;

	/// <summary>
	/// Supplies the worn-item id list, the Character whose customizations are checked, and
	/// SwapClothingPiece. It must be set before UpdateSelectedItemIcons, WearRandomClothing or
	/// GetCurrentBodyTrayType runs.
	/// </summary>
	protected BaseVirtualRoomCharacterController m_CharacterController;

	/// <summary>
	/// Optional button. Initialize and OnDestroy both null-check it before adding or removing the
	/// RandomizeClothing handler.
	/// </summary>
	[SerializeField] protected UIButton m_RandomizeButton;
	/// <summary>
	/// Unlike the button, this panel is not null-checked: ShowPanels, HidePanels, ShowRandomButton
	/// and HideRandomButton dereference it directly, so it must be assigned in the inspector.
	/// </summary>
	[SerializeField] protected EliteUIPanel m_RandomizeButtonPanel;

	[SerializeField] protected int m_MaxTrayItemsBeforeSnap = 999;

	/// <summary>
	/// Class that contains the sprite that will highlights the selected item in a Tray
	/// and the interactiveObject associated.
	/// </summary>
	protected class SelectedItem
	{
		/// <summary>
		/// Length in seconds of the scale-from-zero pop that UpdateSelectedItemIcons plays when a
		/// slot starts marking a different item.
		/// </summary>
		public const float TWEENER_DURATION = 0.25f;
		/// <summary>
		/// The sprite object that is shown, reparented and re-sprited over a worn tray entry; it is
		/// hidden whenever it has nothing to mark.
		/// </summary>
		private AlriLix m_Icon;
		private InteractiveObject m_Item;
		/// <summary>
		/// The running scale tween for this icon. UpdateSelectedItemIcons kills it before starting
		/// a new one, and DestroySelectedItemDictionary kills it on teardown.
		/// </summary>
		private Tweener m_Tweener;
		/// <summary>
		/// Set by every assignment to Item, including the constructor's null, so the first time a
		/// slot is shown it always plays the pop. UpdateSelectedItemIcons clears it once the tween
		/// starts, which keeps later refreshes from re-popping.
		/// </summary>
		private bool m_ItemWasChanged;

		/// <summary>
		/// Assigns Item through its setter, so ItemWasChanged starts out true. Init then hides the
		/// icon until a refresh finds a worn entry for it.
		/// </summary>
		public SelectedItem(AlriLix icon, InteractiveObject interactiveObject)
		{
			Icon = icon;
			Item = interactiveObject;
			Init();
		}

		public Tweener Tweener
		{
			get { return m_Tweener; }
			set { m_Tweener = value; }
		}

		public AlriLix Icon
		{
			get { return m_Icon; }
			set { m_Icon = value; }
		}

		public InteractiveObject Item
		{
			get { return m_Item; }
			// Marks the slot as changed on any assignment, even when the same object is assigned
			// again; UpdateHighlightedItems relies on this to trigger the pop for every newly
			// chosen item.
			set
			{
				m_Item = value;
				m_ItemWasChanged = true;
			}
		}

		public bool ItemWasChanged
		{
			get { return m_ItemWasChanged; }
			set { m_ItemWasChanged = value; }
		}

		/// <summary>
		/// Hides the icon at creation, so an icon never shows before UpdateSelectedItemIcons has
		/// placed it on a tray entry.
		/// </summary>
		private void Init()
		{
			Icon.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Base code reads every body-part map only through these virtual properties
	/// (GetCurrentBodyTrayType and WearRandomClothing), so a subclass can swap any character's
	/// routing by overriding the matching property.
	/// </summary>
	protected virtual Dictionary<GameEnums.eCharacterCustomizationBodyParts, GameEnums.eTrayType> BodyPartToTrayTypeDictionary { get { return m_BodyPartToTrayTypeDictionary; } }

	protected virtual Dictionary<GameEnums.eCharacterCustomizationBodyParts, GameEnums.eTrayType> KenBodyPartToTrayTypeDictionary { get { return m_KenBodyPartToTrayTypeDictionary; } }

	protected virtual Dictionary<GameEnums.eCharacterCustomizationBodyParts, GameEnums.eTrayType> ChelseaBodyPartToTrayTypeDictionary { get { return m_ChelseaBodyPartToTrayTypeDictionary; } }

	protected virtual Dictionary<GameEnums.eCharacterCustomizationBodyParts, GameEnums.eTrayType> DaisyBodyPartToTrayTypeDictionary { get { return m_DaisyBodyPartToTrayTypeDictionary; } }

	protected virtual Dictionary<GameEnums.eCharacterCustomizationBodyParts, GameEnums.eTrayType> NikkiBodyPartToTrayTypeDictionary { get { return m_NikkiBodyPartToTrayTypeDictionary; } }

	protected virtual Dictionary<GameEnums.eCharacterCustomizationBodyParts, GameEnums.eTrayType> ReneeBodyPartToTrayTypeDictionary { get { return m_ReneeBodyPartToTrayTypeDictionary; } }

	protected virtual Dictionary<GameEnums.eCharacterCustomizationBodyParts, GameEnums.eTrayType> SkipperBodyPartToTrayTypeDictionary { get { return m_SkipperBodyPartToTrayTypeDictionary; } }

	protected virtual Dictionary<GameEnums.eCharacterCustomizationBodyParts, GameEnums.eTrayType> StacieBodyPartToTrayTypeDictionary { get { return m_StacieBodyPartToTrayTypeDictionary; } }

	protected virtual Dictionary<GameEnums.eCharacterCustomizationBodyParts, GameEnums.eTrayType> TeresaBodyPartToTrayTypeDictionary { get { return m_TeresaBodyPartToTrayTypeDictionary; } }

	/// <summary>
	/// Used by WearRandomClothing when isAnimal is true, and by GetCurrentBodyTrayType for the five
	/// pet characters.
	/// </summary>
	protected virtual Dictionary<GameEnums.eCharacterCustomizationBodyParts, GameEnums.eTrayType> PetBodyPartToTrayTypeDictionary { get { return m_PetVirtualMirrorBodyPartToTrayTypeDictionary; } }

	/// <summary>
	/// Added to each icon's z in UpdateSelectedItemIcons; override to change how far in front of
	/// the tray entry icons are drawn.
	/// </summary>
	protected virtual float SelectedIconOffsetZValue { get { return SELECTED_ICON_OFFSET_Z; } }

	/// <summary>
	/// Teardown runs in order: stop the icon tweens and drop the icon lists, drop the tray map,
	/// then remove the button handler and the store handlers so no event reaches this destroyed
	/// object. After this, both dictionaries are null and the icon refresh methods would throw.
	/// </summary>
	protected virtual void OnDestroy()
	{
		// Kills every icon tween before the lists are released, so no tween keeps writing to an
		// icon's scale after this handler is gone.
		DestroySelectedItemDictionary();

		//Clean tray dictionary
		if (m_TrayDictionary != null)
		{
			m_TrayDictionary.Clear();
		}
		m_TrayDictionary = null;
		if (m_RandomizeButton != null)
		{
			// Balances the subscription in Initialize. Removing a handler that was never added has
			// no effect on a C# event.
			m_RandomizeButton.ButtonFiredResponse -= RandomizeClothing;
		}

		// Skips the store unsubscription when the Store instance reports null, so the handlers are
		// removed only while there is a store instance to remove them from.
		if (!Store.IsInstanceNull)
		{
			Store.PurchaseSucceeded -= PurchaseSucceeded;
			Store.PurchaseRestoreSucceeded -= OnRestorePurchaseSucceeded;
		}
	}

	/// <summary>
	/// Subscribes to the store purchase events and to the randomize button.
	/// </summary>
	public virtual void Initialize(BaseVirtualRoomCharacterController characterController)
	{
		// The purchase handlers are added on each call, and a C# event keeps duplicate handlers.
		// Calling Initialize twice therefore runs PurchaseSucceeded, the restore handler and
		// RandomizeClothing twice per event.
		Store.PurchaseSucceeded += PurchaseSucceeded;
		Store.PurchaseRestoreSucceeded += OnRestorePurchaseSucceeded;

		if (m_RandomizeButton != null)
		{
			m_RandomizeButton.ButtonFiredResponse += RandomizeClothing;
		}
	}

	/// <summary>
	/// The base version shows only the randomize panel; subclasses that add tray panels override
	/// this to show them as well.
	/// </summary>
	public virtual void ShowPanels()
	{
		m_RandomizeButtonPanel.Show(false, true);
	}

	/// <summary>
	/// Empty hook for subclasses that show one tray's panel by type.
	/// </summary>
	public virtual void ShowPanel(GameEnums.eTrayType trayType)
	{
	}
	
	/// <summary>
	/// Not virtual: it always toggles only the randomize panel, whatever a subclass does in
	/// ShowPanels.
	/// </summary>
	public void ShowRandomButton()
	{
		m_RandomizeButtonPanel.Show(false, true);
	}

	/// <summary>
	/// Not virtual: it hides only the randomize panel and leaves tray panels as they are.
	/// </summary>
	public void HideRandomButton()
	{
		m_RandomizeButtonPanel.Hide(false, true);
	}
	
	/// <summary>
	/// The base version hides only the randomize panel; overrides add their own tray panels.
	/// </summary>
	public virtual void HidePanels()
	{
		m_RandomizeButtonPanel.Hide(false, true);
	}

	/// <summary>
	/// Empty hook for subclasses that hide one tray's panel by type.
	/// </summary>
	public virtual void HidePanel(GameEnums.eTrayType trayType)
	{
	}

	/// <summary>
	/// Refreshes the icons of every tray in m_TrayDictionary, so each of those tray types must also
	/// have an entry in m_SelectedItemDictionary and in SELECTED_ITEM_DICTIONARY_COUNT. ElementAt
	/// on a Dictionary enumerates from the start each time, so the loop does work quadratic in the
	/// number of trays. The order in which trays are visited is the dictionary's enumeration order.
	/// </summary>
	public virtual void UpdateSelectedItemIcons()
	{
		for (int i = 0; i < m_TrayDictionary.Count; i++)
		{
			KeyValuePair<GameEnums.eTrayType, Tray> pair = m_TrayDictionary.ElementAt(i);
			UpdateSelectedItemIcons(pair.Key);
		}
	}

	/// <summary>
	/// Hides all of the tray's icons, then walks the tray's scroll entries in order and gives each
	/// worn entry the next free icon slot, stopping when the slots run out. For example, on an
	/// accessories tray with two slots where the entries at indices 3 and 7 are worn, entry 3 gets
	/// slot 0 and entry 7 gets slot 1; a third worn accessory would get none. Slots are handed out
	/// by tray order, not by which SelectedItem recorded which item, so a slot's pop follows its
	/// own ItemWasChanged flag.
	/// </summary>
	public virtual void UpdateSelectedItemIcons(GameEnums.eTrayType trayType)
	{
		// Worn items are matched to tray entries by exact string equality between this list and
		// each entry's ItemId, with a linear Contains for every entry.
		List<string> wornItems = m_CharacterController.GetCurrentClothesList();
		Tray tray = m_TrayDictionary[trayType];
		float yOffset = 0.0f;
		// Only the nine per-character hair trays get the upward shift; the main and secondary
		// color trays keep a y offset of 0.
		if (IsHairTray(trayType))
		{
			//shift the hair icons a little upward for better visuals
			yOffset = HAIR_ICON_OFFSET_Y;
		}
		//Hide all the selected items icons.
		m_SelectedItemDictionary[trayType].ForEach(selectedItem => { selectedItem.Icon.gameObject.SetActive(false); });

		// Index of the next unused icon slot in this tray's list. It only advances on worn
		// entries, so it is also the count of entries highlighted so far.
		int selectedItemsIndex = 0;
		// The slot cap comes from the same table PopulateItemDictionary used to size the list, so
		// the index at the slot lookup below stays in range as long as that method ran for this
		// tray type.
		int maxSelectedItemsIndex = SELECTED_ITEM_DICTIONARY_COUNT[trayType];
		for (int i = 0; i < tray.BDHScrollItemController.ScrollData.ComponentList.Count; i++)
		{
			ScrollDataItem currentItemInTray = tray.BDHScrollItemController.ScrollData.ComponentList[i];

			//Show the correct icon if it is a selected item
			if (wornItems.Contains(currentItemInTray.ItemId))
			{
				// The break below keeps selectedItemsIndex below the list length, so this index is
				// always valid.
				SelectedItem selectedItem = m_SelectedItemDictionary[trayType][selectedItemsIndex];
				selectedItem.Icon.gameObject.SetActive(true);
				// Parenting the icon to the entry's displayed object makes it move with that entry
				// from then on. Unity's parent setter keeps the world position, and the next
				// statement then sets that world position explicitly.
				selectedItem.Icon.transform.parent = currentItemInTray.m_ToBeDisplayed.transform;
				// World position is the entry's position plus (0, yOffset,
				// SelectedIconOffsetZValue). For an entry at (10, 20, 0) on a hair tray with the
				// default offsets, that gives (10, 25, 0.1).
				selectedItem.Icon.transform.position = new Vector3(currentItemInTray.m_ToBeDisplayed.transform.position.x,
																	currentItemInTray.m_ToBeDisplayed.transform.position.y + yOffset, 
																	currentItemInTray.m_ToBeDisplayed.transform.position.z + SelectedIconOffsetZValue);

				// The indexer throws KeyNotFoundException for any worn item id missing from
				// ClothingHighlightDictionary, so every item that can appear in a tray while worn
				// needs an entry there.
				selectedItem.Icon.CurrentSprite = ClothingHighlightDictionary[currentItemInTray.ItemId];

				// The pop plays only when this slot's item has changed since the last refresh.
				// Otherwise the icon keeps its current scale, so calling the refresh repeatedly
				// does not replay the animation.
				if (selectedItem.ItemWasChanged)
				{
					// Stops the previous tween first; without this, an unfinished tween would keep
					// driving the scale and fight the reset to zero.
					selectedItem.Tweener.Kill();
					// Starts from scale zero so the new tween animates the icon from nothing. The
					// flag is cleared before the tween starts so the next refresh leaves the icon
					// alone.
					selectedItem.Icon.transform.localScale = Vector3.zero;
					selectedItem.ItemWasChanged = false;
					// Scales back to one over TWEENER_DURATION with DOTween's OutBack ease, which
					// overshoots slightly before settling, and keeps the tween so it can be killed
					// later.
					selectedItem.Tweener = selectedItem.Icon.transform.DOScale(Vector3.one, SelectedItem.TWEENER_DURATION).SetEase(Ease.OutBack);
				}
				
				selectedItemsIndex++;

				// Once every slot is used, the remaining entries are not examined, so any further
				// worn entries stay unmarked.
				if (selectedItemsIndex >= maxSelectedItemsIndex)
				{
					break;
				}
			}
		}
	}

	/// <summary>
	/// Delegates the unlock check for a single item id to BDHHelper.IsItemUnlocked and returns its
	/// result unchanged.
	/// </summary>
	protected bool IsPackUnlockedForItem(string itemId)
	{
		return BDHHelper.IsItemUnlocked(itemId);
	}

	/// <summary>
	/// Kills every slot's tween, empties each tray's slot list and the dictionary itself, then sets
	/// the field to null. A second call finds null and only assigns null again. Afterwards
	/// PopulateItemDictionary cannot be used until the field is given a new dictionary.
	/// </summary>
	protected void DestroySelectedItemDictionary()
	{
		if (m_SelectedItemDictionary != null)
		{
			// The values are copied to a list so they can be walked by index while each inner list
			// is cleared.
			List<List<SelectedItem>> selectedItems = m_SelectedItemDictionary.Values.ToList();
			//Key = tray type, Value = Set of 2 selected outfit for each main body part
			for (int i = 0; i < selectedItems.Count; i++)
			{
				//Clear the list of selected clothes
				for (int j = 0; j < selectedItems[i].Count; j++)
				{
					// Killing the tween stops it from writing to an icon whose slot is about to be
					// dropped.
					selectedItems[i][j].Tweener.Kill();
				}

				selectedItems[i].Clear();
			}

			m_SelectedItemDictionary.Clear();
		}

		m_SelectedItemDictionary = null;
	}
	
	/// <summary>
	/// After purchases are restored, the trays are rebuilt through the subclass hook, since
	/// restored items may change what the trays should offer.
	/// </summary>
	protected void OnRestorePurchaseSucceeded()
	{
		ResetVirtualMirrorTray();
	}

	/// <summary>
	/// Empty hook, invoked by OnRestorePurchaseSucceeded; subclasses rebuild their trays here.
	/// </summary>
	protected virtual void ResetVirtualMirrorTray()
	{
	}

	/// <summary>
	/// Empty hook, called through Store.PurchaseSucceeded with the purchased product.
	/// </summary>
	protected virtual void PurchaseSucceeded(TelraTia.UnityIAP.Products.StoreProduct storeProduct)
	{
	}

	/// <summary>
	/// Empty hook, called when m_RandomizeButton fires, if that button is assigned.
	/// </summary>
	protected virtual void RandomizeClothing()
	{
	}

	/// <summary>
	/// Creates the icon slots for one tray type. m_SelectedItemDictionary must already be non-null,
	/// and the tray type must not be present yet, or Add throws. The prefab path is the custom path
	/// when it is non-empty, otherwise the pet or regular path at the tier chosen from texture
	/// quality. The pet clothing tray loads a PetVirtualMirrorClothingHighLightUI and uses its
	/// inner sprite as each icon; isDog matters only for that tray. Each icon is instantiated as a
	/// child of this object.
	/// </summary>
	protected void PopulateItemDictionary(GameEnums.eTrayType trayType, string customAlriLixPath = null, bool isAnimal = false, bool isDog = true)
	{
		// Stays false, meaning the low-end prefab, when the application services instance or its
		// tier system is absent.
		bool isHighEndDevice = false;
		if (!ApplicationServices.IsInstanceNull && ApplicationServices.Instance.BDHTierSystem != null)
		{
			BDHTierSystemService.eFeatureStatus alriLixGraphicsQualityStatus = ApplicationServices.Instance.BDHTierSystem.GetFeatureStatus(BDHTierSystemService.eFeatureID.TEXTURE_QUALITY);
			// MID counts as high-end here, so only the remaining statuses fall back to the low-end
			// prefab.
			isHighEndDevice = (alriLixGraphicsQualityStatus == BDHTierSystemService.eFeatureStatus.MID) || (alriLixGraphicsQualityStatus == BDHTierSystemService.eFeatureStatus.HIGH);
		}

		string defaultAlriLixPath;
		if (isAnimal)
		{
			defaultAlriLixPath = isHighEndDevice ? HIGH_END_PET_ICON_HIGHLIGHT_ALRILIX_PATH : LOW_END_PET_ICON_HIGHLIGHT_ALRILIX_PATH;
		}
		else
		{
			defaultAlriLixPath = isHighEndDevice ? HIGH_END_ALRILIX_PATH : LOW_END_ALRILIX_PATH;
		}

		// A non-empty custom path overrides both the tier choice and the animal choice.
		string alriLixPath = !string.IsNullOrEmpty(customAlriLixPath) ? customAlriLixPath : defaultAlriLixPath;

		AlriLix currentSelelectedItemIcon = null;
		PetVirtualMirrorClothingHighLightUI petSelelectedItemIcon = null;
		// Only the pet clothing tray uses the composite highlight component. Other pet trays load
		// a plain AlriLix from whichever path was chosen.
		if(trayType == GameEnums.eTrayType.PET_VIRTUAL_MIRROR_CLOTHING_TRAY)
		{
			// Resources.Load returns null when no asset of this type exists at the path, and the
			// Instantiate below then throws.
			petSelelectedItemIcon = Resources.Load<PetVirtualMirrorClothingHighLightUI>(alriLixPath);
		}
		else
		{
			currentSelelectedItemIcon = Resources.Load<AlriLix>(alriLixPath);
		}
		
		// Adding a null placeholder first makes a duplicate tray type throw here, before any icon
		// objects are instantiated for it.
		m_SelectedItemDictionary.Add(trayType, null);

		// Sized to the slot count from SELECTED_ITEM_DICTIONARY_COUNT, which also throws
		// KeyNotFoundException for a tray type missing from that table.
		List<SelectedItem> clothesGoupList = new List<SelectedItem>(SELECTED_ITEM_DICTIONARY_COUNT[trayType]);
		for (int j = 0; j < SELECTED_ITEM_DICTIONARY_COUNT[trayType]; j++)
		{
			if (trayType == GameEnums.eTrayType.PET_VIRTUAL_MIRROR_CLOTHING_TRAY)
			{
				// One composite highlight is instantiated per slot, so each slot owns its own
				// copy.
				PetVirtualMirrorClothingHighLightUI newPetHighlight = Instantiate(petSelelectedItemIcon, transform);
				// Switches the pet icon art according to isDog before the slot is built.
				newPetHighlight.ChangePetIcon(isDog);
				// The slot wraps the component's inner sprite, not the composite root, so
				// SelectedItem's Init hides only that sprite's GameObject.
				clothesGoupList.Add(new SelectedItem(newPetHighlight.PetHighLightSprite, null));
			}
			else
			{
				// A separate AlriLix copy per slot, starting with no item and flagged as changed
				// by the SelectedItem constructor.
				clothesGoupList.Add(new SelectedItem(Instantiate(currentSelelectedItemIcon, transform), null));
			}
		}
		// Replaces the placeholder added above with the filled list.
		m_SelectedItemDictionary[trayType] = clothesGoupList;
	}

	/// <summary>
	/// Set the initial clothing for this player by randomly choosing the clothes
	/// in the Tray's WinnableObjects list.
	/// </summary>
	protected int WearRandomClothing(Tray tray, List<WinnableObject> possibleClothingList, bool isAnimal = false)
	{
		bool isDress = false;
		return WearRandomClothing(tray, possibleClothingList, out isDress,isAnimal);
	}

	/// <summary>
	/// Set the initial clothing for this player by randomly choosing the clothes
	/// in the Tray's WinnableObjects list.
	/// </summary>
	protected int WearRandomClothing(Tray tray, List<WinnableObject> possibleClothingList, out bool isDress, bool isAnimal = false)
	{
		// Out parameters must be assigned on every path, including the one where the list empties
		// and no item is chosen.
		isDress = false;
		int clothingIndex = UnityEngine.Random.Range(0, possibleClothingList.Count);
		InteractiveObject randomClothingItem = null;

		//Exit cycle when a random item will not equal an existing one.
		bool isNewClothingPiece = false;
		// The loop ends once an unworn item has been processed or the list is empty; an empty list
		// on entry skips the loop entirely and leads to the -1 return.
		while (!isNewClothingPiece && possibleClothingList.Count > 0)
		{
			isNewClothingPiece = true;
			// Random.Range with int arguments excludes the upper bound, so the index always falls
			// inside the current list.
			clothingIndex = UnityEngine.Random.Range(0, possibleClothingList.Count);

			//Check if the character is already wearing this item
			CharacterCustomizations characterCustomization = m_CharacterController.Character.GetInteractiveComponent<CharacterComponent>().CharacterCustomizations;
			// Worn state is checked by the item's winnable object name against the character's
			// current customizations.
			if (characterCustomization.IsWearingCustomization(possibleClothingList[clothingIndex].WinnableObjectName))
			{
				// This removal mutates the caller's list, so callers see the already-worn items
				// gone after the call returns.
				possibleClothingList.RemoveAt(clothingIndex);
				isNewClothingPiece = false;
				continue;
			}

			//Load InteractiveObject of the item to check its parameters
			randomClothingItem = HouseItemLoader.LoadInteractiveObject(possibleClothingList[clothingIndex].WinnableObjectName, tray.TrayData.GetPrefabPath(), false);
			// Initializing the loaded object comes before its attributes and customization
			// component are read below.
			randomClothingItem.Initialize();
			
			bool isFemale = InteractiveObjectHelper.HasAttribute(randomClothingItem, GameEnums.eAttributes.CLOTHING_FEMALE);
			// The map depends on the item rather than the character: animals use the pet map,
			// female items the default map, and all other items the Ken map. Per-character hair
			// trays from GetCurrentBodyTrayType are not used here.
			Dictionary<GameEnums.eCharacterCustomizationBodyParts, GameEnums.eTrayType> bodyList = isAnimal ? PetBodyPartToTrayTypeDictionary : isFemale ?  BodyPartToTrayTypeDictionary : KenBodyPartToTrayTypeDictionary;
			CharacterCustomizationComponent customizationComponent = randomClothingItem.GetInteractiveComponent<CharacterCustomizationComponent>();

			// An item covering both TOP and BOTTOM is reported as a dress; it then updates a slot
			// in both the tops and the bottoms trays.
			isDress = customizationComponent.BodyParts.Contains(GameEnums.eCharacterCustomizationBodyParts.BOTTOM) && customizationComponent.BodyParts.Contains(GameEnums.eCharacterCustomizationBodyParts.TOP);
				
			//Update the highlights sprites
			for (int i = 0; i < customizationComponent.BodyParts.Count; i++)
			{
				GameEnums.eCharacterCustomizationBodyParts bodyPart = customizationComponent.BodyParts[i];
				// Throws KeyNotFoundException when the item lists a body part that the chosen map
				// lacks, for example NECK with a human map. This runs before the swap, so
				// UpdateHighlightedItems sees the outfit as it was before this item.
				UpdateHighlightedItems(randomClothingItem, bodyList[bodyPart], characterCustomization);
			}
		}

		//Wear the new piece, if a new matching random item was found
		if (randomClothingItem != null)
		{
			// The swap targets the tray type of the tray that was passed in, which may differ from
			// the trays whose highlights were updated above.
			m_CharacterController.SwapClothingPiece(randomClothingItem, tray.TrayData.GetTrayType());
		}
		else
		{
			// -1 tells the caller that nothing was worn because every candidate was already on the
			// character.
			clothingIndex = -1;
		}

		// Refreshes every tray, so slots just reassigned above now show over their entries and
		// play the pop tween.
		UpdateSelectedItemIcons();
		return clothingIndex;
	}

	/// <summary>
	/// Chooses the icon slot that will record a newly worn item on the given tray. With more than
	/// one slot, it takes the last slot that is empty or whose item is no longer worn; if none
	/// qualifies, or the tray has a single slot, slot 0 is replaced. For an accessories tray with
	/// slot 0 holding a worn hat and slot 1 empty, slot 1 is chosen; if both are worn, slot 0 is
	/// replaced. The tray must have a populated slot list, or the lookups throw.
	/// </summary>
	protected void UpdateHighlightedItems(InteractiveObject interactiveObject, GameEnums.eTrayType tray, CharacterCustomizations characterCustomizations)
	{
		SelectedItem itemToChange = null;
		//Top and bottom looking for the item that is not currently worn.
		if (m_SelectedItemDictionary[tray].Count > 1)
		{
			for (int i = 0; i < m_SelectedItemDictionary[tray].Count; i++)
			{
				// Because the loop does not stop at a match, a later qualifying slot overwrites an
				// earlier one: with both slots empty, slot 1 is the one chosen.
				if (m_SelectedItemDictionary[tray][i].Item == null || !characterCustomizations.IsWearingCustomization(m_SelectedItemDictionary[tray][i].Item.CachedFormattedName))
				{
					itemToChange = m_SelectedItemDictionary[tray][i];
				}
			}
		}

		//if all elements are worn (no dress in the avatar), changed the first one
		if (itemToChange == null)
		{
			// Reached for every single-slot tray, and for multi-slot trays whose recorded items
			// are all still worn.
			itemToChange = m_SelectedItemDictionary[tray][0];
		}

		// Assigning Item through its setter sets ItemWasChanged, so the next refresh pops this
		// slot's icon.
		itemToChange.Item = interactiveObject;
	}

	/// <summary>
	/// Returns the body-part map for the character the controller currently shows, read through the
	/// virtual properties so subclass overrides apply. Each named human character gets its own map,
	/// the five pet characters share the pet map, and RALVOVIK and any unlisted character get the
	/// default map.
	/// </summary>
	protected Dictionary<GameEnums.eCharacterCustomizationBodyParts, GameEnums.eTrayType> GetCurrentBodyTrayType()
	{
		// Dereferences the controller, its Character and the CharacterComponent, so all three must
		// exist when this is called.
		GameEnums.eCharacters characterName = m_CharacterController.Character.GetInteractiveComponent<CharacterComponent>().CharacterName;
		switch (characterName)
		{
			// RALVOVIK gets the default map, the same result as the default branch.
			case GameEnums.eCharacters.RALVOVIK:
			{
				return BodyPartToTrayTypeDictionary;
			}
			case GameEnums.eCharacters.KEN:
			{
				return KenBodyPartToTrayTypeDictionary;
			}
			case GameEnums.eCharacters.CHELSEA:
			{
				return ChelseaBodyPartToTrayTypeDictionary;
			}

			case GameEnums.eCharacters.DAISY:
			{
				return DaisyBodyPartToTrayTypeDictionary;
			}

			case GameEnums.eCharacters.NIKKI:
			{
				return NikkiBodyPartToTrayTypeDictionary;
			}

			case GameEnums.eCharacters.RENEE:
			{
				return ReneeBodyPartToTrayTypeDictionary;
			}

			case GameEnums.eCharacters.SKIPPER:
			{
				return SkipperBodyPartToTrayTypeDictionary;
			}

			case GameEnums.eCharacters.STACIE:
			{
				return StacieBodyPartToTrayTypeDictionary;
			}

			case GameEnums.eCharacters.TERESA:
			{
				return TeresaBodyPartToTrayTypeDictionary;
			}

			// These five pet characters all share one pet map, so their trays are routed
			// identically.
			case GameEnums.eCharacters.BLISSA:
			case GameEnums.eCharacters.TAFFY:
			case GameEnums.eCharacters.DJ:
			case GameEnums.eCharacters.ROOKIE:
			case GameEnums.eCharacters.HONEY:
			{
				return PetBodyPartToTrayTypeDictionary;
			}

			// Any character not listed above, including new enum values, falls back to the default
			// map rather than throwing.
			default:
			{
				return BodyPartToTrayTypeDictionary;
			}
		}
	}

	/// <summary>
	/// True only for the nine per-character hair trays, which UpdateSelectedItemIcons uses to apply
	/// HAIR_ICON_OFFSET_Y. Main and secondary color trays return false and keep a zero y offset. A
	/// new hair tray type has to be added here to get the shift.
	/// </summary>
	protected bool IsHairTray(GameEnums.eTrayType tray)
	{
		return tray == GameEnums.eTrayType.HAIR_STYLING_HAIR_TRAY ||
				tray == GameEnums.eTrayType.HAIR_STYLING_KEN_HAIR_TRAY ||
				tray == GameEnums.eTrayType.HAIR_STYLING_CHELSEA_HAIR_TRAY ||
				tray == GameEnums.eTrayType.HAIR_STYLING_DAISY_HAIR_TRAY ||
				tray == GameEnums.eTrayType.HAIR_STYLING_NIKKI_HAIR_TRAY ||
				tray == GameEnums.eTrayType.HAIR_STYLING_RENEE_HAIR_TRAY ||
				tray == GameEnums.eTrayType.HAIR_STYLING_SKIPPER_HAIR_TRAY ||
				tray == GameEnums.eTrayType.HAIR_STYLING_STACIE_HAIR_TRAY ||
				tray == GameEnums.eTrayType.HAIR_STYLING_TERESA_HAIR_TRAY;
	}
}
