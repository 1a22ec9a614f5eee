/*
 * Animated version of the immediate carpet show. It collects characters with RetrieveCharacters
 * and attaches them to the carpet surface. It then disables that surface while the carpet and both
 * shelf walls play SHOW.
 */
using UnityEngine;

public class CDACarpetShowState : BaseCDAProcessorState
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

		// Set after the attach loop, so attaching runs while the surface is still enabled;
		// OnShowAnimationComplete turns it back on.
		CurrentCDAObjectAccessor.CarpetSurfaceComponent.DisableSurface = true;

		CurrentCDAObjectAccessor.CarpetTransformAnimationComponent.TryPlayAnimationState(
			TransformAnimationSequencingComponent.eAnimationState.SHOW);

		CurrentCDAObjectAccessor.LeftShelfWallTransformAnimationComponent.TryPlayAnimationState(
			TransformAnimationSequencingComponent.eAnimationState.SHOW);

		// Only this call registers a completion callback, so the state waits on the right wall and
		// not on the other two animations.
		CurrentCDAObjectAccessor.RightShelfWallTransformAnimationComponent.TryPlayAnimationState(
			TransformAnimationSequencingComponent.eAnimationState.SHOW, 
			OnShowAnimationComplete);
	}

    public override CarpetDanceArenaContext.eFloorState GetFloorState()
    {
        return CarpetDanceArenaContext.eFloorState.CARPET;
    }

	private void OnShowAnimationComplete(TransformAnimationSequencingComponent.eAnimationState animationState)
	{
		CurrentCDAObjectAccessor.CarpetSurfaceComponent.DisableSurface = false;
		m_IsDone = true;
	}
}
