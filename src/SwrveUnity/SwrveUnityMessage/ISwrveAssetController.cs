using System.Collections.Generic;


namespace SwrveUnity.SwrveUnityMessage
{
    /// <summary>
    /// Interface representing a component that knows about what assets are on disk.
    /// </summary>
    public interface ISwrveAssetController
    {
        /// <summary>
        /// Returns a set, so each asset name appears at most once.
        /// </summary>
        HashSet<string> GetAssetsOnDisk();
        /// <summary>
        /// Checks a single asset by name.
        /// </summary>
        bool IsAssetInCache(string asset);
    }
}
