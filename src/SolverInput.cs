/*
 * Bundles what the interaction solvers read: the dragged target, the nearby interaction data and
 * the flags for one pass. Clone copies each field through the constructor, so the handler can give
 * every nearby entry its own input to adjust.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Class that is cloned per pass in InteractionSolversHandler, all updates here are passed through the
/// same cloned input (ref).
/// </summary>
[System.Serializable]
public class SolverInput
{
    /// <summary>
    /// The constructor always overwrites this initializer with customRaycastDataList, which
    /// defaults to null, so an input built with no arguments holds a null list.
    /// </summary>
    public List<InteractionData> m_AllNearbyInteractionDatas = new List<InteractionData>();
    public InteractionData m_TargetInteractionData, m_SelectedNearbyInteractionData;

    public bool m_IgnoreIsReceivingItemStatus, m_IsTargetObjectStaticSpawned;

    public GameEnums.eInteractionBufferType m_BufferType;

    /// <summary>
    /// InteractionSolversHandler sets these two on each clone, so later solvers can tell that an
    /// earlier solver acted and which one it was.
    /// </summary>
    public bool m_HasOtherSolverAlreadyPerformedAction;
    public BaseInteractionSolver m_PerformedActionSolver;

    public GameEnums.eInteractionManagerRaycastType m_RaycastType;
    
    public SolverInput(InteractionData targetInteractionData = null, InteractionData customRaycastData = null, List<InteractionData> customRaycastDataList = null, 
        bool ignoreIsReceivingItemStatus = false, bool isTargetObjectStaticSpawned = false, GameEnums.eInteractionBufferType solverInputBufferType = GameEnums.eInteractionBufferType.NONE, 
        bool hasOtherSolverAlreadyPerformedAction = false, BaseInteractionSolver performedActionSolver = null, GameEnums.eInteractionManagerRaycastType interactionManagerRaycastType = GameEnums.eInteractionManagerRaycastType.NONE)
    {
        m_TargetInteractionData = targetInteractionData;
        m_SelectedNearbyInteractionData = customRaycastData;
        m_AllNearbyInteractionDatas = customRaycastDataList;

        m_IgnoreIsReceivingItemStatus = ignoreIsReceivingItemStatus;
        m_IsTargetObjectStaticSpawned = isTargetObjectStaticSpawned;

        m_BufferType = solverInputBufferType;

        m_HasOtherSolverAlreadyPerformedAction = hasOtherSolverAlreadyPerformedAction;
        m_PerformedActionSolver = performedActionSolver;

        m_RaycastType = interactionManagerRaycastType;
    }

    /// <summary>
    /// Returns the cloned version of this SolverInput.
    /// </summary>
    public SolverInput Clone()
    {
        // Only the SolverInput is new; the list and InteractionData references are shared, so
        // changing a field on the clone leaves the original alone, but editing the list's contents
        // affects both.
        SolverInput interactionData = new SolverInput(m_TargetInteractionData, m_SelectedNearbyInteractionData, m_AllNearbyInteractionDatas, 
            m_IgnoreIsReceivingItemStatus, m_IsTargetObjectStaticSpawned, m_BufferType,
            m_HasOtherSolverAlreadyPerformedAction, m_PerformedActionSolver, m_RaycastType);

        return interactionData;
    }
}
