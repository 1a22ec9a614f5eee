/*
 * Drives one tab of a contextual tray: it shows the icon from the assigned TabTrayData, switches
 * between the selected and unselected looks, hides or shows its visual container, and reports
 * presses of its UIButton as OnTabTapped with itself as the argument. Init must run before taps
 * are forwarded, because the button subscription is made there, and OnDestroy undoes it. Setting
 * CurrentTrayData redraws the icon at once.
 */
using System;
using TelraTia.Extensions;
using UnityEngine;

public class ContextualTrayTab : MonoBehaviour
{
	#region MemberVariables
	//Const
	private static readonly Vector3 SELECTED_TAB_ICON_LOCAL_SIZE = new Vector3(0.9f, 0.9f, 0.9f);
	private static readonly Vector3 DESELECTED_TAB_ICON_LOCAL_SIZE = new Vector3(0.7f, 0.7f, 0.7f);

	//Assignables
	[SerializeField]
	protected Transform m_VisualContainer;
	[SerializeField]
	protected AlriLix m_IconSprite;
	[SerializeField]
	protected Renderer m_SelectedRenderer;
	[SerializeField]
	protected Renderer m_UnselectedRenderer;
	[SerializeField]
	protected UIButton m_UIButton;
	protected Action<ContextualTrayTab> m_OnTabTapped;

	//Privates
	protected TabTrayData m_CurrentTrayData;
	private bool m_IsInitialized;
	#endregion

	#region Events
	public event Action<ContextualTrayTab> OnTabTapped
	{
		add
		{
			// Removing before adding keeps a handler from being registered twice, so one tap calls
			// each subscriber once.
			m_OnTabTapped -= value;
			m_OnTabTapped += value;
		}
		remove
		{
			m_OnTabTapped -= value;
		}
	}
	#endregion

	#region PublicMethods
	public TabTrayData CurrentTrayData
	{
		set
		{
			m_CurrentTrayData = value;
			RefreshVisuals();
		}

		get { return m_CurrentTrayData; }
	}

	public Renderer SelectedRenderer
	{
		get { return m_SelectedRenderer; }
	}

	public Renderer UnselectedRenderer
	{
		get { return m_UnselectedRenderer; }
	}

	public bool IsVisible
	{
		// Uses activeInHierarchy, so this is also false when a parent object is inactive, not only
		// after SetActiveStatus(false).
		get { return m_VisualContainer.gameObject.activeInHierarchy; }
	}
	#endregion

	#region SelfRegisteringMethods
	protected void OnDestroy()
	{
		//Commodity
		m_UIButton.ButtonFiredResponse -= TriggerOnTabTappedAction;

		//Data
		m_CurrentTrayData = null;
	}
	#endregion

	#region PublicMethods
	public void Init()
	{
		// Guards against a second subscription, which would fire OnTabTapped twice per press.
		if (m_IsInitialized)
		{
			return;
		}

		m_IsInitialized = true;

		//Commodity
		m_UIButton.ButtonFiredResponse += TriggerOnTabTappedAction;
	}

	public void SetSelectedStatus(bool isSelected)
	{
		m_IconSprite.transform.localScale = isSelected ? SELECTED_TAB_ICON_LOCAL_SIZE : DESELECTED_TAB_ICON_LOCAL_SIZE;
		m_SelectedRenderer.gameObject.SetActive(isSelected);
		m_UnselectedRenderer.gameObject.SetActive(!isSelected);
	}

	public void SetActiveStatus(bool isActive)
	{
		m_VisualContainer.gameObject.SetActive(isActive);
	}
	#endregion

	#region PrivateMethods
	protected void RefreshVisuals()
	{
		// With null data the previous sprite stays.
		if (m_CurrentTrayData != null)
		{
			m_IconSprite.CurrentSprite = m_CurrentTrayData.GetTabIconSprite();
		}
	}

	protected void TriggerOnTabTappedAction()
	{
		if (m_OnTabTapped != null)
		{
			m_OnTabTapped(this);
		}
	}
	#endregion
}
