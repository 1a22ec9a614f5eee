/*
 * Coordinates a lidded container processor in which the lid's tap-open events drive the process
 * and the stackable slots decide what gets processed. Init hooks the lid so that closing it
 * gathers each stacked child that can be container-transformed, and begins the process when the
 * processor is idle. Starting to open the lid resets the progress bar and ends a process that is
 * running. Dropping an item into the last free slot taps the lid shut, which then triggers
 * processing. Attaching an item that carries a cooking interface loader unhooks the lid events, so
 * that interface takes over.
 */
using System.Collections.Generic;
using UnityEngine;

public class ContainerTransformationProcessorContext : ProcessorBaseContext
{

    /// <summary>
    /// Seconds the progress bar takes to animate back to zero, both on Init and on cancel.
    /// </summary>
    protected const float PROGRESS_RESET_TIME = 0.5f;


    #region Serialized Variables        

    [Header("Container Transformation Context - Components")]

    [SerializeField]
    protected BaseTapOpenComponent m_TapOpenComponent;
    [SerializeField]
    protected List<StackableComponent> m_StackableComponents;
    [SerializeField]
    protected TransformationComponent m_TransformationComponent;
    [SerializeField]
    protected ProgressionVisualizerBase m_ProgressBar;

    #endregion

    #region Public Properties
    public BaseTapOpenComponent TapOpenComponent { get { return m_TapOpenComponent; } }

    public List<StackableComponent> StackableComponents { get { return m_StackableComponents; } }

    public TransformationComponent TransformationComponent { get { return m_TransformationComponent; } }
    #endregion

    #region Public Variables

    /// <summary>
    /// Rebuilt from scratch on each TryBeginProcess, so it holds only the items found at the last
    /// lid close.
    /// </summary>
    protected List<InteractiveObject> m_ObjectsToBeTransformed = new List<InteractiveObject>();
    public List<InteractiveObject> ObjectsToBeTransformed { get { return m_ObjectsToBeTransformed; } }

    #endregion

    #region Public Functions
    /// <summary>
    /// Set by TryLinkCookingInterface from an attached object that has a loader; stays null until
    /// then.
    /// </summary>
    protected CookingInterfaceComponent m_CookingInterfaceComponent;
    #endregion


    #region Initialization and Cleanup

    /// <summary>
    /// Removes the handlers Init added, so destroyed lids or stackables no longer call back into
    /// this context.
    /// </summary>
    override protected void OnDestroy()
    {
        base.OnDestroy();

        if (m_TapOpenComponent != null)
        {
            m_TapOpenComponent.m_OnOpenStarted -= TryCancelProcess;
            m_TapOpenComponent.m_OnClosed -= TryBeginProcess;
        }

        if (m_StackableComponents != null)
        {
            foreach (StackableComponent stackableComponent in m_StackableComponents)
            {
                stackableComponent.m_OnAttached -= TryLinkCookingInterface;
                stackableComponent.m_OnDetached -= TryLinkCookingInterface;
                stackableComponent.m_OnAttached -= CloseIfFull;
            }
        }
    }

    /// <summary>
    /// The lid handlers and CloseIfFull are removed before being added, so repeated Init calls
    /// leave one subscription each. m_StackableComponents must be assigned before this runs. Ends
    /// by resetting the progress bar.
    /// </summary>
    public override void Init()
    {
        base.Init();

        if (m_TapOpenComponent != null)
        {
            m_TapOpenComponent.m_OnOpenStarted -= TryCancelProcess;
            m_TapOpenComponent.m_OnOpenStarted += TryCancelProcess;
            m_TapOpenComponent.m_OnClosed -= TryBeginProcess;
            m_TapOpenComponent.m_OnClosed += TryBeginProcess;
        }

        foreach (StackableComponent stackableComponent in m_StackableComponents)
        {
            stackableComponent.m_OnAttached += TryLinkCookingInterface;
            stackableComponent.m_OnDetached -= TryLinkCookingInterface;
            stackableComponent.m_OnAttached -= CloseIfFull;
            stackableComponent.m_OnAttached += CloseIfFull;
        }
        SetProgress(0, PROGRESS_RESET_TIME);
    }
    #endregion

    /// <summary>
    /// Does nothing when no progress bar is assigned; otherwise the percent and duration go
    /// straight to the visualizer.
    /// </summary>
    public void SetProgress(float percent, float duration)
    {
        if (m_ProgressBar != null)
        {
            m_ProgressBar.SetProgress(percent, duration);
        }
    }

    /// <summary>
    /// Full only when every stackable has at least as many children as anchors. Example: anchors 3
    /// and 2 with children 3 and 1 gives false. An empty stackable list counts as full.
    /// </summary>
    public virtual bool IsFull()
    {
        bool isFull = true;
        foreach (StackableComponent stackableComponent in m_StackableComponents)
        {
            if (stackableComponent.ChildStackableComponents.Count < stackableComponent.Anchors.Count)
            {
                isFull = false;
                break;
            }
        }
        return isFull;
    }


