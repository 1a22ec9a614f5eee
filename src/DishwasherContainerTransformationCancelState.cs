/// <summary>
/// Cancels a dishwasher run by stopping the context's washing effects and then cancelling stain
/// shrinking on every object queued for transformation, finishing within the same call.
/// </summary>
public class DishwasherContainerTransformationCancelState : ProcessorCancelState

{

    /// <summary>
    /// Requires a dishwasher context, because the as cast yields null for any other context type.
    /// </summary>
    protected DishwasherContainerTransformationProcessorContext CurrentContainerTransformationContext

    {

        get

        {

            return this.m_CurrentContext as DishwasherContainerTransformationProcessorContext;

        }

    }



    public override void OnBegin()

    {

        base.OnBegin();



        // Stop dish washing

        this.CurrentContainerTransformationContext.StopWashingEffects();

        this.StopObjectWashing();

        this.m_IsDone = true;

    }



    protected void StopObjectWashing()

    {

        for (int i = 0; i < this.CurrentContainerTransformationContext.ObjectsToBeTransformed.Count; i++)

        {
            InteractiveObject interactiveObject = this.CurrentContainerTransformationContext.ObjectsToBeTransformed[i];



            StainGroupComponent stainGroupComponent = interactiveObject.GetInteractiveComponent<StainGroupComponent>();



            // Objects without a stain group are skipped.
            if (stainGroupComponent != null)

            {

                stainGroupComponent.CancelShrink();

            }

        }

    }

}
