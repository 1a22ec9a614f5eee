using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Main cooking logic (recipe interpretation, results generation, visual)
/// </summary>
public class CookingTransformationComponent : TransformationComponent
{
    #region CONSTANTS
    private const float RAYCAST_MAX_DISTANCE = 100f;
    #endregion CONSTANTS

    #region STATIC VARIABLES
    /// These points are in the kitchen duplicated so they have separate game objects
    private static readonly Dictionary<string, string> DUPLICATED_HEAT_SOURCE_SPOTS_TO_KEY_DICTIONARY = new()
    {
        {"StoveTop1", "StoveTop" },
        { "StoveTop2", "StoveTop" },
        { "StoveTop3", "StoveTop" },
        { "StoveTop4", "StoveTop" },
        { "StoveTop5", "StoveTop" },
        { "StoveTop6", "StoveTop" },
        { "StoveTop7", "StoveTop" },
        { "StoveTop8", "StoveTop" }
    };

    /// These recipe should always transfer final product on the container anchor
    private static readonly List<string> RECIPE_WITH_CONTAINER = new()
    {
        //Soups
        "BeefAndBroccoli",
        "FettucciniAlfredo",
        "Ramen",
        "TomatoSoup",

        //Others
        "GrapeJello",
        "CherryJello",
        "CornChowder",
        "Spaghetti",
        "MacAndCheese",
        "IrishStewBowl",
        "BrocoliCroutonPasta",
        "CornChili",
        "SzechuanTofu",

        //Special noodle containers
        "BlankCookedPasta",
        "RamenBowl",
    };
    #endregion STATIC VARIABLES

    #region SERIALIZED VARIABLES
    [SerializeField]
    protected CookingInterfaceLoaderComponent m_CookingInterfaceLoaderComponent = null;

    [SerializeField]
    protected ParticleSystem m_SteamParticle = null;
    #endregion SERIALIZED VARIABLES

    #region MEMBER VARIABLES
    protected Recipe m_ResultRecipe = null;
    protected RecipeItem m_ToolRecipeItem = null;
    protected RecipeItem m_HeatSourceRecipeItem = null;
    #endregion MEMBER VARIABLES

    #region PRIVATE VARIABLES
    private ContainerTransformationComponent m_ContainerTransformationComponent = null;
    private StackableComponent m_StackComponent = null;

    // This variables store some information regardings the cooking state
    private bool m_FoodHasBeenCooked = false;
    private bool m_StartOvercookingOnInterfaceClosed = false;
    private bool m_IsOvercooking = false;
    private bool m_CookingToolMoved = false;
    #endregion PRIVATE VARIABLES

    #region Unity Methods
    /// <summary>
    /// <see cref="InteractiveComponentBase.Start"/> 
    /// </summary>
    protected override void Start()
    {
        // GAMEPLAY
        base.Start();

        // Binding to the closed interface event, it acts as a safe guard to avoid burning when the interface is opened
        if (CookingInterfaceComponent.COOKING_UI_ENABLED
            && m_CookingInterfaceLoaderComponent != null
            && m_CookingInterfaceLoaderComponent.LoadedCookingInterfaceComponent != null)
        {
            m_CookingInterfaceLoaderComponent.LoadedCookingInterfaceComponent.OnInterfaceClosed += TryStartOvercooking;
            m_CookingInterfaceLoaderComponent.LoadedCookingInterfaceComponent.OnInterfaceOpened += HandleInterfaceOpened;
        }

        // RECIPE
        if (m_InteractiveObject != null)
        {
            // Getting the RecipeItem from the Cooking tool.
            if (!ApplicationServices.IsInstanceNull &&
                ApplicationServices.Instance.RecipeService != null)
            {
                m_ToolRecipeItem = ApplicationServices.Instance.RecipeService.GetRecipeItem(InteractiveObject.CachedFormattedName);
            }

            // Used to burn the recipe if the Cooking tool is stacked on the cooking appliance.
            m_StackComponent = m_InteractiveObject.GetInteractiveComponent<StackableComponent>();
        }
    }
    #endregion Unity Methods

