/// <summary>
/// Old tree blooming stage. It reports TREE_OLD_BLOOMING and plays no start effects, not even the
/// base ones.
/// </summary>
public class OldTreeBloomingState : TreeBloomingPlantState
{
	#region Initialization and Monobehaviour

	protected override GameEnums.eCropsState m_CropsState { get { return GameEnums.eCropsState.TREE_OLD_BLOOMING; } }
	#endregion

	#region Methods

	protected override void PlayStartStateVFX()
	{
	}

	#endregion
}
