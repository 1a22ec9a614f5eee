/// <summary>
/// Shows the carpet at once. RetrieveCharacters detaches every character on the carpet surface or
/// dance-floor anchors, sets each to IDLE, and the loop here reattaches them all to the carpet.
/// Then the carpet and both walls snap to SHOW and the state ends within OnBegin.
/// </summary>
public class CDACarpetShowImmediateState : BaseCDAProcessorState
{
	public override void OnBegin()
	{
		base.OnBegin();

		// Find carried characters and attach
		var characters = CurrentCDAContext.RetrieveCharacters();

		for (var i = 0; i < characters.Count; ++i)
		{
			CurrentCDAObjectAccessor.CarpetSurfaceComponent.AttachObject(
				characters[i].InteractiveObject,
				true);
		}

		CurrentCDAObjectAccessor.CarpetTransformAnimationComponent.SnapToAnimationState(
			TransformAnimationSequencingComponent.eAnimationState.SHOW);

		CurrentCDAObjectAccessor.LeftShelfWallTransformAnimationComponent.SnapToAnimationState(
			TransformAnimationSequencingComponent.eAnimationState.SHOW);

		CurrentCDAObjectAccessor.RightShelfWallTransformAnimationComponent.SnapToAnimationState(
			TransformAnimationSequencingComponent.eAnimationState.SHOW);

		m_IsDone = true;
	}

    public override CarpetDanceArenaContext.eFloorState GetFloorState()
    {
        return CarpetDanceArenaContext.eFloorState.CARPET;
    }
}
