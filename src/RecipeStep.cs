using System.Collections.Generic;
using UnityEngine;

//--------------------------------------------------------------
//	RecipeStep
//
//	Each of the pages of the cookbook contains recipes, a recipe page contains
//	recipe steps. The step for the cookbook contains Recipe Step Item Containers
//	which contain Recipe Step Items (the images of ingredients and objects used for recipies)
//
//	A Recipe Step will be loaded with a single recipe, it will in turn have the proper recipe
//	step item containers for the items used in the recipe.
//	Their visual images are determined by the Recipe data used to load the recipe step.
//--------------------------------------------------------------
public class RecipeStep : MonoBehaviour
{
    //--------------------------------------------------------------
	// Constants
    //--------------------------------------------------------------
    public const string STEP_KEY                = "Step";
    public const string INGREDIENTS_ITEM_CONTAINER = "Prefabs/Cookbook/FoldoutScroller/Containers/IngredientRecipeStepContainer";
    public const string TOOL_ITEM_CONTAINER = "Prefabs/Cookbook/FoldoutScroller/Containers/ToolRecipeStepContainer";
    public const string CONTAINER_ITEM_CONTAINER = "Prefabs/Cookbook/FoldoutScroller/Containers/ContainerRecipeStepContainer";
    public const string HEAT_SOURCE_ITEM_CONTAINER = "Prefabs/Cookbook/FoldoutScroller/Containers/HeatSourceRecipeStepContainer";
    public const string FINAL_PRODUCT_ITEM_CONTAINER = "Prefabs/Cookbook/FoldoutScroller/Containers/FinalProductRecipeStepContainer";

    public const string INGREDIENTS_ITEM_CONTAINER_BACKGROUND = "Prefabs/Cookbook/FoldoutScroller/Containers/IngredientRecipeStepContainerBackground";
    public const string TOOL_ITEM_CONTAINER_BACKGROUND = "Prefabs/Cookbook/FoldoutScroller/Containers/ToolRecipeStepContainerBackground";
    public const string CONTAINER_ITEM_CONTAINER_BACKGROUND = "Prefabs/Cookbook/FoldoutScroller/Containers/ContainerRecipeStepContainerBackground";
    public const string HEAT_SOURCE_ITEM_CONTAINER_BACKGROUND = "Prefabs/Cookbook/FoldoutScroller/Containers/HeatSourceRecipeStepContainerBackground";
    public const string FINAL_PRODUCT_ITEM_CONTAINER_BACKGROUND = "Prefabs/Cookbook/FoldoutScroller/Containers/FinalProductRecipeStepContainerBackground";

    /// <summary>
    /// Horizontal gap in world units added after most items, so the next card starts 65 units right
    /// of the previous card's collider edge.
    /// </summary>
    public const int RECIPE_ITEM_SPACE_BUFFER = 65;
    /// <summary>
    /// Pushes ingredient cards 45 units toward the camera along z so they draw in front of their
    /// shared arrow background.
    /// </summary>
    public static readonly Vector3 INGREDIENT_BACKGROUND_Z_OFFSET = new Vector3(0,0,-45);
    public static readonly Vector3 CONTAINER_BACKGROUND_Z_OFFSET = new Vector3(0,0,-2);
    public static readonly Vector3 HEAT_SOURCE_BACKGROUND_Z_OFFSET = new Vector3(0,0,-1);
    //--------------------------------------------------------------
    // Serialized Vars
    //--------------------------------------------------------------
    [SerializeField] protected LimitsData m_RecipeLimits = null;
    [SerializeField, Header("Renderers")] protected List<Renderer> m_Renderers   = new List<Renderer>();
    [SerializeField] protected List<Renderer> m_TextRenderers = new List<Renderer>();
    [SerializeField] protected Transform m_StartingRecipeItemAnchor   = null;
    [SerializeField] protected BoundedText m_StepNumberText   = null;
    [SerializeField] protected BoundedText m_StepRecipeNameText = null;
    [SerializeField] protected BoxCollider m_EqualsSign = null;
    //--------------------------------------------------------------
    // Private Members
    //--------------------------------------------------------------
    protected Transform   m_CurrentLeftMostAnchor    = null;
    protected RecipeStepItemContainer m_LastItemLoaded = null;

