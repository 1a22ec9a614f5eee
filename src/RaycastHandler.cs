using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Raycast class. This class caches raycasting
/// most of its data inside to improve garbage memory allocation (makes use of Physics.SphereCastNonAlloc).
/// </summary>
public class RaycastHandler : MonoBehaviour
{
    // This is an offset value applied to the vertical raycast of non-character objects. (Scripted)
    private static readonly Vector3 NON_CHARACTER_VERTICAL_RAY_ORIGIN_OFFSET = Vector3.up * 0.35f; 

    // This is the hypothetical radius of the finger's contact capability
    private const float RAYCAST_RADIUS = 0.1f;

    // This is the max castable length (nonalloc), used in generic raycasting
    private const float RAYCAST_LENGTH = 100.0f;

    // This is used to sphere cast overlap. Raycast radius being the radius of 
    // the nearby sphere that will be cast on the current solver.
    private const float DEFAULT_OVERLAP_SPHERE_RADIUS = 2f;

    /// <summary>
    /// These are cached references used to allocate raycasting, capping the results up to 50.
    /// </summary>
    private RaycastHit[] m_RaycastResults = new RaycastHit[50] ;
    /// <summary>
    /// The NonAlloc calls write into these fixed buffers, so at most 50 hits or colliders are seen
    /// per cast and the rest are dropped.
    /// </summary>
    private Collider[] m_ResultColliders = new Collider[50];

    /// <summary>
    /// Clears the raycast results and releases the cached buffers.
    /// </summary>
    public void CleanUp()
    {
        ClearRaycastResults();
        // After CleanUp these buffers are null, and any later cast will fail on them.
        m_RaycastResults = null;
        m_ResultColliders = null;
    }

    /// <summary>
    /// Performs a horizontal ray cast towards the position of the camera and the positions input.
    /// </summary>
    /// <param name="interactionData"> Data holding the raycasting object and the touch event with the final touch screen position. </param>
    /// <param name="useInteractionBlocker"> If this boolean is set to true, the raycast will break upon hitting an InteractionBlocker. TRUE = acts as a block, FALSE = will be ignored. </param>
    /// <param name="recordBlockerRaycastData"> If this boolean is set to true, this function records the InteractionBlocker that blocked the raycast. False --> Ignore, TRUE --> Record </param>
    public List<InteractionData> HorizontalRaycast(InteractionData interactionData, bool useInteractionBlocker = true, bool recordBlockerRaycastData = false)
    {
        InteractiveObject raycastingInteractiveObject = interactionData.m_InteractiveObject;
        TouchEvent touchEvent = interactionData.m_TouchEvent;

        // Offset the position so that it hovers the current touch position (finger position offset)
        // The offset is also dependant on the camera view radius offset and respective distance
        Vector2 modifiedScreenPosition = GetInteractiveObjectOffsettedScreenPosition(raycastingInteractiveObject, touchEvent.position);

        // Prepare the ray
        Ray ray = CameraManager.Instance["GameSceneCamera"].ScreenPointToRay(modifiedScreenPosition);
        // The radius is passed explicitly here, but it equals the fallback that
        // RaycastForInteractiveObject uses anyway.
        float raycastRadius = RAYCAST_RADIUS;

        return RaycastForInteractiveObject(interactionData, ray, useInteractionBlocker, recordBlockerRaycastData, raycastRadius);
    }

    /// <summary>
    /// Performs a simulated raycast on the camera using the interactiveObject's position.
    /// </summary>
    public List<InteractionData> SimulateHorizontalRaycast(InteractionData simulatedData, bool useInteractionBlocker = true, bool recordBlockerRaycastData = false)
    {
        // The ray will scan through the interactive object's center position
        Ray ray = new Ray(simulatedData.m_SimulatedCameraPosition, simulatedData.m_InteractiveObject.transform.position - simulatedData.m_SimulatedCameraPosition);
        
        List<InteractionData> simulatedRaycastResults = new List<InteractionData>();

        // Performs horizontal cast on objects that contain horizontal cast enabled (doors)
        if(!simulatedData.m_VerticalCastOnly)
        {
            // Objects flagged for vertical casting only get an empty list rather than null.
            simulatedRaycastResults = RaycastForInteractiveObject(simulatedData, ray, useInteractionBlocker, recordBlockerRaycastData);
        }
      
        return simulatedRaycastResults;
    }

