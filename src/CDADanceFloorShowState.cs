using System.Collections.Generic;



/// <summary>
/// Animates the dance floor in and hands the current characters over to it. One character goes to
/// each anchor, and any extra characters are sent to the carpet.
/// </summary>
public class CDADanceFloorShowState : BaseCDAProcessorState

{

    /// <summary>

    /// Gets called when the State is started

    /// </summary>

    public override void OnBegin()

    {

        // Fire base callbacks

        base.OnBegin();



        // Attach characters in the dance floor but make sure that any anchors are disabled so the characters do not overlap while dancing

        List<CharacterComponent> characterList = this.CurrentCDAContext.RetrieveCharacters();



        // Characters are assigned in list order, first anchor first. With two anchors and five
        // characters, the first two dance and the remaining three go to the carpet.
        for (int i = 0; i < this.CurrentCDAObjectAccessor.DanceFloorAnimationAnchorComponents.Count; ++i)

        {
            CharacterAnimationAnchorComponent danceFloorAnimationAnchorComponent = this.CurrentCDAObjectAccessor.DanceFloorAnimationAnchorComponents[i];



            // Try to attach any character from the list

            if (characterList.Count > 0)

            {
                // Takes the head of the list each time. Removing it shrinks the list, so the next
                // anchor receives the next character.
                CharacterComponent character = characterList[0];

                characterList.Remove(character);



                // Simulates a drop so the anchor goes through its normal attach path.
                // DisableAnchor is only set after this call, so the attach still goes through.
                danceFloorAnimationAnchorComponent.ProcessInteraction(character.InteractiveObject, GameEnums.eActionType.DROPPED_ON);

            }



            // Disable any anchors in the dance floor

            danceFloorAnimationAnchorComponent.DisableAnchor = true;

        }



        // Make sure no characters that should be detached are left on the dance floor, made them walk to the carpet instead

        if (characterList.Count > 0)

        {

            // Only characters left over after every anchor has been filled reach this point.
            for (int i = 0; i < characterList.Count; ++i)

            {

                // The true argument is passed along to AttachObject. The existing comment says
                // this makes the characters walk to the carpet.
                this.CurrentCDAObjectAccessor.CarpetSurfaceComponent.AttachObject(characterList[i].InteractiveObject, true);

            }

        }



        // Play animations on all the components

        this.CurrentCDAObjectAccessor.DanceFloorTransformAnimationComponent.TryPlayAnimationState(TransformAnimationSequencingComponent.eAnimationState.SHOW);

        this.CurrentCDAObjectAccessor.LeftSpeakerTransformAnimationComponent.TryPlayAnimationState(TransformAnimationSequencingComponent.eAnimationState.SHOW);

        // As with the hide state, the right speaker's tween decides when this state is done.
        this.CurrentCDAObjectAccessor.RightSpeakerTransformAnimationComponent.TryPlayAnimationState(TransformAnimationSequencingComponent.eAnimationState.SHOW, this.OnShowAnimationComplete);

        this.CurrentCDAObjectAccessor.SpotlightTransformAnimationComponent.TryPlayAnimationState(TransformAnimationSequencingComponent.eAnimationState.SHOW);

        this.CurrentCDAObjectAccessor.DJTableTransformAnimationComponent.TryPlayAnimationState(TransformAnimationSequencingComponent.eAnimationState.SHOW);

    }



    /// <summary>

    /// Gets the overall floor state associated with this Processor State

    /// </summary>

    public override CarpetDanceArenaContext.eFloorState GetFloorState()

    {

        return CarpetDanceArenaContext.eFloorState.DANCE_FLOOR;

    }



    /// <summary>

    /// Gets fired off when any animated component has signaled its complete animation

    /// </summary>

    private void OnShowAnimationComplete(TransformAnimationSequencingComponent.eAnimationState animationState)

    {

        // Enable any anchors in the dance floor

        for (int i = 0; i < this.CurrentCDAObjectAccessor.DanceFloorAnimationAnchorComponents.Count; ++i)

        {
            // Anchors stay disabled for the whole show animation and are released only when the
            // right speaker finishes.
            CharacterAnimationAnchorComponent danceFloorAnimationAnchorComponent = this.CurrentCDAObjectAccessor.DanceFloorAnimationAnchorComponents[i];

            danceFloorAnimationAnchorComponent.DisableAnchor = false;

        }



        // We are done

        this.m_IsDone = true;

    }

}
