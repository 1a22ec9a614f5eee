/*
 * Shows cookbook recipes in a FoldoutScroller, filtered either by ingredient or by category. An
 * ingredient filter places an instance of the ingredient's visual in the header; a category filter
 * shows the category name as text. Both paths fetch recipes from RecipeService and pass them
 * through PopulateScroller, which drops recipes the player may not see yet. Save and load of the
 * scroll state go to the scroller.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DG.Tweening;

public class CookbookRecipePage : CookbookPageBase
{
    
    /// <summary>
    /// Static, so it is shared by every instance and reset only when the domain reloads.
    /// </summary>
    protected static bool s_PlayedRecipePageOpenVO = false;

    [SerializeField] protected FoldoutScroller m_FoldoutScroller;
    [SerializeField] protected TextMesh m_CategoryText;
    [SerializeField] protected Transform m_SearchItemAnchor;
    [SerializeField] protected BoxCollider m_SearchVisualBoxCollider;
  
    /// <summary>
    /// Instance of the ingredient visual placed under m_SearchItemAnchor; replaced on every
    /// ingredient filter.
    /// </summary>
    protected ItemDataHolder m_SearchFilterVisual;
    protected List<Recipe> m_Recipes = new List<Recipe>();

    //---------------------------------------------------------------------------------

    public override void Init()
    {
        base.Init();
        m_FoldoutScroller.Init();
    }

    //---------------------------------------------------------------------------------

    public override void OnPageOpen()
    {
        // Positions are set up before the scroller is enabled.
        m_FoldoutScroller.SetupPositions();
        m_FoldoutScroller.Enable(true);

        if (!s_PlayedRecipePageOpenVO)
        {
            s_PlayedRecipePageOpenVO = true;
        }
    }

    //---------------------------------------------------------------------------------

    public override void OnPageClose()
    {
        m_FoldoutScroller.Enable(false);
        m_FoldoutScroller.KillTweeners();
    }

    //---------------------------------------------------------------------------------

    public override void OnPageShown()
    {
        m_FoldoutScroller.SetupPositions();
        // The scrollbar is rebuilt here, after positions are set up.
        m_FoldoutScroller.SetupScrollbar();
    }

    //---------------------------------------------------------------------------------

    public override void OnPageHidden()
    {       
    }

    //---------------------------------------------------------------------------------

    public override void SavePage()
    {
        m_FoldoutScroller.SaveState();
    }

    //---------------------------------------------------------------------------------

    public override void LoadPage()
    {
        m_FoldoutScroller.LoadState();
    }

    //---------------------------------------------------------------------------------

    public override void AddPageChangeListener(Action<CookbookController.PageChangeRequestData> listener)
    {

    }

    //---------------------------------------------------------------------------------

    public void FilterPage(RecipeItem ingredient)
    {
        m_Recipes = ApplicationServices.Instance.RecipeService.GetRecipesContainingIngredient(ingredient);

        // Clear out the previous search item if theres one
        if (m_SearchFilterVisual != null)
        {
            // Destroys the previous header instance so repeated ingredient filters do not stack
            // visuals.
            Destroy(m_SearchFilterVisual.gameObject);
            m_SearchFilterVisual = null;
        }

        // Loads the prefab at the ingredient's path, and the next line replaces it with an
        // instance parented to the anchor.
        m_SearchFilterVisual = Resources.Load<ItemDataHolder>(ingredient.VisualPath);
        m_SearchFilterVisual = Instantiate(m_SearchFilterVisual, m_SearchItemAnchor);
        // Uniform scale taken from the collider's width; a collider 2 units wide gives scale (2,
        // 2, 2).
        m_SearchFilterVisual.transform.localScale = Vector3.one * m_SearchVisualBoxCollider.size.x;
        m_SearchFilterVisual.GiftVisual.gameObject.SetActive(false);

        m_CategoryText.gameObject.SetActive(false);
        m_SearchItemAnchor.gameObject.SetActive(true);
        PopulateScroller();
    }

    //---------------------------------------------------------------------------------

    public void FilterPage(Recipe.eCategory category)
    {
        m_Recipes = ApplicationServices.Instance.RecipeService.GetAllRecipesOfCategory(category);

        // Underscores in the enum name become spaces, so a value named A_B is shown as "A B".
        m_CategoryText.text = category.ToString().Replace("_", " ");

        // The ingredient header is hidden and the category text shown, the reverse of the
        // ingredient filter.
        m_SearchItemAnchor.gameObject.SetActive(false);
        m_CategoryText.gameObject.SetActive(true);
        
        PopulateScroller();
    }

    //---------------------------------------------------------------------------------
    protected void PopulateScroller()
    {
        // Clears old entries before the filtered list is added.
        m_FoldoutScroller.ClearEntries();
        // Removes from m_Recipes in place, so the list keeps only recipes the scroller is about to
        // show.
        m_Recipes.RemoveAll(r =>
        {
            // Remove if the recipe is unknown or locked
            bool isRecipeUnknown = (!RecipeService.IsRecipeDiscovered(r) && r.InitialDiscoveryState == Recipe.eDiscoveryState.Unknown);
            bool isRecipeLocked = (r.IsLockedBySeed());

            return isRecipeUnknown || isRecipeLocked;
        });
        
        for (int i = 0; i < m_Recipes.Count; ++i)
        {
            m_FoldoutScroller.AddEntry(m_Recipes[i]);
        }
    }
}