    /// <summary>
    /// Performs a vertical raycast on an interactible object. This casts downwards to check what surface this object is touching/below it.
    /// This function checks for either transformable or static (non-transformable) objects to perform different vertical casts.
    /// </summary>
    public List<InteractionData> VerticalRaycast(InteractionData interactionData, bool useInteractionBlocker = false, bool recordBlockerRaycastData = false,
        Vector3 customRaycastPosition = default(Vector3))
    {
        CharacterComponent characterComponent = interactionData.m_InteractiveObject.GetInteractiveComponent<CharacterComponent>();
        if(characterComponent != null)
        {
            return VerticalRaycastForCharacterObjects(characterComponent, interactionData, useInteractionBlocker, recordBlockerRaycastData, customRaycastPosition);
        }
        else
        {
            return VerticalRaycastForNonCharacterObjects(interactionData, useInteractionBlocker, recordBlockerRaycastData, customRaycastPosition);
        }
    }

    #region Custom Raycast
    /// <summary>
    /// Cleans the value to prepare another raycast by nulling/clearing data.
    /// </summary>
    private void ClearRaycastResults()
    {
        // Clear off the raycast result every time the raycast is called
        System.Array.Clear(m_RaycastResults, 0, m_RaycastResults.Length);
        System.Array.Clear(m_ResultColliders, 0, m_ResultColliders.Length);
    }
    #endregion

    #region Raycast Preprocessing
    /// <summary>
    /// Gets the interactive object's horizontal (along the xz-plane on ground) raycast offseting.
    /// Characters use their own screen offset, other objects are offset by the screen ratios.
    /// </summary>
    public Vector2 GetInteractiveObjectOffsettedScreenPosition(InteractiveObject targetInteractiveObject, Vector2 originalScreenPosition)
    {
        // The modified result to return
        Vector2 finalScreenPosition = originalScreenPosition;

        // Only allow offsetting if the drag target object is a character and has higher priority. 
        // If otherwise, please offset by the camera view radius size
        if (targetInteractiveObject.GetInteractiveComponent<CharacterComponent>() != null)
        {
            finalScreenPosition += targetInteractiveObject.RaycastScreenOffsetToTransformPosition;
        }
        else
        {
            finalScreenPosition += GetScreenRaycastOffsetOnNonCharacterObjects(originalScreenPosition, 
                targetInteractiveObject.CustomMaxOffsetScreenRatio, targetInteractiveObject.CustomMinOffsetTopScreenRatio);
        }

        return finalScreenPosition;
    }

    /// <summary>
    /// Stationary SphereCast casting itself from the object's origin radiating outward. 
    /// Uses customCastRadius unless it is -1.0f.
    /// </summary>
    public List<InteractionData> StationarySphereCastOnSpawnedObject(InteractiveObject targetInteractiveObject, List<InteractionData> excludingInteractionBuffer, float customCastRadius = -1.0f)
    {
        List<InteractionData> sphereCastData = new List<InteractionData>();

        // Clear out the value
        System.Array.Clear(m_ResultColliders, 0, m_ResultColliders.Length);

        // Cache it if the parameter is valid
        float finalCheckRadius = (customCastRadius != -1.0f) ? customCastRadius : DEFAULT_OVERLAP_SPHERE_RADIUS;

        // Now do the cast
        int resultStatus = Physics.OverlapSphereNonAlloc(targetInteractiveObject.transform.position, finalCheckRadius, 
                                                                    m_ResultColliders, (int)GameConstants.LayerInfo.LayerMasks.INTERACTABLE_LAYERMASK);
        if(resultStatus > 0)
        {
            // Sort out based on distances to maintain deterministic physics raycast behaviour
            PhysicsHelper.SortColliderResultsBasedOnDistance(ref m_ResultColliders, resultStatus, targetInteractiveObject.transform.position, CompareEqualDistancedColliders);

            // Check if it is successful
            for (int i = 0; i < resultStatus; i++)
            {
                // Get the casted raycast
                InteractiveObject curCastedInteractiveObject = GameServices.Instance.InteractiveObjectManagerService.GetInteractiveObjectFromCollider(m_ResultColliders[i]);

                // Do not include the objects already in the buffer
                int dummyOutBufferIndex = 0;
                // The target itself, objects already in the excluding buffer and colliders with no
                // interactive object are all skipped.
                if (curCastedInteractiveObject != null && curCastedInteractiveObject != targetInteractiveObject && !InteractionDataHelper.ContainsInteractiveObject(excludingInteractionBuffer, curCastedInteractiveObject, out dummyOutBufferIndex))
                {
                    // Don't include trash cans
                    TrashCanComponent trashCanCheckComponent = curCastedInteractiveObject.GetInteractiveComponent<TrashCanComponent>();
               
                    if (trashCanCheckComponent != null)
                    {
                        continue;
                    }

                    // Contruct the data pair
                    InteractionData castedData = new InteractionData(curCastedInteractiveObject);
                    sphereCastData.Add(castedData);
                }
            }
        }

        return sphereCastData;
    }
    #endregion


