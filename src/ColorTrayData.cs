using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tray of wall paint colors. Each item id is the wallpaper prefix followed by a hex color, and
/// that hex tints the brush, the tray visual and the gift payoff.
/// </summary>
public class ColorTrayData : TabTrayData
{
    private const string TAB_NAME_KEY = "CUSTOMIZATION_TRAY_COLORS";

    private const string TAB_ICON_SPRITE_NAME = "Icon_Wall_Paint";

    private const string PREFAB_PATH = "Prefabs/Gameplay/TrayItems/Wallpapers/";
    private const string ICON_PATH = "Prefabs/Gameplay/TrayItems/Wallpapers/Visuals/";
    private const string GENERIC_PREFAB = "GenericMaterialPrefab";
    private const string GIFT_PAYOFF_PREFAB = "GiftPayoffMaterialPrefab";
    private const string PAINT_BRUSH_PREFAB = "PaintBrush";
    private const string WALLPAPER_PREFIX = "Wallpaper_";

    /// <summary>
    /// Ids in this list get no brush, no tray visual and no gift visual; CreateInteractiveObject,
    /// CreateVisual and CreateGiftPayoffVisual all return null for them.
    /// </summary>
    private static readonly List<string> m_PrefabDictionary = new List<string> { "Wallpaper_Eraser" };

    /// <summary>
    /// Colors granted permanently at first play. Each entry must keep the wallpaper prefix so
    /// hexToColor can strip it.
    /// </summary>
    private static readonly List<string> m_FtuxColors = new List<string>
    {
        "Wallpaper_db1385",
        "Wallpaper_ff7400",
        "Wallpaper_f4f63c",
        "Wallpaper_25b6a7"
    };

    public override string PatternPath => "Textures/ContextualTrays/Patterns/Paint_Tray_Pattern";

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
        return ICON_PATH + itemName;
    }

    public override GameEnums.eTrayType GetTrayType()
    {
        return GameEnums.eTrayType.COLOR_TRAY;
    }

    public override string GetTabNameLocalizedKey()
    {
        return TAB_NAME_KEY;
    }

    public override string GetTabIconSprite()
    {
        return TAB_ICON_SPRITE_NAME;
    }

    public override GameEnums.eContextualTrayStyle GetContextualTrayStyle()
    {
        return GameEnums.eContextualTrayStyle.TETRIS_STYLE;
    }

    public override InteractiveObject CreateInteractiveObject(string itemId)
    {
        // The base call runs even for ids that return null below.
        base.CreateInteractiveObject(itemId);

        if (m_PrefabDictionary.Contains(itemId))
        {
            return null;
        }

        // Every color shares one brush prefab; the color comes only from the item id.
        InteractiveObject interactiveObject = HouseItemLoader.LoadInteractiveObject(PAINT_BRUSH_PREFAB, PREFAB_PATH, false);
        // The id becomes the object name, so the color stays readable from the scene object.
        interactiveObject.gameObject.name = itemId;
        PainterComponent painterComponent = interactiveObject.GetInteractiveComponent<PainterComponent>();
        painterComponent.Color = hexToColor(itemId);
        painterComponent.IsColorUseable = true;
        // Setting the renderer's material creates a per-brush instance, so other brushes keep
        // their own tint.
        painterComponent.PaintRenderer.material.SetColor("_Color", painterComponent.Color);

        return interactiveObject;
    }

    /// <summary>
    /// Special case: Creating tray item visuals tinted with the color of the given item.
    /// </summary>
    /// <returns>The visual.</returns>
    /// <param name="genericDataHolder">Generic material data holder.</param>
    /// <param name="itemId">Id of the color item, also used as the name of the visual object</param>
    public override ItemDataHolder CreateVisual(ItemDataHolder genericDataHolder, string itemId)
    {
        if (m_PrefabDictionary.Contains(itemId))
        {
            return null;
        }

        // With no template, the generic resource is instantiated; otherwise the given holder is
        // cloned, so the template itself is never tinted.
        ItemDataHolder dataHolder = genericDataHolder == null
            ? Object.Instantiate(GetGenericItemDataHolderResource())
            : HouseItemLoader.CloneItemDataHolder(genericDataHolder);
        dataHolder.name = itemId;

        dataHolder.VisualSprite.color = hexToColor(itemId);

        return dataHolder;
    }

    /// <summary>
    /// Gets the generic prefab ItemDataHolder
    /// </summary>
    /// <returns>The generic item data holder resource.</returns>
    public override ItemDataHolder GetGenericItemDataHolderResource()
    {
        ItemDataHolder dataHolder = Resources.Load<ItemDataHolder>(ICON_PATH + GENERIC_PREFAB);

        return dataHolder;
    }

    /// <summary>
    /// Special case: Creating gift payoff visual tinted with the color of the given item.
    /// </summary>
    /// <returns>The gift payoff visual.</returns>
    /// <param name="itemId">Id of the color item, also used as the name of the gift.</param>
    public override ItemDataHolder CreateGiftPayoffVisual(string itemId)
    {
        if (m_PrefabDictionary.Contains(itemId))
        {
            return null;
        }

        ItemDataHolder dataHolder = GetGiftPayoffItemDataHolder();
        dataHolder.name = itemId;

        Color color = hexToColor(itemId);
        // Sized to the renderer count because each renderer gets exactly one copy.
        List<Material> materials = new List<Material>(dataHolder.Renderers.Count);
        for (int i = 0; i < dataHolder.Renderers.Count; i++)
        {
            Renderer renderer = dataHolder.Renderers[i];

            // Create a new instance to the material that we would like the renderer to reference by default at the start.
            Material material = new Material(renderer.sharedMaterial);
            materials.Add(material);
            // Only the copy is tinted; the asset's shared material is never written.
            renderer.sharedMaterial = material;

            // Uses the define _Color property to set the renderers color.
            renderer.sharedMaterial.color = color;
        }

        // The copies are passed to the holder, which then keeps track of the duplicated materials.
        dataHolder.AddToDuplicatedMaterialList(materials);
        dataHolder.VisualSprite.color = color;
        return dataHolder;
    }

    /// <summary>
    /// Load the list of colors we'd like to grant for ftux
    /// </summary>
    /// <returns>List of colors</returns>
    public override List<WinnableObject> GetFTUXDataList()
    {
        List<WinnableObject> toReturn = new List<WinnableObject>();
        foreach (string color in m_FtuxColors)
        {
            toReturn.Add(new WinnableObject(color, false, GameEnums.eWinnableObjectStatus.PERMANENT));
        }

        return toReturn;
    }

    /// <summary>
    /// Gets the gift payoff item data holder.
    /// </summary>
    /// <returns>The gift payoff item data holder.</returns>
    protected ItemDataHolder GetGiftPayoffItemDataHolder()
    {
        ItemDataHolder dataHolder = HouseItemLoader.LoadItemDataHolder(GIFT_PAYOFF_PREFAB, ICON_PATH);
        // The payoff is parented under the view that is current at the time of the call.
        dataHolder.transform.parent = FlowManager.Instance.CurrentView.transform;
        return dataHolder;
    }

    /// <summary>
    /// Strips the wallpaper prefix, then parses the remainder at full alpha; for example
    /// "Wallpaper_ff7400" becomes "ff7400".
    /// </summary>
    private Color hexToColor(string hex)
    {
        // Parsing the color key
        hex = hex.Replace(WALLPAPER_PREFIX, string.Empty);

        return ColorExtensions.FromHex(hex, 1f);
    }
}
