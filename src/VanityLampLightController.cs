/*
 * Drives a vanity lamp's lights from several tap components on one interactive object. Initialize
 * subscribes to each listed tap component's m_OnTapped, and both StartPreDestruction and OnDestroy
 * unsubscribe. A tap runs the base OnTapped, then mirrors m_IsLightOn onto the switch and onto
 * every light shaft object; Load reapplies the same visuals after the state is restored.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// controls lighting state of vanity lamp. if multiple tap component in the SAME interaction object then use this 
/// </summary>
public class VanityLampLightController : BaseTapLightingComponent
{
	[SerializeField]
	private VanityLightSwitchComponent m_LightSwitch;

	[SerializeField]
	private List<BaseTapComponent> m_ListOfTapComponets = new List<BaseTapComponent>();

	[SerializeField]
	private List<Transform> m_ListOfLightShafts = new List<Transform>();


	public override void Initialize(InteractiveObject interactiveObject)
	{
		base.Initialize(interactiveObject);

		for (int i = 0; i < m_ListOfTapComponets.Count; i++)
		{
			m_ListOfTapComponets[i].m_OnTapped += OnTapComponentsToggled;
		}

	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		for (int i = 0; i < m_ListOfTapComponets.Count; i++)
		{
			// Unsubscribing again after StartPreDestruction does no harm, since removing a handler
			// that is absent leaves the delegate unchanged.
			m_ListOfTapComponets[i].m_OnTapped -= OnTapComponentsToggled;
		}
	}

	public override void StartPreDestruction(bool detachGameplayDependencies = false)
	{
		base.StartPreDestruction(detachGameplayDependencies);

		for (int i = 0; i < m_ListOfTapComponets.Count; i++)
		{
			m_ListOfTapComponets[i].m_OnTapped -= OnTapComponentsToggled;
		}
	}

	public override void Load(System.Collections.Hashtable content)
	{
		base.Load(content);
		UpdateLightStates();
	}

	private void OnTapComponentsToggled()
	{
		// Runs before UpdateLightStates so that any change the base OnTapped makes to m_IsLightOn
		// is shown.
		OnTapped();
		UpdateLightStates();
	}

	private void UpdateLightStates()
	{
		m_LightSwitch.SetLightState(m_IsLightOn);

		for (int i = 0; i < m_ListOfLightShafts.Count; i++)
		{
			m_ListOfLightShafts[i].gameObject.SetActive(m_IsLightOn);
		}
	}
}
