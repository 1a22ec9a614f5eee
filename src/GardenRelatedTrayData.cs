/// <summary>
/// Base for the garden trays: prefabs load from the GardenItems folder, and each icon loads from
/// its Visuals subfolder plus the item name.
/// </summary>
public class GardenRelatedTrayData : TabTrayData
{
    private const string PREFAB_PATH = "Prefabs/Gameplay/TrayItems/GardenItems/";
    private const string ICON_PATH = "Prefabs/Gameplay/TrayItems/GardenItems/Visuals/";

    public override string GetPrefabPath()
    {
        return PREFAB_PATH;
    }

    public override string GetIconPath(string itemName)
    {
        return ICON_PATH + itemName;
    }
}
