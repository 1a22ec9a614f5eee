/*
 * Runs an oven cook as a processor state. On entry the oven becomes non-interactive and its window
 * tint starts, and on exit both are reversed. StartTransformation fills the progress bar over the
 * processing time and asks the container component to cook its contents, subscribing to its
 * completion events. Completion of the whole container marks the oven as just cooked and sets
 * m_IsDone, and each transformed item may play a steam effect. The timer ending also sets
 * m_IsDone, so either path marks the state done.
 */
#region Namespaces
using UnityEngine;
#endregion

/// <summary>
/// OvenProcessorProcessState Class:
/// <para>Base Class: <see cref="ContainerTransformationProcessState"/></para>
/// Processor State used in by the <c>OvenProcessorContext</c> to handle the Processing.
/// </summary>
public class OvenProcessorProcessState : ContainerTransformationProcessState
{
	#region Properties
	OvenProcessorContext CurrentOvenProcessorContext
	{
		get { return m_CurrentContext as OvenProcessorContext; }
	}
	#endregion

	#region OvenProcessorProcessState
	/// <summary>
	/// Called when the state is Entered by the ProcessorBaseContext.
	/// </summary>
	public override void OnBegin()
	{
		base.OnBegin();
		CurrentOvenProcessorContext.SetProcessorInteractableStatus(false);
		CurrentOvenProcessorContext.SetCookingWindowEffect(true);
	}

	/// <summary>
	/// Called when the state is Exited by the ProcessorBaseContext.
	/// </summary>
	public override void OnEnd()
	{
		base.OnEnd();
		CurrentOvenProcessorContext.SetCookingWindowEffect(false);
		CurrentOvenProcessorContext.SetProcessorInteractableStatus(true);

		ContainerTransformationComponent containerTransformationComponent = CurrentOvenProcessorContext.ContainerTransformationComponent;
		// The per-item handler is removed here, while the container handler removes itself on
		// completion.
		containerTransformationComponent.m_OnContainedObjectTransformationComplete -= OnContainedObjectTransformationComplete;
	}

	protected override void StartTransformation()
	{
		// Progress goes to full over PROCESSING_TIME.
		CurrentProcessorContext.SetProgress(1, PROCESSING_TIME);
		ProcessTransformation();
	}

	protected override void ProcessTransformation()
	{
		ContainerTransformationComponent containerTransformationComponent = CurrentOvenProcessorContext.ContainerTransformationComponent;
		containerTransformationComponent.m_OnTransformationComplete += OnContainerTransformationCompleted;
		containerTransformationComponent.m_OnContainedObjectTransformationComplete += OnContainedObjectTransformationComplete;
		containerTransformationComponent.ProcessContainerTransformation(GameEnums.eActionType.COOKING);
	}

	protected override void OnTimerEnd()
	{
		// Stops the timer and marks the state done without calling the base handler.
		m_Timer.Stop();
		m_IsDone = true;
	}

	void OnContainerTransformationCompleted(InteractiveObject newObject)
	{
		CurrentOvenProcessorContext.HasJustCooked = true;

		ContainerTransformationComponent containerTransformationComponent = CurrentOvenProcessorContext.ContainerTransformationComponent;
		// Unsubscribing on completion means the next cook subscribes afresh instead of stacking
		// handlers.
		containerTransformationComponent.m_OnTransformationComplete -= OnContainerTransformationCompleted;

		m_IsDone = true;
	}

	void OnContainedObjectTransformationComplete(InteractiveObject newObject)
	{
		if (newObject != null)
		{
			// A missing visual component simply skips the steam effect.
			VisualBehaviourComponent visualBehaviourComponent = newObject.GetInteractiveComponent<VisualBehaviourComponent>();
			if(visualBehaviourComponent){
				visualBehaviourComponent.TryPlaySteamEffect();
			}
		}
	}
	#endregion
}