    #region Inheritance Methods
    protected override void OnDestroy()
    {
        // Un-bind from the closed interface event.
        if (CookingInterfaceComponent.COOKING_UI_ENABLED
            && m_CookingInterfaceLoaderComponent != null
            && m_CookingInterfaceLoaderComponent.LoadedCookingInterfaceComponent != null)
        {
            m_CookingInterfaceLoaderComponent.LoadedCookingInterfaceComponent.OnInterfaceClosed -= TryStartOvercooking;
            m_CookingInterfaceLoaderComponent.LoadedCookingInterfaceComponent.OnInterfaceOpened -= HandleInterfaceOpened;
        }

        // Un-subscribe from the unstacking cycle.
        if (m_StackComponent != null)
        {
            StackableComponent parentStackable = m_StackComponent.GetStackBase();

            if (parentStackable != null)
            {
                parentStackable.m_OnDetached -= OnCookingToolDetachedOfStack;
            }
        }

        base.OnDestroy();
    }

    /// <summary>
    /// <see cref="TransformationComponent.IsTransformationPossible(TransformationComponent, GameEnums.eActionType, bool)"/>
    /// </summary>
    public override bool IsTransformationPossible(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType, bool isReflectedCheck = false)
    {
        if (actionType != GameEnums.eActionType.COOKING)
        {
            return base.IsTransformationPossible(otherTransformationComponent, actionType, isReflectedCheck);
        }

        return HandleValidCookingAction();
    }

