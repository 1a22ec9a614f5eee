/*
 * Manages a fixed, inspector-assigned pool of navigation buttons inside one scroller entry. Awake
 * hides every button, AssignNavigationButton activates and hands out the first one not in use, and
 * RefreshVisuals refreshes the entry and then only the buttons in use.
 */
using UnityEngine;
using System.Collections.Generic;

public class CookbookNavigationEntry : ScrollerEntry
{
	[SerializeField]
	protected List<BaseNavigationButton> m_NavigationButtons = new List<BaseNavigationButton>();
	/// <summary>
	/// Counts successful assignments. AreAllButtonsInUse compares it with the pool size, so 3
	/// assigned out of 3 buttons reports true.
	/// </summary>
	protected int m_ButtonsInitialized = 0;
	#region properties

	public List<BaseNavigationButton> NavigationButtons
	{
		get { return m_NavigationButtons; }
	}

	public bool AreAllButtonsInUse
	{
		get { return m_ButtonsInitialized >= m_NavigationButtons.Count; }
	}

	#endregion

	#region public methods

	private void Awake()
	{
		for(int i = 0 ; i < m_NavigationButtons.Count ; i++)
		{
			m_NavigationButtons[i].gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Returns null when every button reports InUse, so callers must handle a full entry.
	/// </summary>
	public BaseNavigationButton AssignNavigationButton(CookbookController.PageChangeRequestData request)
	{
		for(int i = 0 ; i < m_NavigationButtons.Count ; i++)
		{
			if(m_NavigationButtons[i].InUse == false)
			{
				m_NavigationButtons[i].gameObject.SetActive(true);
				m_NavigationButtons[i].Init(request);
				m_ButtonsInitialized++;
				return m_NavigationButtons[i];
			}
		}

		return null;
	}

	public override void RefreshVisuals()
	{
		base.RefreshVisuals();
		for(int i = 0 ; i < m_NavigationButtons.Count ; i++)
		{
			if(m_NavigationButtons[i].InUse)
				m_NavigationButtons[i].RefreshVisuals();
		}
	}
	#endregion
}
