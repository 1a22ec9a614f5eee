using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Class that hosts all interaction solvers (processing core to interactions). 
/// It handles all the process logic of the solvers, FIFO-style where each solver's
/// process can be terminated immediately if the process input returns at least a success value.
/// </summary>
public class InteractionSolversHandler : MonoBehaviour
{
    /// <summary>
    /// All interaction solver references. The lists gets cleared when cleaned up
    /// </summary>
    [SerializeField, Header("Solvers Handler - Interaction Solvers")]
    private BaseInteractionSolver m_TransformationSolver;
    [SerializeField]
    private BaseInteractionSolver m_StackingSolver;
    [SerializeField]
    private BaseInteractionSolver m_SurfaceSolver;
    [SerializeField]
    private BaseInteractionSolver m_TapSolver;
    [SerializeField]
    private BaseInteractionSolver m_CameraSolver;
    [SerializeField]
    private BaseInteractionSolver m_PaintingSolver;
    [SerializeField]
    private BaseInteractionSolver m_ItemToCharacterSolver;
    [SerializeField]
    private BaseInteractionSolver m_CharacterToItemSolver;
    [SerializeField]
    private BaseInteractionSolver m_FurnitureSolver;
    [SerializeField]
    private BaseInteractionSolver m_UISolver;

    /// <summary>
    /// Local inner list of interaction solvers. The order of the list is the call order in initialization
    /// and process of the solvers.
    /// </summary>
    private List<BaseInteractionSolver> m_InteractionSolvers = new List<BaseInteractionSolver>();

    /// <summary>
    /// Flag if this class has already initialized its solvers. Helps with async (interactions c. depends on
    /// services service that are instantianted upon scene load).
    /// </summary>
    private bool m_HasInitialized = false;

    /// <summary>
    /// Initializes all interaction solvers.
    /// </summary>
    public void Initialize()
    {
        // Don't initialize again if it has initialized once
        if (!m_HasInitialized)
        {
            // The flag is set before the list is built, so any further Initialize calls never
            // rebuild or duplicate the solvers.
            m_HasInitialized = true;
            GenerateSolverList();
        }
    }

    /// <summary>
    /// Cleans all interaction solvers and clears the interaction solver list.
    /// </summary>
    public void CleanUp()
    {
        // Clean up each solvers
        for (int a = 0; a < m_InteractionSolvers.Count; a++)
        {
            m_InteractionSolvers[a].CleanUp();
        }

        // Remove from the list
        m_InteractionSolvers.Clear();
        m_InteractionSolvers = null;
    }

    /// <summary>
    /// Gets the interaction solver based on the passed type.
    /// </summary>
    /// <returns>Interaction solver depending on the type</returns>
    public T GetSolverByType<T>() where T : BaseInteractionSolver
    {
        for (int a = 0; a < m_InteractionSolvers.Count; a++)
        {
            // The first solver in list order that is of type T or derives from it wins, so the
            // order set in GenerateSolverList decides which instance is returned.
            T matchedTypeSoler = m_InteractionSolvers[a] as T;

            if (matchedTypeSoler != null)
            {
                return matchedTypeSoler;
            }
        }
        return null;
    }

    /// <summary>
    /// Updates the SolversProcessObjectDragged input.
    /// </summary>
    public SolverOutput SolversUpdateSelectedObjectReference(SolverInput solverInput)
    {
        // If no solver reports an action with updated target data, the last solver's output is
        // returned; with an empty list the result stays null.
        SolverOutput processOutput = null;
        // Do the core processing on object dragged
        for (int a = 0; a < m_InteractionSolvers.Count; a++)
        {
            // Check if there is residual data (could be a movement output)
            processOutput = m_InteractionSolvers[a].ProcessSelectedInteractiveObjectReference(solverInput);
            // An action alone is not enough to stop here; the solver must also supply updated
            // target data.
            if (processOutput.m_HasSolverPerformedAction && processOutput.m_UpdatedTargetInteractionData != null)
            {
                break;
            }
        }
        return processOutput;
    }

    /// <summary>
    /// This executes external processes that call StartObjectInteraction
    /// </summary>
    /// <param name="solverInput"> The input passed to every solver </param>
    /// <param name="inputProcessDragBegin"> Whether the target object also processes its drag begin behaviour </param>
    public void SolversProcessStartMovingInteractiveObject(SolverInput solverInput, bool inputProcessDragBegin = true)
    {
        // Do the core processing on the start of interactive object dragged
        for (int a = 0; a < m_InteractionSolvers.Count; a++)
        {
            // Process it
            m_InteractionSolvers[a].StartObjectInteraction(solverInput);
        }

        // Also process OnDragBegin on the target object
        if (inputProcessDragBegin)
        {
            // This runs after every solver has seen StartObjectInteraction, so the solvers are
            // already set up when the object's own drag-begin behaviour fires.
            solverInput.m_TargetInteractionData.m_InteractiveObject.ProcessOnDragBeginBehaviour();
        }
    }

