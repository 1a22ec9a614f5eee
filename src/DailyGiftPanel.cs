/*
 * Shows and hides the daily gift panel: Initialize must run first so the calendar can close the
 * panel through Hide, and the caller's callback runs once, after the hide animation finishes.
 */
using System;
using UnityEngine;

public class DailyGiftPanel : MonoBehaviour
{
	[SerializeField] protected EliteUIPanel m_UIPanel;

	[SerializeField] protected DailyGiftCalendar m_DailyGiftCalendar;

	private Action m_OnHideComplete;

	private void OnDestroy()
	{
		m_OnHideComplete = null;
	}

	public void Initialize(Action onHideAction)
	{
		m_OnHideComplete = onHideAction;
		if (m_DailyGiftCalendar != null)
		{
			m_DailyGiftCalendar.Init(Hide);
		}
	}

	public void Show()
	{
		gameObject.SetActive(true);
		m_UIPanel.OnCompleteCallback = OnPanelMovementDone;
		if (DailyGiftManager.IsDebugInFastSequence)
		{
			m_UIPanel.Show(0.1f, true, true);
		}
		else
		{
			m_UIPanel.Show(true, true);
		}
	}

	public void Reset()
	{
		m_UIPanel.Hide(0, false, false);
		m_DailyGiftCalendar.Reset();
	}

	protected void Hide()
	{
		m_UIPanel.OnCompleteCallback = OnPanelMovementDone;
		m_UIPanel.Hide(true, true);
	}

	protected void OnPanelMovementDone(bool isHidden, EliteUIPanel panel)
	{
		m_UIPanel.OnCompleteCallback = null;
		// After showing, the calendar content is displayed; after hiding, the stored callback runs
		// and is cleared so it cannot fire twice.
		if (!isHidden)
		{
			m_DailyGiftCalendar.ShowPanel();
		}
		else if (m_OnHideComplete != null)
		{
			m_OnHideComplete();
			m_OnHideComplete = null;
		}
	}
}
