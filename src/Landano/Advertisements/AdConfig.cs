using System;

namespace Landano.Advertisements
{
    /// <summary>The ad placements of the game: which ad id of a service plays at which location.</summary>
    public static class AdConfig
    {
        public enum AdType
        {
            Interstitial,
            Reward
        }

        [Serializable]
        public class AdEntry
        {
            public string Id = string.Empty;
            public string Location = string.Empty;
            public AdType Type = AdType.Interstitial;
            /// <summary>Lower numbers are tried first.</summary>
            public int Priority;
        }
    }

    public static class AdRewardInfo
    {
        public enum eRewardResult
        {
            REWARD_SUCCESS,
            REWARD_FAILED
        }
    }
}
