/*
 * Finds interactive objects along a ray or around a point on the interactable layer, using buffers
 * the caller supplies so no arrays are allocated per call. The ray variant sphere-casts, sorts the
 * hits nearest-first, can stop at the first interaction blocker that refuses the interacting
 * object, and wraps each remaining hit in a new InteractionData. The point variant overlaps a
 * sphere and returns the interactive objects that are not in an exclusion list. Both clear their
 * output list and buffer first, so results never mix with those of an earlier call.
 */
using UnityEngine;
using System.Collections.Generic;

public static class GeneralRaycastHelper
{
    public static void RaycastForInteractiveObject(InteractionData interactionData, Ray ray, RaycastHit[] raycastResults, List<InteractionData> resultDataList, float raycastRadius, float raycastLength,
        bool evaluateInteractionBlocker = false, bool keepInteractionBlockerData = false)
    {
        resultDataList.Clear();
        // Clearing the buffer leaves every slot past the new hit count null instead of holding
        // colliders from an earlier cast.
        System.Array.Clear(raycastResults, 0, raycastResults.Length);

        InteractiveObject excludedObject = interactionData.m_InteractiveObject;
        TouchEvent triggerTouchEvent = interactionData.m_TouchEvent;
        
        // The returned count is the number of hits actually written and never exceeds the buffer
        // length, so any further hits are dropped.
        int raycastNumber = Physics.SphereCastNonAlloc(ray, raycastRadius, raycastResults, raycastLength, GameConstants.LayerInfo.LayerMasks.INTERACTABLE_LAYERMASK);

        if (raycastNumber > 0)
        {   
            // The non-alloc cast does not return hits in distance order; the blocker cut-off below
            // relies on nearest-first order to mean everything in front of the blocker.
            PhysicsHelper.SortRaycastHitsBasedOnDistance(ref raycastResults, raycastNumber, ray.origin);
            
            if (evaluateInteractionBlocker == true)
            {
                for (int i = 0; i < raycastNumber; ++i)
                {
                    InteractionBlocker currentInteractionBlocker = GameServices.Instance.InteractiveObjectManagerService.GetInteractionBlocker(raycastResults[i].collider);

                    if (currentInteractionBlocker != null &&
                        currentInteractionBlocker.IsInteractiveObjectAcceptable(excludedObject) == false)
                    {
                        // Truncates the hit range at the first blocker that rejects the
                        // interacting object. Example: sorted hits A, blocker, B with the blocker
                        // at index 1 give a count of 1 (only A), or 2 when the blocker's own hit
                        // is kept.
                        raycastNumber = keepInteractionBlockerData ? i + 1 : i;
                        break;
                    }
                }
            }

            for (int raycastIndex = 0; raycastIndex < raycastNumber; ++raycastIndex)
            {
                InteractiveObject currentInteractiveObject = GameServices.Instance.InteractiveObjectManagerService.GetInteractiveObjectFromCollider(raycastResults[raycastIndex].collider);

                if (currentInteractiveObject != null &&
                    currentInteractiveObject != excludedObject)
                {
                    InteractionData interactionEventData = new InteractionData(currentInteractiveObject, triggerTouchEvent, GameEnums.eTouchState.NONE, false, false, default(Vector3), true, raycastResults[raycastIndex], false, null, false, -1.0f, -1.0f);
                    resultDataList.Add(interactionEventData);
                }
                else if (keepInteractionBlockerData == true)
                {
                    // Reached both for colliders without an interactive object and for hits on the
                    // excluded object itself; the blocker is looked up here because the earlier
                    // loop only runs when evaluateInteractionBlocker is set.
                    InteractionBlocker currentInteractionBlocker = GameServices.Instance.InteractiveObjectManagerService.GetInteractionBlocker(raycastResults[raycastIndex].collider);

                    if (currentInteractionBlocker != null &&
                        currentInteractionBlocker.IsInteractiveObjectAcceptable(excludedObject) == false)
                    {
                        // currentInteractiveObject can be null at this point, so such an entry
                        // carries the blocker in place of an object.
                        InteractionData interactionEventData = new InteractionData(currentInteractiveObject, triggerTouchEvent, GameEnums.eTouchState.NONE, false, false, default(Vector3), true, raycastResults[raycastIndex], true, currentInteractionBlocker, false, -1.0f, -1.0f);
                        resultDataList.Add(interactionEventData);
                    }
                }
            }
        }

        DrawDebugRay(ray, raycastLength);
        InteractionDataHelper.DisplayDebugMessage(resultDataList);
    }

    //------------------------------------------------------------------
    public static void StationarySphereCastAtPosition(Vector3 raycastPosition, List<InteractiveObject> excludedInteractiveObjects, ref Collider[] raycastResultColliders,
        float customCastRadius, bool sortResult, List<InteractiveObject> resultDatas)
        {
            resultDatas.Clear();
        System.Array.Clear(raycastResultColliders, 0, raycastResultColliders.Length);
        
        // Only colliders on the interactable layer are gathered, and the count is capped at the
        // buffer length.
        int raycastNumber = Physics.OverlapSphereNonAlloc(raycastPosition, customCastRadius, raycastResultColliders, GameConstants.LayerInfo.LayerMasks.INTERACTABLE_LAYERMASK);

        if (raycastNumber > 0)
        {   
            if (sortResult)
            {
                // Without sorting, the loop below keeps the buffer's own order in the output list.
                PhysicsHelper.SortColliderResultsBasedOnDistance(ref raycastResultColliders, raycastNumber, raycastPosition);
            }

            for (int raycastIndex = 0; raycastIndex < raycastNumber; ++raycastIndex)
            {
                InteractiveObject currentInteractiveObject = GameServices.Instance.InteractiveObjectManagerService.GetInteractiveObjectFromCollider(raycastResultColliders[raycastIndex]);

                // Colliders that map to no interactive object, or to one in the exclusion list,
                // are left out.
                if (currentInteractiveObject != null &&
                    !excludedInteractiveObjects.Contains(currentInteractiveObject))
                {
                    resultDatas.Add(currentInteractiveObject);
                }
            }
        }

        // A count of length minus one or more is treated as a possible overflow, keeping one slot
        // of headroom: with a 10-slot buffer, both 9 and 10 hits log the error even though 9 fit.
        if (raycastNumber >= raycastResultColliders.Length - 1)
        {
            // NOTE: the user must ensure that there is plenty of space for the collider array output
            Debug.LogError("[Stationary Sphere Cast Error] The array given for the sphere cast is too small to store all results.");
        }
    }

    //------------------------------------------------------------------
    #region Helper
    //------------------------------------------------------------------
    private static void DrawDebugRay(Ray ray, float rayLength)
    {
    }
    #endregion Helper
}