    /// <summary>
    /// Used when no step number is shown: the item row moves up 30 units to take the space the
    /// hidden step texts would have used.
    /// </summary>
    public readonly Vector3 NO_STEP_START_POSITION = new Vector3(0,30,0);
    public readonly Vector3 RECIPE_ITEM_SPACE_BUFFER_POSITION = new Vector3(RECIPE_ITEM_SPACE_BUFFER,0,0);

    // takes the top anchor's y - bottom anchor's y to calc the step height
    public float StepHeight{
        // Assumes the top anchor sits above the bottom one; otherwise the height comes out
        // negative.
        get { return m_RecipeLimits.TopAnchor.position.y - m_RecipeLimits.BottomAnchor.position.y;  }
    }

    public LimitsData Limits{
        get { return m_RecipeLimits; }
    }

    //--------------------------------------------------------------
    // Public Functions
    //--------------------------------------------------------------

    public void LoadRecipeStep(Recipe recipe = null, int stepNumber = 0, string stepRecipeName = ""){

        //first thing we must do is check if this is a valid recipe
        if(recipe != null){

            // The starting anchor Transform itself is moved as items are placed, so loading twice
            // on the same instance starts from wherever the previous load left it.
            m_CurrentLeftMostAnchor = m_StartingRecipeItemAnchor;
            m_LastItemLoaded = null;
            int currentRecipeItemCount = 0;

            //only update text if we are loading in recipe steps
            if(stepNumber > 0){
                m_StepNumberText.UpdateText(string.Concat("Step ", stepNumber));

                //only update text if we are loading in recipe steps
                if(!string.IsNullOrEmpty(stepRecipeName)){
                    m_StepRecipeNameText.UpdateText(stepRecipeName);
                }
            } else{
                m_StepNumberText.gameObject.SetActive(false);
                m_StepRecipeNameText.gameObject.SetActive(false);
                // This shifts the shared starting anchor itself, not a copy, so the raise also
                // holds for any later load.
                m_CurrentLeftMostAnchor.position += NO_STEP_START_POSITION;
            }

            //slot 0 index is the tool used
            if(recipe.ToolOptions.Count > 0 && recipe.ToolOptions[0].IsAssigned){
                currentRecipeItemCount++;
                // The tool counts as item 1 so LoadSingleRecipeStepItem can tell whether it is the
                // last item and pick a box or an arrow background.
                LoadSingleRecipeStepItem(recipe.ToolOptions[0],
                                         TOOL_ITEM_CONTAINER,
                                         TOOL_ITEM_CONTAINER_BACKGROUND,
                                         recipe,
                                         currentRecipeItemCount);

            }

            //second thing we must spawn in is the ingredients ( they are always the last thing contained on the end of the recipe )
            if(recipe.Ingredients != null && recipe.Ingredients.Count > 0){
                RecipeStepItemContainer lastItemInIngredients = null;
                List<RecipeStepItemContainer> ingredientContainers = new List<RecipeStepItemContainer>();

                for (int i = 0; i < recipe.Ingredients.Count; ++i){

                    currentRecipeItemCount++;

                    // Only an ingredient that is the very last item of the recipe gets its own box
                    // background; every other ingredient joins the shared arrow background built
                    // after the loop.
                    if(recipe.RecipeItemsRequired == currentRecipeItemCount ){
                        // Extra padding before a final ingredient, on top of the buffer
                        // LoadSingleRecipeStepItem adds after each item.
                        m_CurrentLeftMostAnchor.position += RECIPE_ITEM_SPACE_BUFFER_POSITION;
                        RecipeStepItemContainer riskContainer = LoadSingleRecipeStepItem(recipe.Ingredients[i],
                                                                 INGREDIENTS_ITEM_CONTAINER,
                                                                 INGREDIENTS_ITEM_CONTAINER_BACKGROUND,
                                                                 recipe,
                                                                 currentRecipeItemCount);

                        riskContainer.transform.position += INGREDIENT_BACKGROUND_Z_OFFSET;
                        riskContainer.AssignSearchRequest(recipe.Ingredients[i]);
                    } else {

                        // Non-final ingredients are placed by hand with no per-item background and
                        // no buffer, so they sit edge to edge under one shared background.
                        lastItemInIngredients = Instantiate(Resources.Load<RecipeStepItemContainer>(INGREDIENTS_ITEM_CONTAINER));
                        lastItemInIngredients.LoadIcon( recipe.Ingredients[i].VisualPath, recipe );

                        foreach(Renderer rend in lastItemInIngredients.Renderers){
                            m_Renderers.Add(rend);
                        }

                        (lastItemInIngredients.gameObject).transform.parent = this.transform;
                        (lastItemInIngredients.gameObject).transform.position = m_CurrentLeftMostAnchor.position;

                        lastItemInIngredients.transform.position += INGREDIENT_BACKGROUND_Z_OFFSET;

                        // Advances by collider width only; for example an 80-wide card at x 100
                        // moves the anchor to 180, with no 65 buffer.
                        m_CurrentLeftMostAnchor.position = 
                            new Vector3( lastItemInIngredients.BoxCollider.bounds.size.x + m_CurrentLeftMostAnchor.position.x,
                                         m_CurrentLeftMostAnchor.position.y, 
                                         m_CurrentLeftMostAnchor.position.z);

                        ingredientContainers.Add(lastItemInIngredients);
                        lastItemInIngredients.AssignSearchRequest(recipe.Ingredients[i]);
                    }
                    // This overwrites the m_LastItemLoaded set by LoadSingleRecipeStepItem; after
                    // a final ingredient this holds the previous grouped ingredient, or null.
                    m_LastItemLoaded = lastItemInIngredients;
                }
                //last thing we must do is spawn in the custom mesh for background
                //and offset our RIGHT_MOST Anchor by the extra space

                if(lastItemInIngredients != null && ingredientContainers.Count > 0){
                    // One background spans all grouped ingredients; it is parented to the first
                    // card so it moves with the group.
                    RecipeStepItemContainerBackground ingredientBack = Instantiate(Resources.Load<RecipeStepItemContainerBackground>(INGREDIENTS_ITEM_CONTAINER_BACKGROUND));
                    (ingredientBack.gameObject).transform.position = (ingredientContainers[0].gameObject).transform.position;
                    (ingredientBack.gameObject).transform.parent = (ingredientContainers[0].gameObject).transform;

                    foreach(Renderer rend in ingredientBack.Renderers){
                        m_Renderers.Add(rend);
                    }

                    // Sized from the first card's collider to the last card's collider, with the
                    // card count as the third argument.
                    ingredientBack.ScaleArrowBackgroundToContainers(ingredientContainers[0].BoxCollider, 
                                                                    ingredientContainers[ingredientContainers.Count - 1].BoxCollider,
                                                                    ingredientContainers.Count);

                    // Adds padding only when more items follow; when the ingredients end the
                    // recipe the final ingredient already added its own spacing.
                    if(recipe.RecipeItemsRequired != currentRecipeItemCount){
                        //padding
                        m_CurrentLeftMostAnchor.position += RECIPE_ITEM_SPACE_BUFFER_POSITION;
                    }
                }
            }


            //third thing we must spawn is the container ( index 1 / 2 )
            //which may or may not exist
            if(recipe.ContainerOptions.Count > 0 && recipe.ContainerOptions[0].IsAssigned){
                currentRecipeItemCount++;

                RecipeStepItemContainer container = LoadSingleRecipeStepItem(recipe.ContainerOptions[0],
                                                                            CONTAINER_ITEM_CONTAINER,
                                                                             CONTAINER_ITEM_CONTAINER_BACKGROUND,
                                                                             recipe,
                                                                             currentRecipeItemCount);

                // Brings container cards 2 units toward the camera along z.
                container.transform.position += CONTAINER_BACKGROUND_Z_OFFSET;
            }

            //fourth thing we must spawn the heat source ( index 2 / 2 )
            //which also may or may not exist
            if(recipe.HeatSourceOptions.Count > 0 && recipe.HeatSourceOptions[0].IsAssigned){
                currentRecipeItemCount++;

                RecipeStepItemContainer heat = LoadSingleRecipeStepItem(recipe.HeatSourceOptions[0],
                                                                        HEAT_SOURCE_ITEM_CONTAINER,
                                                                        HEAT_SOURCE_ITEM_CONTAINER_BACKGROUND,
                                                                        recipe,
                                                                        currentRecipeItemCount);

                // Brings heat source cards 1 unit toward the camera, behind containers at 2 and
                // ingredients at 45.
                heat.transform.position += HEAT_SOURCE_BACKGROUND_Z_OFFSET;
            }

            //offset by Equals Sign if there is one.
            if(m_EqualsSign != null){
                if(m_LastItemLoaded != null){
                    //padding
                    var offsetTowardsEquals = m_CurrentLeftMostAnchor.position.x - m_LastItemLoaded.BoxCollider.bounds.size.x + m_EqualsSign.bounds.size.x;
                    m_CurrentLeftMostAnchor.position = new Vector3( offsetTowardsEquals,
                                                                    m_CurrentLeftMostAnchor.position.y,
                                                                    m_CurrentLeftMostAnchor.position.z);
                }
                (m_EqualsSign.gameObject).transform.position = m_CurrentLeftMostAnchor.position;
                // After the equals sign the anchor moves past its width plus the standard 65
                // buffer, ready for the final product.
                m_CurrentLeftMostAnchor.position = new Vector3( m_EqualsSign.bounds.size.x + m_CurrentLeftMostAnchor.position.x + RECIPE_ITEM_SPACE_BUFFER,
                                                                m_CurrentLeftMostAnchor.position.y,
                                                                m_CurrentLeftMostAnchor.position.z);
            }


            //lastly spawn the final product
            if(recipe.FinalProduct != null && recipe.FinalProduct.IsAssigned){
                // The count is not incremented here, so when RecipeItemsRequired equals the count
                // so far the final product gets the box background, otherwise an arrow one.
                LoadSingleRecipeStepItem(recipe.FinalProduct,
                                        FINAL_PRODUCT_ITEM_CONTAINER,
                                        FINAL_PRODUCT_ITEM_CONTAINER_BACKGROUND,
                                        recipe,
                                        currentRecipeItemCount);
            }
        } else {
            //invalid case
            Debug.LogWarning("Recipe was null");
        }
    }

