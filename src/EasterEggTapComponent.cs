/*
 * Reports a found egg: each tap bumps a saved egg count, sends it as a telemetry user property,
 * plays sound and a particle effect, grants one heart, starts destroying the object and then tells
 * subscribers which anchor and object were tapped.
 */
using System;
using UnityEngine;
using TelraTia.Telemetry;

/**
 * @brief A TapComponent that reports when the player has collected an Easter Egg.
 */
public class EasterEggTapComponent : BaseTapComponent
{
	private const string EGG_TELEMETRY_EVENT = "EventEaster_EggFound";
	private const string NUMBER_OF_EGGS_COLLECTED_SAVE_KEY = "NUMBER_OF_EGGS_COLLECTED";

	public event Action<int, string> OnEasterEggTapped
	{
		// Removing before adding keeps a handler from being stored twice, so subscribing the same
		// handler again still calls it only once per tap.
		add
		{
			m_OnEasterEggTapped -= value;
			m_OnEasterEggTapped += value;
		}
		remove
		{
			m_OnEasterEggTapped -= value;
		}
	}
	protected System.Action<int, string> m_OnEasterEggTapped;

	public int AnchorIndex { get { return m_AnchorIndex; } set { m_AnchorIndex = value; } }
	protected int m_AnchorIndex;
	
	public static int SavedNumberOfEggsCollected
	{
		get
		{
			return SaveManager.Instance.Load(NUMBER_OF_EGGS_COLLECTED_SAVE_KEY, 0);
		}

		set
		{
			SaveManager.Instance.Save(NUMBER_OF_EGGS_COLLECTED_SAVE_KEY, value);
		}
	}
	
	public override void OnTapped()
	{
		base.OnTapped();

		// The prefix increment loads the saved count, adds one and saves it back; with 2 stored, 3
		// is saved and "3" is sent.
		LandanoTelemetry.SetUserProperty(EGG_TELEMETRY_EVENT, (++SavedNumberOfEggsCollected).ToString());
		LandanoTelemetry.UpdateUserProperties();

		AudioManager.Instance.PlaySFX("BDH_Garden_EggFound");
		ParticleSystem easterEggCaptureVFX = GameServices.Instance.GameVFXService.GetVFX("GenericTransformation", false);
		easterEggCaptureVFX.transform.position = transform.position;
		easterEggCaptureVFX.Play();
		GameServices.Instance.UIService.HeartMeter.ForceRewardHeart(transform.position, 1);
		
		InteractiveObject.StartDestruction();
		
		if (m_OnEasterEggTapped != null)
		{
			m_OnEasterEggTapped(m_AnchorIndex, InteractiveObject.CachedFormattedName);
		}
	}
}
