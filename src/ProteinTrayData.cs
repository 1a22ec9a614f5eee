/// <summary>
/// The non-game data of a protein tray.
/// </summary>
public class ProteinTrayData : KitchenRelatedTrayData {
	/// <summary>
	/// The key is a localization lookup, not display text; the tab shows whatever that key resolves
	/// to.
	/// </summary>
	const string TAB_NAME_KEY = "FRIDGE_PROTEIN_TAB";

	const string TAB_ICON_SPRITE_NAME = "Refrigerator_Protein_Icon";

	public ProteinTrayData() {}

	/// <summary>
	/// Items that reach zero quantity keep their slot in this tray instead of being moved.
	/// </summary>
	public override bool ReorderZeroQuantityItems { get { return false; } }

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
		return GameEnums.eTrayType.PROTEIN;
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
		// Protein items are laid out in the tetris-style contextual tray, like the other tray
		// types shown here.
		return GameEnums.eContextualTrayStyle.TETRIS_STYLE;
	}
}