    #region Misc Helper Raycast Functions
    /// <summary>
    /// A general raycast function to provide just the raycast hits by passing a ray, layermask and raycast status.
    /// </summary>
    public RaycastHit[] GenericRayCast(Ray ray, LayerMask layerMask, out int hitResults)
    {
        // This returns the shared buffer, which the next cast overwrites; only the first
        // hitResults entries belong to this call, and the results are not sorted.
        hitResults = Physics.SphereCastNonAlloc(ray, RAYCAST_RADIUS, m_RaycastResults, RAYCAST_LENGTH, layerMask);

        return m_RaycastResults;
    }

    /// <summary>
    /// Checks if the input position lies within the current house floor. Returns TRUE if the position lies between the
    /// bottom and top limits of the room containing the camera, FALSE otherwise.
    /// </summary>
    public bool IsPositionWithingCurrentFloorHeight(Vector3 evaluatingPosition)
    {
        // Without game services every position counts as inside, so no hit is filtered out.
        if (!GameServices.IsInstanceNull)
        {
            // Current camera position will be used to compute the current floor heights
            Vector3 cameraPosition = GameServices.Instance.CameraInteractiveObjectService.Camera.transform.position;

            // Get the room of the camera position
            Room currentRoom = GameServices.Instance.HouseService.GetRoomContainingPosition(cameraPosition);
            if (currentRoom == null)
            {
                return true;
            }

            // Get the top and bottom limits of the room
            float currentTopHeight = currentRoom.TopLimitPosition.y;
            float currentBottomHeight = currentRoom.BottomLimitPosition.y;

            // Both limits are inclusive, so a hit exactly on the floor or the top limit is kept.
            return (evaluatingPosition.y >= currentBottomHeight && evaluatingPosition.y <= currentTopHeight);
        }

        return true;
    }

    /// <summary>
    /// Caps the position to a maximum value for raycasts to avoid rendering the raycast inside of ceilings.
    /// </summary>
    private Vector3 CapPositionToCurrentRoomHeight(Vector3 originalPosition, Vector3 offset)
    {
        // Offsets the final origin position of the raycast by adding
        // a 3D vector (to add on the U/Y axis)
        Vector3 newOriginPosition = originalPosition + offset;


        // Caps the raycasting to the validity of the current room 
        // (avoids raycasting hitting the ceiling when object stands at the top)
        if (!GameServices.IsInstanceNull)
        {
            // Current camera position will be used to compute the current floor heights
            Vector3 cameraPosition = GameServices.Instance.CameraInteractiveObjectService.Camera.transform.position;

            // Get the room of the camera position
            Room currentRoom = GameServices.Instance.HouseService.GetRoomContainingPosition(cameraPosition);

            // Cap the height to a ratio of the room's top limit
            if (currentRoom != null)
            {
                // 0.9 caps the origin below the top limit; for example, a top limit at y = 10
                // gives a maximum origin height of 9.
                float currentTopHeight = currentRoom.TopLimitPosition.y * 0.9f;
                // Only the height is capped, so an origin already below the cap keeps the full
                // offset.
                if (newOriginPosition.y > currentTopHeight)
                {
                    newOriginPosition.y = currentTopHeight;
                }
            }
        } 

        return newOriginPosition;
    }
    #endregion

