/*
 * Human virtual mirror upsell popup: tags its custom parameters with its upsell type and item id,
 * and sends telemetry when dismissed.
 */
using System.Collections.Generic;

public class HumanVirtualMirrorPopup : UpsellPopup
{
    protected override Dictionary<string, object> GetCustomParams()
    {
        // A null base result gets a fresh dictionary.
        var _Params = base.GetCustomParams() ?? new Dictionary<string, object>();
        _Params.Add("FROM_POPUP_TYPE", GameEnums.eUpsellType.VIRTUAL_MIRROR_HUMAN);
        _Params.Add("UPSELL_ITEM_ID", m_UpsellItemId);

        return _Params;
    }
    
    protected override void OnPopupDismissed()
    {
        base.OnPopupDismissed();

        Telemetry.Upsell_VirtualMirror_Human_PopupClosed();
    }
}
