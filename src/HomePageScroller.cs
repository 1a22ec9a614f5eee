/*
 * Cookbook home scroller that loads its bounds entry prefab, sets the hint voice-over key and lays
 * out entries on Init.
 */
using UnityEngine;
using System;

public class HomePageScroller : BaseCookbookScroller
{
    protected const string BOUNDS_ENTRY_PATH = "Prefabs/Cookbook/FoldoutScroller/HomePageBoundsEntry";

    public override void Init()
    {
        base.Init();
        m_ScrollerEntryResource = Resources.Load<CookbookNavigationEntry>(BOUNDS_ENTRY_PATH);

        m_HintVOName = "COOKBOOK_OPEN_HINT";

        InitialzeEntryPositions();
    }

    public override void AddPageChangeListener(Action<CookbookController.PageChangeRequestData> listener)
    {
        base.AddPageChangeListener(listener);

        // Attaches the listener to every navigation button in every bounds entry; entries created
        // later are not covered.
        foreach (CookbookNavigationEntry curNavigationEntry in m_BoundsEntries)
        {
            for (int i = 0; i < curNavigationEntry.NavigationButtons.Count; i++)
            {
                curNavigationEntry.NavigationButtons[i].PageChangeRequest += listener;
            }
        }
    }

}
