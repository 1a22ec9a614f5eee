using UnityEngine;

namespace TelraTia.UnityIAP.Services.AppleAppStore
{
    /// <summary>The App Store part of the store, present on iOS only.</summary>
    public class AppleAppStoreService : MonoBehaviour
    {
        /// <summary>Whether purchases promoted on the App Store page may start in the game.</summary>
        public bool IsPromotedPurchasingEnabled { get; set; }
    }
}
