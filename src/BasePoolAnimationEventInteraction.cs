using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Drives one character along the waypoint path on a pool feature, then waits briefly and hands the
/// character back to the pool resurface controller.
/// </summary>
public class BasePoolAnimationEventInteraction : BaseEventInteraction
{
    // EVENT INTERACTION STATUS RELATED //
    private const float PATH_TWEEN_LOOK_AT_VALUE = 0.05f;
    private const float ANIMATION_END_WAIT_TIME = 0.25f;

    protected Transform m_CharacterAnimationContainer = null;
    protected Transform m_CharacterAnimationTransform = null;
    protected Transform m_CharacterAnimationTransformInitialAnchor = null;
    protected BasePoolBasedFurnitureEventController m_PoolBasedFurnitureEventController = null;
    protected CharacterAnimationAnchorComponent m_AnimationAnchorComponent = null;
    protected CharacterComponent m_CharacterComponent = null;
    protected Vector3[] m_AnimationSequenceWaypointArray = null;
    protected List<Transform> m_AnimationWaypoints = new List<Transform>();
    protected Tweener m_AnimationTweener = null;
    protected BaseComponentNotifier m_EventNotifier = null;
    /// <summary>
    /// Starts after the path tween completes; the short wait keeps the character in the end pose
    /// before being handed back.
    /// </summary>
    protected Timer m_AnimationEndWaitTimer = new Timer(ANIMATION_END_WAIT_TIME, false);

    public BasePoolAnimationEventInteraction(Transform animationContainer, Transform animationTransform,
        Transform animationContainerInitialAnchor, List<Transform> animationWaypoints)
    {
        m_CharacterAnimationContainer = animationContainer;
        m_CharacterAnimationTransformInitialAnchor = animationContainerInitialAnchor;
        m_AnimationWaypoints = animationWaypoints;
        m_CharacterAnimationTransform = animationTransform;
        // Positions are copied once here, so later moves of the waypoint transforms do not change
        // the tween path, though the tilt update still reads the live transforms.
        CacheWaypointsArray();
        m_EventNotifier = BaseInteractiveComponent.ComponentNotiferFactory.CreateNotifier(null);
    }

    public override bool TryInitializeEventInteraction(params KeyValuePair<string, object>[] parameters)
    {
        bool a_Result = base.TryInitializeEventInteraction(parameters);
        if (!a_Result)
        {
            // Verify method failed at base //
            return false;
        }
        if (!m_InitializationParameters.ContainsKey(INIT_FEC_CHARACTER_ANIMATION_ANCHOR_COMPONENT_LIST_KEY))
        {
            // Cannot find character animation anchor component list // 
            return false;
        }
        // Verify fec object //
        if (!VerifyFEC())
        {
            // Verify FEC object failed // 
            return false;
        }
        // Try cache character //
        List<BaseInteractiveComponent> a_CharacterAnimationAnchorComponentList = m_InitializationParameters[INIT_FEC_CHARACTER_ANIMATION_ANCHOR_COMPONENT_LIST_KEY] as List<BaseInteractiveComponent>;
        // Takes the first anchor that holds a character; any further anchors in the list are
        // ignored.
        for (int i = 0; i < a_CharacterAnimationAnchorComponentList.Count; i++)
        {
            CharacterAnimationAnchorComponent a_Component = a_CharacterAnimationAnchorComponentList[i] as CharacterAnimationAnchorComponent;
            if (a_Component != null && a_Component.Character != null)
            {
                m_AnimationAnchorComponent = a_Component;
                m_CharacterComponent = a_Component.Character.GetInteractiveComponent<CharacterComponent>();
                break;
            }
        }
        if (m_CharacterComponent == null || m_AnimationAnchorComponent == null)
        {
            return false;
        }
        // Completed validation //
        m_IsInitialized = true;
        // Timer callback is set only after validation passes, so a failed initialization leaves no
        // callback behind.
        m_AnimationEndWaitTimer.IsHandlingPauseManager = true;
        m_AnimationEndWaitTimer.m_OnDone = OnAnimationEndWaitTimerCompleted;
        ResetAnimationContainer();
        // Reserves the anchor at the last waypoint, so the waypoint list must not be empty.
        ReserveAnchorForCharacter();
        // Set while the event runs and cleared in ProcessEventStopped.
        m_CharacterComponent.IsInConversation = true;
        return true;
    }

    public override void Recycle()
    {
        // Recycle and clean-up both run this, so every step in it must tolerate a second call.
        ProcessEventRecycled();
        base.Recycle();
    }

