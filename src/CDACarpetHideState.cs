/// <summary>
/// Hides the carpet by disabling its surface and playing HIDE on the carpet and both shelf walls.
/// Only the right shelf wall's animation passes a callback, so the state finishes when that one
/// completes. The callback re-enables the surface and sets m_IsDone; Save records CARPET meanwhile.
/// </summary>
public class CDACarpetHideState : BaseCDAProcessorState
{
	public override void OnBegin()
	{
		base.OnBegin();
		
		CurrentCDAObjectAccessor.CarpetSurfaceComponent.DisableSurface = true;

		CurrentCDAObjectAccessor.CarpetTransformAnimationComponent.TryPlayAnimationState(
			TransformAnimationSequencingComponent.eAnimationState.HIDE);

		CurrentCDAObjectAccessor.LeftShelfWallTransformAnimationComponent.TryPlayAnimationState(
			TransformAnimationSequencingComponent.eAnimationState.HIDE);

		CurrentCDAObjectAccessor.RightShelfWallTransformAnimationComponent.TryPlayAnimationState(
			TransformAnimationSequencingComponent.eAnimationState.HIDE,
			OnAnimationComplete);
	}

    public override CarpetDanceArenaContext.eFloorState GetFloorState()
    {
        return CarpetDanceArenaContext.eFloorState.CARPET;
    }

	private void OnAnimationComplete(TransformAnimationSequencingComponent.eAnimationState animationState)
	{
		CurrentCDAObjectAccessor.CarpetSurfaceComponent.DisableSurface = false;
		m_IsDone = true;
	}
}
