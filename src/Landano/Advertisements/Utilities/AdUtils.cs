using System;
using TelraTia.UnityIAP;

namespace Landano.Advertisements.Utilities
{
    public static class AdUtils
    {
        public static double GetUnixTimestamp()
        {
            return (DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
        }
    }

    /// <summary>What the store says about the player, for the ads: a player who bought anything sees none.</summary>
    public static class AdStoreInfo
    {
        public static bool IsPaidUser()
        {
            return StoreUtility.IsAnyProductPurchased();
        }
    }
}
