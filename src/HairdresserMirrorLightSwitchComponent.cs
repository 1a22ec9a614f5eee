/*
 * Shows one of two objects for the light state, swapping them on each switch and after loading.
 */
using System.Collections;
using UnityEngine;

public class HairDresserMirrorLightSwitchComponent : LightSwitchComponent
{
	[SerializeField]
	private GameObject m_LightOnObject;
	[SerializeField]
	private GameObject m_LightOffObject;
	
	public override void Load(Hashtable content)
	{
		base.Load(content);

		// Read after base.Load so the two objects match the loaded light state.
		if (m_IsLightOn)
			TurnOnLightObject();
		else
			TurnOffLightObject();
	}

	protected override void TurnOnLight()
	{
		base.TurnOnLight();
		TurnOnLightObject();
	}

	protected override void TurnOffLight()
	{
		base.TurnOffLight();
		TurnOffLightObject();
	}

	private void TurnOnLightObject()
	{
		m_LightOnObject.SetActive(true);
		m_LightOffObject.SetActive(false);
	}

	private void TurnOffLightObject()
	{
		m_LightOnObject.SetActive(false);
		m_LightOffObject.SetActive(true);
	}
}
