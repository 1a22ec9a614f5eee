/// <summary>

/// Defines extra transformation information to the processed state

/// </summary>

public class DishwasherContainerTransformationProcessState : ContainerTransformationProcessState

{

    /// <summary>

    /// Casted version of the context

    /// </summary>

    private DishwasherContainerTransformationProcessorContext CurrentDishwasherProcessorContext

    {

        // Returns null if the context is not a dishwasher context.
        get

        {

            return this.m_CurrentContext as DishwasherContainerTransformationProcessorContext;

        }

    }



    /// <summary>

    /// This method will be automatically called by the State Machine when this state is initialized

    /// </summary>

    public override void OnBegin()

    {

        // The base OnBegin starts the 2.5 second timer. When it ends, ProcessTransformation clears
        // the stains.
        base.OnBegin();



        this.CurrentDishwasherProcessorContext.StartWashingEffects();



        // Play a wash sound over the dishwasher - until it stops (ending on the transition to the end state).

        AudioManager.Instance.Play3DSFXUnderTransform(this.gameObject, AudioManager.eSfxType.SFX, this.transform, "BDH_Kitch_DishWashCycle");



        // Iterate all the objects that need to be cleaned and effect time the consumption

        for (int i = 0; i < this.CurrentDishwasherProcessorContext.ObjectsToBeTransformed.Count; i++)

        {

            InteractiveObject interactiveObject = this.CurrentDishwasherProcessorContext.ObjectsToBeTransformed[i];

            LiquidContainerTransformationComponent liquidContainer = interactiveObject.GetInteractiveComponent<LiquidContainerTransformationComponent>();

            StainGroupComponent stainContainer = interactiveObject.GetInteractiveComponent<StainGroupComponent>();



            if (liquidContainer != null)

            {

                // The -1 argument is passed straight to ConsumeAll.
                liquidContainer.ConsumeAll(-1.0f);

            }



            // Make the stains shrink over time

            if (stainContainer != null)

            {

                // Stains shrink over PROCESSING_TIME, the same length as the timer, so they are
                // fully gone when RemoveAllStains runs.
                stainContainer.ShrinkStainsOverTime(PROCESSING_TIME, false);

            }

        }

    }



    /// <summary>

    /// Define the actual removal of food and liquids

    /// </summary>

    protected override void ProcessTransformation()

    {

        // Iterate all the objects that need to be cleaned

        for (int i = 0; i < this.CurrentDishwasherProcessorContext.ObjectsToBeTransformed.Count; i++)

        {

            InteractiveObject interactiveObject = this.CurrentDishwasherProcessorContext.ObjectsToBeTransformed[i];

            StainGroupComponent stainContainer = interactiveObject.GetInteractiveComponent<StainGroupComponent>();



            // Make then disappear

            if (stainContainer != null)

            {

                stainContainer.RemoveAllStains();

            }

        }

    }

}
