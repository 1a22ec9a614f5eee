/*
 * Navigation button for an ingredient search request. Init caches the requested ingredient, loads
 * its visual and shows the VIP tag only for VIP ingredients.
 */
using UnityEngine;

public class SearchNavigationButton : BaseNavigationButton {

    [SerializeField] protected Transform m_VIPTag = null;
    protected RecipeItem m_Ingredient = null;

    //--------------------------------------------------------------
    // Standard Public Functions
    //--------------------------------------------------------------
    public override void Init(CookbookController.PageChangeRequestData request){
        base.Init(request);

        // Cached for TryPlayVO, so Init must run before it.
        m_Ingredient = request.m_IngredientSearch;
        LoadVisuals(m_RequestData.m_IngredientSearch.VisualPath);

        //show the VIP tag only for VIP ingredients
        m_VIPTag.gameObject.SetActive(m_RequestData.m_IngredientSearch.IsVIP);
    }

    protected override void TryPlayVO(){
        // Voice-over plays only for VIP ingredients.
        if(m_Ingredient.IsVIP){
            VOController.PlayVoiceOverQueuedOnce("COOKBOOK_TAP_VIP");
        }
    }

}
