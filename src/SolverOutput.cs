/*
 * Result that a drop target's drag callback returns. It says whether the target acted, carries
 * optional interaction data and states how the object should be moved; movement defaults to
 * INTERACTION_MANAGER_MOVE.
 */
using System;
using UnityEngine;

[Serializable]
public class SolverOutput
{
	public bool m_HasSolverPerformedAction;

	public InteractionData m_UpdatedTargetInteractionData;

	public InteractionData m_SuggestedObjectMoveAnchorData;

	/// <summary>
	/// Zero by default; set only when a caller supplies a position.
	/// </summary>
	public Vector3 m_SolverDeterminedMovePosition;

	public GameEnums.eSolverOutputMovementType m_SolverOutputMovementType = GameEnums.eSolverOutputMovementType.INTERACTION_MANAGER_MOVE;

	public SolverOutput(bool hasSolverActed, InteractionData updatedTargetInteractionData = null, GameEnums.eSolverOutputMovementType solverOutputMovementType = GameEnums.eSolverOutputMovementType.INTERACTION_MANAGER_MOVE, InteractionData suggestedObjectMoveAnchorData = null, Vector3 solverDeterminedMovePosition = default(Vector3))
	{
		m_HasSolverPerformedAction = hasSolverActed;
		m_UpdatedTargetInteractionData = updatedTargetInteractionData;
		m_SolverOutputMovementType = solverOutputMovementType;
		m_SuggestedObjectMoveAnchorData = suggestedObjectMoveAnchorData;
		m_SolverDeterminedMovePosition = solverDeterminedMovePosition;
	}
}
