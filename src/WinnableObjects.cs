/*
 * Builds one static lookup from each tray type to the winnable-object list that other classes
 * expose, so code can reach a tray's items through a single table. Initialize must run before
 * TabToItemList is read, since the field is null until then. Each call replaces the table with a
 * new dictionary.
 */
using static GameEnums;
using System.Collections.Generic;
using UnityEngine;

//stores all winnable objects lists and their tab associations.
public class WinnableObjects : MonoBehaviour {
	//dictionary that assotiates each type of tab with a list of every item it must hold.
	protected static Dictionary<eTrayType, List<WinnableObject>> m_TabToItemList;
	/// <summary>
	/// Returns whatever dictionary Initialize last built, or null if it has not run.
	/// </summary>
	public static Dictionary<eTrayType, List<WinnableObject>> TabToItemList {
		get { return m_TabToItemList; }
	}

	//Registers all winnable objects with every tab they are associated to
	public static void Initialize() {
		// A new dictionary on every call drops earlier entries instead of adding to them.
		// Dictionary.Add would throw on a repeated tray type, so each type may appear only once
		// below.
		m_TabToItemList = new Dictionary<eTrayType, List<WinnableObject>>();

		//Perm Furniture
		m_TabToItemList.Add(eTrayType.PERMANENT_FURNITURE, OutOfTrayList.WinnableObjectList);

		//Character Tray
		m_TabToItemList.Add(eTrayType.CHARACTER_TRAY, CharactersList.WinnableObjectList);

		//Decorations
		m_TabToItemList.Add(eTrayType.DECORATIONS, DecorationsList.WinnableObjectList);

		//Pet Toys
		m_TabToItemList.Add(eTrayType.PET_TOYS, PetToysList.WinnableObjectList);

		//Props
		m_TabToItemList.Add(eTrayType.PROPS, PropsList.WinnableObjectList);

		//Flowers & Vases
		m_TabToItemList.Add(eTrayType.FLOWERS_AND_VASES, FlowersAndVasesList.WinnableObjectList);

		//Walls
		m_TabToItemList.Add(eTrayType.TEXTURE_TRAY, WallPapersList.WinnableObjectList);

		//Colors
		m_TabToItemList.Add(eTrayType.COLOR_TRAY, ColorsList.WinnableObjectList);

		//Pool
		m_TabToItemList.Add(eTrayType.POOL, PoolObjectsList.WinnableObjectList);

		//Kitchen Tools
		m_TabToItemList.Add(eTrayType.KITCHEN_TOOLS, KitchenToolList.WinnableObjectList);

		//Ingredients
		m_TabToItemList.Add(eTrayType.INGREDIENTS, IngredientsList.WinnableObjectList);

		//Produce
		m_TabToItemList.Add(eTrayType.PRODUCE, ProduceList.WinnableObjectList);

		//Protein
		m_TabToItemList.Add(eTrayType.PROTEIN, ProteinList.WinnableObjectList);

		//Bakery
		m_TabToItemList.Add(eTrayType.BAKERY, BakeryList.WinnableObjectList);

		//Garden Tools
		m_TabToItemList.Add(eTrayType.GARDEN_TOOLS, GardenToolsList.WinnableObjectsList);

		//Tree Seeds
		m_TabToItemList.Add(eTrayType.TREE_SEEDS, TreeSeedsList.WinnableObjectList);

		//Flower Seeds
		m_TabToItemList.Add(eTrayType.FLOWER_SEEDS, FlowerSeedsList.WinnableObjectList);

		//Crop Seeds
		m_TabToItemList.Add(eTrayType.CROP_SEEDS, CropSeedsList.WinnableObjectList);

		//Virtual Mirror
		//Accessories
		m_TabToItemList.Add(eTrayType.VIRTUAL_MIRROR_ACCESSORIES_TRAY, VirtualMirrorAccessoriesList.WinnableObjects);
		// Virtual mirror categories pair a general tray with a Ken tray, each backed by a separate
		// list on the same source class.
		m_TabToItemList.Add(eTrayType.VIRTUAL_MIRROR_KEN_ACCESSORIES_TRAY, VirtualMirrorAccessoriesList.KenWinnableObjects);
		//Tops
		m_TabToItemList.Add(eTrayType.VIRTUAL_MIRROR_TOPS_TRAY, VirtualMirrorTopsList.WinnableObjects);
		m_TabToItemList.Add(eTrayType.VIRTUAL_MIRROR_KEN_TOPS_TRAY, VirtualMirrorTopsList.KenWinnableObjects);
		//Hat
		m_TabToItemList.Add(eTrayType.VIRTUAL_MIRROR_HAT_TRAY, VirtualMirrorHatsList.WinnableObjects);
		m_TabToItemList.Add(eTrayType.VIRTUAL_MIRROR_HAT_KEN_TRAY, VirtualMirrorHatsList.KenWinnableObjects);
		//Shoes
		m_TabToItemList.Add(eTrayType.VIRTUAL_MIRROR_SHOES_TRAY, VirtualMirrorShoesList.WinnableObjects);
		m_TabToItemList.Add(eTrayType.VIRTUAL_MIRROR_KEN_SHOES_TRAY, VirtualMirrorShoesList.KenWinnableObjects);
		//Bottoms
		m_TabToItemList.Add(eTrayType.VIRTUAL_MIRROR_BOTTOMS_TRAY, VirtualMirrorBottomsList.WinnableObjects);
		m_TabToItemList.Add(eTrayType.VIRTUAL_MIRROR_KEN_BOTTOMS_TRAY, VirtualMirrorBottomsList.KenWinnableObjects);

		//Virtual Mirror Pet
		//Clothing
		m_TabToItemList.Add(eTrayType.PET_VIRTUAL_MIRROR_CLOTHING_TRAY, PetVirtualMirrorClothingList.WinnableObjects);
		//Head Accessories
		m_TabToItemList.Add(eTrayType.PET_VIRTUAL_MIRROR_HEAD_ACCESSORIES_TRAY, PetVirtualMirrorHeadAccessoriesList.WinnableObjects);
		//Neck Accessories
		m_TabToItemList.Add(eTrayType.PET_VIRTUAL_MIRROR_NECK_ACCESSORIES_TRAY, PetVirtualMirrorNeckAccessoriesList.WinnableObjects);

		//Hair Styling
		//Hair Color
		m_TabToItemList.Add(eTrayType.HAIR_STYLING_MAIN_COLOR_TRAY, VirtualMirrorHairColorList.HairMainColorObjects);
		// Main and secondary hair color are separate trays with separate lists.
		m_TabToItemList.Add(eTrayType.HAIR_STYLING_SECONDARY_COLOR_TRAY, VirtualMirrorHairColorList.HairSecondaryColorObjects);
		//Hair
		m_TabToItemList.Add(eTrayType.HAIR_STYLING_HAIR_TRAY, VirtualMirrorHairList.WinnableObjects);
		// Each character hair tray maps to its own list on VirtualMirrorHairList, next to the
		// general hair list registered above.
		m_TabToItemList.Add(eTrayType.HAIR_STYLING_NIKKI_HAIR_TRAY, VirtualMirrorHairList.NikkiWinnableObjects);
		m_TabToItemList.Add(eTrayType.HAIR_STYLING_DAISY_HAIR_TRAY, VirtualMirrorHairList.DaisyWinnableObjects);
		m_TabToItemList.Add(eTrayType.HAIR_STYLING_TERESA_HAIR_TRAY, VirtualMirrorHairList.TeresaWinnableObjects);
		m_TabToItemList.Add(eTrayType.HAIR_STYLING_RENEE_HAIR_TRAY, VirtualMirrorHairList.ReneeWinnableObjects);
		m_TabToItemList.Add(eTrayType.HAIR_STYLING_KEN_HAIR_TRAY, VirtualMirrorHairList.KenWinnableObjects);
		m_TabToItemList.Add(eTrayType.HAIR_STYLING_CHELSEA_HAIR_TRAY, VirtualMirrorHairList.ChelseaWinnableObjects);
		m_TabToItemList.Add(eTrayType.HAIR_STYLING_SKIPPER_HAIR_TRAY, VirtualMirrorHairList.SkipperWinnableObjects);
		m_TabToItemList.Add(eTrayType.HAIR_STYLING_STACIE_HAIR_TRAY, VirtualMirrorHairList.StacieWinnableObjects);
	}
}
