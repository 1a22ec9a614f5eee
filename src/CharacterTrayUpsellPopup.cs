/*
 * Adds the character-tray source type and, when set, the upsell item ID to the base popup
 * parameters, and reports a telemetry close event after the base dismissal handling.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The upsell popup for character tray.
/// </summary>
public class CharacterTrayUpsellPopup : UpsellPopup {
	protected override Dictionary<string, object> GetCustomParams() {
        Dictionary<string, object> customParams = base.GetCustomParams();

        if (customParams == null) {
            customParams = new Dictionary<string, object>();
        }
        // Dictionary.Add throws if the base result already holds this key.
        customParams.Add("FROM_POPUP_TYPE", GameEnums.eUpsellType.CHARACTER_TRAY);
        if (!string.IsNullOrEmpty(m_UpsellItemId)) {
            customParams.Add("UPSELL_ITEM_ID", m_UpsellItemId);
        }
        return customParams;
    }

    protected override void OnPopupDismissed() {
        base.OnPopupDismissed();
        Telemetry.Upsell_Character_PopupClosed(m_UpsellItemId);
	}
}
