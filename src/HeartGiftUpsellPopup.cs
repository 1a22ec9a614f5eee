/*
 * Specializes the upsell popup to log a gift-view telemetry event with today's validated date on
 * Init, and to tag its custom parameters as coming from the gift popup.
 */
using System.Collections.Generic;
using UnityEngine;

public class HeartGiftUpsellPopup : UpsellPopup
{
    public HeartGiftUpsellPopup() : base()
    {
    }

    public override void Init(string upsellItemId = "")
    {
        base.Init(upsellItemId);

        Telemetry.Upsell_Gift_Viewed(ValidatedTimeHelper.CurrentTime.Date.ToString("d"));
    }

    protected override Dictionary<string, object> GetCustomParams()
    {
        Dictionary<string, object> customParams = base.GetCustomParams();

        if (customParams == null)
        {
            customParams = new Dictionary<string, object>();
        }

        // Dictionary.Add throws if the base already supplied this key.
        customParams.Add("FROM_POPUP_TYPE", GameEnums.eUpsellType.GIFT_POPUP);

        return customParams;
    }
}
