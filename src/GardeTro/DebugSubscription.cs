/*
 * Stores a debug subscription flag in PlayerPrefs. The key's presence alone means active, and its
 * stored value is never read.
 */
using UnityEngine;

namespace GardeTro
{
    public static class DebugSubscription
    {
        const string SAVE_MANAGER_KEY = "IsDebugSubscriptionActive";

        public static bool IsActive {
            get {
                return GetIsActive();
            }
            set {
                SetIsActive(value);
            }
        }

        static bool GetIsActive()
        {
            return PlayerPrefs.HasKey(SAVE_MANAGER_KEY);
        }

        static void SetIsActive(bool isActive)
        {
            if (isActive)
            {
                // Writes the key only to mark it present. Save below flushes the change
                // immediately.
                PlayerPrefs.SetString(SAVE_MANAGER_KEY, string.Empty);
            }
            else if (PlayerPrefs.HasKey(SAVE_MANAGER_KEY))
            {
                PlayerPrefs.DeleteKey(SAVE_MANAGER_KEY);
            }

            PlayerPrefs.Save();
        }
    }
}
