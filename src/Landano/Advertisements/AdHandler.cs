/*
 * Runs one ad request as a small state machine polled by Update. ManageAd snapshots the sorted
 * entries, and ProcessNextAd hands the next one to the subclass's CallService. The service's
 * callbacks set m_AdSuccess or m_AdFailed. On a later frame, success ends the run with true,
 * failure moves to the next entry, and running out of entries ends it with false. Reward
 * preloading runs alongside with its own flags and callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Landano.Advertisements.Services;
using UnityEngine;

namespace Landano.Advertisements
{
    /// <summary>
    /// Asks one ad service for the ads of a location, best first, until one plays or none is
    /// left. The service's callbacks set the flags below; the result is read on the next frame.
    /// </summary>
    public abstract class AdHandler : MonoBehaviour
    {
        protected AdConfig.AdEntry m_AdBeingProcessed;
        protected AdConfig.AdType m_AdType;
        protected bool m_AdSuccess;
        protected bool m_AdFailed;
        protected bool m_PreloadSuccess;
        protected bool m_PreloadFailed;
        protected bool m_TestMode;

        /// <summary>
        /// Non-null only while a ManageAd run is in progress; Update uses it as the in-progress
        /// marker.
        /// </summary>
        private IEnumerator<AdConfig.AdEntry> m_Ads;
        private Action<bool> m_AdCallback;
        private Action<bool> m_PreloadCallback;

        public AdRewardInfo.eRewardResult LastRewardResult { get; private set; }

        public void ManageAd(IOrderedEnumerable<AdConfig.AdEntry> sortedAds, Action<bool> callback, bool testMode)
        {
            m_TestMode = testMode;
            m_AdCallback = callback;
            // ToList fixes the order at call time, so later changes to the source do not affect
            // this run.
            m_Ads = sortedAds.ToList().GetEnumerator();
            ProcessNextAd();
        }

        public void ManagePreloadRewardVideo(IOrderedEnumerable<AdConfig.AdEntry> sortedAds, Action<bool> callback)
        {
            // Only the first Reward entry in priority order is preloaded. With none, the callback
            // gets false at once, on the same frame.
            AdConfig.AdEntry reward = sortedAds.FirstOrDefault(ad => ad.Type == AdConfig.AdType.Reward);
            if (reward == null)
            {
                callback?.Invoke(false);
                return;
            }
            // Cleared before starting so a result left over from an earlier preload is not
            // reported.
            m_PreloadSuccess = m_PreloadFailed = false;
            m_PreloadCallback = callback;
            PreLoadAdService(reward.Id);
        }

        protected virtual void CallService()
        {
            // The base version only records a service named after the concrete handler type.
            AdvertisementStatusHandler.CurrentAdvertisementService = new AdvertisementService(GetType().Name);
        }

        protected virtual void PreLoadAdService(string id)
        {
        }

        protected void HandleRewardResult(AdRewardInfo.eRewardResult result)
        {
            LastRewardResult = result;
        }

        private void ProcessNextAd()
        {
            // Cleared before each entry so the previous entry's failure does not skip this one.
            m_AdSuccess = m_AdFailed = false;
            if (m_Ads.MoveNext())
            {
                m_AdBeingProcessed = m_Ads.Current;
                m_AdType = m_AdBeingProcessed.Type;
                CallService();
            }
            else
            {
                FinishAd(false);
            }
        }

        private void FinishAd(bool success)
        {
            // The state is cleared before invoking, so a callback that starts a new ManageAd keeps
            // its new run.
            Action<bool> callback = m_AdCallback;
            m_AdCallback = null;
            m_Ads = null;
            callback?.Invoke(success);
        }

        protected virtual void Update()
        {
            // Success is checked first, so if both flags are set the run ends as a success.
            if (m_Ads != null && m_AdSuccess)
            {
                FinishAd(true);
            }
            else if (m_Ads != null && m_AdFailed)
            {
                ProcessNextAd();
            }

            // The preload result is delivered once, after which the callback is dropped.
            if (m_PreloadCallback != null && (m_PreloadSuccess || m_PreloadFailed))
            {
                Action<bool> callback = m_PreloadCallback;
                m_PreloadCallback = null;
                callback(m_PreloadSuccess);
            }
        }
    }
}
