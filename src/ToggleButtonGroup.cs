/*
 * Awake adds each listed button once to the inherited m_SubjectsList; OnNotify then turns on the
 * fired button and turns off every other listed one.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps one of its toggle buttons on: the fired button becomes the active one.
/// </summary>
public class ToggleButtonGroup : SubjectObserver
{
	[SerializeField] protected List<UIToggleButton> m_ToggleBtnList = new List<UIToggleButton>();

	protected virtual void Awake()
	{
		foreach (UIToggleButton button in m_ToggleBtnList)
			if (!m_SubjectsList.Contains(button))
				m_SubjectsList.Add(button);
	}

	public override void OnNotify(ISubject aSubject, object aArgs)
	{
		base.OnNotify(aSubject, aArgs);
		UIToggleButton button = aSubject as UIToggleButton;
		if (button != null && button.IsFired(aSubject, aArgs))
			SetActiveButton(button.m_UIButtonID);
	}

	public virtual void SetActiveButton(int btnId)
	{
		// Buttons match by m_UIButtonID: an id no button carries turns all of them off, and
		// buttons sharing an id go on together.
		foreach (UIToggleButton button in m_ToggleBtnList)
			button.SetButtonOn(button.m_UIButtonID == btnId);
	}
}
