using Landano.Advertisements;
using Landano.Advertisements.Services;

namespace Landano.Vungle
{
	// Ad Handler provider script that handles ad requests and responses for Vungle-specific API calls.

	public class VungleAdHandler : AdHandler
	{
		///<summary> Flag to track ad status - makes sure that we dont reload the preloaded ad </summary>
		private bool m_AdStarted;

		/// <summary>
		/// A cached placement plays at once. Otherwise a load starts, and for interstitials the
		/// play happens later in onVungleAdReady once the placement reports playable.
		/// </summary>
		protected override void CallService()
		{
			base.CallService();
			m_AdStarted = false;
			if (global::Vungle.isAdvertAvailable(m_AdBeingProcessed.Id))
			{
				global::Vungle.playAd(m_AdBeingProcessed.Id);
			}
			else
			{
				global::Vungle.loadAd(m_AdBeingProcessed.Id);
			}
		}

		/// <summary>
		/// An already-available placement skips the load and reports cache success directly.
		/// Otherwise the result arrives through onVungleAdReady.
		/// </summary>
		protected override void PreLoadAdService(string id)
		{
			base.PreLoadAdService(id);
			m_AdStarted = false;
			if (!global::Vungle.isAdvertAvailable(id))
			{
				global::Vungle.loadAd(id);
			}
			else
			{
				m_PreloadSuccess = true;
				AdvertisementStatusHandler.CurrentAdvertisementService.SendServiceStatus(AdvertisementService.eAdvertisementServiceStatus.AD_CACHE_SUCCESS);
			}
		}

		protected void OnApplicationPause(bool pauseStatus)
		{
			if (pauseStatus)
			{
				global::Vungle.onPause();
			}
			else
			{
				global::Vungle.onResume();
			}
		}

		#region Vungle Callback Handling

		/// <summary>
		/// Paired with OnDisable, so a disabled handler gets no SDK callbacks and each enable adds
		/// exactly one subscription per event.
		/// </summary>
		private void OnEnable()
		{
			global::Vungle.OnPlayAdEvent += onPlayAdEvent;
			global::Vungle.onAdFinishedEvent += onAdFinishedEvent;
			global::Vungle.onAdStartedEvent += onAdStartedEvent;
			global::Vungle.onLogEvent += onLogEvent;
			global::Vungle.adPlayableEvent += onVungleAdReady;
			global::Vungle.OnAdFailedEvent += onAdFailedEvent;
		}

		private void OnDisable()
		{
			global::Vungle.OnPlayAdEvent -= onPlayAdEvent;
			global::Vungle.onAdFinishedEvent -= onAdFinishedEvent;
			global::Vungle.onAdStartedEvent -= onAdStartedEvent;
			global::Vungle.onLogEvent -= onLogEvent;
			global::Vungle.adPlayableEvent -= onVungleAdReady;
			global::Vungle.OnAdFailedEvent -= onAdFailedEvent;
		}

		/// <summary>Callback on showing fullscreen ad</summary>
		/// <param name="placementID">placement ID.</param>
		private void onPlayAdEvent(string placementID)
		{
			// Set here so that later playable callbacks are ignored by onVungleAdReady until the next request.
			m_AdStarted = true;
			AdvertisementStatusHandler.CurrentAdvertisementService.SendServiceStatus(AdvertisementService.eAdvertisementServiceStatus.AD_DISPLAYED);
		}

		/// <summary>Callback on fullscreen ad started</summary>
		private void onAdStartedEvent(string placementID)
		{
			AdvertisementStatusHandler.CurrentAdvertisementService.SendServiceStatus(AdvertisementService.eAdvertisementServiceStatus.AD_PLAYING);
		}

		/// <summary>Callback logging messages</summary>
		private void onLogEvent(string eventMessage)
		{
		}

		/// <summary>Callback on fullscreen ad finished</summary>
		/// <param name="placementID">placement ID.</param>
		private void onAdFinishedEvent(string placementID, AdFinishedEventArgs eventArgs)
		{
			// A reward result is only sent for the placement being processed. Finish events for
			// other placements still set success and report dismissal below.
			if (m_AdType == AdConfig.AdType.Reward && m_AdBeingProcessed.Id == placementID)
			{
				if (eventArgs.IsCompletedView)
				{
					HandleRewardResult(AdRewardInfo.eRewardResult.REWARD_SUCCESS);
				}
				else
				{
					HandleRewardResult(AdRewardInfo.eRewardResult.REWARD_FAILED);
				}
			}
			m_AdSuccess = true;
			AdvertisementStatusHandler.CurrentAdvertisementService.SendServiceStatus(AdvertisementService.eAdvertisementServiceStatus.AD_DISMISSED);
		}

		/// <summary>Callback when ad is playable</summary>
		/// <param name="placementID">placement ID.</param>
		/// <param name="playable">playable status. if true, Ad is avaliable to play.</param>
		private void onVungleAdReady(string placementID, bool playable)
		{
			// Making sure preloaded ad is not loaded when playing or already played
			if (!m_AdStarted)
			{
				// For interstitials a playable placement is played immediately, which continues
				// the load started in CallService. Other ad types only record a successful
				// preload.
				if (playable)
				{
					if (m_AdType == AdConfig.AdType.Interstitial)
					{
						global::Vungle.playAd(m_AdBeingProcessed.Id);
					}
					else
					{
						m_PreloadSuccess = true;
						AdvertisementStatusHandler.CurrentAdvertisementService.SendServiceStatus(AdvertisementService.eAdvertisementServiceStatus.AD_CACHE_SUCCESS);
					}
				}
				else
				{
					m_PreloadFailed = true;
					AdvertisementStatusHandler.CurrentAdvertisementService.SendServiceStatus(AdvertisementService.eAdvertisementServiceStatus.AD_CACHE_FAILED);
				}
			}
		}

		/// <summary>Callback when Ad fails</summary>
		/// <param name="placementID">placement ID.</param>
		/// <param name="reason">description of failure.</param>
		private void onAdFailedEvent(string placementID, string reason)
		{
			// A reward ad reports a failed reward on any failure event, without checking the
			// placement id.
			if (m_AdType == AdConfig.AdType.Reward)
			{
				HandleRewardResult(AdRewardInfo.eRewardResult.REWARD_FAILED);
			}
			m_AdFailed = true;
			AdvertisementStatusHandler.CurrentAdvertisementService.SendServiceStatus(AdvertisementService.eAdvertisementServiceStatus.AD_DISPLAY_FAILED);
		}

		#endregion Vungle Callback Handling
	}
}