    /// <summary>
    /// <see cref="TransformationComponent.ProcessTransformation(TransformationComponent, GameEnums.eActionType, Transform)"/>
    /// </summary>
    public override void ProcessTransformation(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType, Transform outputAnchor = null)
    {
        // Both anchor groups are read before the action type is checked, so a missing loaded
        // cooking interface throws even for non-cooking actions.
        CookingAnchorGroupStackableComponent cookingToolAnchorGroup = m_CookingInterfaceLoaderComponent.LoadedCookingInterfaceComponent.CookingToolAnchorGroupStackableComponent;
        CookingAnchorGroupStackableComponent cookingInterfaceAnchorGroup = m_CookingInterfaceLoaderComponent.LoadedCookingInterfaceComponent.CookingInterfaceAnchorGroupStackableComponent;

        if (actionType == GameEnums.eActionType.COOKING)
        {
            // Current overall recipe for the cooking tool
            if (IsTransformationPossible(otherTransformationComponent, actionType, false))
            {
                // Legacy flags are cleared before the recipe path so ingredients left over from an
                // earlier legacy pass are not treated as legacy-cooking.
                EnableLegacyCooking(cookingToolAnchorGroup, cookingInterfaceAnchorGroup, false);

                // IsTransformationPossible has just set m_ResultRecipe as a side effect;
                // CompleteProcessTransformation relies on it being non-null to take the recipe
                // branch.
                TransformationData transformationData = GetTransformationData(otherTransformationComponent, actionType);
                TransformationAnimationData transformationAnimationData = new(this, otherTransformationComponent, actionType, transformationData, outputAnchor);
                CompleteProcessTransformation(transformationAnimationData);
                return;
            }

            // Old way, each individual tool and ingredient are transformed in their ingredient form
            EnableLegacyCooking(cookingToolAnchorGroup, cookingInterfaceAnchorGroup, true);

            if (!CookingInterfaceComponent.COOKING_UI_ENABLED)
            {
                m_CookingInterfaceLoaderComponent.LoadedCookingInterfaceComponent.CookingProcessDone = true;
            }

            // Ingredients staged on the interface are moved onto the tool
            // first, so they cook with the rest of the batch.
            if (CookingInterfaceComponent.COOKING_UI_ENABLED
                && cookingToolAnchorGroup.ParentStackableComponent != null
                && cookingToolAnchorGroup.ParentStackableComponent.InteractiveObject.GetInteractiveComponent<ContainerTransformationComponent>() != null)
            {
                cookingInterfaceAnchorGroup.TransferIngredientsTo(cookingToolAnchorGroup);
            }

            // Iterates backwards because SpitOutIngredients unstacks the child, which can shrink
            // ChildStackableComponents while looping.
            for (int i = cookingToolAnchorGroup.ChildStackableComponents.Count - 1; i > -1; i--)
            {
                if (cookingToolAnchorGroup.ChildStackableComponents[i].InteractiveObject != null)
                {
                    TransformationComponent childTransformationComponent = cookingToolAnchorGroup.ChildStackableComponents[i].InteractiveObject.GetInteractiveComponent<TransformationComponent>();

                    // Actual heat source, Oven for example.
                    if (cookingToolAnchorGroup.ParentStackableComponent != null)
                    {
                        // The container is looked up again for every child, so the field always
                        // holds the heat source of the last processed child.
                        m_ContainerTransformationComponent = cookingToolAnchorGroup.ParentStackableComponent.InteractiveObject.GetInteractiveComponent<ContainerTransformationComponent>();

                        if(m_ContainerTransformationComponent != null)
                        {
                            m_ContainerTransformationComponent.ProcessTransformation(childTransformationComponent, GameEnums.eActionType.COOKING);
                            // Each child subscribes once per legacy pass; OnLegacyCookingDone
                            // removes the handler from every child so it does not fire again on a
                            // later cook.
                            childTransformationComponent.m_OnTransformationComplete += OnLegacyCookingDone;

                            if(CookingInterfaceComponent.COOKING_UI_ENABLED)
                            {
                                // Cooking ui, if we cook something in a container, open the interface
                                if (childTransformationComponent.GetTransformationData(m_ContainerTransformationComponent, GameEnums.eActionType.COOKING, false, false) != null)
                                {
                                    m_CookingInterfaceLoaderComponent.LoadedCookingInterfaceComponent.ToggleCookingInterface();
                                }
                            }
                        }
                    }
                    else
                    {
                        // With no heat source under the tool, legacy mode is turned off again so
                        // the spat-out ingredient is not marked as legacy-cooking.
                        EnableLegacyCooking(cookingToolAnchorGroup, cookingInterfaceAnchorGroup, false);

                        // Result is not valid, we unstack the ingredient and spit it out in the middle of the container
                        StackableComponent recoveredChild = cookingToolAnchorGroup.ChildStackableComponents[i];
                        SpitOutIngredients(recoveredChild);
                    }
                }
            }
        }
        else
        {
            base.ProcessTransformation(otherTransformationComponent, actionType, outputAnchor);
        }
    }

    /// <summary>
    /// <see cref="TransformationComponent.CompleteProcessTransformation(TransformationAnimationData, bool)"/>
    /// </summary>
    protected override void CompleteProcessTransformation(TransformationAnimationData transformationAnimationData, bool isReflectedCall = false)
    {
        // A non-null recipe means HandleValidCookingAction matched a full recipe; otherwise the
        // base per-item transformation runs.
        if(m_ResultRecipe != null)
        {
            VOController.PlayVoiceOverQueuedOnce("COOKING_RECIPE_COMPLETE_RANDOM");

            // Final product instantiation, removal of the recipe ingredients
            ApplicationServices.Instance.RecipeService.DestroyRecipeIngredients(m_CookingInterfaceLoaderComponent.LoadedCookingInterfaceComponent.CookingToolAnchorGroupStackableComponent);
            // Ingredients are destroyed before the result is spawned on the same anchor group, so
            // the result does not stack with leftover ingredients.
            InteractiveObject finalProduct = ApplicationServices.Instance.RecipeService.InstantiateRecipeResultItem(m_ResultRecipe.FinalProduct.InteractiveObjectPath, m_CookingInterfaceLoaderComponent.LoadedCookingInterfaceComponent.CookingToolAnchorGroupStackableComponent);
            m_OnResultInstantiated?.Invoke(finalProduct);
            // Listeners receive the product before it may be moved off to the side anchor.
            TryAttachFinalProductToSideAnchor(finalProduct);

            // Used to burn the recipe if the cooking tool is moved off the cooking appliance
            if (m_StackComponent != null)
            {
                StackableComponent parentStackable = m_StackComponent.GetStackBase();

                if (parentStackable != null)
                {
                    // Subscribes to the stack base under the tool. OnDestroy and
                    // HandleInterfaceOpened unsubscribe from whatever GetStackBase returns then,
                    // so a changed base leaves the old handler attached.
                    parentStackable.m_OnDetached += OnCookingToolDetachedOfStack;
                }
            }

            // Used for the interface closed event, in case we already cooked and try to re-interact with the interface
            m_FoodHasBeenCooked = true;

            // Cleared so a later call with no new recipe match falls back to the base
            // transformation instead of spawning this product again.
            m_ResultRecipe = null;
        }
        else
        {
            base.CompleteProcessTransformation(transformationAnimationData, isReflectedCall);
        }

        // Without the cooking UI, nothing else marks the process done, so both branches set the
        // flag here.
        if (!CookingInterfaceComponent.COOKING_UI_ENABLED)
        {
            m_CookingInterfaceLoaderComponent.LoadedCookingInterfaceComponent.CookingProcessDone = true;
        }
    }
    #endregion Inheritance Methods

