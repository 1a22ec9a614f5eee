/// <summary>
/// Base for kitchen trays: prefabs load from the kitchen Food folder, and icon paths come from
/// recipe data when the item is a known recipe.
/// </summary>
public class KitchenRelatedTrayData : TabTrayData
{
    private const string PREFAB_PATH = "Prefabs/Gameplay/Kitchen/Food/";
    private const string ICON_PATH = "Prefabs/Gameplay/TrayItems/Food/";

    public override string GetPrefabPath()
    {
        return PREFAB_PATH;
    }

    public override string GetIconPath(string itemName)
    {
        RecipeItem recipeItem;
        if (ApplicationServices.Instance.RecipeService.RecipeItems.TryGetValue(itemName, out recipeItem))
        {
            return recipeItem.VisualPath;
        }

        // Names not found among the recipes use the Food icon folder plus the name.
        return ICON_PATH + itemName;
    }
}
