using UnityEngine;

/// <summary>
/// Whether or not an object that is able to transform can be currently transformed, and where they end up after being transformed.
/// </summary>
public static class TransformationHelper
{
    /// <summary>
    /// This radius is used both for stack children that fail to attach to the new stack and for a
    /// created object that is dropped on the floor.
    /// </summary>
    private const float POST_TRANSFORMATION_STACK_CHILD_SPAWN_RADIUS = 5f;

    /// <summary>
    /// Returns true if the object is currently able to be transformed for every action type in the data. This includes checking whether or not an action is currently in progress and
    /// if any children that need to be kept attatched are currently present.
    /// </summary>
    /// <param name="targetObject">The object being transformed.</param>
    /// <param name="currentData">The transformation data holding the action types the object is undergoing.</param>
    /// <param name="isReflected">If this is being checked from being reflected from one transformable object to another.</param>
    public static bool IsThisObjectCurrentlyTransformable(InteractiveObject targetObject, TransformationData currentData, bool isReflected = false)
    {
        // Every action type must pass, so one failing type blocks the whole transformation; an
        // empty list returns true.
        for (int h = 0; h < currentData.ActionTypes.Count; h++)
        {
            if (!IsThisObjectCurrentlyTransformable(targetObject, currentData.ActionTypes[h], isReflected))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Returns true if the object is currently able to be transformed. This includes checking whether or not an action is currently in progress and
    /// if any children that need to be kept attatched are currently present.
    /// </summary>
    /// <param name="targetObject">The object being transformed.</param>
    /// <param name="actionType">The type of action the object is undergoing.</param>
    /// <param name="isReflected">If this is being checked from being reflected from one transformable object to another.</param>
    public static bool IsThisObjectCurrentlyTransformable(InteractiveObject targetObject, GameEnums.eActionType actionType, bool isReflected = false)
    {
        //base check: are we currently transforming?
        bool isObjectStillTransformable = true;
        // An object without a TransformationComponent is treated as not currently transforming.
        TransformationComponent transformationComponent = targetObject.GetInteractiveComponent<TransformationComponent>();
        if (transformationComponent != null)
        {
            isObjectStillTransformable = !transformationComponent.IsCurrentlyTransforming;
        }

        //if we are a stackable, we need to see if we are currently holding on to a child object we must keep. if so, we become non-transformable.
        if (isObjectStillTransformable && actionType == GameEnums.eActionType.NONE && targetObject.GetInteractiveComponent<StackableComponent>() != null)
        {
            isObjectStillTransformable = IsStackObjectCurrentlyTransformable(targetObject);
        }

        //if the object is currently in a characters hand, it cannot be transformed
        if (isObjectStillTransformable && targetObject.GetInteractiveComponent<InHandSpecificationsComponent>())
        {
            isObjectStillTransformable = IsCharacterHeldObjectCurrentlyTransformable(targetObject);
        }

        //if draggable, we need to see if we are currently attatched to a stack, a character hand or a surface. only then do we stay transformable.
        if (!isReflected && isObjectStillTransformable && targetObject.IsDraggable && (actionType == GameEnums.eActionType.NONE || actionType == GameEnums.eActionType.DROPPED_ON))
        {
            isObjectStillTransformable = IsObjectAttachedToAnythingCurrentlyTransformable(targetObject);
        }

        return isObjectStillTransformable;
    }

    /// <summary>
    /// Handles the placement of the new object. This includes data on the stackable component, of which this functionality is completely handled here instead of in the stack componeont.
    /// </summary>
    /// <param name="originalObject">The object to have transformed.</param>
    /// <param name="createdObject">What the base object has transformed into.</param>
    public static void TryToPlaceCreatedObject(InteractiveObject originalObject, InteractiveObject createdObject, TransformationData data = null)
    {
        // check: is our original object a stack? if it is, our new object should be added to the stack to maintain same order.
        StackableComponent parentComponent = null;
        StackableComponent childComponent = null;
        StackableComponent stackableData = originalObject.GetInteractiveComponent<StackableComponent>();
        if (stackableData != null)
        {
            // Parent and child are captured from the original before anything is detached, so the
            // new object can take the same place in the stack order.
            stackableData.GetStackableParentAndChild(true, out parentComponent, out childComponent);
        }

        //store off surface if we need to so it doesn't get destroyed
        SurfaceComponent surface = originalObject.SurfaceAnchor != null ? originalObject.SurfaceAnchor : null;
        if (surface != null)
        {
            surface.DetachObject(originalObject);
        }

        //split apart sliced group and handle stack componenet
        SliceGroupComponent sliceGroup = createdObject.GetInteractiveComponent<SliceGroupComponent>();
        // Initialize runs before the slice-group and stackable branches so the created object's
        // components are set up before StackChild or restacking touches them.
        createdObject.Initialize();
        if (sliceGroup != null)
        {
            if (parentComponent != null)
            {
                ReStackComponent(createdObject, parentComponent, childComponent);
            }
        }
        else
        {
            StackableComponent createdStackable = createdObject.GetInteractiveComponent<StackableComponent>();
            if (createdStackable != null)
            {
                //parent component calls its own stack method and includes us, so we don't want to double up on that call
                if (parentComponent != null)
                {
                    parentComponent.StackChild(createdStackable);
                }

                // The child's InteractiveObject is checked as well, because the child component
                // can still exist after its object is gone.
                if (childComponent != null && childComponent.InteractiveObject != null)
                {
                    //a child that can't be attached to the new stack is spawned nearby
                    bool isSuccessfulAttach = createdStackable.StackChild(childComponent);
                    if (!isSuccessfulAttach)
                    {
                        childComponent.InteractiveObject.Spawn(POST_TRANSFORMATION_STACK_CHILD_SPAWN_RADIUS, true);
                    }
                }

            }
        }

        //surface reattachment


        bool wasAttachSuccessful = false;
        if (surface != null)
        {
            // The && short-circuit means AttachObject is only tried when the surface accepts the
            // new object; a refused object falls through to the floor drop.
            wasAttachSuccessful = surface.IsInteractiveObjectAcceptable(createdObject, false) && surface.AttachObject(createdObject);
        }

        //if the object isn't attached to anything (and isn't a stack child due to its parent doing a SpawnInLocation within the stack), put it on the floor
        //boolean checks are layered for optimization purposes. it can be condensed into one, but then we are constantly calling stack data even if its not needed.
        if (createdObject.GetInteractiveComponent<StackableComponent>() == null || createdObject.GetInteractiveComponent<StackableComponent>().ParentStackableComponent == null)
        {
            if (!wasAttachSuccessful)
            {
                // A null data counts as permission to drop nearby; when data is given, its
                // TryPlaceSpawnNewObjectOnAttachFail flag decides, and if it is false the object
                // is left where it was created.
                if (data == null || data.TryPlaceSpawnNewObjectOnAttachFail)
                {
                    createdObject.Spawn(POST_TRANSFORMATION_STACK_CHILD_SPAWN_RADIUS, true);
                }
            }
        }
    }

    /// <summary>
    /// Checks if a stack is able to be transformed.
    /// </summary>
    private static bool IsStackObjectCurrentlyTransformable(InteractiveObject targetObject)
    {
        StackableComponent stackableComponent = targetObject.GetInteractiveComponent<StackableComponent>();

        // Cakes skip the fused and has-children rule, so a cake with children on top may still
        // transform, though the parent-attribute rule below still applies.
        if (!IsObjectCake(targetObject))
        {
            if (stackableComponent.IsFusedByOthers || stackableComponent.ChildStackableComponents.Count > 0)
            {
                return false;
            }
        }

        //if we ARE a child, we need to have an "allow can stack transform" value active
        if (stackableComponent.ParentStackableComponent != null && !stackableComponent.ParentStackableComponent.InteractiveObject.Attributes.Contains(GameEnums.eAttributes.STACK_TRANSFORMABLE_ON))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Checks if an object is in a characters hand and is able to be transformed.
    /// </summary>
    /// <param name="targetObject">The object being held.</param>
    private static bool IsCharacterHeldObjectCurrentlyTransformable(InteractiveObject targetObject)
    {
        InHandSpecificationsComponent inHandComponent = targetObject.GetInteractiveComponent<InHandSpecificationsComponent>();
        // Any hands manager being set counts as held; the component itself is assumed present
        // because the caller already found it.
        if (inHandComponent.CurrentCharacterHandsManager != null)
        {
            return false;
        }

        return true;
    }
    
    /// <summary>
    /// Returns true when the object is a stack child, held by a character, or anchored to a
    /// surface; any one of them is enough.
    /// </summary>
    private static bool IsObjectAttachedToAnythingCurrentlyTransformable(InteractiveObject targetObject)
    {
        bool areWeAStackChild = false;
        bool isWeHeldByACharacter = false;
        bool isWeOnASurface = false;

        StackableComponent stackableComponent = targetObject.GetInteractiveComponent<StackableComponent>();
        InHandSpecificationsComponent inHandSpecificationsComponent = targetObject.GetInteractiveComponent<InHandSpecificationsComponent>();

        if (stackableComponent != null && stackableComponent.ParentStackableComponent != null)
        {
            areWeAStackChild = true;
        }
        if (inHandSpecificationsComponent != null && inHandSpecificationsComponent.CurrentCharacterHandsManager != null)
        {
            isWeHeldByACharacter = true;
        }
        if (targetObject.SurfaceAnchor != null)
        {
            isWeOnASurface = true;
        }

        return areWeAStackChild || isWeHeldByACharacter || isWeOnASurface;
    }

    /// <summary>
    /// Calls Initialize again on an object the caller has already initialized, then hands the
    /// parent and child to the slice group so it can rebuild the stack around its pieces.
    /// </summary>
    private static void ReStackComponent(InteractiveObject newObject, StackableComponent parentComponent, StackableComponent childComponent)
    {
        if (newObject != null)
        {
            newObject.Initialize();

            SliceGroupComponent newSliceComponent = newObject.GetInteractiveComponent<SliceGroupComponent>();
            if (newSliceComponent != null && parentComponent != null)
            {
                newSliceComponent.RestackLoadedObjects(parentComponent, childComponent);

            }
        }
    }

    private static bool IsObjectCake(InteractiveObject testObject)
    {
        return testObject.GetInteractiveComponent<CakeTransformationComponent>() != null;
    }
}
