/*
 * Holds the fixed tray sets for three restocking modes, each wrapped in a CleanUpRestockingData.
 * Every instance gets the same list as both of its tray-list arguments, so the trays it cleans and
 * the trays it restores are identical. ApplicationVersionUpdateHelper reads RESET_SAVE_FILES_DATA
 * for its reset pass.
 */
using System.Collections.Generic;

public static class RestockingServiceDatas
{
    /// <summary>
    /// C# static initializers run in textual order, so these private lists must stay above the
    /// public data fields that read them. If they were moved below, those fields would receive
    /// null.
    /// </summary>
    private static readonly List<GameEnums.eTrayType> RESTOCKING_TRAY_TYPES = new List<GameEnums.eTrayType>()
    {
        GameEnums.eTrayType.PRODUCE,
        GameEnums.eTrayType.PROTEIN,
        GameEnums.eTrayType.BAKERY,
        GameEnums.eTrayType.INGREDIENTS
    };

    private static readonly List<GameEnums.eTrayType> CLEAN_UP_TRAY_TYPES = new List<GameEnums.eTrayType>()
    {
        GameEnums.eTrayType.POOL,
        GameEnums.eTrayType.PET_TOYS,
        GameEnums.eTrayType.PROPS,
        GameEnums.eTrayType.GARDEN_TOOLS,
        GameEnums.eTrayType.CROP_SEEDS,
        GameEnums.eTrayType.FLOWER_SEEDS,
        GameEnums.eTrayType.TREE_SEEDS,
        GameEnums.eTrayType.KITCHEN_TOOLS,
        GameEnums.eTrayType.VIRTUAL_MIRROR_ACCESSORIES_TRAY,
        GameEnums.eTrayType.VIRTUAL_MIRROR_TOPS_TRAY,
        GameEnums.eTrayType.VIRTUAL_MIRROR_BOTTOMS_TRAY,
        GameEnums.eTrayType.VIRTUAL_MIRROR_SHOES_TRAY,
        GameEnums.eTrayType.VIRTUAL_MIRROR_KEN_ACCESSORIES_TRAY,
        GameEnums.eTrayType.VIRTUAL_MIRROR_KEN_TOPS_TRAY,
        GameEnums.eTrayType.VIRTUAL_MIRROR_KEN_BOTTOMS_TRAY,
        GameEnums.eTrayType.VIRTUAL_MIRROR_KEN_SHOES_TRAY,
        GameEnums.eTrayType.VIRTUAL_MIRROR_HAT_TRAY,
        GameEnums.eTrayType.VIRTUAL_MIRROR_HAT_KEN_TRAY,
    };

    /// <summary>
    /// Contains every entry of the two lists above, plus DECORATIONS and FLOWERS_AND_VASES, which
    /// appear in neither of them.
    /// </summary>
    private static readonly List<GameEnums.eTrayType> RESET_ROOM_DATA_TRAY_TYPES = new List<GameEnums.eTrayType>()
    {
        //restocking
        GameEnums.eTrayType.PRODUCE,
        GameEnums.eTrayType.PROTEIN,
        GameEnums.eTrayType.BAKERY,
        GameEnums.eTrayType.INGREDIENTS,
        //clean up
        GameEnums.eTrayType.POOL,
        GameEnums.eTrayType.PET_TOYS,
        GameEnums.eTrayType.PROPS,
        GameEnums.eTrayType.DECORATIONS,
        GameEnums.eTrayType.FLOWERS_AND_VASES,
        GameEnums.eTrayType.GARDEN_TOOLS,
        GameEnums.eTrayType.CROP_SEEDS,
        GameEnums.eTrayType.FLOWER_SEEDS,
        GameEnums.eTrayType.TREE_SEEDS,
        GameEnums.eTrayType.KITCHEN_TOOLS,
        GameEnums.eTrayType.VIRTUAL_MIRROR_ACCESSORIES_TRAY,
        GameEnums.eTrayType.VIRTUAL_MIRROR_TOPS_TRAY,
        GameEnums.eTrayType.VIRTUAL_MIRROR_BOTTOMS_TRAY,
        GameEnums.eTrayType.VIRTUAL_MIRROR_SHOES_TRAY,
        GameEnums.eTrayType.VIRTUAL_MIRROR_KEN_ACCESSORIES_TRAY,
        GameEnums.eTrayType.VIRTUAL_MIRROR_KEN_TOPS_TRAY,
        GameEnums.eTrayType.VIRTUAL_MIRROR_KEN_BOTTOMS_TRAY,
        GameEnums.eTrayType.VIRTUAL_MIRROR_KEN_SHOES_TRAY,
        GameEnums.eTrayType.VIRTUAL_MIRROR_HAT_TRAY,
        GameEnums.eTrayType.VIRTUAL_MIRROR_HAT_KEN_TRAY,
    };

    /// <summary>
    /// Passes the same list instance twice, so a change to CLEAN_UP_TRAY_TYPES affects both roles
    /// and CLEAN_UP_DATA alike.
    /// </summary>
    public static readonly CleanUpRestockingData CLEAN_UP_DATA = new CleanUpRestockingData(
    true,
        CLEAN_UP_TRAY_TYPES,
    CLEAN_UP_TRAY_TYPES);

    public static readonly CleanUpRestockingData RESTOCK_DATA = new CleanUpRestockingData(
    false,
    RESTOCKING_TRAY_TYPES,
    RESTOCKING_TRAY_TYPES);

    /// <summary>
    /// This is the only instance built with the two extra trailing flags. The other two use the
    /// three-argument constructor.
    /// </summary>
    public static readonly CleanUpRestockingData RESET_SAVE_FILES_DATA = new CleanUpRestockingData(
    true,
    RESET_ROOM_DATA_TRAY_TYPES,
    RESET_ROOM_DATA_TRAY_TYPES,
    true,
    true);
}
