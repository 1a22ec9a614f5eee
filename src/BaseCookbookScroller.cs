/*
 * Adds navigation buttons into rows of a vertical scroller. Each row is a CookbookNavigationEntry.
 * A new button goes into the last row until that row reports that all its buttons are in use, and
 * then a fresh row is instantiated and appended. The inherited layout code places the new row
 * beneath the others.
 */
using UnityEngine;

/// <summary>
/// Represents the actual scroller, this entity holds its own controlling components;
/// that verticall scrolls its contents
/// </summary>
public class BaseCookbookScroller : BaseEntryScroller
{
    [SerializeField]
    protected Transform m_EntriesAnchor;
    protected ScrollerEntry m_ScrollerEntryResource;
    public virtual void AddPageChangeListener(System.Action<CookbookController.PageChangeRequestData> listener)
    {

    }
    /// <summary>
    /// Instantiates and creates a new scroller entry
    /// </summary>
    protected CookbookNavigationEntry CreateNewEntry()
    {
        // The `as` cast yields null if the instantiated prefab is not a CookbookNavigationEntry.
        // Its position is reset here, but the scroller's stacking overwrites it right after.
        CookbookNavigationEntry ListEntry = GameObject.Instantiate(m_ScrollerEntryResource, m_EntriesAnchor) as CookbookNavigationEntry;
        ListEntry.transform.localPosition = Vector3.zero;
        // AddEntry appends the row to the bounds list, restacks every entry from the top limit and
        // re-evaluates whether scrolling is needed.
        AddEntry(ListEntry);
        InitialzeEntryPositions();
        return ListEntry;
    }
    public virtual BaseNavigationButton AddNavigationButton(CookbookController.PageChangeRequestData request, string text = "", RecipeItem visuals = null)
    {
        BaseNavigationButton Button = null;
        // With no rows yet there is nothing to fill, so the first button always starts a new row.
        if (m_BoundsEntries.Count == 0)
        {
            Button = CreateNewEntry().AssignNavigationButton(request);
        }
        else
        {
            // The cast assumes every bounds entry of this scroller is a CookbookNavigationEntry.
            CookbookNavigationEntry LastEntry = (CookbookNavigationEntry)m_BoundsEntries[m_BoundsEntries.Count - 1];
            if (LastEntry.AreAllButtonsInUse)
            {
                Button = CreateNewEntry().AssignNavigationButton(request);
            }
            else
            {
                Button = LastEntry.AssignNavigationButton(request);
            }
        }

        // The text is set even when it is the default empty string. Visuals load only when a
        // RecipeItem is supplied.
        if (Button != null)
        {
            Button.SetText(text);
            if (visuals != null)
            {
                Button.LoadVisuals(visuals.VisualPath);
            }
        }

        return Button;
    }
}