    #region Event Handling
    /// <summary>
    /// Test if the interface is closed and the cooking tool is stacked on the cooking appliance.
    /// </summary>
    private void TryStartOvercooking()
    {
        // Burning starts only if a finished dish was armed by HandleInterfaceOpened and the tool
        // still sits on a heat source.
        if (m_StartOvercookingOnInterfaceClosed && m_CookingInterfaceLoaderComponent.LoadedCookingInterfaceComponent.OnHeatSourceCheck())
        {
            CookingAnchorGroupStackableComponent cookingToolAnchorGroupStackable = m_CookingInterfaceLoaderComponent.LoadedCookingInterfaceComponent.CookingToolAnchorGroupStackableComponent;

            for (int i = 0; i < cookingToolAnchorGroupStackable.ChildStackableComponents.Count; i++)
            {
                BurningComponent recipeIngredientBurningComponent = cookingToolAnchorGroupStackable.ChildStackableComponents[i].InteractiveObject.GetInteractiveComponent<BurningComponent>();

                // Valid burning component on an ingredient that will burn only if the cooking tool is still around
                if (recipeIngredientBurningComponent != null && !cookingToolAnchorGroupStackable.IsStackableOnResultAnchor(cookingToolAnchorGroupStackable.ChildStackableComponents[i]))
                {
                    recipeIngredientBurningComponent.StartOvercooking();
                }
            }

            // The food is cooked
            if (m_SteamParticle != null)
            {
                m_SteamParticle.Play();
            }

            // This flag lets TryStopOvercooking run its work; it is false otherwise, which makes
            // the stop call do nothing.
            m_IsOvercooking = true;
        }
    }

