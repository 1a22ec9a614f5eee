/// <summary>
/// Entry state for the carpet/dance-floor area. It hides every animated part first and then hands
/// over to the "show immediate" state that matches the context's requested floor.
/// </summary>
public class CDAInitializationState : BaseCDAProcessorState

{

    /// <summary>

    /// Gets called when the State is started

    /// </summary>

    public override void OnBegin()

    {

        // Fire base callbacks

        base.OnBegin();



        // Make sure all components are in their correct starting state

        this.ResetAllComponents();



        // Determine the correct initial visual state requested by the context

        this.InitializeToInitialState();

    }



    /// <summary>

    /// Makes sure all components are in their correct starting state so they do not visually appear

    /// </summary>

    private void ResetAllComponents()

    {

        // Carpet

        this.CurrentCDAObjectAccessor.CarpetTransformAnimationComponent.SnapToAnimationState(TransformAnimationSequencingComponent.eAnimationState.HIDE);



        // Shelf walls

        this.CurrentCDAObjectAccessor.LeftShelfWallTransformAnimationComponent.SnapToAnimationState(TransformAnimationSequencingComponent.eAnimationState.HIDE);

        // Every part is snapped rather than animated, so nothing is seen sliding out of view on
        // load. The show-immediate states then snap the needed parts back to SHOW.
        this.CurrentCDAObjectAccessor.RightShelfWallTransformAnimationComponent.SnapToAnimationState(TransformAnimationSequencingComponent.eAnimationState.HIDE);



        // Dance floor

        this.CurrentCDAObjectAccessor.DanceFloorTransformAnimationComponent.SnapToAnimationState(TransformAnimationSequencingComponent.eAnimationState.HIDE);



        // Left speaker

        this.CurrentCDAObjectAccessor.LeftSpeakerTransformAnimationComponent.SnapToAnimationState(TransformAnimationSequencingComponent.eAnimationState.HIDE);



        // Right speaker

        this.CurrentCDAObjectAccessor.RightSpeakerTransformAnimationComponent.SnapToAnimationState(TransformAnimationSequencingComponent.eAnimationState.HIDE);



        // Spotlight

        this.CurrentCDAObjectAccessor.SpotlightTransformAnimationComponent.SnapToAnimationState(TransformAnimationSequencingComponent.eAnimationState.HIDE);



        // DJ table

        this.CurrentCDAObjectAccessor.DJTableTransformAnimationComponent.SnapToAnimationState(TransformAnimationSequencingComponent.eAnimationState.HIDE);

    }



    /// <summary>

    /// Go to the state that the context has requested

    /// </summary>

    private void InitializeToInitialState()

    {

        // Any floor value other than DANCE_FLOOR, including values added to the enum later, falls
        // through to the carpet.
        switch (this.CurrentCDAContext.InitialActiveFloorState)

        {

            case CarpetDanceArenaContext.eFloorState.DANCE_FLOOR:

                {

                    // Both next-state fields are set to the same id, so whichever one the base
                    // class reads, the result agrees.
                    this.m_NextProcessorStateID = eProcessorStateID.CDA_DANCE_FLOOR_SHOW_IMMEDIATE;

                    this.m_NextStateID = eProcessorStateID.CDA_DANCE_FLOOR_SHOW_IMMEDIATE;

                    break;

                }

            case CarpetDanceArenaContext.eFloorState.CARPET:

            default:

                {

                    this.m_NextProcessorStateID = eProcessorStateID.CDA_CARPET_SHOW_IMMEDIATE;

                    this.m_NextStateID = eProcessorStateID.CDA_CARPET_SHOW_IMMEDIATE;

                    break;

                }

        }



        // The transition happens right here inside OnBegin, so this state never sets m_IsDone.
        this.CurrentCDAContext.SetCurrentState(this.m_NextProcessorStateID);

    }

}