    #region Vertical RayCast Helpers
    private List<InteractionData> VerticalRaycastForNonCharacterObjects(InteractionData interactionData, bool useInteractionBlocker = false, bool recordBlockerRaycastData = false,
    Vector3 customRaycastPosition = default(Vector3))
    {
        // Offset the origin if custom origin is not declared
        Vector3 newOriginPosition = (customRaycastPosition != default(Vector3)) ? customRaycastPosition : interactionData.m_InteractiveObject.transform.position;
        Vector3 offsettedOriginPosition = CapPositionToCurrentRoomHeight(newOriginPosition, NON_CHARACTER_VERTICAL_RAY_ORIGIN_OFFSET);

        // Define the ray pointing in the downwards direction
        Ray downwardsRay = new Ray(offsettedOriginPosition, Vector3.down);

        // Use a fixed raycast radius for non character objects
        return RaycastForInteractiveObject(interactionData, downwardsRay, useInteractionBlocker, recordBlockerRaycastData);
    }

    private List<InteractionData> VerticalRaycastForCharacterObjects(CharacterComponent characterComponent, InteractionData interactionData, bool useInteractionBlocker = false, 
        bool recordBlockerRaycastData = false, Vector3 customRaycastPosition = default(Vector3))
    {
        // Offset the origin if custom origin is not declared
        Vector3 newOriginPosition = (customRaycastPosition != default(Vector3)) ? customRaycastPosition : interactionData.m_InteractiveObject.transform.position;
        
        // Offsets the final origin position of the raycast by adding
        // the character's vertical raycast offset (to add on the U/Y axis)
        // and caps it based on the current room's ceilings
        // Eg New Origin = (0, 0, 0) + (0, 1, 0) = (0, 1, 0)
        Vector3 offsettedOriginPosition = CapPositionToCurrentRoomHeight(newOriginPosition, characterComponent.VerticalRaycastOffset);

        // From that new origin position, we will cast a ray in the downwards direction
        Ray downwardsRay = new Ray(offsettedOriginPosition, Vector3.down);

        // Use the default raycast radius for character objects
        float raycastRadius = RAYCAST_RADIUS;

        // Return the results
        return RaycastForInteractiveObject(interactionData, downwardsRay, useInteractionBlocker, recordBlockerRaycastData, raycastRadius);
    }
    #endregion

