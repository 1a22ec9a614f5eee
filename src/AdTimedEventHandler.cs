/*
 * Keeps one static cooldown timer for timed ads. StartTimer loads the configuration when first
 * needed, builds a Timer from CooldownTime and has UpdateRunner tick it. When the timer ends,
 * OnTimerDone stops the ticking and dispatches AdTimerFinished with the current view name.
 * RestartTimer, which TimedAdDisplayer hooks to ad results, restarts the same timer and unhooks
 * itself.
 */
using TelraTia.Configurations;
using UnityEngine;

public static class AdTimedEventHandler
{
	#region Private Properties
	private static Timer m_Timer = null;
	/// <summary>
	/// Stays -1 until a loaded configuration has non-null Data.
	/// </summary>
	private static float m_CooldownTime = -1;
	private static TimedAdEventConfiguration m_Configuration = null;
	#endregion

	#region Public Properties
	public static TimedAdEventConfiguration CurrentConfiguration
	{
		get
		{
			if(m_Configuration == null)
			{
				LoadConfiguration();
			}

			return m_Configuration;
		}
	}
	#endregion

	#region Public Functions
	public static void StartTimer(OnSceneLoadedGameEvent onSceneLoadedEvent)
	{
        if (onSceneLoadedEvent == null)
        {
            return;
        }

        // Only the first call builds a timer; later scene loads leave the existing one as it is.
        if (m_Timer != null)
		{
			return;
		}
					
		LoadConfiguration();
		
		// The cooldown is passed by value, so a later ParseTimedEvent does not change this
		// argument.
		m_Timer = new Timer(m_CooldownTime, false);
		m_Timer.m_OnTimerDone += OnTimerDone;

		m_Timer.Start();
		UpdateRunner.UpdateCallback += m_Timer.Update;      // update timer using updater
	}

	public static void RestartTimer()
	{
		// Throws if StartTimer has not yet created the timer.
		m_Timer.Restart();

        //remove the restart event from the queue, so we don't accidentally start the timer twice.
        Landano.Advertisements.AdvertisementHelper.OnAdResult -= RestartTimer;
        // Removing before adding leaves one Update subscription, whether or not OnTimerDone
        // already removed it.
        UpdateRunner.UpdateCallback -= m_Timer.Update;      // update timer using updater
        UpdateRunner.UpdateCallback += m_Timer.Update;      // update timer using updater
	}

	private static void OnTimerDone(Timer timer)
	{
		UpdateRunner.UpdateCallback -= m_Timer.Update;      // no longer update the timer
			
		var viewName = FlowManager.Instance.CurrentView.name;
		GameEventDispatcher.DispatchEvent<AdTimerFinished>(new AdTimerFinished(viewName));
	}
	#endregion

	#region Private Functions
	private static void RegisterConfigurationCallbacks()
	{
		DeregisterConfigurationCallbacks();
		
		if(m_Configuration != null)
		{
			m_Configuration.Updated += ParseTimedEvent;
			m_Configuration.Updated += ParseTimedEvent;
		}
	}

	private static void DeregisterConfigurationCallbacks()
	{
		if(m_Configuration != null)
		{
			m_Configuration.Updated -= ParseTimedEvent;
			m_Configuration.Updated -= ParseTimedEvent;
		}
	}

	/// <summary>
	/// The argument is ignored; the value is read from m_Configuration.
	/// </summary>
	private static void ParseTimedEvent(DynamicConfiguration config)
	{
		if(m_Configuration.Data != null)
		{
			m_CooldownTime = m_Configuration.Data.CooldownTime;
		}
	}

	private static void LoadConfiguration()
	{
		if(m_Configuration == null)
		{
			m_Configuration = ScriptableObject.CreateInstance<TimedAdEventConfiguration>();
				
			m_Configuration.Load();

			ParseTimedEvent(m_Configuration);
			RegisterConfigurationCallbacks();
		}
	}
	#endregion
}
