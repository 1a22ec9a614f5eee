/*
 * Resolves an item being dragged over and dropped on characters. StartObjectInteraction detaches
 * the item from any character's hands. ProcessObjectDragged, run during the drag for the selected
 * nearby object, tries the character's own DRAG_OVER interaction first, then an animation-anchor
 * hint, a compatible-clothing hint, an incompatible-clothing hint, and otherwise stops hints and
 * spreads arrow hints to acceptable characters on the current floor. CompleteObjectInteraction
 * clears clothing hints, runs DROPPED_ON and, when the last nearby candidate fails, may destroy a
 * self-destroying customization item. The list of CharacterClothingHintHandler objects is shared
 * across calls, and handlers remove themselves from it through OnCleanedUp.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

public class ItemToCharacterInteractionSolver : BaseInteractionSolver
{
    #region Members

    /// <summary>
    /// Holds at most one handler per character type, as checked by
    /// ContainsClothingHintHandlerOfType; entries leave only through
    /// OnCharacterClothingHintHandlerCleanedUp.
    /// </summary>
    private List<CharacterClothingHintHandler> m_CharacterClothingHintHandlers = new List<CharacterClothingHintHandler>();

    #endregion
    #region Public

    public ItemToCharacterInteractionSolver() : base()
    { }

    /// <summary>
    /// When the item sits in a character's hands, that hands manager is told it was removed and the
    /// link is cleared before the drag goes on.
    /// </summary>
    public override void StartObjectInteraction(SolverInput solverInput)
    {
        InteractiveObject interactiveObject = solverInput.m_TargetInteractionData.m_InteractiveObject;

        InHandSpecificationsComponent inHandSpecificationsComponent = interactiveObject.GetInteractiveComponent<InHandSpecificationsComponent>();
        if (inHandSpecificationsComponent != null && inHandSpecificationsComponent.CurrentCharacterHandsManager != null)
        {
            inHandSpecificationsComponent.CurrentCharacterHandsManager.OnObjectRemovedFromHand(interactiveObject);
            inHandSpecificationsComponent.SetCurrentCharacterHandsManager(null);
        }
    }
    /// <summary>
    /// The if/else-if chain below sets priority: a successful DRAG_OVER on the character wins, then
    /// the anchor hint, then compatible clothing, then incompatible clothing. Only the final else
    /// returns false and may add arrow hints.
    /// </summary>
    public override SolverOutput ProcessObjectDragged(SolverInput solverInput)
    {
        InteractiveObject interactiveObject = solverInput.m_TargetInteractionData.m_InteractiveObject;
        InteractionData nearbyObjectData = solverInput.m_SelectedNearbyInteractionData;

        // The nearby object may have no CharacterComponent; each branch checks for null, and
        // ProcessInteraction returns false for null.
        CharacterComponent characterComponent = nearbyObjectData.m_InteractiveObject.GetInteractiveComponent<CharacterComponent>();
        SolverOutput returnValue = null;
        bool isInteractionSuccess = false;

        CharacterCustomizationTransformationComponent characterCustomizationTransformationComponent = interactiveObject.GetInteractiveComponent<CharacterCustomizationTransformationComponent>();

        List<InteractionData> allNearbyInteractionDatas = solverInput.m_AllNearbyInteractionDatas;

        // ClothingHints 
        CharacterCustomizationComponent characterCustomizationComponent = interactiveObject.GetInteractiveComponent<CharacterCustomizationComponent>();

        // We check if another solver has processed interaction for target interactive object.
        if (solverInput.m_HasOtherSolverAlreadyPerformedAction)
        {
            // We need to stop currently playing drag hints (if there are any), because another solver has performed action.
            if (m_DraggedInHintObject != null && solverInput.m_PerformedActionSolver != this)
            {
                StopDraggedInHint(interactiveObject);
            }
        }
        else
        {
            // We process it as normal.
            isInteractionSuccess = ProcessInteraction(interactiveObject, characterComponent, GameEnums.eActionType.DRAG_OVER);

            if (isInteractionSuccess)
            {
                returnValue = new SolverOutput(true);
            }
            else
            {
                // Animation anchors hints.
                CharacterAnimationAnchorComponent characterAnimationAnchorComponent = interactiveObject.GetInteractiveComponent<CharacterAnimationAnchorComponent>();

                // Animators anchors hint
                if (characterAnimationAnchorComponent != null && characterComponent != null && characterAnimationAnchorComponent.IsInteractiveObjectAcceptable(nearbyObjectData.m_InteractiveObject, false))
                {
                    // The anchor accepts this character, so the dragged-in hint is moved onto it.
                    UpdatedDraggedInHintObject(interactiveObject, nearbyObjectData.m_InteractiveObject, false);
                    returnValue = new SolverOutput(true);
                }
                // ClothingHints (transformation)
                else if(characterCustomizationComponent != null && characterComponent != null && characterComponent.IsCustomizationAcceptable(characterCustomizationComponent))
                {
                    UpdatedDraggedInHintObject(interactiveObject, nearbyObjectData.m_InteractiveObject, false);
                    returnValue = new SolverOutput(true);

                    // A character that directly accepts the clothing takes over, so this item's
                    // arrow hints are withdrawn; handlers it was the last component of stop and
                    // clean up.
                    TryRemoveFromCharacterClothingHintHandlers(characterCustomizationComponent);
                }
                // Clothing Hints (incompatible clothing)
                else if (characterCustomizationComponent != null && characterComponent != null && characterCustomizationTransformationComponent != null)
                {
                    // We stop hints that are playing when dragged object that is not hovering.
                    if (m_DraggedInHintObject != null && !m_DraggedInObjects.Contains(m_DraggedInHintObject))
                    {
                        // A hint left on an object that is no longer hovered is stopped before the
                        // incompatible hint plays.
                        StopDraggedInHint(interactiveObject);
                    }
                    // The component remembers this character; the final else below stops the hint
                    // once that character is no longer among the nearby objects.
                    characterCustomizationTransformationComponent.PlayIncompatibleClothingHint(characterComponent);
                    returnValue = new SolverOutput(true);

                    TryRemoveFromCharacterClothingHintHandlers(characterCustomizationComponent);
                }
                else
                {
                    // We stop hints that are playing when dragged object that is not hovering.
                    if (m_DraggedInHintObject != null && !m_DraggedInObjects.Contains(m_DraggedInHintObject))
                    {
                        StopDraggedInHint(interactiveObject);
                    }

                    // If clothing customization is not acceptable, we stop clothing transformation hint from playing if it was playing before.
                    if (characterCustomizationTransformationComponent != null && characterCustomizationTransformationComponent.IncompatibleCharacterComponent != null
                        && allNearbyInteractionDatas != null && !InteractionDataHelper.ContainsInteractiveObject(allNearbyInteractionDatas,
                        characterCustomizationTransformationComponent.IncompatibleCharacterComponent.InteractiveObject))
                    {
                        // The incompatible hint stops only when the remembered character is absent
                        // from every nearby interaction data, not just from the selected one.
                        characterCustomizationTransformationComponent.StopIncompatibleClothingHint();
                    }

                    returnValue = new SolverOutput(false);

                    if (characterCustomizationComponent != null)
                    {
                        // If current solver has performed drag over animated action => we update character clothing hint handlers.
                        // If this solver is currently processing drag over and some other solver has performed action (this could happen only if interaction data order was changed in interaction manager).
                        // => we do not update character clothing hint handlers. 
                        if(!solverInput.m_HasOtherSolverAlreadyPerformedAction
                            || solverInput.m_HasOtherSolverAlreadyPerformedAction && solverInput.m_PerformedActionSolver != this)
                        {
                            // With nothing accepting the item, each acceptable character on the
                            // floor gets an arrow hint showing where the clothing can go.
                            TryAddToCharacterClothingHintHandlers(characterCustomizationComponent);
                        }
                    }
                }
            }
        }

        // Only the branch where another solver acted leaves returnValue null; it is reported as
        // false.
        if(returnValue == null)
        {
            returnValue = new SolverOutput(false);
        }

        return returnValue;
    }
    /// <summary>
    /// Hints are cleared before the drop is judged, so none stays on after release whatever the
    /// outcome.
    /// </summary>
    public override SolverOutput CompleteObjectInteraction(SolverInput solverInput)
    {
        InteractiveObject interactiveObject = solverInput.m_TargetInteractionData.m_InteractiveObject;
        InteractionData nearbyObjectData = solverInput.m_SelectedNearbyInteractionData;

        CharacterComponent characterComponent = nearbyObjectData.m_InteractiveObject.GetInteractiveComponent<CharacterComponent>();
        SolverOutput returnValue = null;
        bool isInteractionSuccess = false;

        CharacterCustomizationTransformationComponent characterCustomizationTransformationComponent = interactiveObject.GetInteractiveComponent<CharacterCustomizationTransformationComponent>();
        CharacterCustomizationComponent characterCustomizationComponent = interactiveObject.GetInteractiveComponent<CharacterCustomizationComponent>();
        List<InteractionData> allNearbyInteractionDatas = solverInput.m_AllNearbyInteractionDatas;

        // We stop incompatible clothing hints.
        if (characterCustomizationTransformationComponent != null)
        {
            characterCustomizationTransformationComponent.StopIncompatibleClothingHint();
        }

        // Clothing Hints
        if(characterCustomizationComponent != null)
        {
            // Every handler drops this item, and handlers left with no components hide their hints
            // and clean up.
            TryRemoveFromCharacterClothingHintHandlers(characterCustomizationComponent);
        }

        // We check if another solver has processed interaction for target interactive object.
        if (solverInput.m_HasOtherSolverAlreadyPerformedAction)
        {
            // We need to stop currently playing drag hints (if there are any), because another solver has performed action.
            if (m_DraggedInHintObject != null && solverInput.m_PerformedActionSolver != this)
            {
                StopDraggedInHint(interactiveObject);
            }
        }
        else
        {
            // A static-spawned target that is not being reset by the drag reset service skips the
            // interaction and reports false.
            if (solverInput.m_IsTargetObjectStaticSpawned && !GameServices.Instance.ResetDragService.ObjectsInDragReset.Contains(interactiveObject))
            {
                returnValue = new SolverOutput(false);
            }
            else
            {
                // We process it as normal.
                isInteractionSuccess = ProcessInteraction(interactiveObject, characterComponent, GameEnums.eActionType.DROPPED_ON);
            }
        }

        // isInteractionSuccess becomes true only when DROPPED_ON was processed and the character
        // returned true.
        if (isInteractionSuccess)
        {
            // Object is destroyed inside of process interaction (if there is need to be), we need to call StopMovement() to stop solvers from moving it (eg. ReturnedHomeSolver).
            if(interactiveObject != null)
            {
                interactiveObject.StopMovement();
            }

            OnInteractionCompletedAndSuccessful();
            // SOLVER_MOVE marks that this solver handles the item's movement after the successful
            // drop.
            returnValue = new SolverOutput(true, null, GameEnums.eSolverOutputMovementType.SOLVER_MOVE);
        }
        else
        {
            returnValue = new SolverOutput(false);

            // If we are checking last nearby characters and they failed to interact with target object, lets let solver give item new behavior.
            if (allNearbyInteractionDatas.IndexOf(nearbyObjectData) >= allNearbyInteractionDatas.Count - 1)
            {
                if (!solverInput.m_HasOtherSolverAlreadyPerformedAction && characterCustomizationComponent != null && characterCustomizationComponent.SelfDestroyOnDragEndNoAttach)
                {
                    // The item is destroyed rather than left unattached, and the output reports
                    // true because the drop was dealt with.
                    interactiveObject.StartDestruction(false);
                    returnValue = new SolverOutput(true);
                }
            }
        }

        return returnValue;
    }
    /// <summary>
    /// Plays the transformation hint on both sides, the dragged item and the hinted object, each
    /// told about the other; either side may lack a TransformationComponent.
    /// </summary>
    protected override void PlayDraggedInHint(InteractiveObject draggedInteractiveObject)
    {
        base.PlayDraggedInHint(draggedInteractiveObject);

        TransformationComponent draggedObjectTransformationComponent = GetTransformationComponentFromObject(draggedInteractiveObject);
        TransformationComponent droppedOverObjectTransformationComponent = GetTransformationComponentFromObject(m_DraggedInHintObject);

        if (draggedObjectTransformationComponent != null)
        {
            draggedObjectTransformationComponent.PlayDropppedOnTransformationHintAsDraggedObject(droppedOverObjectTransformationComponent);
        }

        if (droppedOverObjectTransformationComponent != null)
        {
            droppedOverObjectTransformationComponent.PlayDropppedOnTransformationHintAsReceiver(draggedObjectTransformationComponent);
        }
    }
    /// <summary>
    /// Stops the receiver side first, then the dragged side, and clears m_DraggedInHintObject only
    /// at the end.
    /// </summary>
    protected override void StopDraggedInHint(InteractiveObject draggedInteractiveObject)
    {
        base.StopDraggedInHint(draggedInteractiveObject);

        TransformationComponent draggedObjectTransformationComponent = GetTransformationComponentFromObject(draggedInteractiveObject);
        TransformationComponent droppedOverObjectTransformationComponent = GetTransformationComponentFromObject(m_DraggedInHintObject);

        if (droppedOverObjectTransformationComponent != null)
        {
            droppedOverObjectTransformationComponent.StopDroppedOnTransformationHintAsReceiver(draggedObjectTransformationComponent);
        }

        if (draggedObjectTransformationComponent != null)
        {
            draggedObjectTransformationComponent.StopDroppedOnTransformationHintAsDraggedObject(droppedOverObjectTransformationComponent);
        }

        m_DraggedInHintObject = null;
    }
    #endregion

    #region Protected

    /// <summary>
    /// Virtual so a subclass can change how a drag or drop is resolved; a null character yields
    /// false.
    /// </summary>
    protected virtual bool ProcessInteraction(InteractiveObject interactiveObject, CharacterComponent characterComponent, GameEnums.eActionType actionType)
    {
        if (characterComponent != null)
        {
            return characterComponent.ProcessInteraction(interactiveObject, actionType);
        }

        return false;
    }

    #endregion

    #region Private

    /// <summary>
    /// A null-safe lookup; a null object gives a null component.
    /// </summary>
    private TransformationComponent GetTransformationComponentFromObject(InteractiveObject targetObject)
    {
        TransformationComponent transformationComponent = null;

        if (targetObject != null)
        {
            transformationComponent = targetObject.GetInteractiveComponent<TransformationComponent>();
        }

        return transformationComponent;
    }

    // Clothing Hints
    private void TryAddToCharacterClothingHintHandlers(CharacterCustomizationComponent characterCustomizationComponent)
    {
        // Characters whose type already has a handler are skipped, and the existing handler is not
        // given this component here. Each new handler is subscribed so it leaves the list after
        // cleaning up.
        List<CharacterComponent> characters = ApplicationServices.Instance.CharactersService.GetCharactersOnCurrentFloor();
        for(int i = 0; i < characters.Count; i++)
        {
            if(!ContainsClothingHintHandlerOfType(characters[i].CharacterName)
                && CharacterClothingHintHandler.CanCreateCharacterClothingHintHanlder(characters[i], characterCustomizationComponent))
            {
                CharacterClothingHintHandler newClothingHint = new CharacterClothingHintHandler(characters[i], characterCustomizationComponent);
                newClothingHint.OnCleanedUp += OnCharacterClothingHintHandlerCleanedUp;
                m_CharacterClothingHintHandlers.Add(newClothingHint);
            }
        }
    }

    private void TryRemoveFromCharacterClothingHintHandlers(CharacterCustomizationComponent characterCustomizationComponent)
    {
        // Walks backwards because unregistering a handler's last component triggers CleanUp, whose
        // OnCleanedUp removes that handler from this list during the loop.
        for(int i = m_CharacterClothingHintHandlers.Count -1; i >= 0; i--)
        {
            m_CharacterClothingHintHandlers[i].UnregisterCahracterCustomizationComponent(characterCustomizationComponent);
        }
    }

    /// <summary>
    /// A linear scan comparing character types.
    /// </summary>
    private bool ContainsClothingHintHandlerOfType(GameEnums.eCharacters characterType)
    {
        for(int i = 0; i < m_CharacterClothingHintHandlers.Count; i++)
        {
            if (m_CharacterClothingHintHandlers[i].CharacterType == characterType)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Called from a handler's CleanUp, keeping the list in step with live handlers.
    /// </summary>
    private void OnCharacterClothingHintHandlerCleanedUp(CharacterClothingHintHandler characterClothingHintHandler)
    {
        m_CharacterClothingHintHandlers.Remove(characterClothingHintHandler);
    }

    #endregion
}
