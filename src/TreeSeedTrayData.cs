/// <summary>
/// The non-game data of a treeSeed tray.
/// </summary>
public class TreeSeedTrayData : GardenRelatedTrayData {
    /// <summary>
    /// Localization key for the tab label, resolved elsewhere.
    /// </summary>
    const string TAB_NAME_KEY = "GARDEN_SHED_TREE_SEEDS";

    const string TAB_ICON_SPRITE_NAME = "Icon_Garden_Trees";

    /// <summary>
    /// This offset is not read by any member of this class.
    /// </summary>
    const float VISUAL_OFFSET = -15.0f;

    public TreeSeedTrayData() {}

	/// <summary>
	/// Gets the path to the tray background's pattern.
	/// </summary>
	/// <returns>The path to the tray background's pattern.</returns>
	public override string PatternPath { get { return "Textures/ContextualTrays/Patterns/Garden_Tray_Pattern"; } }

	/// <summary>
	/// Gets the tray style.
	/// </summary>
	/// <returns>The tray style.</returns>
	public override GameEnums.eTrayStyle GetTrayStyle() {
		return GameEnums.eTrayStyle.NONE;
	}

	/// <summary>
	/// Gets the type of the tray.
	/// </summary>
	/// <returns>The tray type.</returns>
	public override GameEnums.eTrayType GetTrayType() {
		return GameEnums.eTrayType.TREE_SEEDS;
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
		// Tree seeds use the same tetris-style contextual layout as proteins and wallpapers.
		return GameEnums.eContextualTrayStyle.TETRIS_STYLE;
	}
}
