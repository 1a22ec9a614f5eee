using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The non-game data of a wallpaper tray.
/// </summary>
public class TextureTrayData : TabTrayData {
	const string TAB_NAME_KEY = "CUSTOMIZATION_TRAY_WALLPATTERNS";

    const string TAB_ICON_SPRITE_NAME = "Icon_Wallpaper";

    const string PREFAB_PATH = "Prefabs/Gameplay/TrayItems/Wallpapers/";

    const string ICON_PATH = "Prefabs/Gameplay/TrayItems/Wallpapers/Visuals/";

    const string GENERIC_PREFAB = "GenericMaterialPrefab";

    const string GIFT_PAYOFF_PREFAB = "GiftPayoffMaterialPrefab";

	const string PAINT_ROLLER_PREFAB = "PaintRoller";

	/// <summary>
	/// Item IDs listed here get no roller, tray visual or gift payoff visual; those create methods
	/// return null for them.
	/// </summary>
	static readonly List<string> m_PrefabDictionary = new List<string>() {
		"Wallpaper_Eraser",
	};

    /// <summary>
    /// Wallpapers granted permanently on first use, in this order.
    /// </summary>
    static readonly List<string> m_FtuxTextures = new List<string>() {
        "Wallpaper_Leaves_Retro_01",
        "Wallpaper_Stripes_Large_01",
        "Wallpaper_ZigZag_01",
        "Wallpaper_FloorWoodColo01",
    };

    public TextureTrayData() {}

	/// <summary>
	/// Gets the path to the tray background's pattern.
	/// </summary>
	/// <returns>The path to the tray background's pattern.</returns>
	public override string PatternPath { get { return "Textures/ContextualTrays/Patterns/Paint_Tray_Pattern"; } }

	/// <summary>
	/// Gets the tray style.
	/// </summary>
	/// <returns>The tray style.</returns>
	public override GameEnums.eTrayStyle GetTrayStyle() {
		return GameEnums.eTrayStyle.NONE;
	}

	/// <summary>
	/// Gets the prefab path.
	/// </summary>
	/// <returns>The prefab path.</returns>
	public override string GetPrefabPath() {
		return PREFAB_PATH;
	}

    /// <summary>
	/// Gets the icon path.
	/// </summary>
	/// <returns>The icon path.</returns>
    public override string GetIconPath(string itemName) {
        // The item name is appended straight to the folder path, so it must match the asset name
        // under ICON_PATH.
        return ICON_PATH + itemName;
	}

	/// <summary>
	/// Gets the type of the tray.
	/// </summary>
	/// <returns>The tray type.</returns>
	public override GameEnums.eTrayType GetTrayType() {
        return GameEnums.eTrayType.TEXTURE_TRAY;
	}

	/// <summary>
	/// Gets the name of the tab.
	/// </summary>
	/// <returns>The tab name.</returns>
	public override string GetTabNameLocalizedKey() {
		return TAB_NAME_KEY;
	}

	/// <summary>
	/// Gets the tab icon sprite.
	/// </summary>
	/// <returns>The tab icon sprite.</returns>
	public override string GetTabIconSprite() {
		return TAB_ICON_SPRITE_NAME;
	}

	/// <summary>
	/// Gets the contextual tray style.
	/// </summary>
	/// <returns>The contextual tray style.</returns>
	public override GameEnums.eContextualTrayStyle GetContextualTrayStyle() {
		return GameEnums.eContextualTrayStyle.TETRIS_STYLE;
	}

	/// <summary>
	/// Creates an wallpaper interactive object for a given item ID.
	/// </summary>
	/// <returns>The interactive object.</returns>
	/// <param name="itemId">An item ID.</param>
	public override InteractiveObject CreateInteractiveObject(string itemId) {
		// Listed items have no wallpaper texture, so callers must handle a null result.
		if (m_PrefabDictionary.Contains(itemId)) {
			return null;
		}

		base.CreateInteractiveObject(itemId);
		// The ID is trimmed before the texture lookup, but the untrimmed ID is still used to name
		// the object.
		Texture texture = ApplicationServices.Instance.ColorationService.GetTexture(itemId.Trim());
		// Every wallpaper shares one paint roller prefab; only its texture changes per item.
		InteractiveObject interactiveObject = HouseItemLoader.LoadInteractiveObject(PAINT_ROLLER_PREFAB, PREFAB_PATH, false);
		interactiveObject.gameObject.name = itemId;
		PainterComponent painterComponent = interactiveObject.GetInteractiveComponent<PainterComponent>();
		painterComponent.Texture = texture;
		// The paint renderer's instance material also gets the texture so the roller shows the
		// chosen wallpaper.
		painterComponent.PaintRenderer.material.mainTexture = texture;
		return interactiveObject;
	}

