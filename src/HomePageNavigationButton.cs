/*
 * Extends the navigation button with a "new" tag for its category. On each refresh the tag is
 * hidden first. It is shown again as soon as the requested category has one recipe that is
 * discovered but not yet viewed. HasNewRecipe exposes the same result. Init refreshes right after
 * base setup, so the tag is correct as soon as the button is assigned.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This is the inherited navigation button that will be used by the HomePageScroller
/// </summary>
public class HomePageNavigationButton : BaseNavigationButton
{
    /// <summary>
    /// Inspector
    /// </summary>
    [SerializeField]
    protected Transform m_NewTag;
    protected bool m_HasNewRecipe;

    public bool HasNewRecipe
    {
        get
        {
            return m_HasNewRecipe;
        }
    }

    public override void Init(CookbookController.PageChangeRequestData request)
    {
        base.Init(request);
        RefreshVisuals();
    }

    /// <summary>
    /// refreshs the current state of buttons
    /// </summary>
    public override void RefreshVisuals()
    {
        base.RefreshVisuals();
        // The tag and flag reset on every refresh, so a category whose recipes have all been
        // viewed clears the tag.
        m_NewTag.gameObject.SetActive(false);
        m_HasNewRecipe = false;
        // A request with no category search never shows the tag.
        if (m_RequestData.m_CategorySearch != Recipe.eCategory.None)
        {
            List<Recipe> RecipeList = ApplicationServices.Instance.RecipeService.GetAllRecipesOfCategory(m_RequestData.m_CategorySearch);
            for (int RecipeListIterator = 0; RecipeListIterator < RecipeList.Count; RecipeListIterator++)
            {
                // The first discovered, unviewed recipe is enough, so the loop stops there.
                if (!RecipeService.IsRecipeViewed(RecipeList[RecipeListIterator]) && RecipeService.IsRecipeDiscovered(RecipeList[RecipeListIterator]))
                {
                    m_NewTag.gameObject.SetActive(true);
                    m_HasNewRecipe = true;
                    break;
                }
            }
        }
    }
}
