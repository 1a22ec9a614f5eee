/// <summary>

/// Defines extra transformation information to the processed state

/// </summary>

public class ContainerTransformationProcessState : ProcessorProcessState

{

    // Constants

    protected const float PROCESSING_TIME = 2.5f;



    /// <summary>

    /// Casted version of the context

    /// </summary>

    protected ContainerTransformationProcessorContext CurrentProcessorContext

    {

        // Returns null if the context is not a ContainerTransformationProcessorContext.
        get

        {

            return this.m_CurrentContext as ContainerTransformationProcessorContext;

        }

    }



    // Members

    protected Timer m_Timer = new Timer(PROCESSING_TIME);



    /// <summary>

    /// Updatable class, add to monoUpdateService if instantiated

    /// </summary>

    public void Update()

    {

        // Update the internal timer

        this.m_Timer.Update();

    }



    /// <summary>

    /// This method will be automatically called by the State Machine when this state is initialized

    /// </summary>

    public override void OnBegin()

    {

        // Default callbacks

        base.OnBegin();



        // Register the clean functions to process

        this.StartTransformation();



        // Process all the objects

        this.m_Timer.IsHandlingPauseManager = true;

        // The timer is started inside StartTransformation, before m_OnDone is assigned. This works
        // only while the timer cannot finish within the same call.
        this.m_Timer.m_OnDone = this.OnTimerEnd;

    }



    /// <summary>

    /// This method will be automatically called by the State Machine before leaving this state

    /// </summary>

    public override void OnEnd()

    {

        // Stop the current timer

        this.m_Timer.Stop();



        // Callback

        base.OnEnd();

    }



    /// <summary>

    /// Starts to do the actual transformation

    /// </summary>

    protected virtual void StartTransformation()

    {

        // The progress bar is tweened to full over the same 2.5 seconds as the timer, so the bar
        // fills exactly when the transformation runs.
        this.CurrentProcessorContext.SetProgress(1.0f, ContainerTransformationProcessState.PROCESSING_TIME);

        this.m_Timer.Start(ContainerTransformationProcessState.PROCESSING_TIME);

    }



    /// <summary>

    /// When the timer ends

    /// </summary>

    protected virtual void OnTimerEnd()

    {

        // Update our internal timer

        this.m_Timer.Stop();



        // Actually to do the transformation

        this.ProcessTransformation();



        // Transformation is complete

        this.m_IsDone = true;

    }



    /// <summary>

    /// Gets called when the State is stopped and the Context is being destroyed

    /// </summary>

    protected override void OnDestroy()

    {

        // Callback

        base.OnDestroy();



        // Clear the timer

        if (this.m_Timer != null)

        {

            // Cleanup the event

            this.m_Timer.m_OnDone -= this.OnTimerEnd;

            // Unsubscribing before Stop keeps a late callback from reaching this destroyed state.
            this.m_Timer.Stop();

            this.m_Timer = null;

        }

    }



    /// <summary>

    /// Actually does the transformation

    /// </summary>

    protected virtual void ProcessTransformation()

    {

    }

}
