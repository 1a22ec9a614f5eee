/// <summary>
/// Stove top processing state. Modifies each item on top of the container within the context.
/// </summary>
public class StoveTopProcessingState : ProcessorProcessState
{
	#region Public Methods

    /// <summary>
    /// Conversion method to get the proper context.
    /// </summary>
    private StoveTopProcessorContext CurrentProcessorContext
    {
        get { return m_CurrentContext as StoveTopProcessorContext; }
    }

    /// <summary>
    /// Called when this state is entered.
    /// </summary>
    public override void OnBegin()
    {
        // Both handlers are attached before processing begins, so a transformation that completes
        // at once still reaches them.
        base.OnBegin();

        // Get transformation component.
        ContainerTransformationComponent t_ContainerTransformationComponent = CurrentProcessorContext.ContainerTransformationComponent;

        // Add a call back for when transformation is complete.
        t_ContainerTransformationComponent.m_OnTransformationComplete += OnContainerTransformationCompleted;

        // Add a callback in case the contained object gets destroyed during transformation.
        t_ContainerTransformationComponent.m_OnContainedObjectTransformationComplete += OnContainerTransformationCompleted;

        // Begin the transformation of the first item inside the container.        
        t_ContainerTransformationComponent.ProcessContainerTransformation(GameEnums.eActionType.COOKING);
    }

    #endregion

    #region Event Handling

    /// <summary>
    /// Event handler for when the container transformation is completed.
    /// </summary>
    /// <param name="newObject">The new object by the transformation, if any.</param>
    private void OnContainerTransformationCompleted(InteractiveObject newObject)
    {
        // Get transformation component.
        ContainerTransformationComponent t_ContainerTransformationComponent = CurrentProcessorContext.ContainerTransformationComponent;

        // Remove the transformation call back.
        t_ContainerTransformationComponent.m_OnTransformationComplete -= OnContainerTransformationCompleted;

        // Remove the callback in case the contained object gets destroyed during transformation.
        t_ContainerTransformationComponent.m_OnContainedObjectTransformationComplete -= OnContainerTransformationCompleted;

        // The visual controller is optional, so a stove top without one still finishes the state.
        if (CurrentProcessorContext.StoveTopVisualController != null)
        {
            CurrentProcessorContext.StoveTopVisualController.ToggleStoveTop();
        }

        CurrentProcessorContext.TryStopSteamEffect();

        CurrentProcessorContext.StopCookingSizzleEffect();

        CurrentProcessorContext.StopCookingShakeTweener();

        // This handler serves both events; because it detaches both at the start, only the first
        // event to fire runs this cleanup.
        m_IsDone = true;
    }

    #endregion
}
