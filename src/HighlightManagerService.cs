/*
 * Tracks which interactive objects carry a hint highlight and turns highlights on and off through
 * each object's VisualBehaviourComponent. SetCustomHighlightOnObject highlights one target, and
 * optionally its child interactive objects, with a chosen visual type, or takes that highlight
 * away again. SetTransformationHighlightWithObject highlights every interactable object in the
 * rooms currently seen that can transform with a given object, and on deactivation switches off
 * every recorded object. Both methods share one list, so clearing the transformation highlights
 * also switches off and forgets custom highlights. After CleanUp, Init must run before any further
 * highlight call.
 */
using System.Collections.Generic;
using UnityEngine;

public class HighlightManagerService : MonoBehaviour
{
    /// <summary>
    /// Objects whose highlight this service turned on. The list is used to skip objects already
    /// highlighted and to know what to switch off later. Every entry is added only after a
    /// VisualBehaviourComponent was found on it.
    /// </summary>
    private List<InteractiveObject> m_TransformationHighlightedObjects = new List<InteractiveObject>();

    /// <summary>
    /// Empties and drops the list when the component is destroyed. The null check keeps this from
    /// throwing when CleanUp has already run.
    /// </summary>
    private void OnDestroy()
    {
        if (m_TransformationHighlightedObjects != null)
        {
            m_TransformationHighlightedObjects.Clear();
            m_TransformationHighlightedObjects = null;
        }
    }

    /// <summary>
    /// Recreates the list only when CleanUp or OnDestroy has nulled it, so calling Init on a live
    /// service keeps the existing entries.
    /// </summary>
    public void Init()
    {
        if (m_TransformationHighlightedObjects == null)
        {
            m_TransformationHighlightedObjects = new List<InteractiveObject>();
        }
    }

    public void CleanUp()
    {
        m_TransformationHighlightedObjects.Clear();
        // Any highlight call after this throws until Init is called again, since the list is null.
        m_TransformationHighlightedObjects = null;
    }

    /// <summary>
    /// Has three outcomes: activate; deactivate while the target is dragged, which leaves a DEFAULT
    /// hint showing; and deactivate otherwise, which turns the highlight fully off. A null target,
    /// or a target without a VisualBehaviourComponent, leaves everything unchanged.
    /// </summary>
    public void SetCustomHighlightOnObject(bool isActivated,
        InteractiveObject targetObject, 
        InteractiveObjectHighlight.eHighlightType highlightVisualType = InteractiveObjectHighlight.eHighlightType.DEFAULT, 
        bool hightlightChildren = true)
    {
        if (targetObject == null)
        {
            return;
        }
        VisualBehaviourComponent visualBehaviourComponent = targetObject.GetInteractiveComponent<VisualBehaviourComponent>();
        if (visualBehaviourComponent != null)
        {
            if (isActivated == true)
            {
                // Highlights again when the target isn't recorded yet or when the requested type
                // differs from its current one. For example, a recorded target already showing
                // DEFAULT and asked for DEFAULT again is skipped, but the same target asked for
                // another type is redone. With a null list, only a type change gets through.
                if ((m_TransformationHighlightedObjects != null && !m_TransformationHighlightedObjects.Contains(targetObject)) || visualBehaviourComponent.HighlightType != highlightVisualType)
                {
                    visualBehaviourComponent.SetHighLightMode(true, GameEnums.eVisualHighlightType.HIGHLIGHT_HINT, highlightVisualType);
                    if (hightlightChildren)
                    {
                        List<InteractiveObject> children = InteractiveObjectHelper.GetAllChildInteractiveObjects(targetObject,
                        false);
                        if (children != null)
                        {
                            // Null children are skipped, and only children that have their own
                            // visual component are highlighted and recorded.
                            for (int dropZoneIndex = 0; dropZoneIndex < children.Count; dropZoneIndex++)
                            {
                                if (children[dropZoneIndex] != null && children[dropZoneIndex] != this)
                                {
                                    VisualBehaviourComponent visualComponent = children[dropZoneIndex].GetInteractiveComponent<VisualBehaviourComponent>();
                                    if (visualComponent != null)
                                    {
                                        visualComponent.SetHighLightMode(true, GameEnums.eVisualHighlightType.HIGHLIGHT_HINT, highlightVisualType);

                                        // Each child is recorded so that a later deactivation, or
                                        // SetTransformationHighlightWithObject(false), switches it
                                        // off again.
                                        m_TransformationHighlightedObjects.Add(children[dropZoneIndex]);
                                    }
                                }
                            }
                        }
                    }
                    // The Contains check stops the target from being added a second time when the
                    // branch was entered only because the type changed.
                    if (m_TransformationHighlightedObjects != null && !m_TransformationHighlightedObjects.Contains(targetObject))
                    {
                        m_TransformationHighlightedObjects.Add(targetObject);
                    }
                }
            }

            else if (targetObject.IsDragged == true)
            {

                // While the object is dragged, a deactivation keeps a DEFAULT hint visible instead
                // of switching it off. The object is still removed from the list, so a later
                // transformation clear won't turn that hint off.
                visualBehaviourComponent.SetHighLightMode(true, GameEnums.eVisualHighlightType.HIGHLIGHT_HINT, InteractiveObjectHighlight.eHighlightType.DEFAULT);
                if (hightlightChildren)
                {
                    List<InteractiveObject> children = InteractiveObjectHelper.GetAllChildInteractiveObjects(targetObject,
                    false);
                    for (int dropZoneIndex = 0; dropZoneIndex < children.Count; dropZoneIndex++)
                    {
                        if (children != null && children[dropZoneIndex] != this)
                        {
                            VisualBehaviourComponent visualComponent = children[dropZoneIndex].GetInteractiveComponent<VisualBehaviourComponent>();
                            if (visualComponent != null)
                            {
                                visualComponent.SetHighLightMode(true, GameEnums.eVisualHighlightType.HIGHLIGHT_HINT, InteractiveObjectHighlight.eHighlightType.DEFAULT);
                                // Children get the same DEFAULT hint and are dropped from the list
                                // like their parent.
                                m_TransformationHighlightedObjects.Remove(children[dropZoneIndex]);
                            }
                        }
                    }
                }
                m_TransformationHighlightedObjects.Remove(targetObject);
            }
            else
            {
                // Not dragged: the highlight goes fully off, with NONE as the highlight kind.
                visualBehaviourComponent.SetHighLightMode(false, GameEnums.eVisualHighlightType.NONE, InteractiveObjectHighlight.eHighlightType.DEFAULT);
                if (hightlightChildren)
                {
                    List<InteractiveObject> children = InteractiveObjectHelper.GetAllChildInteractiveObjects(targetObject,
                    false);
                    if (children != null)
                    {
                        for (int dropZoneIndex = 0; dropZoneIndex < children.Count; dropZoneIndex++)
                        {
                            if (children[dropZoneIndex] != null && children[dropZoneIndex] != this)
                            {
                                VisualBehaviourComponent visualComponent = children[dropZoneIndex].GetInteractiveComponent<VisualBehaviourComponent>();
                                if (visualComponent != null)
                                {
                                    visualComponent.SetHighLightMode(false, GameEnums.eVisualHighlightType.NONE, InteractiveObjectHighlight.eHighlightType.DEFAULT);
                                    m_TransformationHighlightedObjects.Remove(children[dropZoneIndex]);
                                }
                            }
                        }
                    }
                }
                // Remove does nothing when the object isn't in the list, so deactivating an object
                // that was never highlighted is harmless.
                if (m_TransformationHighlightedObjects != null)
                {
                    m_TransformationHighlightedObjects.Remove(targetObject);
                }
            }
        }
    }

