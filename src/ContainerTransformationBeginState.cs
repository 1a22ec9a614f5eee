/// <summary>

/// Defines extra transformation information to the processed state

/// </summary>

public class ContainerTransformationBeginState : ProcessorBeginState

{

    // Constants

    protected const float PROGRESS_RESET_DELAY = 0;



    /// <summary>

    /// Casted version of the context

    /// </summary>

    protected ContainerTransformationProcessorContext CurrentContainerTransformationContext

    {

        // Returns null if the context is some other type, and callers do not check for that.
        get

        {

            return this.m_CurrentContext as ContainerTransformationProcessorContext;

        }

    }



    /// <summary>

    /// This method will be automatically called by the State Machine when this state is initialized

    /// </summary>

    public override void OnBegin()

    {

        // Call our base method

        base.OnBegin();



        // Reset the progress bar

        this.CurrentContainerTransformationContext.SetProgress(0.0f, PROGRESS_RESET_DELAY);



        // We are done

        this.m_IsDone = true;

    }

}
