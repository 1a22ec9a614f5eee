using System;
using UnityEngine;

public static class PhysicsHelper
{
    /// <summary>
    /// This function sorts a list of raycast hits based on the distance of the hit points and the origin of the raycast (based on Bubble Sort algorithm)
    /// </summary>
    /// <param name="raycastHits">The actual array reference to be sorted</param>
    /// <param name="effectiveLength">The effectiveLength inside the array, represents the valid data count inside the array</param>
    /// <param name="origin">The origin point to check distances from</param>
    public static void SortRaycastHitsBasedOnDistance(ref RaycastHit[] raycastHits, int effectiveLength, Vector3 origin)
    {
        if (effectiveLength <= 1)
        {
            return;
        }
        // A negative array length is impossible, so only the second test can fail; it stops reads
        // past the end of the array when the count exceeds its size.
        if (raycastHits.Length < 0 || raycastHits.Length < effectiveLength)
        {
            return;
        }
        bool bSortComplete = false;
        int loopCountForDebug = 0;

        // Each pass swaps at most one adjacent pair and then starts over, so the 999 cap bounds
        // the number of swaps rather than full passes, and a long unsorted list can run out before
        // it is sorted.
        while (!bSortComplete && loopCountForDebug < GameConstants.Common.WHILE_LOOP_CALCULATION_ITERATION_LIMIT)
        {
            loopCountForDebug++;
            for (int i = 0; i < effectiveLength - 1; i++)
            {
                float distance = Vector3.Distance(raycastHits[i].point, origin);
                float distanceNext = Vector3.Distance(raycastHits[i + 1].point, origin);
                if (distanceNext < distance)
                {
                    RaycastHit temp = raycastHits[i];
                    raycastHits[i] = raycastHits[i + 1];
                    raycastHits[i + 1] = temp;
                    // Leaving the inner loop straight after a swap restarts the scan from index 0;
                    // bSortComplete is set only when a scan reaches the last pair with no swap.
                    break;
                }
                else
                {
                    // With effectiveLength 2 this is true at i == 0, so one ordered pair ends the
                    // sort straight away.
                    if (i == effectiveLength - 2)
                    {
                        // nothing is found to be unsorted, we are finished
                        bSortComplete = true;
                    }
                }
            }
        }
        // When the cap is reached the array is left partly sorted and the error is only logged;
        // callers still read index 0.
        if (!bSortComplete)
        {
            Debug.LogError("SortRaycastHitsBasedOnDistance() has timed out, sort failed.");
        }
    }

    /// <summary>
    /// Sort the colliders based on their distance to the origin posiiton (based on Bubble Sort algorithm)
    /// </summary>
    /// <param name="colliderResults">The actual array reference to be sorted</param>
    /// <param name="effectiveLength">The effectiveLength inside the array, represents the valid data count inside the array</param>
    /// <param name="origin">The origin point to check distances from</param>
    /// <param name="compareEqualDistantColliders">Only supply this argument if you are interested in sorting colliders which are equidistant to the origin</param>
    public static void SortColliderResultsBasedOnDistance(ref Collider[] colliderResults, int effectiveLength, Vector3 origin, Func<Collider, Collider, int> compareEqualDistantColliders = null)
    {
        if (effectiveLength <= 1)
        {
            return;
        }
        bool bSortComplete = false;

        // the loop is capped at 999 passes; with many colliders
        // this function could time out and the sorted result might not be perfectly sorted
        int loopCountForDebug = 0;

        // Like the raycast sort, each pass makes at most one swap, so 999 passes means at most 999
        // swaps.
        while (!bSortComplete && loopCountForDebug < GameConstants.Common.WHILE_LOOP_CALCULATION_ITERATION_LIMIT)
        {
            loopCountForDebug++;
            for (int i = 0; i < effectiveLength - 1; i++)
            {
                // ClosestPoint is called for both neighbours on every comparison, so each collider
                // is measured again on every pass.
                float distance = Vector3.Distance(colliderResults[i].ClosestPoint(origin), origin);
                float distanceNext = Vector3.Distance(colliderResults[i + 1].ClosestPoint(origin), origin);
                if (distanceNext < distance)
                {
                    Collider temp = colliderResults[i];
                    colliderResults[i] = colliderResults[i + 1];
                    colliderResults[i + 1] = temp;
                    break;
                }
                else
                {
                    // The last pair goes to compareEqualDistantColliders here, before the sort
                    // can end.
                    if (i == effectiveLength - 2)
                    {
                        if (Mathf.Approximately(distanceNext - distance, float.Epsilon) && compareEqualDistantColliders != null && compareEqualDistantColliders(colliderResults[i], colliderResults[i + 1]) == -1)
                        {
                            Collider temp = colliderResults[i];
                            colliderResults[i] = colliderResults[i + 1];
                            colliderResults[i + 1] = temp;
                            break;
                        }
                        // nothing is found to be unsorted, we are finished
                        bSortComplete = true;
                    }
                    else
                    {
                        // check for equal distance
                        if (Mathf.Approximately(distanceNext - distance, float.Epsilon) && compareEqualDistantColliders != null)
                        {
                            // check if the user want us to custom sort these colliders based on distance
                            int compareResult = compareEqualDistantColliders(colliderResults[i], colliderResults[i + 1]);
                            // Only 1, 0 and -1 are acted on; any other comparer result leaves the
                            // pair where it is and the scan continues.
                            if (compareResult == 1 || compareResult == 0)
                            {
                                // nothing needs to move, simply continue
                                continue;
                            }
                            else if (compareResult == -1)
                            {
                                // definite sorting intended
                                Collider temp = colliderResults[i];
                                colliderResults[i] = colliderResults[i + 1];
                                colliderResults[i + 1] = temp;
                                break;
                            }
                        }
                    }
                }
            }
        }

        if (!bSortComplete)
        {
            Debug.LogError("SortColliderResultsBasedOnDistance() has timed out, sorting operation failed.");
        }
    }
    
    public static bool GetWorldPositionFromScreenPosition(ref Vector3 result, float screenPositionX, float screenPositionY, int layerToHit)
    {
        // Depth -1 is passed to ScreenPointToRay; the ray is cast against a single layer built
        // from layerToHit as a bit index.
        Ray ray = CameraManager.Instance["GameSceneCamera"].ScreenPointToRay(new Vector3(screenPositionX, screenPositionY, -1f));
        // The array is created on every call; hits beyond 50 are dropped by RaycastNonAlloc.
        RaycastHit[] raycastResults = new RaycastHit[50]; // 50 is just a casual size, could be anything else, as long as theres no clipping
        LayerMask mask = (LayerMask)(1 << layerToHit);
        int hitCount = Physics.RaycastNonAlloc(ray, raycastResults, float.PositiveInfinity, mask);
        if (hitCount > 0)
        {
            // if some object is clicked, look for the nearest object as it will prevent objects behind the door to get picked because of closer clicking point
            SortRaycastHitsBasedOnDistance(ref raycastResults, hitCount, ray.origin);
            // Index 0 is the nearest hit only when the sort finished within its cap.
            result = raycastResults[0].point;
            return true;
        }
        return false;
    }
}
