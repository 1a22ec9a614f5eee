/*
 * Handles dropping a character onto objects that carry character animation anchors. While the
 * character is dragged, it starts an anchor preview on an object the character's raycasts hit. If
 * no preview runs, it refreshes arrow hints over anchors in range at most once per interval, and
 * otherwise it stops them. On drop it stops every hint and asks the first acceptable anchor to
 * process a DROPPED_ON action, raising the success callback when that anchor accepts. The hint
 * methods share the list of anchors that are showing hints.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterToItemInteractionSolver : BaseInteractionSolver
{
    /// <summary>
    /// Time.time of the last hint refresh. Setting it back to 0 lets the next drag frame refresh at
    /// once, because Time.time minus 0 is already past the interval.
    /// </summary>
    private float m_LastTimeUpdatedArrowHint = 0.0f;
    private float UPDATE_ARROW_HINT_INTERVAL = 0.33f;

    /// <summary>
    /// Anchors whose ActivityArrowHint this solver started and has not yet stopped.
    /// </summary>
    private List<CharacterAnimationAnchorComponent> m_PlayingArrowHintAnimationAnchorComponents = new List<CharacterAnimationAnchorComponent>();
    /// <summary>
    /// Buffer reused by GetInteractiveComponentsNonAlloc, so the hint scan doesn't allocate a new
    /// list for each nearby object.
    /// </summary>
    private List<CharacterAnimationAnchorComponent> m_CachedAnimationAnchorListForCalculations = new List<CharacterAnimationAnchorComponent>();

    public override void CleanUp()
    {
        base.CleanUp();

        m_PlayingArrowHintAnimationAnchorComponents.Clear();
        m_PlayingArrowHintAnimationAnchorComponents = null;

        m_CachedAnimationAnchorListForCalculations.Clear();
        m_CachedAnimationAnchorListForCalculations = null;
    }

    public override SolverOutput ProcessObjectDragged(SolverInput solverInput)
    {
        InteractiveObject targetObject = solverInput.m_TargetInteractionData.m_InteractiveObject;
        InteractiveObject otherObject = solverInput.m_SelectedNearbyInteractionData.m_InteractiveObject;
        SolverOutput solverOutput = null;

        CharacterComponent draggedObjectCharacterComponent = targetObject.GetInteractiveComponent<CharacterComponent>();
        // If another solver has already acted on this drag, no preview starts, but the hint logic
        // below still runs.
        if (!solverInput.m_HasOtherSolverAlreadyPerformedAction)
        {
            if (IsObjectInteractableWithOther(targetObject, otherObject))
            {
                // A preview starts only when the other object is among the character's raycast
                // hits, and only for the first anchor on it that accepts the character.
                if (InteractionDataHelper.ContainsInteractiveObject(draggedObjectCharacterComponent.CharacterRaycastDatas, otherObject))
                {
                    List<CharacterAnimationAnchorComponent> allAnimationAnchors = GetCharacterAnimationAnchorComponentsFromObject(otherObject);
                    for (int i = 0; i < allAnimationAnchors.Count; i++)
                    {
                        if (allAnimationAnchors[i].IsInteractiveObjectAcceptable(targetObject, false))
                        {
                            draggedObjectCharacterComponent.StartAnimationAnchorPreview(allAnimationAnchors[i]);
                            break;
                        }
                    }
                }
            }
        }

        // A running preview wins over arrow hints: hints show only while the character previews no
        // anchor.
        if (draggedObjectCharacterComponent != null && draggedObjectCharacterComponent.PreviewAnimationAnchorComponent == null)
        {
            //Play arrow hints around object
            if (Time.time - m_LastTimeUpdatedArrowHint > UPDATE_ARROW_HINT_INTERVAL)
            {
                m_LastTimeUpdatedArrowHint = Time.time;
                // Pruning runs first and drops hints that have left the radius or have become the
                // preview. The scan then adds hints for anchors now in range.
                UpdateExistingArrowHintAroundCharacter(draggedObjectCharacterComponent);
                TryPlayArrowHintsAroundCharacter(draggedObjectCharacterComponent);
            }
        }
        else
        {
            //Stop all arrow hints
            StopAllArrowHints();
            // Resetting the timestamp lets hints refresh on the first frame after the preview
            // ends, with no wait for the interval.
            m_LastTimeUpdatedArrowHint = 0;
        }

        if (solverOutput == null)
        {
            solverOutput = new SolverOutput(false, null, GameEnums.eSolverOutputMovementType.INTERACTION_MANAGER_MOVE);
        }

        return solverOutput;
    }

    public override SolverOutput CompleteObjectInteraction(SolverInput solverInput)
    {
        InteractiveObject otherObject = solverInput.m_SelectedNearbyInteractionData.m_InteractiveObject;
        InteractiveObject targetObject = solverInput.m_TargetInteractionData.m_InteractiveObject;
        CharacterComponent draggedObjectCharacterComponent = targetObject.GetInteractiveComponent<CharacterComponent>();

        SolverOutput solverOutput = null;
        StopAllArrowHints();
        m_LastTimeUpdatedArrowHint = 0;

        if (!solverInput.m_HasOtherSolverAlreadyPerformedAction && draggedObjectCharacterComponent != null)
        {
            List<CharacterAnimationAnchorComponent> allAnimationAnchors = solverInput.m_SelectedNearbyInteractionData.m_InteractiveObject.GetInteractiveComponents<CharacterAnimationAnchorComponent>();
            for (int i = 0; i < allAnimationAnchors.Count; i++)
            {
                // For a statically spawned target, the first anchor that can't activate at scene
                // load ends the search with a failed, manager-moved result.
                if (solverInput.m_IsTargetObjectStaticSpawned && !allAnimationAnchors[i].CanActivateAtSceneLoad)
                {
                    solverOutput = new SolverOutput(false, null, GameEnums.eSolverOutputMovementType.INTERACTION_MANAGER_MOVE);
                    break;
                }

                // An anchor the character was ejected from ends the whole search as a failure; it
                // is not just skipped.
                if (draggedObjectCharacterComponent.EjectedFromAnimationAnchors.Contains(allAnimationAnchors[i]))
                {
                    solverOutput = new SolverOutput(false, null, GameEnums.eSolverOutputMovementType.INTERACTION_MANAGER_MOVE);
                    break;
                }

                if (allAnimationAnchors[i].IsInteractiveObjectAcceptable(targetObject, false))
                {
                    //If it was the nearest object to the character - or the target object was static spawned
                    if (InteractionDataHelper.ContainsInteractiveObject(draggedObjectCharacterComponent.CharacterRaycastDatas, otherObject) || (solverInput.m_IsTargetObjectStaticSpawned && allAnimationAnchors[i].Character == null))
                    {
                        bool processResult = allAnimationAnchors[i].ProcessInteraction(targetObject, GameEnums.eActionType.DROPPED_ON);
                        // The output keeps whatever the last anchor tried produced. A rejected
                        // ProcessInteraction leaves a false SOLVER_MOVE result unless a later
                        // anchor overwrites it.
                        solverOutput = new SolverOutput(processResult, null, GameEnums.eSolverOutputMovementType.SOLVER_MOVE);

                        if (processResult)
                        {
                            OnInteractionCompletedAndSuccessful();
                            break;
                        }
                    }
                }
            }
        }

        // Reached with no output when another solver acted, when there is no character component,
        // or when no anchor matched.
        if (solverOutput == null)
        {
            solverOutput = new SolverOutput(false, null, GameEnums.eSolverOutputMovementType.INTERACTION_MANAGER_MOVE);
        }

        return solverOutput;
    }

    /// <summary>
    /// True when the target is a character and at least one anchor on the other object accepts it.
    /// The base class uses this to rebuild the dragged-in list.
    /// </summary>
    protected override bool IsObjectInteractableWithOther(InteractiveObject targetInteractiveObject, InteractiveObject otherInteractiveObject)
    {
        CharacterComponent characterComponent = GetCharacterComponentFromObject(targetInteractiveObject);
        List<CharacterAnimationAnchorComponent> allAnimationAnchors = GetCharacterAnimationAnchorComponentsFromObject(otherInteractiveObject);

        for (int i = 0; i < allAnimationAnchors.Count; i++)
        {
            if (characterComponent != null && allAnimationAnchors[i].IsInteractiveObjectAcceptable(targetInteractiveObject, false))
            {
                return true;
            }
        }

        return false;
    }

    CharacterComponent GetCharacterComponentFromObject(InteractiveObject targetObject)
    {
        CharacterComponent returnCharacterComponent = null;
        if (targetObject != null)
        {
            returnCharacterComponent = targetObject.GetInteractiveComponent<CharacterComponent>();
        }
        return returnCharacterComponent;
    }

    List<CharacterAnimationAnchorComponent> GetCharacterAnimationAnchorComponentsFromObject(InteractiveObject targetObject)
    {
        List<CharacterAnimationAnchorComponent> returnAnimationAnchors = null;
        if (targetObject != null)
        {
            returnAnimationAnchors = targetObject.GetInteractiveComponents<CharacterAnimationAnchorComponent>();
        }
        return returnAnimationAnchors;
    }

    void StopAllArrowHints()
    {
        for (int i = 0; i < m_PlayingArrowHintAnimationAnchorComponents.Count; i++)
        {
            m_PlayingArrowHintAnimationAnchorComponents[i].ActivityArrowHint.StopHint();;
        }

        m_PlayingArrowHintAnimationAnchorComponents.Clear();
    }

    void TryPlayArrowHintsAroundCharacter(CharacterComponent characterComponent)
    {
        // Only objects inside the character's activity-arrow-hint radius are scanned.
        List<InteractiveObject> interactionDataWithinRadius = characterComponent.CharacterRadiusHandler.InteractionDatasWithinRadius(GameEnums.eCharacterNotificationRadiusType.ACTIVITY_ARROW_HINT);
        for (int i = 0; i < interactionDataWithinRadius.Count; i++)
        {
            interactionDataWithinRadius[i].GetInteractiveComponentsNonAlloc<CharacterAnimationAnchorComponent>(m_CachedAnimationAnchorListForCalculations);
            for (int j = 0; j < m_CachedAnimationAnchorListForCalculations.Count; j++)
            {
                CharacterAnimationAnchorComponent animationAnchor = m_CachedAnimationAnchorListForCalculations[j];
                // Skips null anchors, anchors that refuse the character, the anchor being
                // previewed and anchors already hinting, so each anchor plays at most one hint.
                if (animationAnchor != null && animationAnchor.CanPlayActivityArrowHint(characterComponent) && characterComponent.PreviewAnimationAnchorComponent != animationAnchor && !m_PlayingArrowHintAnimationAnchorComponents.Contains(animationAnchor))
                {
                    animationAnchor.ActivityArrowHint.PlayHint(characterComponent.CharacterName);
                    m_PlayingArrowHintAnimationAnchorComponents.Add(animationAnchor);
                }
            }
        }
    }

    public void UpdateExistingArrowHintAroundCharacter(CharacterComponent characterComponent)
    {
        // The loop walks backwards because matching entries are removed inside it.
        for (int i = m_PlayingArrowHintAnimationAnchorComponents.Count - 1; i >= 0; i--)
        {
            CharacterAnimationAnchorComponent arrowHintAnimationAnchor = m_PlayingArrowHintAnimationAnchorComponents[i];
            // A hint stops when its anchor has become the preview, or when its object's position
            // has left the notice radius.
            if ( (characterComponent.PreviewAnimationAnchorComponent != null && characterComponent.PreviewAnimationAnchorComponent == arrowHintAnimationAnchor) || 
                !characterComponent.CharacterRadiusHandler.IsPointWithinNoticeRadius(arrowHintAnimationAnchor.InteractiveObject.transform.position, GameEnums.eCharacterNotificationRadiusType.ACTIVITY_ARROW_HINT) )
            {
                arrowHintAnimationAnchor.ActivityArrowHint.StopHint();
                m_PlayingArrowHintAnimationAnchorComponents.Remove(arrowHintAnimationAnchor);
            }
        }
    }
}
