/// <summary>

/// Defines extra transformation information to the processed state

/// </summary>

public class ContainerTransformationEndState : ProcessorBaseState

{

    /// <summary>

    /// Casted version of the context

    /// </summary>

    protected ContainerTransformationProcessorContext CurrentContainerTransformationContext

    {

        // Returns null if the context is some other type.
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



        // Common end state stuff

        this.OnContainerTransformationEndStateBegin();

    }



    /// <summary>

    /// End state OnBegin

    /// </summary>

    protected virtual void OnContainerTransformationEndStateBegin()

    {

        // Nothing to see here :)

        this.m_IsDone = true;

    }

}
