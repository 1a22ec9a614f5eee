/*
 * Scroll-bar scroller whose entries are recipe entries. Init loads the recipe entry prefab, sets
 * the hint name and places the entries. AddEntry instantiates that prefab under the entries
 * anchor, fills it from a recipe and registers it with the base.
 */
using UnityEngine;
using System;

public class FoldoutScroller : CookbookScrollBarScroller
{
	private static readonly Vector3 ENTRY_OFFSET = new Vector3(0f, 0f, -50f);
	public void AddEntry(Recipe recipe)
	{
		//create recipe scroller entry
		RecipeScrollerEntry entry = UnityEngine.Object.Instantiate((RecipeScrollerEntry)m_ScrollerEntryResource, m_EntriesAnchor);
		entry.Initialize(recipe);
		// The entry is pushed 50 units back along local z before it is handed to the base.
		entry.transform.localPosition = ENTRY_OFFSET;
		AddEntry(entry);
	}

	public override void Init()
	{
		base.Init();
		m_ScrollerEntryResource = Resources.Load<RecipeScrollerEntry>(RECIPE_SCROLLER_ENTRY_PATH);
		m_HintVOName = "COOKBOOK_CATEGORY_SCROLL_HINT";
		SetupPositions();
	}

	protected override void UpdateScrollingEnabled()
	{
		base.UpdateScrollingEnabled();
		m_ScrollBar.ScrollingEnabled = m_EnableScrolling;
	}
}
