/// <summary>
/// Rotten crop stage. On start it sends a death telemetry event once per plant, split by VIP
/// status, and marks it as sent on the PlantComponent. Shears or a tap send the plant to the
/// deletion state and clear that mark, so a later rot reports again.
/// </summary>
public class RottenPlantState : PlantState
{
	#region Initialization and Monobehaviour

	protected override GameEnums.eCropsState m_CropsState { get { return GameEnums.eCropsState.ROTTEN; } }

	#endregion

	#region Methods

	public override void StartState()
	{
		base.StartState();
		
		PlantGardeningContext plantGardeningContext = m_GardeningContext as PlantGardeningContext;
		
		// The saved flag stops the event from repeating when this state restarts for the same
		// plant.
		if (plantGardeningContext != null && !plantGardeningContext.PlantComponent.WasRottenTelemetrySent())
		{
			if (BDHHelper.IsUserVIP())
			{
				Telemetry.Garden_Plots_VIP_Died(plantGardeningContext.GetPlantType().ToString());
			}
			else
			{
				Telemetry.Garden_Plots_NonVIP_Died(plantGardeningContext.GetPlantType().ToString());
			}
			
			plantGardeningContext.PlantComponent.SaveRottenTelemetrySent();
		}
	}

	public override bool IsTransformationPossible(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType)
	{
		//Test the base for rejection
		if (!base.IsTransformationPossible(otherTransformationComponent, actionType))
		{
			return false;
		}
		
		//Pruning shears
		if (otherTransformationComponent is ShearsTransformationComponent)
		{
			return true;
		}
		
		// Fertilizer and every other tool are refused at this stage.
		return false;
	}

	public override void ProcessTransformation(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType)
	{
		base.ProcessTransformation(otherTransformationComponent, actionType);
	
		//Pruning shears
		if (otherTransformationComponent is ShearsTransformationComponent)
		{
			m_NextState = m_DeleteSelfPlantState;
			EndState();
			CurrentPlantGardeningContext.PlantComponent.ResetRottenTelemetrySent();
		}
	}

	/// <summary>
	/// Any tap removes the rotten plant, and the tap is always reported as handled.
	/// </summary>
	public override bool OnTapped()
	{
		m_NextState = m_DeleteSelfPlantState;
		EndState();
		
		PlantGardeningContext plantGardeningContext = m_GardeningContext as PlantGardeningContext;
		
		if (plantGardeningContext != null)
		{
			plantGardeningContext.PlantComponent.ResetRottenTelemetrySent();	
		}
		
		return true;
	}

	/// <summary>
	/// The leaf-fall effect plays only when the context allows start effects.
	/// </summary>
	protected override void PlayStartStateVFX()
	{
		base.PlayStartStateVFX();
		if (CurrentPlantGardeningContext.PlayStateStartVFX)
		{
			//Plays the leaf fall VFX.
			CurrentPlantGardeningContext.LeavesFallenVFX();
		}
	}
	#endregion
}
