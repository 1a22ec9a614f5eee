/*
 * Maps a subscription status to a localization key and returns the text the localization manager
 * gives for that key. Cancelled and NonSubscribed use the same key string, so they show the same
 * text. A status with no case in the switch falls back to the unknown key.
 */
using UnityEngine;

namespace GardeTro
{
	public static class SubscriptionLocalization
	{
		private static class LocalizationKeys
		{
			public const string CANCELLED = "SUB_NOT_SUBSCRIBED";
			public const string EXPIRED = "SUB_EXPIRED";
			public const string NOT_SUBSCRIBED = "SUB_NOT_SUBSCRIBED";
			public const string SUBSCRIBED = "SUB_SUBSCRIBED";
			public const string TRIAL = "SUB_TRIAL";
            public const string UNKNOWN = "SUB_UNKNOWN";
		}

		public static string GetStatusString(eSubscriptionStatus status)
		{
			var localizationKey = GetLocalizationKey(status);
			return GetLocalizedString(localizationKey);
		}

		#region Private Support Methods
		private static string GetLocalizedString(string key)
		{
			var str = key;
			str = LocalizationManager.Instance.GetLocalizedString(key);
			return str;
		}

		private static string GetLocalizationKey(eSubscriptionStatus status)
		{
			// Starts as the unknown key, so values outside the listed cases still get a key.
			var localizationKey = LocalizationKeys.UNKNOWN;
			switch(status)
			{
				case eSubscriptionStatus.Cancelled:
					localizationKey = LocalizationKeys.CANCELLED;
					break;
				case eSubscriptionStatus.Expired:
					localizationKey = LocalizationKeys.EXPIRED;
					break;
				case eSubscriptionStatus.NonSubscribed:
					localizationKey = LocalizationKeys.NOT_SUBSCRIBED;
					break;
				case eSubscriptionStatus.Subscribed:
					localizationKey = LocalizationKeys.SUBSCRIBED;
					break;
				case eSubscriptionStatus.Trial:
					localizationKey = LocalizationKeys.TRIAL;
					break;
				case eSubscriptionStatus.Unknown:
					localizationKey = LocalizationKeys.UNKNOWN;
					break;
			}
			return localizationKey;
		}
		#endregion Private Support Methods
	}
}