    #region Raycast Helpers
    /// <summary>
    /// Perfoms a raycast with a certain ray and returns a list of InteractionData hits depending on the given parameters (whether to check interaction blocker data or not)
    /// </summary>
    private List<InteractionData> RaycastForInteractiveObject(InteractionData interactionData, Ray ray, bool useInteractionBlocker = false, bool keepInteractionBlockerData = false, float customRaycastRadius = -1.0f)
    {
        InteractiveObject raycastingInteractiveObject = interactionData.m_InteractiveObject;
        TouchEvent touchEvent = interactionData.m_TouchEvent;

        List<InteractionData> raycastResults = new List<InteractionData>();

        // Clear off the raycast result every time the raycast is called
        ClearRaycastResults();

        // The radius and hit count that represents the radius of the finger
        float raycastRadius = (customRaycastRadius > 0.0f) ? customRaycastRadius : RAYCAST_RADIUS;
    
        #region Generic Raycast Data Retrieval
        // Attempt to raycast
        int hitCount = Physics.SphereCastNonAlloc(ray, raycastRadius, m_RaycastResults, RAYCAST_LENGTH, (int)GameConstants.LayerInfo.LayerMasks.INTERACTABLE_LAYERMASK);
        if (hitCount > 0)
        {
            // Sort based on distances
            PhysicsHelper.SortRaycastHitsBasedOnDistance(ref m_RaycastResults, hitCount, ray.origin);

            // Check if we are ignoring interaction blockers during raycast
            if (useInteractionBlocker)
            {
                for (int i = 0; i < hitCount; i++)
                {
                    InteractionBlocker evalBlocker = GameServices.Instance.InteractiveObjectManagerService.GetInteractionBlocker(m_RaycastResults[i].collider);
                    if (evalBlocker != null && !evalBlocker.IsInteractiveObjectAcceptable(raycastingInteractiveObject))
                    {
                        // When blocker data is kept, the count includes the blocker hit so that it
                        // reaches the record branch below; otherwise the blocker and everything
                        // behind it are dropped.
                        hitCount = keepInteractionBlockerData ? i + 1 : i;
                        break;
                    }
                }
            }

            // Otherwise, capture all results
            for (int i = 0; i < hitCount; i++)
            {
                // The raycast must always be within the confines of the current house floor bounds
                // This check here, ensures that dragged objects will never move above the current floor that it is in
                if (!IsPositionWithingCurrentFloorHeight(m_RaycastResults[i].point))
                {
                    continue;
                }

                // Retrieve the collider and get the IO
                InteractiveObject curCastedInteractiveObject = GameServices.Instance.InteractiveObjectManagerService.GetInteractiveObjectFromCollider(m_RaycastResults[i].collider);
                if ((curCastedInteractiveObject != null) && (curCastedInteractiveObject != raycastingInteractiveObject))
                {
                    /* Found valid interactiveobject and make a pair */
                    InteractiveObject utilizedInteractiveObject = curCastedInteractiveObject;
                    TouchEvent utilizedTouchEvent = touchEvent;
                    RaycastHit utilizedHitResult = m_RaycastResults[i];
                    InteractionData castedData = new InteractionData(utilizedInteractiveObject, utilizedTouchEvent, isRaycastedBlocked: true, hitResult: utilizedHitResult);

                    // Add the pair to the list
                    raycastResults.Add(castedData);
                }
                // If this object is valid but none, possible interaction blocker, check if it's been flagged as a record
                else if (keepInteractionBlockerData)
                {
                    // Additional check
                    InteractionBlocker evalBlocker = GameServices.Instance.InteractiveObjectManagerService.GetInteractionBlocker(m_RaycastResults[i].collider);
                    if (evalBlocker != null && !evalBlocker.IsInteractiveObjectAcceptable(raycastingInteractiveObject))
                    {
                        /* Found valid interactiveobject and make a pair */
                        InteractiveObject utilizedInteractiveObject = curCastedInteractiveObject;
                        TouchEvent utilizedTouchEvent = touchEvent;
                        RaycastHit utilizedHitResult = m_RaycastResults[i];
                        InteractionBlocker utilizedBlocker = evalBlocker;

                        InteractionData castedData = new InteractionData(utilizedInteractiveObject, utilizedTouchEvent, 
                            isRaycastedBlocked: true, hitResult: utilizedHitResult, isHitDataInteractionBlocked: true, hitDataInteractionBlocker: utilizedBlocker);

                        // Add the pair to the list
                        raycastResults.Add(castedData);
                    }
                }
            }
        }
        #endregion

        // For debugging purpose
        DrawDebugRay(ray);
        InteractionDataHelper.DisplayDebugMessage(raycastResults);

        return raycastResults;
    }
    #endregion

