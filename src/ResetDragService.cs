/*
 * Handles an object that could not be placed, escalating one stage per failure. The first failure
 * replays the object's spawn in place after one frame. The second moves it back to where the drag
 * started and feeds a synthetic drag end into the interaction buffer. The third runs a final
 * action: a nod-and-shrink for wall-attachable objects, or plain destruction that returns the
 * item. Membership in the two tracking lists records the stage, and UnregisterResettingObject,
 * called when an object finishes moving, clears it so the next failure starts over.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class ResetDragService : MonoBehaviour
{
    #region Constants

    protected const float DISTANCE_TO_TIME_FACTOR = 0.1f;
    protected const float MAX_RESET_TIME = 0.75f;
    protected const float MIN_RESET_TIME = 0.1f;
    protected const float NOD_LEFT_ROTATION = -45f;
    protected const float NOD_RIGHT_ROTATION = 45f;
    protected const float NOD_DURATION = 0.2f;
    protected const float SCALE_DOWN_DURATION = 0.25f;
    #endregion // Constants

    #region Variables

    /// <summary>
    /// Tweens started by ResetObjectDrag, kept so OnDestroy can kill them.
    /// </summary>
    protected List<Tweener> m_Tweeners = new List<Tweener>();
    // Keep track of objects that just got placed down but failed to be placed into valid position.
    protected List<InteractiveObject> m_ObjectsInStaticReset = new List<InteractiveObject>();
    // Keep track of objects that were dragged from spawn point and failed to be placed into valid position.
    protected List<InteractiveObject> m_ObjectsInDragReset = new List<InteractiveObject>();
    #endregion // Variables

    #region Properties
    public List<InteractiveObject> ObjectsInStaticReset
    {
        get { return m_ObjectsInStaticReset; }
    }

    public List<InteractiveObject> ObjectsInDragReset
    {
        get { return m_ObjectsInDragReset; }
    }
    #endregion // Properties

    #region Unity Methods
    /// <summary>
    /// A killed tween does not fire OnComplete, so no synthetic drag end is registered after this
    /// service is destroyed.
    /// </summary>
    protected void OnDestroy()
    {
        for (int tweenerIter = 0; tweenerIter < m_Tweeners.Count; tweenerIter++)
        {
            if (m_Tweeners[tweenerIter] != null)
            {
                m_Tweeners[tweenerIter].Kill();
                m_Tweeners[tweenerIter] = null;
            }
        }
        m_Tweeners.Clear();
        m_ObjectsInStaticReset.Clear();
        m_ObjectsInDragReset.Clear();
    }
    #endregion // Unity Methods

    #region Methods

    public void Init()
    {
    }

    /// <summary>
    /// Try doing a static reset. If that fails then try doing a drag reset. If that also fails, simulate
    /// the placements of object in default gameObject states.
    /// </summary>
    /// <param name="targetObject"></param>
    public void NotifyObjectPlacementFailure(InteractiveObject targetObject)
    {
        TryPlayFailedMessage(targetObject);
        // Wall-attachable objects just dragged out of the tray skip both reset stages and go
        // straight to the nod-and-destroy animation.
        if (targetObject.Attributes.Contains(GameEnums.eAttributes.WALL_ATTACHABLE))
        {
            if (targetObject.IsJustDraggedOutOfTray)
            {
                OnWallMountedPlacementFailure(targetObject);
            }
            else
            {
                ProcessObjectPlacementFailure(targetObject, OnWallMountedPlacementFailure);
            }
        }
        else
        {
            ProcessObjectPlacementFailure(targetObject, StartStandardObjectDestruction);
        }
    }

    /// <summary>
    /// Clears the object's reset stage. Each list holds an object at most once, because adds are
    /// guarded by Contains.
    /// </summary>
    public void UnregisterResettingObject(InteractiveObject tagetObject)
    {
        if (m_ObjectsInDragReset.Contains(tagetObject))
        {
            m_ObjectsInDragReset.Remove(tagetObject);
        }
        if (m_ObjectsInStaticReset.Contains(tagetObject))
        {
            m_ObjectsInStaticReset.Remove(tagetObject);
        }
    }

    protected void ProcessObjectPlacementFailure(InteractiveObject targetObject, System.Action<InteractiveObject> onFailedAction)
    {
        // The stage is read from list membership. An object in neither list is on its first
        // failure, one in the static list only is on its second, and one in both is on its third.
        if (!m_ObjectsInStaticReset.Contains(targetObject))
        {
            m_ObjectsInStaticReset.Add(targetObject);
            StartSimulateStaticSpawn(targetObject);
        }
        else if (!m_ObjectsInDragReset.Contains(targetObject))
        {
            m_ObjectsInDragReset.Add(targetObject);
            ResetObjectDrag(targetObject);
        }
        else
        {
            // The object stays in both lists; only UnregisterResettingObject removes it.
            onFailedAction(targetObject);
        }
    }

    protected void StartSimulateStaticSpawn(InteractiveObject targetObject)
    {
        // The object stays non-interactable until the delayed spawn replay turns interaction back
        // on.
        targetObject.StopMovement();
        targetObject.ProcessOnDragBeginBehaviour(true, true, true);
        targetObject.IsInteractable = false;

        // Make sure the object's previous locations in house data and house structure has been updated.
        DelayCall.ByOneFrame(() =>
        {
            SimulateStaticSpawn(targetObject);
        });
    }

    /// <summary>
    /// Attach object back onto hand and trick game with a short moment of lifting and lowering
    /// </summary>
    /// <param name="targetObject"></param>
    protected void SimulateStaticSpawn(InteractiveObject targetObject)
    {
        // A destroyed Unity object compares equal to null here, so a callback queued before
        // teardown returns quietly.
        if(targetObject == null || GameServices.IsInstanceNull == true || GameServices.Instance.InteractionManagerService == null)
        {
            // Need this case as app can close and objects can be destroyed so we try prevent a crash.
            return;
        }
        targetObject.IsInteractable = true;
        GameServices.Instance.InteractionManagerService.RegisterToSpawnedObjectBuffer(targetObject, false);
    }

    protected void ResetObjectDrag(InteractiveObject targetObject)
    {
        // Distance is measured from the current position to DragStartPosition before the tween
        // starts.
        float distanceCurrentPositionToDragStart = Vector3.Distance(targetObject.transform.position, targetObject.DragStartPosition);
        // Example: 3 units gives 0.3 s, 20 units gives 2 s clamped to 0.75 s, and 0.5 units gives
        // 0.05 s raised to 0.1 s.
        float resetTime = Mathf.Clamp(distanceCurrentPositionToDragStart * DISTANCE_TO_TIME_FACTOR, MIN_RESET_TIME, MAX_RESET_TIME);
        targetObject.StopMovement();
        targetObject.ProcessOnDragBeginBehaviour(true, true, true);

        // The synthetic drag end is registered only when the move back completes. Interaction
        // stays off during the tween and is turned back on in SimulateDragEndOnInteractiveObject.
        m_Tweeners.Add(targetObject.transform
            .DOMove(targetObject.DragStartPosition, resetTime)
            .OnComplete(() =>
            {
                SimulateDragEndOnInteractiveObject(targetObject);
            }));
        targetObject.IsInteractable = false;        
    }

    protected void SimulateDragEndOnInteractiveObject(InteractiveObject targetObject)
    {
        // contruct TouchEvent
        TouchEvent touchEvent = new TouchEvent();
        // The touch position is the drag start projected through the scene camera, matching where
        // the tween left the object.
        touchEvent.position = CameraManager.Instance["GameSceneCamera"].WorldToScreenPoint(targetObject.DragStartPosition);

        Vector3 worldStartPositionWithOffset = targetObject.DragStartCameraPosition;

        InteractionData interactionData = new InteractionData(targetObject, touchEvent, GameEnums.eTouchState.NONE, true, false, worldStartPositionWithOffset, false, new RaycastHit(), false);
        GameServices.Instance.InteractionManagerService.RegisterToBuffer(GameEnums.eInteractionBufferType.SPAWN_OBJECT, interactionData);
        targetObject.IsInteractable = true;
    }

    private void OnWallMountedPlacementFailure(InteractiveObject targetObject)
    {
        targetObject.IsInteractable = false;
        WallMountedVisualBehaviourComponent wallMountedVisualBehaviourComponent = targetObject.GetInteractiveComponent<WallMountedVisualBehaviourComponent>();
        if (wallMountedVisualBehaviourComponent != null)
        {
            wallMountedVisualBehaviourComponent.SetInvalidPlacementVisuals();
        }

        // Five 0.2 s rotations run in a row, taking 1.0 s. The scale tween joins the last one,
        // starting at 0.8 s and lasting 0.25 s, so destruction starts at about 1.05 s. Target
        // angles use transform.up as it is when the sequence is built.
        Sequence sequence = DOTween.Sequence();

        sequence
            .Append(
            targetObject.transform
                .DORotate(Vector3.forward, NOD_DURATION, RotateMode.Fast))
            .Append(
            targetObject.transform
                .DORotate(targetObject.transform.up * NOD_LEFT_ROTATION, NOD_DURATION, RotateMode.Fast)
                .SetEase(Ease.OutSine))
            .Append(
            targetObject.transform
                .DORotate(targetObject.transform.up * NOD_RIGHT_ROTATION, NOD_DURATION, RotateMode.Fast)
                .SetEase(Ease.OutSine))
            .Append(
            targetObject.transform
                .DORotate(targetObject.transform.up * NOD_LEFT_ROTATION, NOD_DURATION, RotateMode.Fast)
                .SetEase(Ease.OutSine))
            .Append(
            targetObject.transform
                .DORotate(targetObject.transform.up * 0, NOD_DURATION, RotateMode.Fast)
                .SetEase(Ease.OutSine))
            .Join(
            targetObject.transform
                .DOScale(0, SCALE_DOWN_DURATION)
                .SetEase(Ease.InBack))
                .OnComplete(() =>
                {
                    targetObject.StartDestruction(false);
                });
    }

    /// <summary>
    /// Want to make sure that we return object back to the furniture menu so that it can be used again.
    /// </summary>
    /// <param name="targetObject"></param>
    private void StartStandardObjectDestruction(InteractiveObject targetObject)
    {
        // The static flag is set only around this StartDestruction call and cleared right after
        // it, so only code reading the flag during this call sees it set.
        ContainerDataComponent.SHOULD_RETURN_LIMITED_OBJECT_ITEM = true;
        targetObject.StartDestruction(false);
        ContainerDataComponent.SHOULD_RETURN_LIMITED_OBJECT_ITEM = false;
    }

    private void TryPlayFailedMessage(InteractiveObject targetObject)
    {
        
    }
    #endregion // Methods
}