    //--------------------------------------------------------------
    // Private Helper Functions
    //--------------------------------------------------------------

    //Helper function for clean code, This instantiates an individual recipe step item container for the recipe step containers
    //- containerPath is the recipe step container of the item to load in from the Recipe Data
    //- currentLeftMostAnchor is used to make sure our spawning of a new container is always offset by the previous
    //- recipe is quick access into the recipe so we can grab references to things such as the path 
    private RecipeStepItemContainer LoadSingleRecipeStepItem(RecipeItem recipeItem, string containerPath, string backgroundPath, Recipe recipe, int currentRecipeItemCount){

        //create the recipe step
        RecipeStepItemContainer container = Instantiate(Resources.Load<RecipeStepItemContainer>(containerPath));

        //load the visual into the item
        container.LoadIcon(recipeItem.VisualPath, recipe);

        // Every spawned renderer is appended to m_Renderers and never removed, so repeated loads
        // keep growing the list.
        foreach(Renderer rend in container.Renderers){
            m_Renderers.Add(rend);
        }

        //set the item's parent to this, so they look like children in the unity editor, set position to our starting position
        (container.gameObject).transform.parent = this.transform;
        (container.gameObject).transform.position = m_CurrentLeftMostAnchor.position;

        // increse the left most anchors position by our delta
        m_CurrentLeftMostAnchor.position = 
            new Vector3( container.BoxCollider.bounds.size.x + m_CurrentLeftMostAnchor.position.x + RECIPE_ITEM_SPACE_BUFFER,
                         m_CurrentLeftMostAnchor.position.y, 
                         m_CurrentLeftMostAnchor.position.z);

        //now load in backgrund
        RecipeStepItemContainerBackground backgroundContainer = Instantiate(Resources.Load<RecipeStepItemContainerBackground>(backgroundPath));
        // Background renderers join the same list so callers that show or hide Renderers also
        // cover backgrounds.
        foreach(Renderer rend in backgroundContainer.Renderers){
            m_Renderers.Add(rend);
        }

        (backgroundContainer.gameObject).transform.position = (container.gameObject).transform.position;
        (backgroundContainer.gameObject).transform.parent = (container.gameObject).transform;

        //if this is the last item in the recipe
        //load as the last background
        if(recipe.RecipeItemsRequired == currentRecipeItemCount){
            // The last required item gets a closed box; earlier items get a one-card arrow
            // pointing to the next item.
            backgroundContainer.SetBoxBackgroundToContainer(container.BoxCollider);
        } else {
            backgroundContainer.ScaleArrowBackgroundToContainers(container.BoxCollider, container.BoxCollider, 1);
        }
        
        // Remembered so the equals-sign spacing can use this card's collider width.
        m_LastItemLoaded = container;

        return container;
    }

    #region Getters
    public List<Renderer> Renderers{
        get{ return m_Renderers; }
    }

    public List<Renderer> TextRenderers{
        get{ return m_TextRenderers; }
    }
    #endregion Getters
}
