/*
 * Holds tray settings for characters: the prefab folder, the icon folder joined with an item name,
 * the character tray type and no tray style. It also maps item IDs to character types.
 */
using UnityEngine;

public class CharacterTrayData : TrayData
{
    private	const string	PREFAB_PATH	= "Prefabs/Gameplay/Characters/";
    private	const string	ICON_PATH	= "Prefabs/Gameplay/Characters/Visuals/";

    /// <summary>
    /// Returns NONE for unknown IDs; callers such as CharacterTrayScrollDataItem treat NONE as "not
    /// resolved".
    /// </summary>
    public static GameEnums.eCharacters GetCharacterTypeWtihItemId(string itemId)
    {
        if (GameConstants.ITEM_ID_TO_CHARACTER_TYPE_DICTIONARY.ContainsKey(itemId))
		{
            return GameConstants.ITEM_ID_TO_CHARACTER_TYPE_DICTIONARY[itemId];
        }
        
        return GameEnums.eCharacters.NONE;
    }

	public override GameEnums.eTrayStyle GetTrayStyle()
	{
		return GameEnums.eTrayStyle.NONE;
	}

	public override string GetPrefabPath()
	{
		return PREFAB_PATH;
	}

	public override string GetIconPath(string itemName)
	{
		// For example, item "KenInteractiveObject" yields the Visuals folder followed by that
		// name.
		return ICON_PATH + itemName;
	}

	public override GameEnums.eTrayType GetTrayType()
	{
		return GameEnums.eTrayType.CHARACTER_TRAY;
	}
}
