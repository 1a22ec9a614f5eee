/*
 * Tags the store request with the pet virtual mirror upsell type and sends close telemetry when
 * the popup is dismissed.
 */
using System.Collections.Generic;

public class PetVirtualMirrorPopup : UpsellPopup
{
	protected override Dictionary<string, object> GetCustomParams()
	{
		Dictionary<string, object> customParams = base.GetCustomParams();
		if (customParams == null)
		{
			customParams = new Dictionary<string, object>();
		}
		// Dictionary.Add throws if the base parameters already hold this key.
		customParams.Add("FROM_POPUP_TYPE", GameEnums.eUpsellType.VIRTUAL_MIRROR_PET);
		return customParams;
	}

	protected override void OnPopupDismissed()
	{
		base.OnPopupDismissed();
		Telemetry.Upsell_VirtualMirror_Pet_PopupClosed();
	}
}
