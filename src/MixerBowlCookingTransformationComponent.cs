/*
 * Finishes a mixer bowl cooking step. If a result recipe is set, it spawns the recipe's final
 * product from a resource path at the cooking tool's final-product anchor and registers it for a
 * simulated vertical drag end. Either way it then destroys the ingredients on the anchors.
 */
using UnityEngine;

public class MixerBowlCookingTransformationComponent : CookingTransformationComponent
{
    protected override void CompleteProcessTransformation(TransformationAnimationData transformationAnimationData, bool isReflectedCall = false)
    {
        if (m_ResultRecipe != null)
        {
            InteractiveObject prefabItem = Resources.Load<InteractiveObject>(m_ResultRecipe.FinalProduct.InteractiveObjectPath);
            InteractiveObject newItem = GameObject.Instantiate(prefabItem);

            if (newItem != null)
            {
                newItem.Initialize();

                CookingAnchorGroupStackableComponent anchorGroupStackableComponent =
                    m_CookingInterfaceLoaderComponent.LoadedCookingInterfaceComponent.CookingToolAnchorGroupStackableComponent as CookingAnchorGroupStackableComponent;

                // Placement uses the anchor group's FinalProductAnchorIndex into its Anchors list.
                newItem.transform.position =
                    anchorGroupStackableComponent.Anchors[anchorGroupStackableComponent.FinalProductAnchorIndex].transform.position;

                GameServices.Instance.InteractionManagerService.RegisterSimulatedDragEndDataVerticalOnly(newItem);
            }

            //cleanup any items left over
            UnstackAndDestroyIngredients();
            // Clearing the recipe means a repeated call only destroys ingredients and spawns
            // nothing.
            m_ResultRecipe = null;
        }
        else
        {
            UnstackAndDestroyIngredients();
        }

        // When the cooking UI is disabled, the loaded interface is marked done directly after
        // cleanup.
        if (!CookingInterfaceComponent.COOKING_UI_ENABLED)
        {
            m_CookingInterfaceLoaderComponent.LoadedCookingInterfaceComponent.CookingProcessDone = true;
        }
    }

    private void UnstackAndDestroyIngredients()
    {
        CookingAnchorGroupStackableComponent anchorGroupStackableComponent =
                    m_CookingInterfaceLoaderComponent.LoadedCookingInterfaceComponent.CookingToolAnchorGroupStackableComponent as CookingAnchorGroupStackableComponent;


        // The cast uses as, so this relies on the loaded tool anchor group being a
        // CookingAnchorGroupStackableComponent.
        anchorGroupStackableComponent.DestroyIngredientsOnAnchor();
    }
}
