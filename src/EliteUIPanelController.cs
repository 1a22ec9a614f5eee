/*
 * Swaps between panels mapped to buttons, keeping one active panel at a time. A fire hides the
 * active panel and disables all mapped buttons. When the hide animation completes, the panel
 * mapped to the last fired button is shown, and buttons come back once a panel finishes showing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EliteUIPanelController : SubjectObserver
{
	[Serializable]
	protected class ButtonToPanel
	{
		public BaseTouchable m_Button;

		public EliteUIPanel m_AssociatedPanel;
	}

	[SerializeField]
	protected List<EliteUIPanel> m_Panels;

	[SerializeField]
	protected List<ButtonToPanel> m_ButtonToPanels;

	[SerializeField]
	protected EliteUIPanel m_ActivePanel;

	protected BaseTouchable m_LastButtonFired;

	public EliteUIPanel ActivePanel
	{
		get
		{
			return m_ActivePanel;
		}
	}

	protected override void Start()
	{
		base.Start();
		Initialize();
	}

	/// <summary>
	/// Clearing the panel callbacks stops panels from calling back into a destroyed controller.
	/// </summary>
	protected override void OnDestroy()
	{
		base.OnDestroy();
		for (int i = 0; i < m_Panels.Count; i++)
		{
			m_Panels[i].OnCompleteCallback = null;
		}
		UnregisterButtons();
	}

	protected void Initialize()
	{
		InitializePanels();
		RegisterButtons();
	}

	protected void InitializePanels()
	{
		for (int i = 0; i < m_Panels.Count; i++)
		{
			m_Panels[i].OnCompleteCallback = OnPanelAnimationComplete;
		}
	}

	protected void RegisterButtons()
	{
		for (int i = 0; i < m_ButtonToPanels.Count; i++)
		{
			m_ButtonToPanels[i].m_Button.RegisterObserver(this);
		}
	}

	protected void UnregisterButtons()
	{
		for (int i = 0; i < m_ButtonToPanels.Count; i++)
		{
			m_ButtonToPanels[i].m_Button.UnregisterObserver(this);
		}
	}

	protected void OnPanelAnimationComplete(bool isHidden, EliteUIPanel panel)
	{
		// Buttons are re-enabled only after the active panel finishes showing.
		if (panel == m_ActivePanel && !isHidden)
		{
			SetButtonsActive(true);
		}
		if (panel == m_ActivePanel && isHidden)
		{
			EliteUIPanel eliteUIPanel = null;
			// If the last fired button has no mapped panel, nothing replaces the hidden one and
			// the buttons are re-enabled.
			if (m_LastButtonFired != null)
			{
				eliteUIPanel = GetPanel(m_LastButtonFired);
			}
			if (eliteUIPanel != null)
			{
				m_ActivePanel = eliteUIPanel;
				m_ActivePanel.Show(false, true);
			}
			else
			{
				SetButtonsActive(true);
			}
		}
	}

	protected void OnButtonFire(BaseTouchable button)
	{
		// Presses made while the active panel animates, or that map to the panel already active,
		// are ignored.
		if (!m_ActivePanel.IsAnimating && !(GetPanel(button) == m_ActivePanel))
		{
			// With the active panel already hidden there is nothing to wait for, so the new panel
			// is shown directly.
			if (m_ActivePanel.IsHidden)
			{
				EliteUIPanel panel = GetPanel(button);
				if (panel != null)
				{
					m_ActivePanel = panel;
					m_ActivePanel.Show(false, true);
				}
				return;
			}
			m_LastButtonFired = button;
			SetButtonsActive(false);
			m_ActivePanel.Hide(false, true);
		}
	}

	/// <summary>
	/// Returns the first mapping for the button, or null when none matches or the button is null.
	/// </summary>
	private EliteUIPanel GetPanel(BaseTouchable button)
	{
		for (int i = 0; i < m_ButtonToPanels.Count; i++)
		{
			ButtonToPanel buttonToPanel = m_ButtonToPanels[i];
			if (button != null && button == buttonToPanel.m_Button)
			{
				return buttonToPanel.m_AssociatedPanel;
			}
		}
		return null;
	}

	private void SetButtonsActive(bool enabled)
	{
		for (int i = 0; i < m_ButtonToPanels.Count; i++)
		{
			ButtonToPanel buttonToPanel = m_ButtonToPanels[i];
			buttonToPanel.m_Button.SetActive(enabled);
		}
	}

	public override void OnNotify(ISubject subject, object args)
	{
		base.OnNotify(subject, args);
		if (subject is BaseTouchable && args is ButtonComponent.ButtonState && (ButtonComponent.ButtonState)args == ButtonComponent.ButtonState.ButtonFire)
		{
			OnButtonFire(subject as BaseTouchable);
		}
	}
}