    /// <summary>
    /// Test if the cooking tool is moved from the cooking appliance
    /// </summary>
    private void TryStopOvercooking()
    {
        if (m_IsOvercooking)
        {
            // Reads the anchor group from the interface object itself, unlike TryStartOvercooking,
            // which uses the tool group.
            CookingAnchorGroupStackableComponent cookingInterfaceAnchorGroupStackable = m_CookingInterfaceLoaderComponent.LoadedCookingInterfaceComponent.InteractiveObject.GetInteractiveComponent<CookingAnchorGroupStackableComponent>();

            if (cookingInterfaceAnchorGroupStackable != null)
            {
                for (int i = cookingInterfaceAnchorGroupStackable.ChildStackableComponents.Count - 1; i > -1; i--)
                {
                    BurningComponent recipeIngredientBurningComponent = cookingInterfaceAnchorGroupStackable.ChildStackableComponents[i].InteractiveObject.GetInteractiveComponent<BurningComponent>();

                    // We find out if the ingredient is on the burning anchor point, which means it is 
                    // on the staging area, we put it back in its "normal" anchor position. This will then reinitialize 
                    // the burning anchor position indexes. We do it for their ingredients and their final product.
                    if (cookingInterfaceAnchorGroupStackable.IsStackableOnResultAnchor(cookingInterfaceAnchorGroupStackable.ChildStackableComponents[i]))
                    {
                        // Moving the item back first resets the burning anchor indexes, so a later
                        // overcook lays items out from the start.
                        cookingInterfaceAnchorGroupStackable.TransferRecipeResultToIngredientAnchor(cookingInterfaceAnchorGroupStackable.ChildStackableComponents[i]);
                    }

                    if (recipeIngredientBurningComponent != null)
                    {
                        recipeIngredientBurningComponent.StopOvercooking();
                    }
                }

                // The food is no more cooked
                if (m_SteamParticle != null)
                {
                    m_SteamParticle.Stop();
                }

                // Reset only when the anchor group was found; without it the steam and the flag
                // stay on.
                m_IsOvercooking = false;
            }
        }
    }

    private void HandleInterfaceOpened()
    {
        // Hack to allow re-cooking assuming the result is going to stay in the Cooking appliance.
        if (m_StackComponent != null && m_CookingToolMoved && m_FoodHasBeenCooked)
        {
            // If the result item is still on the cooking appliance, no need to unsubscribe to this event.
            StackableComponent parentStackable = m_StackComponent.GetStackBase();

            if (parentStackable != null)
            {
                parentStackable.m_OnDetached -= OnCookingToolDetachedOfStack;
            }
            m_CookingToolMoved = false;
            m_FoodHasBeenCooked = false;
            m_IsOvercooking = false;

            if (m_SteamParticle != null && m_SteamParticle.isPlaying)
            {
                m_SteamParticle.Stop();
            }
        }

        // Arms overcooking for the next close when food is cooked or already burning. Cooked food
        // that is already armed keeps its flag as it is.
        if ((m_FoodHasBeenCooked && !m_StartOvercookingOnInterfaceClosed) || m_IsOvercooking)
        {
            m_StartOvercookingOnInterfaceClosed = true;
        }
        else if (!m_FoodHasBeenCooked)
        {
            m_StartOvercookingOnInterfaceClosed = false;
        }

        // Always called at the end, so opening the interface or lifting the tool stops any active
        // burning and the steam.
        TryStopOvercooking();
    }

    /// <summary>
    /// Event also processed by the EventManagerService for the closing of the interface.
    /// </summary>
    /// <param name="dettachedTransform"></param>
    /// <param name="dettachedInteractiveObject"></param>
    private void OnCookingToolDetachedOfStack(Transform dettachedTransform, InteractiveObject dettachedInteractiveObject)
    {
        // Lifting the tool is handled as an interface open, which triggers the reset branch above.
        m_CookingToolMoved = true;
        HandleInterfaceOpened();
    }
    #endregion Event Handling

