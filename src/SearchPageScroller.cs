/*
 * Search-page scroller whose bounds entries are navigation entries. Init loads that prefab, sets
 * the hint name and initializes the entry positions.
 */
using UnityEngine;
using System;

public class SearchPageScroller : CookbookScrollBarScroller
{
	protected const string BOUNDS_ENTRY_PATH = "Prefabs/Cookbook/FoldoutScroller/SearchPageBoundsEntry";
		
	public override void Init()
	{
		base.Init();
		m_ScrollerEntryResource = Resources.Load<CookbookNavigationEntry>(BOUNDS_ENTRY_PATH);
		m_HintVOName = "COOKBOOK_SEARCH_HINT";
		InitialzeEntryPositions();
	}

	public override void AddPageChangeListener(Action<global::CookbookController.PageChangeRequestData> listener)
	{
		base.AddPageChangeListener(listener);
		//add cookbook page change request to navigation buttons within the entries
		foreach(CookbookNavigationEntry entry in m_BoundsEntries)
		{
			for(int i = 0 ; i < entry.NavigationButtons.Count ; i++)
			{
				entry.NavigationButtons[i].PageChangeRequest += listener;
			}
		}
	}
}