	/// <summary>
	/// Creates an wallpaper visual for the tray for a given item ID.
	/// </summary>
	/// <returns>The visual.</returns>
	/// <param name="genericDataHolder">A generic data holder.</param>
	/// <param name="itemId">An item ID.</param>
	public override ItemDataHolder CreateVisual(ItemDataHolder genericDataHolder, string itemId) {
		if (m_PrefabDictionary.Contains(itemId)) {
			return null;
		}

        // With no template a fresh generic holder is instantiated; otherwise the given holder is
        // cloned, so the template itself is never renamed.
        ItemDataHolder visualDataHolder = genericDataHolder == null ? Object.Instantiate(GetGenericItemDataHolderResource()) : HouseItemLoader.CloneItemDataHolder(genericDataHolder);
		visualDataHolder.name = itemId;
		// The sprite is found by item ID, so the sprite sheet needs an entry named exactly like
		// the item.
		int spriteId = visualDataHolder.VisualSprite.GetSpriteIdFromName(itemId);
		visualDataHolder.VisualSprite.SpriteId = spriteId;
		return visualDataHolder;
	}

	/// <summary>
	/// Gets the generic item data holder resource.
	/// </summary>
	/// <returns>The generic item data holder resource.</returns>
	public override ItemDataHolder GetGenericItemDataHolderResource() {
		ItemDataHolder ItemDataHolder = Resources.Load<ItemDataHolder>(ICON_PATH + GENERIC_PREFAB);
		return ItemDataHolder;
	}

	/// <summary>
	/// Creates a gift payoff visual.
	/// </summary>
	/// <returns>The gift payoff visual item data holder.</returns>
	/// <param name="itemId">The wallpaper item ID.</param>
	public override ItemDataHolder CreateGiftPayoffVisual(string itemId) {
		if (m_PrefabDictionary.Contains(itemId)) {
			return null;
		}

		ItemDataHolder visualDataHolder = GetGiftPayoffItemDataHolder();
		visualDataHolder.name = itemId;
		// Capacity matches the renderer count, since exactly one material copy is made per
		// renderer.
		List<Material> materialList = new List<Material>(visualDataHolder.Renderers.Count);

		for (int i = 0; i < visualDataHolder.Renderers.Count; i++) {
			Renderer renderer = visualDataHolder.Renderers[i];
			// Each renderer gets its own copy so changing the texture does not alter the shared
			// asset used by other visuals.
			Material material = new Material(renderer.sharedMaterial);
			materialList.Add(material);
			renderer.sharedMaterial = material;
			renderer.sharedMaterial.mainTexture = ApplicationServices.Instance.ColorationService.GetTexture(itemId.Trim());
		}

		// The copies are handed to the holder, which keeps them alongside the visual.
		visualDataHolder.AddToDuplicatedMaterialList(materialList);
		int spriteId = visualDataHolder.VisualSprite.GetSpriteIdFromName(itemId);
		visualDataHolder.VisualSprite.SpriteId = spriteId;
		return visualDataHolder;
	}

    /// <summary>
	/// Gets the FTUX data list.
	/// </summary>
	/// <returns>The FTUX data list.</returns>
	public override List<WinnableObject> GetFTUXDataList() {
		// A new list each call, so callers may change it without touching m_FtuxTextures.
		List<WinnableObject> returnValue = new List<WinnableObject>();

		for (int i = 0; i < m_FtuxTextures.Count; i++) {
            returnValue.Add(new WinnableObject(m_FtuxTextures[i], false, GameEnums.eWinnableObjectStatus.PERMANENT));
		}

		return returnValue;
	}

	/// <summary>
	/// Gets the gift payoff item data holder.
	/// </summary>
	/// <returns>The gift payoff item data holder.</returns>
	protected ItemDataHolder GetGiftPayoffItemDataHolder() {
        ItemDataHolder gpVisual = HouseItemLoader.LoadItemDataHolder(GIFT_PAYOFF_PREFAB, ICON_PATH);
		// The visual becomes a child of the current view, so it goes away when that view is torn
		// down.
		gpVisual.transform.parent = FlowManager.Instance.CurrentView.transform;
		return gpVisual;
	}
}
