using UnityEngine;
using System.Collections;

//--------------------------------------------------
// Description:	This class is the base class for Interactive Lighting control component.
// All interactive lighting control component that inherit from this class are registered
// to the HouseLightingService on init, and unregister from it on pre-destruction.
//--------------------------------------------------
public class BaseTapLightingComponent : BaseTapComponent 
{
	// INSPECTOR FIELD
	[SerializeField]
	protected bool m_IsNaturalLight = false;

	[SerializeField]
	[Header("Base Tap Lighting Component - Components")]
	protected bool m_TurnOnLightAtStart = true;

	/// <summary>
	/// Overwritten in Initialize from m_TurnOnLightAtStart, so this initial value is not what the
	/// light starts with.
	/// </summary>
	protected bool m_IsLightOn = true;

	/// <summary>
	/// The state RevertToSavedLightState returns to; it only changes on a tap or an explicit
	/// SaveLightState call, not on every SetLightState.
	/// </summary>
	protected bool m_SavedLightState = true;

	// CONSTANTS
	protected const string SAVE_IS_LIGHT_ON_KEY = "IsLightOn";
	protected const string SAVED_LIGHT_STATE = "SavedLightState";

	// REFS
	protected Hashtable m_SaveHashTable = new Hashtable();

	// PROPERTIES
	public bool IsLightOn {get{return m_IsLightOn;}}
	public bool IsNaturalLight {get{return m_IsNaturalLight;}}

	// FUNCTIONS
	protected override void OnDestroy()
	{
		base.OnDestroy();

		m_SaveHashTable.Clear();
		m_SaveHashTable = null;
	}

	// Save
	public override Hashtable Save()
	{
		// The same table is reused and returned on every Save, so a caller holding an earlier
		// result sees it replaced.
		m_SaveHashTable.Clear();

		// Save if light is on or off
		m_SaveHashTable.Add(SAVE_IS_LIGHT_ON_KEY, m_IsLightOn);
		// Save saved light state
		m_SaveHashTable.Add(SAVED_LIGHT_STATE, m_SavedLightState);

		return m_SaveHashTable;
	}

	// Load
	public override void Load(Hashtable content)
	{
		base.Load(content);

		// Load light state.
		if (content.ContainsKey(SAVE_IS_LIGHT_ON_KEY))
		{
			// Either key may be absent, in which case the current value is kept; a stored value
			// that is not a bool would throw on the cast.
			m_IsLightOn = (bool)content[SAVE_IS_LIGHT_ON_KEY];
		}

		// Load saved light state
		if (content.ContainsKey(SAVED_LIGHT_STATE))
		{
			m_SavedLightState = (bool)content[SAVED_LIGHT_STATE];
		}

		// Load copies the loaded state into m_TurnOnLightAtStart because Initialize resets
		// m_IsLightOn from it; Load must therefore run before Initialize to take effect.
		m_TurnOnLightAtStart = m_IsLightOn;
	}

	// Initialize dependencies
	public override void Initialize(InteractiveObject interactiveObject)
	{
		base.Initialize(interactiveObject);

		// register as lighting control
		if (!GameServices.IsInstanceNull)
		{
			GameServices.Instance.HouseLightingService.RegisterLightingControlObject(m_InteractiveObject, transform);
		}

		m_IsLightOn = m_TurnOnLightAtStart;
		// Snaps to the starting state instead of animating it.
		UpdateVisual(true);
	}

	// StartPreDestruction
	public override void StartPreDestruction(bool detachGameplayDependencies = false)
	{
		base.StartPreDestruction(detachGameplayDependencies);

		// unregister as lighting control
		if (!GameServices.IsInstanceNull)
		{
			GameServices.Instance.HouseLightingService.UnregisterLightingControlObject(m_InteractiveObject, transform);
		}
	}

	// OnTapped
	public override void OnTapped()
	{
		base.OnTapped();

		// Inverse the light status
		if (m_IsLightOn)
		{
			SetLightState(false);
		}
		else
		{
			SetLightState(true);
		}

		// A tap both toggles the light and makes the new state the one to revert to, unlike a
		// plain SetLightState call.
		SaveLightState();
	}

	// Set the light state
	public virtual void SetLightState(bool isOn)
	{
		// Turn the light on or off
		if (isOn)
		{
			TurnOnLight();
		}
		else
		{
			TurnOffLight();
		}

		// Notify the HouseLightingService that this light state changed
		GameServices.Instance.HouseLightingService.OnLightSwitchTriggered(m_InteractiveObject);
	}

	// Revert to Saved Light State
	public void RevertToSavedLightState()
	{
		SetLightState(m_SavedLightState);
	}

	// Save the light state
	public void SaveLightState()
	{
		m_SavedLightState = m_IsLightOn;
	}

	// Turn on light
	protected virtual void TurnOnLight()
	{
		m_IsLightOn = true;
		UpdateVisual(false);
	}

	// Turn off light
	protected virtual void TurnOffLight()
	{
		m_IsLightOn = false;
		UpdateVisual(false);
	}
	
	// Update the visual of the switch
	protected virtual void UpdateVisual(bool snap)
	{

	}
}