    /// <summary>
    /// This is the final object process of InteractionSolversHandler and its children.
    /// This is called continously (i.e. only once per drag update) when an interactive object 
    /// is being dragged to the virtual world.
    /// </summary>
    /// <param name="solverInput"> The input holding the target object and all of its nearby interaction datas </param>
    public SolverOutput SolversProcessObjectDragged(SolverInput solverInput)
    {
        // This list is read in order, so its ordering decides which nearby object is evaluated
        // first and which successful output ends up winning.
        List<InteractionData> allNearbyInteractionDatas = solverInput.m_AllNearbyInteractionDatas;

        // The final output of the solver
        SolverOutput solverOutput = new SolverOutput(false, null, GameEnums.eSolverOutputMovementType.INTERACTION_MANAGER_MOVE);
        // This is carried across nearby entries so that each later entry knows which solver last
        // performed an action.
        BaseInteractionSolver lastSuccessfulSolver = null;

        // Additional preprocessing before the main drag solver process so that the
        // solvers needing two objects can do additional preprocessing on both.
        SolversProcessObjectDraggedInOutLists(solverInput);

        // Loop to handle each data based on a traversal order of the interaction solvers...
        for (int i = 0; i < allNearbyInteractionDatas.Count; i++)
        {
            // With no nearby data, the loop never runs and the default INTERACTION_MANAGER_MOVE
            // output with no action is returned.
            InteractionData selectedNearbyInteractionData = allNearbyInteractionDatas[i];
            InteractiveObject selectedNearbyInteractiveObject = selectedNearbyInteractionData.m_InteractiveObject;

            // Skip if the nearby object is also being dragged
            if (InteractiveObjectHelper.IsInteractiveObjectDragged(selectedNearbyInteractiveObject))
            {
                continue;
            }

            // Create a clone of the input
            SolverInput subInput = solverInput.Clone();
            subInput.m_SelectedNearbyInteractionData = selectedNearbyInteractionData;
            subInput.m_AllNearbyInteractionDatas = allNearbyInteractionDatas;

            // Check if there is an output already (a movement of the target dragged object, this could be a falsey entry as well)
            subInput.m_HasOtherSolverAlreadyPerformedAction = solverOutput.m_HasSolverPerformedAction;
            subInput.m_PerformedActionSolver = lastSuccessfulSolver;
   
            // Process each interaction solver given the nearby data
            for (int j = 0; j < m_InteractionSolvers.Count; j++)
            {
                // Process it
                SolverOutput curSolverOutput = m_InteractionSolvers[j].ProcessObjectDragged(subInput);

                // Check if the solver succeeds
                if (curSolverOutput.m_HasSolverPerformedAction)
                {
                    // A later success replaces an earlier one, so the final output belongs to the
                    // last solver, on the last nearby entry, that performed an action.
                    solverOutput = curSolverOutput;
                    lastSuccessfulSolver = m_InteractionSolvers[j];

                    // Update the vars
                    subInput.m_HasOtherSolverAlreadyPerformedAction = true;
                    subInput.m_PerformedActionSolver = lastSuccessfulSolver;
                }
            }
        }
        
        return solverOutput;
    }

    /// <summary>
    /// This is the drop end check setup of the solvers.
    /// </summary>
    public SolverOutput SolversProcessObjectTouchEnd(SolverInput solverInput)
    {
        // This follows the same traversal and last-success-wins rule as
        // SolversProcessObjectDragged, but each solver is asked to complete its interaction
        // instead.
        List<InteractionData> allNearbyInteractionDatas = solverInput.m_AllNearbyInteractionDatas;

        // The final output of the solver
        SolverOutput solverOutput = new SolverOutput(false, null, GameEnums.eSolverOutputMovementType.INTERACTION_MANAGER_MOVE);
        BaseInteractionSolver lastSuccessfulSolver = null;

        // Additional preprocessing before the main drag solver process so that the
        // solvers needing two objects can do additional preprocessing on both.
        SolversProcessObjectDraggedInOutLists(solverInput);

        // Then clean after preprocessing
        SolversClearDraggedInOutLists();

        // Loop to handle each data based on a traversal order of the interaction solvers...
        for (int i = 0; i < allNearbyInteractionDatas.Count; i++)
        {
            InteractionData selectedNearbyInteractionData = allNearbyInteractionDatas[i];
            InteractiveObject selectedNearbyInteractiveObject = selectedNearbyInteractionData.m_InteractiveObject;

            // Skip if the nearby object is also being dragged
            if (InteractiveObjectHelper.IsInteractiveObjectDragged(selectedNearbyInteractiveObject))
            {
                continue;
            }

            // Create a clone of the input
            SolverInput subInput = solverInput.Clone();
            subInput.m_SelectedNearbyInteractionData = selectedNearbyInteractionData;
            subInput.m_AllNearbyInteractionDatas = allNearbyInteractionDatas;

            // Check if there is an output already (a movement of the target dragged object, this could be a falsey entry as well)
            subInput.m_HasOtherSolverAlreadyPerformedAction = solverOutput.m_HasSolverPerformedAction;
            subInput.m_PerformedActionSolver = lastSuccessfulSolver;

            // Process each interaction solver given the nearby data
            for (int j = 0; j < m_InteractionSolvers.Count; j++)
            {
                // Process it
                SolverOutput curSolverOutput = m_InteractionSolvers[j].CompleteObjectInteraction(subInput);

                // Check if the solver succeeds
                if (curSolverOutput.m_HasSolverPerformedAction)
                {
                    solverOutput = curSolverOutput;
                    lastSuccessfulSolver = m_InteractionSolvers[j];

                    // Update the vars
                    subInput.m_HasOtherSolverAlreadyPerformedAction = true;
                    subInput.m_PerformedActionSolver = lastSuccessfulSolver;
                }
            }     
        }

        return solverOutput;
    }

