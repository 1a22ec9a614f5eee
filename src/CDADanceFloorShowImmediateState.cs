/// <summary>
/// Used for the initial load. Every part is snapped to SHOW and the state finishes within the same
/// frame.
/// </summary>
public class CDADanceFloorShowImmediateState : BaseCDAProcessorState

{

    /// <summary>

    /// Gets called when the State is started

    /// </summary>

    public override void OnBegin()

    {

        // Fire base callbacks

        base.OnBegin();



        // Play animations on all the components

        this.CurrentCDAObjectAccessor.DanceFloorTransformAnimationComponent.SnapToAnimationState(TransformAnimationSequencingComponent.eAnimationState.SHOW);

        this.CurrentCDAObjectAccessor.LeftSpeakerTransformAnimationComponent.SnapToAnimationState(TransformAnimationSequencingComponent.eAnimationState.SHOW);

        this.CurrentCDAObjectAccessor.RightSpeakerTransformAnimationComponent.SnapToAnimationState(TransformAnimationSequencingComponent.eAnimationState.SHOW);

        this.CurrentCDAObjectAccessor.SpotlightTransformAnimationComponent.SnapToAnimationState(TransformAnimationSequencingComponent.eAnimationState.SHOW);

        this.CurrentCDAObjectAccessor.DJTableTransformAnimationComponent.SnapToAnimationState(TransformAnimationSequencingComponent.eAnimationState.SHOW);



        // We are done

        this.m_IsDone = true;

    }



    /// <summary>

    /// Gets the overall floor state associated with this Processor State

    /// </summary>

    public override CarpetDanceArenaContext.eFloorState GetFloorState()

    {

        // Reported the same as the animated show state, so the rest of the game sees no difference
        // between them.
        return CarpetDanceArenaContext.eFloorState.DANCE_FLOOR;

    }

}
