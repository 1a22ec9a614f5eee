using System.Collections.Generic;
using System.Linq;
using Landano.Advertisements;
using TelraTia.Configurations;
using Landano.Vungle.Configurations;

namespace Landano.Vungle
{
	// Ad Wrapper to handle requests from CurrentAdvertisementService to Vungle

	public class VungleWrapper : AdWrapper
	{
		///<summary>This key refers to the unique service name, which is being used in Advertisement Profile Configuration</summary>
		private const string MODULE_KEY = "VUNGLE";

		/// <summary> Registers this wrapper as a service under its module key </summary>
		public static void Load()
		{
			AdWrapper.RegisterService<VungleWrapper>(MODULE_KEY);
		}

		/// <summary> Initializes service's data, for example setup API references and default ads to request etc </summary>
		public override void Initialize()
		{
			base.Initialize();

			// Make sure features are initialzed only once
			if (!m_IsAdFeaturesIntialized && m_Configuration.SDKPrimaryID != null && m_Configuration.Enabled)
			{
				// Set before init runs, so later Initialize calls never init twice. Init needs a
				// primary SDK id and an enabled configuration; until then each call skips it.
				m_IsAdFeaturesIntialized = true;
				List<string> ids = new List<string>();

				// Locations can share a placement id, so duplicates are dropped. For example,
				// entries A, B, A give init the ids [A, B].
				foreach (AdConfig.AdEntry entry in m_Configuration.Locations)
				{
					if (!ids.Contains(entry.Id))
					{
						ids.Add(entry.Id);
					}
				}
				global::Vungle.init(m_Configuration.SDKPrimaryID, ids.ToArray());

				global::Vungle.onInitializeEvent += DidInitializeVungle;
			}
		}

		/// <summary> Returns the status of readyness of Reward video </summary>
		public override bool IsRewardAdLoaded(string adUnit)
		{
			// Readiness comes straight from the SDK cache for the given id.
			return global::Vungle.isAdvertAvailable(adUnit);
		}

		/// <summary> Gets the wrappers' configuration data - Used to setup global config like SDK Id, test mode indication </summary>
		/// <returns> Configuration based on the type: For example, VungleConfiguration extends DynamicConfiguration </returns>
		protected override DynamicConfiguration GetWrapperConfiguration()
		{
			return DynamicConfiguration.Create<VungleConfiguration>();

		}

		/// <summary> Handles ads by passing the sorted entries to the ad handler </summary>
		protected override void HandleAd(IOrderedEnumerable<AdConfig.AdEntry> sortedAds, System.Action<bool> callback)
		{
			base.HandleAd(sortedAds, callback);
			GetHandlerInstance<VungleAdHandler>().ManageAd(sortedAds, callback, m_Configuration.TestModeEnabled);
		}

		/// <summary> Preloads Reward video, signals the preload request cycle completion via callback method</summary>
		protected override void HandlePreLoadRewardVideos(IOrderedEnumerable<AdConfig.AdEntry> sortedAds, System.Action<bool> callback = null)
		{
			base.HandlePreLoadRewardVideos(sortedAds, callback);
			GetHandlerInstance<VungleAdHandler>().ManagePreloadRewardVideo(sortedAds, callback);
		}

		/// <summary>
		/// Cache status checks reuse the handler's reward preload path.
		/// </summary>
		protected override void StartCacheStatusCheck(IOrderedEnumerable<AdConfig.AdEntry> sortedAds, System.Action<bool> callback)
		{
			base.StartCacheStatusCheck(sortedAds, callback);
			GetHandlerInstance<VungleAdHandler>().ManagePreloadRewardVideo(sortedAds, callback);
		}

		private void DidInitializeVungle()
		{
			// Unsubscribed first, so init completion is signalled once for each subscription.
			global::Vungle.onInitializeEvent -= DidInitializeVungle;
			SetInitComplete();
		}
	}
}
