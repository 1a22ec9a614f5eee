using UnityEngine;

/// <summary>
/// The upsell popup for Ralvovik Pelsavia.
/// </summary>
public class UpsellPopup : GenericPopupObject {
	/// <summary>
	/// Initializes this popup.
	/// </summary>
	public override void Init(string upsellItemId = "") {
		base.Init(upsellItemId);
		// Touches already in progress are cancelled so they do not carry on under the popup.
		SingletonComponent<TouchManager>.Instance.CancelAllTouches();
		// The flag is only set when game services exist, and Hide clears it again.
		if (!GameServices.IsInstanceNull) {
            GameServices.Instance.UIService.IsShowingUpsellPopup = true;
		}
	}

    /// <summary>
	/// Hides this popup.
	/// </summary>
	public override void Hide() {
		base.Hide();
		OnPopupDismissed();
    }

    /// <summary>
    /// Runs after the base hide; subclasses override it and call the base so the upsell flag is
    /// still cleared.
    /// </summary>
    protected virtual void OnPopupDismissed() {
        if (!GameServices.IsInstanceNull) {
            GameServices.Instance.UIService.IsShowingUpsellPopup = false;
		}
    }
}
