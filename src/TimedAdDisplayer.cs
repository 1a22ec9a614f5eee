/*
 * Decides when a finished ad cooldown actually shows an interstitial. DisplayAd shows it at once
 * if the event's view is a configured location and no loading screen is up. Otherwise it marks an
 * ad as queued and waits for OnSceneLoadedGameEvent, which SceneChangedListener dispatches, or
 * which IsValidLocation re-dispatches after a loading screen outro. A valid scene then starts a
 * 5-second timer, and when it ends the ad is shown if the location is still valid. Each shown ad
 * hooks AdTimedEventHandler.RestartTimer to the ad result.
 */
using System;
using UnityEngine;
using Landano.Advertisements;

public static class TimedAdDisplayer
{
	#region Constants
	private const float QUEUED_AD_WAIT_TIME  = 5f;
	#endregion

	#region Private Properties
	private static string[] m_ValidLocations;
	private static string m_LocationKey;
	private static bool m_IsAdvertisementQueued;
	private static Timer m_QueuedDisplayTimer;
	#endregion

	#region Public Functions
	/// <summary>
	/// The configuration is read once, on first use of this class. Sorting is required because
	/// IsValidLocation uses a binary search.
	/// </summary>
	static TimedAdDisplayer()
	{
		if(AdTimedEventHandler.CurrentConfiguration != null && AdTimedEventHandler.CurrentConfiguration.Data != null)
		{
			m_ValidLocations = AdTimedEventHandler.CurrentConfiguration.Data.ValidLocations;
			m_LocationKey = AdTimedEventHandler.CurrentConfiguration.Data.LocationKey;
			if (m_ValidLocations != null)
			{
				Array.Sort(m_ValidLocations);
			}
		}
	}

	public static void DisplayAd(AdTimerFinished adTimerFinished)
	{
		if(IsValidLocation(adTimerFinished.Key))
		{
			AdvertisementHelper.ShowInterstitial(m_LocationKey);
			AdvertisementHelper.OnAdResult += AdTimedEventHandler.RestartTimer;
		}
		else
		{
			m_IsAdvertisementQueued = true;
			// Registering again is harmless, because the listener's add accessor keeps a single
			// subscription.
			GameEventDispatcher.AddEventHandler<OnSceneLoadedGameEvent>(DisplayQueuedAd);
		}
	}
	#endregion

	#region Private Function
	private static void DisplayQueuedAd(OnSceneLoadedGameEvent onSceneLoadedGameEvent)
	{
		if(m_IsAdvertisementQueued && IsValidLocation(onSceneLoadedGameEvent.Key))
		{
			StartQueuedTimer();
		}
	}

	/// <summary>
	/// Always false while a loading screen shows; if an ad is queued, both outro callbacks are
	/// hooked to re-dispatch the scene-loaded event. A null m_ValidLocations means no location is
	/// valid.
	/// </summary>
	private static bool IsValidLocation(string currentLocation)
	{
		if(ApplicationServices.Instance.LoadingScreenService.IsShowing)
		{
			if(m_IsAdvertisementQueued)
			{
				ApplicationServices.Instance.LoadingScreenService.m_OnHouseTransitionLoadingOutroDone += 
					DispatchSceneLoadedEvent;
				ApplicationServices.Instance.LoadingScreenService.m_OnLoadingScreenOutroDone += 
					DispatchSceneLoadedEvent;
			}
			
			return false;
		}

		int index = -1;
		if (m_ValidLocations != null)
		{
			index = Array.BinarySearch(m_ValidLocations, currentLocation);
		}

		return index >= 0;
	}

	private static void OnQueuedTimerDone()
	{
		if(!IsValidLocation(FlowManager.Instance.CurrentView.name))
		{
			// An invalid view leaves the ad queued, so a later scene-loaded event can start
			// another wait.
			return;
		}

		if(m_QueuedDisplayTimer != null) 
		{
			UpdateRunner.UpdateCallback -= m_QueuedDisplayTimer.Update;      // update timer using updater
			m_QueuedDisplayTimer.m_OnDone = null;
			m_QueuedDisplayTimer = null;
		}
		
		AdvertisementHelper.ShowInterstitial(m_LocationKey);		
		AdvertisementHelper.OnAdResult += AdTimedEventHandler.RestartTimer;
		m_IsAdvertisementQueued = false;
	}

	private static void StartQueuedTimer()
	{
		m_QueuedDisplayTimer = new Timer(QUEUED_AD_WAIT_TIME, false);
		m_QueuedDisplayTimer.m_OnDone = OnQueuedTimerDone;
		
		m_QueuedDisplayTimer.Start();
		UpdateRunner.UpdateCallback -= m_QueuedDisplayTimer.Update;      // update timer using updater
		UpdateRunner.UpdateCallback += m_QueuedDisplayTimer.Update;      // update timer using updater
	}

	private static void DispatchSceneLoadedEvent()
	{
		ApplicationServices.Instance.LoadingScreenService.m_OnLoadingScreenOutroDone -= DispatchSceneLoadedEvent;
		ApplicationServices.Instance.LoadingScreenService.m_OnHouseTransitionLoadingOutroDone -= DispatchSceneLoadedEvent;
					
		var viewName = FlowManager.Instance.CurrentView.name;
		GameEventDispatcher.DispatchEvent<OnSceneLoadedGameEvent>(new OnSceneLoadedGameEvent(viewName));
	}

	#endregion
}
