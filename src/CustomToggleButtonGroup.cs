/*
 * Relays fire events from toggle buttons, letting a button become active and be rebroadcast under
 * ButtonFireKey only when its id is in InteractableButtonIds. Any other fire puts the group back
 * on the last pressed id, so an empty list turns every press back.
 */
using System.Collections.Generic;

public class CustomToggleButtonGroup : ToggleButtonGroup
{
	public const string BUTTON_FIRE_KEY = "ButtonFireKey";

	private int m_PressedButtonId;

	/// <summary>
	/// Ids allowed to change the selection; the setter swaps in the caller's list.
	/// </summary>
	private List<int> m_InteractableButtonIds = new List<int>();

	public List<int> InteractableButtonIds
	{
		get
		{
			return m_InteractableButtonIds;
		}
		set
		{
			m_InteractableButtonIds = value;
		}
	}

	public int PressedButtonId
	{
		get
		{
			return m_PressedButtonId;
		}
	}

	public override void OnNotify(ISubject aSubject, object aArgs)
	{
		if (aSubject is UIToggleButton && (ButtonComponent.ButtonState)aArgs == ButtonComponent.ButtonState.ButtonFire)
		{
			UIToggleButton toggleButton = aSubject as UIToggleButton;
			if (m_InteractableButtonIds.Contains(toggleButton.m_UIButtonID))
			{
				SetActiveButton(toggleButton.m_UIButtonID);
				NotifyObservers(new sNotification("ButtonFireKey", toggleButton.m_UIButtonID));
			}
			else
			{
				SetActiveButton(m_PressedButtonId);
			}
		}
	}

	public override void SetActiveButton(int btnId)
	{
		// Recorded before the base call so a rejected press can restore this id.
		m_PressedButtonId = btnId;
		base.SetActiveButton(btnId);
	}

	public void ShowHighlight(int btnId, bool visible = true)
	{
		// The id is used as an index into m_ToggleBtnList.
		m_ToggleBtnList[btnId].SetButtonOn(visible);
	}
}