    public override void UpdateEvent()
    {
        base.UpdateEvent();
        m_AnimationEndWaitTimer.Update();
    }

    /// <summary>
    /// Call after each event has finished executing // 
    /// </summary>
    protected override void ProcessEventCleanUp()
    {
        base.ProcessEventCleanUp();
        // Must run before the container and anchor fields are cleared below, because resetting the
        // container reads the initial anchor.
        ProcessEventRecycled();
        // Clear out waypoint cache //
        m_AnimationSequenceWaypointArray = null;
        // Clear anchors and containers//
        m_CharacterAnimationContainer = null;
        m_CharacterAnimationTransformInitialAnchor = null;
        // Clear waypoints array ///
        m_AnimationWaypoints = null;
        // Clear the notification observer //
        m_EventNotifier = null;
    }

    /// <summary>
    /// Call when the event has stopped executing // 
    /// </summary>
    protected override void ProcessEventStopped()
    {
        base.ProcessEventStopped();
        if (m_CharacterComponent != null)
        {
            // Guarded because ProcessEventRecycled may already have cleared the character
            // reference.
            m_CharacterComponent.IsInConversation = false;
        }
    }

    /// <summary>
    /// Call when the event has stopped or is in the process of cleaning up // 
    /// </summary>
    protected virtual void ProcessEventRecycled()
    {
        StopAnimationTween();
        ResetAnimationContainer();
        // Clear anchor component //
        m_AnimationAnchorComponent = null;
        // Clear character component //
        m_CharacterComponent = null;
        // Clear timer //
        m_AnimationEndWaitTimer.Stop();
        // Cleared so a timer that fires late cannot call back into a recycled interaction.
        m_AnimationEndWaitTimer.m_OnDone = null;
    }

    /// <summary>
    /// Method used to stop animation tween // 
    /// </summary>
    protected void StopAnimationTween()
    {
        if (m_AnimationTweener != null)
        {
            // Kill(false) stops the tween without jumping to its end or firing OnComplete, so the
            // end wait timer is not started.
            m_AnimationTweener.Kill(false);
            m_AnimationTweener = null;
        }
    }

    /// <summary>
    /// Method used to arrange animation container in to initial position // 
    /// </summary>
    protected void ResetAnimationContainer()
    {
        // Copies world position and rotation but local scale, so the anchor and the transform are
        // expected to share a parent scale.
        m_CharacterAnimationTransform.position = m_CharacterAnimationTransformInitialAnchor.position;
        m_CharacterAnimationTransform.eulerAngles = m_CharacterAnimationTransformInitialAnchor.eulerAngles;
        m_CharacterAnimationTransform.localScale = m_CharacterAnimationTransformInitialAnchor.localScale;
    }

    /// <summary>
    /// Cache the waypoints array // 
    /// </summary>
    protected void CacheWaypointsArray()
    {
        m_AnimationSequenceWaypointArray = new Vector3[m_AnimationWaypoints.Count];
        for (int i = 0; i < m_AnimationWaypoints.Count; i++)
        {
            m_AnimationSequenceWaypointArray[i] = m_AnimationWaypoints[i].position;
        }
    }

    /// <summary>
    /// Notify for reactions /// 
    /// </summary>
    /// <param name="reactionDataType"></param>
    protected virtual void NotifyForReactions(GameEnums.eCharacterReactionDataType reactionDataType)
    {
        CharacterReactionData a_Data = new CharacterReactionData(reactionDataType, m_CharacterComponent.InteractiveObject, string.Empty, false);
        m_EventNotifier.Notify(new KeyValuePair<string, object>("CharacterReactionData", a_Data));
    }    

