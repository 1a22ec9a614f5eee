/// <summary>
/// Animates the dance floor parts out. Anchors stay disabled while the parts move, so characters
/// cannot be dropped onto a floor that is hiding.
/// </summary>
public class CDADanceFloorHideState : BaseCDAProcessorState

{

    /// <summary>

    /// Gets called when the State is started

    /// </summary>

    public override void OnBegin()

    {

        // Fire base callbacks

        base.OnBegin();



        // Disable any anchors in the dance floor

        for (int i = 0; i < this.CurrentCDAObjectAccessor.DanceFloorAnimationAnchorComponents.Count; ++i)

        {
            // Assumes the list holds no null entries, because each one is dereferenced straight
            // away.
            CharacterAnimationAnchorComponent danceFloorAnimationAnchorComponent = this.CurrentCDAObjectAccessor.DanceFloorAnimationAnchorComponents[i];

            danceFloorAnimationAnchorComponent.DisableAnchor = true;

        }



        // Play animations on all the components

        this.CurrentCDAObjectAccessor.DanceFloorTransformAnimationComponent.TryPlayAnimationState(TransformAnimationSequencingComponent.eAnimationState.HIDE);

        this.CurrentCDAObjectAccessor.LeftSpeakerTransformAnimationComponent.TryPlayAnimationState(TransformAnimationSequencingComponent.eAnimationState.HIDE);

        // Only the right speaker gets a completion callback, so the state ends when that one tween
        // finishes. The other parts are assumed to last no longer.
        this.CurrentCDAObjectAccessor.RightSpeakerTransformAnimationComponent.TryPlayAnimationState(TransformAnimationSequencingComponent.eAnimationState.HIDE, this.OnAnimationComplete);

        this.CurrentCDAObjectAccessor.SpotlightTransformAnimationComponent.TryPlayAnimationState(TransformAnimationSequencingComponent.eAnimationState.HIDE);

        this.CurrentCDAObjectAccessor.DJTableTransformAnimationComponent.TryPlayAnimationState(TransformAnimationSequencingComponent.eAnimationState.HIDE);

    }



    /// <summary>

    /// Gets the overall floor state associated with this Processor State

    /// </summary>

    public override CarpetDanceArenaContext.eFloorState GetFloorState()

    {

        // Reports DANCE_FLOOR while hiding, because the floor is still on screen until the
        // animation completes.
        return CarpetDanceArenaContext.eFloorState.DANCE_FLOOR;

    }



    /// <summary>

    /// Gets fired off when any animated component has signaled its complete animation

    /// </summary>

    private void OnAnimationComplete(TransformAnimationSequencingComponent.eAnimationState animationState)

    {

        // Enable any anchors in the dance floor

        for (int i = 0; i < this.CurrentCDAObjectAccessor.DanceFloorAnimationAnchorComponents.Count; ++i)

        {
            CharacterAnimationAnchorComponent danceFloorAnimationAnchorComponent = this.CurrentCDAObjectAccessor.DanceFloorAnimationAnchorComponents[i];

            // Anchors are enabled again once the hide finishes, which undoes the disable done in
            // OnBegin.
            danceFloorAnimationAnchorComponent.DisableAnchor = false;

        }



        // We are done

        this.m_IsDone = true;

    }

}
