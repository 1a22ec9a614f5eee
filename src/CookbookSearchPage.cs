/*
 * Builds a search page with one navigation button for each available ingredient, meaning one with
 * no winnable object or an unlocked one. Init has to run before the lifecycle calls because it
 * prepares the scroller and fills it with buttons. Opening and showing recompute the scroller
 * positions, and closing disables the scroller and stops its tweens.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class CookbookSearchPage : CookbookPageBase
{
	[SerializeField]
	protected SearchPageScroller m_Scroller;
	protected RecipeItemsScriptableObject m_RecipeItemsSO;
	protected List<RecipeItem> m_SearchItems = new List<RecipeItem>();
	public override void Init()
	{
		base.Init();
		m_RecipeItemsSO = Resources.Load<RecipeItemsScriptableObject>("Recipe/RecipeItems");
		// The scroller is initialized before any buttons are added because its Init loads its
		// entry prefab resource.
		m_Scroller.Init();

		//add ingredients that are unlocked
		m_SearchItems.Clear();
		for(int i = 0; i < m_RecipeItemsSO.Ingredients.Count ; i++)
		{
			WinnableObject winnable = ApplicationServices.Instance.WinnableObjectManagerService.GetWinnableObject(m_RecipeItemsSO.Ingredients[i].ItemName);
			if(winnable == null || (winnable != null && winnable.IsLocked == false))
				m_SearchItems.Add(m_RecipeItemsSO.Ingredients[i]);
		}


		CookbookController.PageChangeRequestData request = new CookbookController.PageChangeRequestData();
		//create buttons for search entries
		for(int i = 0 ; i < m_SearchItems.Count ; i++)
		{
			//create cookbook page change request data for the button
			request.m_PageType = CookbookController.ePageType.RecipeCollection;
			request.m_IngredientSearch = m_SearchItems[i];
			// Each button requests the RecipeCollection page for its own ingredient.
			m_Scroller.AddNavigationButton(request, string.Empty, null); //empty string is navigation name (not used)
		}
	}

	public override void OnPageOpen()
	{
		m_Scroller.SetupPositions();
		m_Scroller.Enable(true);
	}

	public override void OnPageClose()
	{
		m_Scroller.Enable(false);
		m_Scroller.KillTweeners(); //kill any running tweeners if exited w/out stopping
	}

	public override void OnPageShown()
	{
		m_Scroller.SetupPositions();
		// The scrollbar limits and ratio are set up after positions so the ratio reflects the
		// freshly placed entries.
		m_Scroller.SetupScrollbar();
	}

	public override void OnPageHidden()
	{

	}


	public override void SavePage()
	{

	}

	public override void LoadPage()
	{

	}
	
	public void SearchFor(RecipeItem recipeItem)
	{
		// Only logs the final product name of each recipe containing the ingredient; the page
		// itself is not changed.
		for(int i = 0; i < ApplicationServices.Instance.RecipeService.GetRecipesContainingIngredient(recipeItem , false, false).Count; i++)
		{
			Debug.Log(ApplicationServices.Instance.RecipeService.GetRecipesContainingIngredient(recipeItem , false, false)[i].FinalProduct.ItemName);
		}
	}


	public override void AddPageChangeListener(Action<global::CookbookController.PageChangeRequestData> listener)
	{
		m_Scroller.AddPageChangeListener(listener);
	}
}