    #region Utils
    /// <summary>
    /// Check all the cooking tool and ingredients recipe items. Then check if the combination contains a valid recipe.
    /// </summary>
    /// <returns>true if a valid recipe has been found</returns>
    private bool HandleValidCookingAction()
    {
        List<RecipeItem> allRecipeItems = new();

        if (CookingInterfaceComponent.COOKING_UI_ENABLED)
        {
            // With the UI, ingredients come from the interface tool group. Without it, the stack
            // component is cast directly and must be a CookingAnchorGroupStackableComponent, or
            // the cast throws.
            allRecipeItems.AddRange(m_CookingInterfaceLoaderComponent.LoadedCookingInterfaceComponent.CookingToolAnchorGroupStackableComponent.RecipeItems);
        }
        else if (m_StackComponent != null)
        {
            allRecipeItems.AddRange(((CookingAnchorGroupStackableComponent)m_StackComponent).RecipeItems);
        }

        if (m_ToolRecipeItem != null)
        {
            allRecipeItems.Add(m_ToolRecipeItem);
        }

        // Dynamically removes the current heat source which can be the source of duplicated heat source spot recipe item
        TryGetCurrentHeatSource(ref allRecipeItems);

        if (!ApplicationServices.IsInstanceNull &&
            ApplicationServices.Instance.RecipeService.IsValidRecipe(false, allRecipeItems.ToArray()))
        {
            // The selected recipe is turned into a key and looked up again, so m_ResultRecipe is
            // the stored recipe object. It can still be null if the lookup fails.
            string recipeKey = RecipeService.GenerateRecipeKey(ApplicationServices.Instance.RecipeService.SelectedValidRecipe);
            m_ResultRecipe = ApplicationServices.Instance.RecipeService.TryGetRecipeByKey(recipeKey);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Bouncy a despawn the recipe ingredient item that are not part of the good recipe
    /// </summary>
    /// <param name="unstackedChild">List of not recipe ingredient</param>
    private void SpitOutIngredients(StackableComponent unstackedChild)
    {
        CookingAnchorGroupStackableComponent cookinToolAnchorGroupStackableComponent = m_CookingInterfaceLoaderComponent.LoadedCookingInterfaceComponent.CookingToolAnchorGroupStackableComponent;
        cookinToolAnchorGroupStackableComponent.UnStackChild(unstackedChild, false);

        // The item is placed on the final product anchor and dropped vertically, so it lands
        // inside the container.
        unstackedChild.InteractiveObject.transform.position = cookinToolAnchorGroupStackableComponent.Anchors[cookinToolAnchorGroupStackableComponent.FinalProductAnchorIndex].transform.position;
        GameServices.Instance.InteractionManagerService.RegisterSimulatedDragEndDataVerticalOnly(unstackedChild.InteractiveObject);
    }

    /// <summary>
    /// Check if the cooking appliance is the source of the duplicated heat source spot
    /// </summary>
    private void TryGetCurrentHeatSource(ref List<RecipeItem> recipeItems)
    {
        // The Unity bool conversion also treats a destroyed StackableComponent as absent.
        if (m_StackComponent && m_CookingInterfaceLoaderComponent.LoadedCookingInterfaceComponent.OnHeatSourceCheck())
        {
            StackableComponent parentStackableComponent = m_StackComponent.GetStackBase();
            // Assumes a heat source check that passes means GetStackBase is non-null.
            var recipeItemKey = parentStackableComponent.InteractiveObject.CachedFormattedName;

            if (DUPLICATED_HEAT_SOURCE_SPOTS_TO_KEY_DICTIONARY.ContainsKey(recipeItemKey))
            {
                recipeItemKey = DUPLICATED_HEAT_SOURCE_SPOTS_TO_KEY_DICTIONARY[recipeItemKey];
            }

            // Overwritten on every check, so a heat source that was removed does not stay in the
            // field.
            m_HeatSourceRecipeItem = ApplicationServices.Instance.RecipeService.GetRecipeItem(recipeItemKey);

            // Don't add null but make sure if it wasn't null when Unstacked it gets removed
            if (m_HeatSourceRecipeItem != null)
            {
                recipeItems.Add(m_HeatSourceRecipeItem);
            }
        }
    }

    /// <summary>
    /// Only occurs for food that needs to be cooked in a container, this is to make a final product that actually looks finished
    /// </summary>
    private void TryAttachFinalProductToSideAnchor(InteractiveObject finalProduct)
    {
        CookingAnchorGroupStackableComponent cookingToolAnchor = m_CookingInterfaceLoaderComponent.LoadedCookingInterfaceComponent.CookingToolAnchorGroupStackableComponent;
        Transform finalProductSideAnchor = cookingToolAnchor.FinalProductSideAnchor;

        // Only names in RECIPE_WITH_CONTAINER move to the side anchor; the name must match
        // exactly.
        if (RECIPE_WITH_CONTAINER.Contains(finalProduct.CachedFormattedName) && finalProductSideAnchor != null)
        {
            StackableComponent finalProductStackableComponent = finalProduct.GetInteractiveComponent<StackableComponent>();

            if (finalProductStackableComponent != null)
            {
                cookingToolAnchor.UnStackChild(finalProductStackableComponent, false);
                finalProduct.transform.position = finalProductSideAnchor.position;
                GameServices.Instance.InteractionManagerService.RegisterSimulatedDragEndDataVerticalOnly(finalProduct);
            }
        }
    }

    /// <summary>
    /// Raycast from the camera to find where the heart should pop out to
    /// </summary>
    private void StartHeartBalloonPayoff()
    {
        if (!GameServices.IsInstanceNull &&
            GameServices.Instance.UIService != null &&
            GameServices.Instance.UIService.HeartMeter != null)
        {
            RaycastHit hit;
            Vector3 startPosition = GameServices.Instance.CameraInteractiveObjectService.Camera.transform.position;
            // This is a direction, not a point: Raycast takes an origin and a direction.
            Vector3 endPosition = GameServices.Instance.CameraInteractiveObjectService.Camera.transform.forward;

            if (Physics.Raycast(startPosition, endPosition, out hit, RAYCAST_MAX_DISTANCE))
            {
                // The reward tier is capped at 2; for example, Tier 5 gives 2 and Tier 1 gives 1.
                GameServices.Instance.UIService.HeartMeter.ForceRewardHeart(hit.point, Mathf.Min(m_ResultRecipe.Tier, 2));
            }
        }
    }

    /// <summary>
    /// Transform all staged ingredients by using inital pooled prefab if the container/cooking appliance has cooking
    /// transformation data on them.  THIS IS STRICTLY HERE FOR THE NORMAL COOKING MINIGAME.
    /// </summary>
    /// <param name="interactiveObject">Container/cooking appliance interface on which legacy cooking is done</param>
    private void OnLegacyCookingDone(InteractiveObject interactiveObject)
    {
        CookingAnchorGroupStackableComponent cookingToolAnchorGroup = m_CookingInterfaceLoaderComponent.LoadedCookingInterfaceComponent.CookingToolAnchorGroupStackableComponent;
        CookingAnchorGroupStackableComponent cookingInterfaceAnchorGroup = m_CookingInterfaceLoaderComponent.LoadedCookingInterfaceComponent.CookingInterfaceAnchorGroupStackableComponent;

        // This loop reads the tool group before the null checks below, so those checks do not
        // guard it.
        for (int i = 0; i < cookingToolAnchorGroup.ChildStackableComponents.Count; i++)
        {
            TransformationComponent childTransformationComponent = cookingToolAnchorGroup.ChildStackableComponents[i].InteractiveObject.GetInteractiveComponent<TransformationComponent>();
            childTransformationComponent.m_OnTransformationComplete -= OnLegacyCookingDone;
        }

        // Legacy cooking done, recipe ingredients are no more burnable
        if (cookingToolAnchorGroup != null)
        {
            // Clearing the flags ends the burnable state of legacy ingredients.
            cookingToolAnchorGroup.IsLegacyCooking = false;
        }
        if (cookingInterfaceAnchorGroup != null)
        {
            cookingInterfaceAnchorGroup.IsLegacyCooking = false;
        }
    }

    /// <summary>
    /// Test which stackable child component is legacy cooking and which is not
    /// </summary>
    /// <param name="cookingToolAnchorGroup">Cooking tool that is used in the cooking process</param>
    private void EnableLegacyCooking(CookingAnchorGroupStackableComponent cookingToolAnchorGroup, CookingAnchorGroupStackableComponent cookingInterfaceAnchorGroup, bool isEnable)
    {
        if (cookingToolAnchorGroup != null)
        {
            cookingToolAnchorGroup.IsLegacyCooking = isEnable;
        }
        if (cookingInterfaceAnchorGroup != null)
        {
            cookingInterfaceAnchorGroup.IsLegacyCooking = isEnable;
        }
    }
    #endregion Utils
}