    /// <summary>
    /// This is the object input process of siblings of InteractionSolversHandler, used to process specific interactions first 
    /// like tap events.
    /// </summary>
    /// <param name="solverInput"> The tap input passed to every solver </param>
    /// <returns> The first solver that processed the tap, null otherwise </returns>
    public BaseInteractionSolver SolversProcessObjectTapped(SolverInput solverInput)
    {
        for (int i = 0; i < m_InteractionSolvers.Count; i++)
        {
            // The first solver that accepts the tap stops the chain, so a solver earlier in the
            // list shadows every later one.
            if (m_InteractionSolvers[i].ProcessTapObject(solverInput))
            {
                return m_InteractionSolvers[i];
            }
        }
   
        return null;
    }

    /// <summary>
    /// Propagates the camera touch swipe input to the solvers.
    /// </summary>
    /// <param name="solverInput"> The camera input passed to every solver </param>
    public void SolversProcessCameraInteraction(SolverInput solverInput)
    {
        // Process each interaction solver given the nearby data
        for (int j = 0; j < m_InteractionSolvers.Count; j++)
        {
            // Process it
            m_InteractionSolvers[j].ProcessCameraInput(solverInput);
        }
    }

    /// <summary>
    /// Propagates the camera touch swipe input to the drag solver.
    /// </summary>
    /// <param name="touchEvents"> The touch events of the camera pan </param>
    public void SolversProcessCameraInteraction(List<TouchEvent> touchEvents)
    {
        // Process each interaction solver given the nearby data
        for (int j = 0; j < m_InteractionSolvers.Count; j++)
        {
            // Process it
            m_InteractionSolvers[j].ProcessCameraPanOnObjectDragged(touchEvents);
        }
    }
    #region Initializers
    /// <summary>
    /// The insertion order below is the priority order for every process method, because each loop
    /// walks this list from index 0.
    /// </summary>
    private void GenerateSolverList()
    {
        // Clearing first keeps the list from holding duplicate solvers if it is ever regenerated.
        m_InteractionSolvers.Clear();

        // Generate the list of all available solvers
        // **NOTE: Order of preference solver

        // The UI solver should have the preference because the UI are "floating" objects that are near the user's vincinity.
        // Meaning any selection stack would automatically select the UI interactive object
        m_InteractionSolvers.Add(m_UISolver);

        // Item to character solver should come as top preference because moving items near transformables (characters) 
        // does not make sense without feeding the character with the item.
        m_InteractionSolvers.Add(m_ItemToCharacterSolver);

        // The character to item solver is added next because when clicking a transformable character0, that object will be at 
        // the top of the priority (not sure if this should come at top of the stacking solver but well it's the character so
        // the stacking logic was entertaining
        m_InteractionSolvers.Add(m_CharacterToItemSolver);

        // Add the transformation solver as fourth preference. 
        // Characters standing on furnitures that are nesting furnitures need a veeery lucid physics system which can add to our requirements
        m_InteractionSolvers.Add(m_TransformationSolver);

        // Add the furniture nesting solver to come forth after the transformation solver
        m_InteractionSolvers.Add(m_FurnitureSolver);

        // Then add the stacking solver to have visually "seperated" stack when dropped on back drops
        m_InteractionSolvers.Add(m_StackingSolver);

        // Once this object has been established, then process the closest surface possible
        m_InteractionSolvers.Add(m_SurfaceSolver);

        // Finally add the tap solver to process tapping when dragging a movable object onto other objects
        m_InteractionSolvers.Add(m_TapSolver);

        // Add the painting solver after tap
        m_InteractionSolvers.Add(m_PaintingSolver);

        // Add the camera solver
        m_InteractionSolvers.Add(m_CameraSolver);
    }

    /// <summary>
    /// Processes the drag input to the in/out lists of the solvers.
    /// </summary>
    /// <param name="solverInput"> The drag input passed to every solver </param>
    private void SolversProcessObjectDraggedInOutLists(SolverInput solverInput)
    {
        for (int i = 0; i < m_InteractionSolvers.Count; i++)
        {
            m_InteractionSolvers[i].ProcessObjectDraggedInOutLists(solverInput);
        }
    }

    /// <summary>
    /// Clears all in/out list objects of the drag solvers.
    /// </summary>
    private void SolversClearDraggedInOutLists()
    {
        for (int i = 0; i < m_InteractionSolvers.Count; i++)
        {
            m_InteractionSolvers[i].ClearDraggedObjectsInOutLists();
        }
    }
    #endregion
}
