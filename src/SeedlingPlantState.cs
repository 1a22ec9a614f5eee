/// <summary>
/// Seedling crop stage. It reports SEEDLING and, unless the base refuses, accepts pruning shears
/// under any action and fertilizer only when it is dropped on the plant. It adds no start effects
/// of its own.
/// </summary>
public class SeedlingPlantState : PlantState
{
	#region Initialization and Monobehaviour

	protected override GameEnums.eCropsState m_CropsState { get { return GameEnums.eCropsState.SEEDLING; } }

	#endregion

	#region Methods

	public override bool IsTransformationPossible(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType)
	{
		//Test the base for rejection
		if (!base.IsTransformationPossible(otherTransformationComponent, actionType))
		{
			return false;
		}

		//Pruning shears or fertilizer dropped over
		if (otherTransformationComponent is ShearsTransformationComponent)
		{
			return true;
		}

		if (otherTransformationComponent is FertilizerTransformationComponent && actionType == GameEnums.eActionType.DROPPED_ON)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Shears move the plant to its deletion state and dropped fertilizer goes to the gardening
	/// context. Other tools get only the base handling.
	/// </summary>
	public override void ProcessTransformation(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType)
	{
		base.ProcessTransformation(otherTransformationComponent, actionType);

		//Pruning shears
		if (otherTransformationComponent is ShearsTransformationComponent)
		{
			m_NextState = m_DeleteSelfPlantState;
			EndState();
		}
		else if (otherTransformationComponent is FertilizerTransformationComponent && actionType == GameEnums.eActionType.DROPPED_ON)
		{
			CurrentPlantGardeningContext.ApplyFertilizer();
		}
	}
	#endregion
}