    #region Raycast Calculations
    /// <summary>
    /// Get's the raycasting offset for non-character objects based on a the min max screen ratios (snaps between Y = -0.03 * ScreenHeight -> Y = 0.075 * ScreenHeight).
    /// </summary>
    private Vector2 GetScreenRaycastOffsetOnNonCharacterObjects(Vector2 screenTouchPosition, float customMaxOffsetRatio = float.MaxValue, float customMinOffsetRatio = int.MaxValue)
    {
        // The center of the screen (we use it to offset up or down depending on the proximity of the y-position)
        Vector2 screenDimensions = new Vector2(Screen.width, Screen.height);
        // Example with a screen height of 1000: the center is 500, the upper offset is 75 and the
        // lower-bound offset is -30.
        float screenVerticalCenter = screenDimensions.y / 2.0f;

        // Determine step value based on ratios given
        float modifiedCheckMaxOffsetRatio = (customMaxOffsetRatio != float.MaxValue) ? customMaxOffsetRatio : 0.075f;
        float modifiedCheckMinOffsetRatio = (customMinOffsetRatio != float.MaxValue) ? customMinOffsetRatio : -0.03f;

        // Compute the final position when the touch position is on the upper half portion of the screen
        Vector2 maxOffsetUpperScreenPosition = Vector2.up * (screenDimensions.y * modifiedCheckMaxOffsetRatio);

        // Compute the final position when the touch position is on the lower half portion of the screen
        Vector2 maxOffetLowerScreenPosition = Vector2.zero;

        Vector2 minOffetLowerScreenPosition = Vector2.up * (screenDimensions.y * modifiedCheckMinOffsetRatio);

        // This check is the lerping normalization check, where we allow lerping to occur between [0,1] [MIN_MAX]
        // Determine the proximity of the finger from the center (starts from the center of the screen 0 distance)
        float yDistanceFromCenter = Mathf.Abs(screenTouchPosition.y - screenVerticalCenter);

        // Need to normalize the value first, which can help improve the aesthitics of the offsetting
        // Must make use of Clamp01 on the LERP function to make e NORMALIZED [0,1] val
        float normalizedOffsetAlpha = 1.0f - (yDistanceFromCenter / screenVerticalCenter);
        // At y = 700, the distance is 200 and alpha is 0.6; 0.6 / 0.45 clamps to 1, so the offset
        // is the full 75.
        float boundaryYCheckStep = screenTouchPosition.y >= screenVerticalCenter // Estimations to maintain neutrality
            ? 0.45f
            : 0.25f; 
        
        // Process it by dividing by the check step (divide by 0.45 for the top, or 0.25 for bottom)
        float normalizedLerpStep = Mathf.Clamp01(normalizedOffsetAlpha / boundaryYCheckStep);

        // Declare the lerp range 
        // Get the lerp range of the final ending offset based on whether the offsetted touch
        // position lies on the top half or bottom half of the screen

        Vector2 lerpedOffsetRange = Vector2.zero;
        // Above the center the lerp starts from the negative minimum, so a touch near the top edge
        // is pushed down slightly; below the center it starts from zero.
        Vector2 boundaryLowerOffset = screenTouchPosition.y >= screenVerticalCenter
            ? minOffetLowerScreenPosition
            : maxOffetLowerScreenPosition;

        // At y = 950, the step is 0.1 / 0.45 ≈ 0.22, giving ≈ -6.7; at y = 100, the step is 0.2 /
        // 0.25 = 0.8, giving 60.
        lerpedOffsetRange = Vector2.Lerp(boundaryLowerOffset, maxOffsetUpperScreenPosition, normalizedLerpStep);
        Vector2 finalOffset = lerpedOffsetRange;

        return finalOffset;
    }

    /// <summary>
    /// Comparator function used by the InteractiveObject custom comparator method. Helps to sort the
    /// character colliders to be evaluated first for stationary object raycasting.
    /// (Used by Array.Sort overload).
    /// </summary>
    private int CompareEqualDistancedColliders(Collider collider1, Collider collider2)
    {
        InteractiveObject io1 = GameServices.Instance.InteractiveObjectManagerService.GetInteractiveObjectFromCollider(collider1);
        InteractiveObject io2 = GameServices.Instance.InteractiveObjectManagerService.GetInteractiveObjectFromCollider(collider2);

        // Position the characters first
        if(io1 != null && io2 != null)
        {
            // When both colliders have the component, the first one decides the result, so such
            // pairs are not compared symmetrically.
            if(io1.GetInteractiveComponent<CharacterAnimationAnchorComponent>() != null)
            {
                return 1;
            }
            else if(io2.GetInteractiveComponent<CharacterAnimationAnchorComponent>() != null)
            {
                return -1;
            }
        }

        // Pairs in which either collider has no interactive object, or neither has the component,
        // compare as equal.
        return 0;
    }
 
    #endregion

    #region Misc
    private void DrawDebugRay(Ray ray)
    {
    }

    private void DrawCharacterObjectDebugRays(Ray cameraRay, Ray touchCameraRay, Vector3 raycastScreenPosition, Vector3 touchScreenPosition, float inBetweenNumberOfRaycasts)
    {
    }
    #endregion
}
