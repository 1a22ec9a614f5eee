/// <summary>
/// Terminal plant state that removes the plant. The base start normally plays an exit effect chosen
/// from the previous state, then Die runs an overridable death-animation hook and deletes the plant
/// through its gardening context.
/// </summary>
public class DeleteSelfPlantState : PlantState
{
	public override void StartState()
	{
		base.StartState();

		Die();
	}

	protected override void PlayStartStateVFX()
	{
		base.PlayStartStateVFX();

		// Effects play only when a previous state exists, is a PlantState and has not already
		// played its death particles. Only Ripe and Rotten predecessors trigger an effect.
		if (!string.IsNullOrEmpty(m_GardeningContext.PreviousStateID))
		{
			if (m_GardeningContext.GetState(m_GardeningContext.PreviousStateID) is PlantState && !((PlantState)m_GardeningContext.GetState(m_GardeningContext.PreviousStateID)).PlayedDeathParticles)
			{
				switch (m_GardeningContext.PreviousStateID)
				{
					case SEEDLING_STATE_NAME:
						break;
					
					case LEAVES_STATE_NAME:
						break;
					
					case BLOOMING_STATE_NAME:
						break;
					
					case RIPE_STATE_NAME:
					{
						CurrentPlantGardeningContext.LeavesMeshSproutVFX();
					}
						break;
					
					case ROTTEN_STATE_NAME:
					{
						CurrentPlantGardeningContext.SadDeathVFX();
					}
						break;
				}
			}
		}
	}

	protected virtual void Die()
	{
		AnimateDeath();

		((PlantGardeningContext)m_GardeningContext).DeleteSelf();
	}

	protected virtual void AnimateDeath()
	{
	}
}