    /// <summary>
    /// Method used to verify the FEC // 
    /// </summary>
    /// <returns></returns>
    protected virtual bool VerifyFEC()
    {
        // Indexed without a key check; the base initialization is relied on to supply this entry.
        m_PoolBasedFurnitureEventController = m_InitializationParameters[INIT_FEC_OBJECT] as BasePoolBasedFurnitureEventController;
        if (m_PoolBasedFurnitureEventController == null || m_PoolBasedFurnitureEventController.PoolResurfaceController == null)
        {
            return false;
        }
        // Fails when every character animation anchor is taken, so the event does not start.
        if (!m_PoolBasedFurnitureEventController.PoolResurfaceController.HasEmptyCharacterAnimationAnchor())
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Method used to reserve anchor for character //
    /// </summary>
    protected virtual void ReserveAnchorForCharacter()
    {
        m_PoolBasedFurnitureEventController.PoolResurfaceController.TryReserveAnchorForCharacter(m_CharacterComponent,
            m_AnimationWaypoints[m_AnimationWaypoints.Count - 1].position);
    }

    /// <summary>
    /// Method used to disable character touch // 
    /// </summary>
    protected void DisableCharacterTouch()
    {
        m_CharacterComponent.InteractiveObject.IsInteractable = false;
    }

    /// <summary>
    /// Method used to attach character to animation transform // 
    /// </summary>
    protected virtual void AttachCharacterToAnimationContainer()
    {
        // The anchor is told first so it drops the character before the character is reparented.
        m_AnimationAnchorComponent.OnCharacterRemoved();
        // Local values are zeroed after reparenting so the character sits exactly on the container
        // and follows the tween.
        m_CharacterComponent.InteractiveObject.transform.parent = m_CharacterAnimationContainer;
        m_CharacterComponent.InteractiveObject.transform.localPosition = Vector3.zero;
        m_CharacterComponent.InteractiveObject.transform.localEulerAngles = Vector3.zero;
        m_CharacterComponent.InteractiveObject.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Method used to play animation // 
    /// </summary>
    protected virtual void PlayAnimation()
    {

    }

    /// <summary>
    /// Method used to start animation ///
    /// </summary>
    protected void StartTweenSequence()
    {
        StopAnimationTween();
        float animationDuration = GetAnimationTweenSequenceDuration();
        Vector3[] a_WaypointInVector = GetAnimationSequenceWaypointsArray();
        Ease a_EaseType = GetAnimationSequenceEaseType();
        StartFollowPathSequence(a_WaypointInVector, animationDuration, a_EaseType, OnTweenAnimationComplete);
    }

    /// <summary>
    /// Method used to get the duration for animation tween // 
    /// </summary>
    /// <returns></returns>
    protected virtual float GetAnimationTweenSequenceDuration()
    {
        return 2.0f;
    }

    /// <summary>
    /// Mehtod used to get the animation sequence waypoints //
    /// </summary>
    /// <returns></returns>
    protected virtual Vector3[] GetAnimationSequenceWaypointsArray()
    {
        return m_AnimationSequenceWaypointArray;
    }

    /// <summary>
    /// Method used to get animation sequence's ease type ///
    /// </summary>
    /// <returns></returns>
    protected virtual Ease GetAnimationSequenceEaseType()
    {
        return Ease.InQuad;
    }

    /// <summary>
    /// Method used to start follow path sequence // 
    /// </summary>
    protected void StartFollowPathSequence(Vector3[] waypointsArray, float tweenDuration, Ease easeType,
        TweenCallback callbackFunction)
    {
        StopAnimationTween();
        // CatmullRom with a resolution of 10 smooths between waypoints; the Y constraint keeps its
        // rotation free of X and Z, and the look-ahead of 0.05 along the path sets heading.
        m_AnimationTweener = m_CharacterAnimationTransform.DOPath(waypointsArray, tweenDuration, PathType.CatmullRom, PathMode.Full3D, 10, null)
            .SetEase(easeType).SetOptions(AxisConstraint.None, AxisConstraint.X | AxisConstraint.Z).
                SetLookAt(PATH_TWEEN_LOOK_AT_VALUE).OnUpdate(OnTweenAnimationUpdate).OnComplete(callbackFunction);
    }

    /// <summary>
    /// Method used to call upon tween animation update //
    /// </summary>
    protected void OnTweenAnimationUpdate()
    {
        // Tilts the character on X between the pitch of the two waypoints around it, since the
        // path look-at only sets heading.
        Transform a_ClosestTransform = null;
        int a_WaypointIndex = 0;
        float a_ShortestDistance = 0.0f;
        // Picks the nearest waypoint; on equal distances the earlier index wins. Needs at least
        // two waypoints, because the branches below read index 1 or Count - 2.
        for (int i = 0; i < m_AnimationWaypoints.Count; i++)
        {
            if (i == 0)
            {
                a_ClosestTransform = m_AnimationWaypoints[i];
                a_WaypointIndex = i;
                a_ShortestDistance = Mathf.Abs(Vector3.Distance(a_ClosestTransform.position, m_CharacterAnimationTransform.position));
            }
            else
            {
                float a_TempDistance = Mathf.Abs(Vector3.Distance(m_AnimationWaypoints[i].position, m_CharacterAnimationTransform.position));
                if (a_TempDistance < a_ShortestDistance)
                {
                    a_ClosestTransform = m_AnimationWaypoints[i];
                    a_WaypointIndex = i;
                    a_ShortestDistance = a_TempDistance;
                }
            }
        }
        Transform a_StartWaypoint, a_EndWaypoint;
        if (a_WaypointIndex == 0) // At the start of path, use the two forward waypoints //
        {
            a_StartWaypoint = m_AnimationWaypoints[0];
            a_EndWaypoint = m_AnimationWaypoints[1];
        }
        else if (a_WaypointIndex == m_AnimationWaypoints.Count - 1) // At the end of path, use the two backward waypoints //
        {
            a_StartWaypoint = m_AnimationWaypoints[m_AnimationWaypoints.Count - 2];
            a_EndWaypoint = m_AnimationWaypoints[m_AnimationWaypoints.Count - 1];
        }
        else // For other cases, use the closer waypoint and one of it's neighbour to calculate //
        {
            // Pairs the nearest waypoint with its closer neighbour so the interpolation spans the
            // segment the character is on.
            if (Mathf.Abs(Vector3.Distance(m_AnimationWaypoints[a_WaypointIndex - 1].position, m_CharacterAnimationTransform.position)) <
                Mathf.Abs(Vector3.Distance(m_AnimationWaypoints[a_WaypointIndex + 1].position, m_CharacterAnimationTransform.position)))
            {
                a_StartWaypoint = m_AnimationWaypoints[a_WaypointIndex - 1];
                a_EndWaypoint = m_AnimationWaypoints[a_WaypointIndex];
            }
            else
            {
                a_StartWaypoint = m_AnimationWaypoints[a_WaypointIndex];
                a_EndWaypoint = m_AnimationWaypoints[a_WaypointIndex + 1];
            }
        }

        // Cap start and end waypoint angles //
        float a_StartWaypointEulerAngleValueInRange = CapAngleBelowABS180(a_StartWaypoint.localEulerAngles.x);
        float a_EndWaypointEulerAngleValueInRange = CapAngleBelowABS180(a_EndWaypoint.localEulerAngles.x);

        // Use distance b/n start and end waypoints to calculate the approx. euler angles // 
        float a_Distance = Mathf.Abs(Vector3.Distance(m_CharacterAnimationTransform.position, a_StartWaypoint.position)) / Mathf.Abs(Vector3.Distance(a_StartWaypoint.position, a_EndWaypoint.position));
        // The ratio weights the end angle, so at the start waypoint (ratio 0) this yields the start
        // angle. Example: start 10, end -20, ratio 0.25 gives 10 + (-30 * 0.25) = 2.5.
        float a_EulerValueX = a_StartWaypointEulerAngleValueInRange + ((a_EndWaypointEulerAngleValueInRange - a_StartWaypointEulerAngleValueInRange) * a_Distance);
        // Assign euler angle value to character //
        Vector3 a_EulerAngle = m_CharacterAnimationTransform.localEulerAngles;
        a_EulerAngle.x = a_EulerValueX;
        // Z is zeroed each frame so no roll builds up during the path.
        a_EulerAngle.z = 0.0f;
        m_CharacterAnimationTransform.localEulerAngles = a_EulerAngle;
    }

    /// <summary>
    /// Maps Unity's 0-360 euler angles into -180..180 so interpolation takes the short way: 350
    /// becomes -10, and 180 stays 180.
    /// </summary>
    protected float CapAngleBelowABS180(float inputAngle)
    {
        float a_ResultAngle = inputAngle;
        if (a_ResultAngle > 180.0f)
        {
            a_ResultAngle -= 360.0f;
        }
        return a_ResultAngle;
    }

    /// <summary>
    /// Method used to call upon on completion of tween // 
    /// </summary>
    protected virtual void OnTweenAnimationComplete()
    {
        // The handoff happens only after the wait timer finishes, which UpdateEvent ticks.
        m_AnimationEndWaitTimer.Restart();
    }

    /// <summary>
    /// Method used to call upon reaction complete // 
    /// </summary>
    protected virtual void OnAnimationEndWaitTimerCompleted()
    {
        // Hands the character back to the pool before the event stops; stopping clears the
        // character reference.
        m_PoolBasedFurnitureEventController.PoolResurfaceController.AssignCharacter(m_CharacterComponent);
        EnableCharacterTouch();
        StopEvent();
    }

    /// <summary>
    /// Method used to enable character touch // 
    /// </summary>
    protected void EnableCharacterTouch()
    {
        m_CharacterComponent.InteractiveObject.IsInteractable = true;
    }
}