    /// <summary>
    /// Toggles interaction on the lid's object; m_TapOpenComponent must be set.
    /// </summary>
    public void SetProcessorInteractableStatus(bool isInteractable)
    {
        m_TapOpenComponent.InteractiveObject.IsInteractable = isInteractable;
    }


    #region Protected Functions
    //Have we got enough things to process. If so, Try to process
    protected virtual void TryBeginProcess()
    {
        // Cleared first so items removed since the last close are not processed.
        m_ObjectsToBeTransformed.Clear();
        for (int i = 0; i < m_StackableComponents.Count; i++)
        {
            for (int j = 0; j < m_StackableComponents[i].ChildStackableComponents.Count; j++)
            {
                InteractiveObject interactiveObject = m_StackableComponents[i].ChildStackableComponents[j].InteractiveObject;
                TransformationComponent transformationComponent = interactiveObject.GetInteractiveComponent<TransformationComponent>();

                // A child that is itself a container decides for itself; any other child is
                // checked against this context's own transformation rules.
                ContainerTransformationComponent containerTransformationComponent = transformationComponent as ContainerTransformationComponent;

                if (containerTransformationComponent != null && containerTransformationComponent.IsContainerTransformationPossible(GameEnums.eActionType.CONTAINER_TRAINSFORMATION) == true)
                {
                    m_ObjectsToBeTransformed.Add(transformationComponent.InteractiveObject);
                }
                else if (transformationComponent != null && m_TransformationComponent.IsTransformationPossible(transformationComponent, GameEnums.eActionType.CONTAINER_TRAINSFORMATION) == true)
                {
                    m_ObjectsToBeTransformed.Add(transformationComponent.InteractiveObject);
                }
            }
        }

        // Nothing happens when no child qualifies, and a process already past IDLE is not
        // restarted.
        if (m_ObjectsToBeTransformed.Count > 0)
        {
            if (m_CurrentState == null || m_CurrentState.StateId == eProcessorStateID.IDLE)
            {
                BeginProcess();
            }
        }
    }

    protected virtual void TryCancelProcess()
    {
        // Progress resets even when no process is running.
        SetProgress(0, PROGRESS_RESET_TIME);
        if (m_CurrentState != null)
        {
            // Only an in-flight process is sent to END; IDLE and END are left alone.
            if (m_CurrentState.StateId == eProcessorStateID.BEGIN || m_CurrentState.StateId == eProcessorStateID.PROCESS)
            {
                SetCurrentState(eProcessorStateID.END);
            }
        }
    }

    //Used whenever a new item is dropped on the container, which may be enough to close
    protected virtual void CloseIfFull(Transform attachedTransform, InteractiveObject attachedInteractiveObject)
    {
        TransformationComponent attachedtransformationComponent = attachedInteractiveObject.GetInteractiveComponent<TransformationComponent>();

        // Taps the lid only when the new item fills the last slot, the lid is OPENED or OPENING,
        // and the item itself can be transformed here; a close then fires m_OnClosed and so
        // TryBeginProcess.
        if (IsFull())
        {
            if (m_TapOpenComponent != null && m_TapOpenComponent.OpenComponentState == BaseTapOpenComponent.eOpenComponentState.OPENED ||
                m_TapOpenComponent != null && m_TapOpenComponent.OpenComponentState == BaseTapOpenComponent.eOpenComponentState.OPENING)
            {
                if (attachedInteractiveObject && attachedtransformationComponent != null && m_TransformationComponent.IsTransformationPossible(attachedtransformationComponent, GameEnums.eActionType.CONTAINER_TRAINSFORMATION) == true)
                {
                    m_TapOpenComponent.OnTapped();
                }
            }
        }
    }
    #endregion

    #region Private Functions

    //Gets an interface component from the lid. Used to clear the Processes once this is done.
    private void TryLinkCookingInterface(Transform attachedTransform, InteractiveObject attachedInteractiveObject)
    {
        // Only objects carrying a loader count; any other attachment leaves
        // m_CookingInterfaceComponent unchanged.
        CookingInterfaceLoaderComponent cookingInterfaceLoaderComponent = attachedInteractiveObject.GetInteractiveComponent<CookingInterfaceLoaderComponent>();

        if (cookingInterfaceLoaderComponent != null)
        {
            m_CookingInterfaceComponent = cookingInterfaceLoaderComponent.LoadedCookingInterfaceComponent;

            // Once linked, closing or opening the lid no longer starts or cancels the process
            // here; a later Init call re-adds these handlers.
            m_TapOpenComponent.m_OnClosed -= TryBeginProcess;
            m_TapOpenComponent.m_OnOpenStarted -= TryCancelProcess;
        }
    }
    #endregion

}