    /// <summary>
    /// On activation, scans the objects in the rooms currently seen. It highlights each one that
    /// has transformation and visual components, isn't already recorded, isn't a trash can, is
    /// interactable, and accepts the target through DROPPED_ON or DRAG_OVER. On deactivation, it
    /// switches off everything recorded and empties the list.
    /// </summary>
    public void SetTransformationHighlightWithObject(bool isActivated, InteractiveObject targetObject)
    {
        // targetObject must not be null, because it is dereferenced here before any check.
        TransformationComponent targetObjectTransformationComponent = targetObject.GetInteractiveComponent<TransformationComponent>();

        if (isActivated == true)
        {
            List<InteractiveObject> objects = GameServices.Instance.InteractiveObjectManagerService.GetInteractiveObjectsInCurrentlySeenRooms();

            // The target itself is excluded, so it is never highlighted as its own transformation
            // partner.
            objects.RemoveAll(x => x == targetObject);

            for (int iteratedObjectIndex = 0; iteratedObjectIndex < objects.Count; iteratedObjectIndex++)
            {
                TransformationComponent transformationComponent = objects[iteratedObjectIndex].GetInteractiveComponent<TransformationComponent>();
                VisualBehaviourComponent visualBehaviourComponent = objects[iteratedObjectIndex].GetInteractiveComponent<VisualBehaviourComponent>();
                // Skipping recorded objects leaves a custom highlight's visual type untouched and
                // keeps entries unique.
                if (transformationComponent != null &&
                    visualBehaviourComponent != null &&
                    !m_TransformationHighlightedObjects.Contains(objects[iteratedObjectIndex]) &&
                    objects[iteratedObjectIndex].GetInteractiveComponent<TrashCanComponent>() == null &&
                    objects[iteratedObjectIndex].IsInteractable == true)
                {
                    // Either action type is enough; an object that accepts the target only on
                    // DRAG_OVER still lights up.
                    if (transformationComponent.IsTransformationPossible(targetObjectTransformationComponent, GameEnums.eActionType.DROPPED_ON) ||
                        transformationComponent.IsTransformationPossible(targetObjectTransformationComponent, GameEnums.eActionType.DRAG_OVER))
                    {
                        visualBehaviourComponent.SetHighLightMode(true, GameEnums.eVisualHighlightType.HIGHLIGHT_HINT, InteractiveObjectHighlight.eHighlightType.DEFAULT);

                        m_TransformationHighlightedObjects.Add(objects[iteratedObjectIndex]);
                    }
                }
            }
        }
        else
        {
            for (int highlightedGameObjectIndex = 0; highlightedGameObjectIndex < m_TransformationHighlightedObjects.Count; highlightedGameObjectIndex++)
            {
                // Null entries are skipped but still removed by the Clear below.
                if (m_TransformationHighlightedObjects[highlightedGameObjectIndex] != null)
                {
                    VisualBehaviourComponent visualBehaviourComponent = m_TransformationHighlightedObjects[highlightedGameObjectIndex].GetInteractiveComponent<VisualBehaviourComponent>();

                    // No null check is needed here, because every entry had a
                    // VisualBehaviourComponent when it was added.
                    visualBehaviourComponent.SetHighLightMode(false, GameEnums.eVisualHighlightType.NONE, InteractiveObjectHighlight.eHighlightType.DEFAULT);
                }
            }
            m_TransformationHighlightedObjects.Clear();
        }
    }

}
