/*
 * Drives a camera container along a Bezier path around a look-at target. Initialize must run
 * first: it records the target's start position, fetches the main menu camera, selects and
 * precomputes the idle path, and subscribes to touch drags. While unpaused, Update advances a 0 to
 * 1 path ratio over IDLE_DURATION scaled by a speed multiplier, wraps it, places the container on
 * the path and aims it at the target with a fixed pitch. Drags shift the ratio directly. PlayIdle
 * and TransitionToPosition tween the container or the ratio and set m_IsTransitionning so the
 * automatic advance stops meanwhile. Separate sequences tween the inner camera's local offset and
 * anchor moves, and each setter kills its previous tween before starting a new one.
 */
using UnityEngine;
using System;
using DG.Tweening;
using DG.Tweening.Plugins.Options;


public class ShowcaseCameraHandler : MonoBehaviour
{
	[Header("Path Properties")]

	[SerializeField]
	protected BezierPath m_IntroBezierPath;

	[SerializeField]
	protected BezierPath m_IdleBezier;

	[SerializeField]
	protected Transform m_LookAtTarget;

	[Header("Camera Composition Components")]

	[SerializeField]
	protected Transform m_CameraContainerTransform;



	protected bool m_IsInitialized = false;
	protected bool m_IsDragging = false;
	protected bool m_IsTransitionning = false;
	protected BezierPath m_CurrentBezierPath;
	protected Transform m_CameraTransform;
	/// <summary>
	/// Position along the current path; Update keeps it in the 0 to 1 range by wrapping.
	/// </summary>
	protected float m_CurrentBezierRatio = 0;

	private Sequence m_SnappingToIdleTransitionSequence;
	private Sequence m_IdleToSnappingTransitionSequence;
	private UITouchHandler m_TouchHandler;

	/// <summary>
	/// Starts paused, so Update does nothing until Resume, a snapped PlayIdle or the end of
	/// PlayIdle's tween clears it.
	/// </summary>
	protected bool m_IsPaused = true;
	protected float m_CameraMovementSpeedMultiplier = DEFAULT_CAMER_MOVEMENT_SPEED_MULTIPLIER;

	private const float TRANSITION_DURATION = 1;
	private const float TRANSITION_FADE_DURATION = 1;
	private const float IDLE_DURATION = 30;
	private const float BUTTON_UP_DOWN = 1;
	private const float FIXED_CAMERA_ROTATION_X = 18;
	private const float RATIO_INCREMENT = 0.1f;
	private const float DEFAULT_CAMER_MOVEMENT_SPEED_MULTIPLIER = 1.0f;

	private bool m_IsHandlingTouch = true;

	private Vector3 m_InitialLookAtTargetPosition = Vector3.zero;

	// DOTween
	private const float CAMERA_RESET_LOCAL_PROPERTIES_DURATION = 1;

	private static readonly Vector3 MAIN_MENU_CAMERA_DEFAULT_LOCAL_POSITION = new Vector3(0, 0, 0);
	private static readonly Vector3 MAIN_MENU_CAMERA_DEFAULT_LOCAL_ROTATION = new Vector3(0, 0, 0);
	private static readonly Vector3 MAIN_MENU_CAMERA_FTUX_LOCAL_POSITION = new Vector3(0, -15, 19);
	private static readonly Vector3 MAIN_MENU_CAMERA_FTUX_LOCAL_ROTATION = new Vector3(345, 0, 0);

	private Sequence m_CameraLocalTransformSequence;
	private Tweener m_CameraMovementSpeedMultiplierTween = null;  
	private Sequence m_CameraMoveToAnchorSequence;
	private Tweener m_LookAtTargetMoveToTweener;
	/// <summary>
	/// True while a transition or a drag is driving the ratio instead of the automatic advance.
	/// </summary>
	public bool IsBusy { get { return m_IsTransitionning || m_IsDragging; } }

	public bool IsHandlingTouch { get { return m_IsHandlingTouch; } set { m_IsHandlingTouch = value; } }

	#region UNITY FUNCTIONS
	private void Update()
	{
		if (!m_IsInitialized || m_CurrentBezierPath == null)
		{
			return;
		}

		if (!m_IsPaused)
		{
			if (!m_IsDragging && !m_IsTransitionning)
			{
				// At multiplier 1 the ratio grows by deltaTime/30 each frame, so one lap takes 30
				// seconds; at 2 it takes 15. While dragging or transitioning the ratio is not
				// advanced here, but the container still follows whatever value drags or tweens
				// set.
				m_CurrentBezierRatio += Time.deltaTime * (1 / IDLE_DURATION) * m_CameraMovementSpeedMultiplier;
			}

			// One lap is removed per frame, e.g. 1.02 becomes 0.02 and -0.05 becomes 0.95.
			if (m_CurrentBezierRatio > 1)
			{
				m_CurrentBezierRatio -= 1;
			}
			else if (m_CurrentBezierRatio < 0)
			{
				m_CurrentBezierRatio += 1;
			}

			m_CameraContainerTransform.position = m_CurrentBezierPath.GetPointOnPath(m_CurrentBezierRatio);
			// LookAt sets the yaw, then the X angle is overwritten with 18 degrees, so the pitch
			// stays fixed whatever the container's height.
			m_CameraContainerTransform.LookAt(m_LookAtTarget);
            m_CameraContainerTransform.localEulerAngles = new Vector3(
                FIXED_CAMERA_ROTATION_X,
                m_CameraContainerTransform.localEulerAngles.y,
                m_CameraContainerTransform.localEulerAngles.z);
		}
	}

	void OnDestroy()
	{
		m_LookAtTargetMoveToTweener.Destroy();
	}
	#endregion

	#region PUBLIC METHODS
	/// <summary>
	/// SetBezierPath precomputes the idle path's points before m_IsInitialized is set. The touch
	/// handler is optional; without it no drags arrive.
	/// </summary>
	public void Initialize(ShowcaseHouse showcaseHouse, UITouchHandler touchHandler = null)
	{       
		m_InitialLookAtTargetPosition = m_LookAtTarget.position;

		// Inner camera whose local transform the default, FTUX and reset tweens animate, separate
		// from the container that follows the path.
		m_CameraTransform = CameraManager.Instance["MainMenuCamera"].transform;
		SetBezierPath(eBezierPathType.IDLE);
		m_IsInitialized = true;

		m_TouchHandler = touchHandler;
		if (m_TouchHandler != null)
		{
			m_TouchHandler.m_ScreenDraggedDelegate += OnScreenDragged;
			m_TouchHandler.m_ScreenReleaseDelegate += OnScreenReleased;
		}

	}

	public void Pause()
	{
		m_IsPaused = true;
	}

	public void Resume()
	{
		m_IsPaused = false;
	}

	public void PlayIdle(bool snap = false)
	{
		if (!m_IsInitialized)
		{
			return;
		}

		KillCameraTransformTweens();

		// The ratio is taken from the path point nearest the container's current position, so idle
		// resumes from where the camera is instead of jumping to an older ratio.
		m_CurrentBezierRatio = m_CurrentBezierPath.GetNearestPoint(m_CameraContainerTransform.position, RATIO_INCREMENT);

		if (!snap)
		{
			Vector3 pointOnPath = m_CurrentBezierPath.GetPointOnPath(m_CurrentBezierRatio);
			Quaternion runtimeRotation = Quaternion.LookRotation(m_LookAtTarget.position - pointOnPath);

			// Blocks Update's automatic advance and drags until OnSnapToIdleTransitionDone
			// unpauses and clears this once the 1-second move and turn finish.
			m_IsTransitionning = true;

			m_SnappingToIdleTransitionSequence = DOTween.Sequence().Append(
				m_CameraContainerTransform.DOMove(pointOnPath, TRANSITION_DURATION)
            ).Join(
                m_CameraContainerTransform.DORotate(runtimeRotation.eulerAngles, TRANSITION_DURATION)
                ).OnComplete(OnSnapToIdleTransitionDone);
		}
		else
		{
			m_CameraContainerTransform.position = m_CurrentBezierPath.GetPointOnPath(m_CurrentBezierRatio);
			m_CameraContainerTransform.LookAt(m_LookAtTarget);
			m_IsPaused = false;
			m_IsTransitionning = false;
		}             
	}

	/// <summary>
	/// A duration of 0 or less, the default -1, sets the value at once; otherwise the multiplier is
	/// tweened, and Update reads it every frame, so speed ramps smoothly.
	/// </summary>
	public void SetCameraMovementSpeedMultiplier(float newSpeedMultiplier = DEFAULT_CAMER_MOVEMENT_SPEED_MULTIPLIER,
		float duration = -1)
	{
		KillCameraSpeedMultiplierTween();

		if (duration > 0)
		{
			m_CameraMovementSpeedMultiplierTween = DOTween.To(() => { return m_CameraMovementSpeedMultiplier; },
				(x) => { m_CameraMovementSpeedMultiplier = x; },
				newSpeedMultiplier, duration);
		}
		else
		{
			m_CameraMovementSpeedMultiplier = newSpeedMultiplier;
		}
	}

	public void TransitionToPosition(Vector3 position, TweenCallback onTransitionDone)
	{
		if (!m_IsInitialized)
		{
			return;
		}

		KillCameraTransformTweens();

		m_IsTransitionning = true;
		float newBezierRatio = m_CurrentBezierPath.GetNearestPoint(position, RATIO_INCREMENT);

		// d1 is the direct gap, d2 goes forward through the wrap (to 1, then from 0), and d3 goes
		// backward through the wrap. For current 0.9 and target 0.1: d1 = 0.8, d2 = 0.1 + 0.1 =
		// 0.2, d3 = 0.9 + 0.9 = 1.8, so d2 wins.
		float d1 = Mathf.Abs(m_CurrentBezierRatio - newBezierRatio);
		float d2 = Mathf.Abs(m_CurrentBezierRatio - 1) + newBezierRatio;
		float d3 = m_CurrentBezierRatio + Mathf.Abs(1 - newBezierRatio);
		float min = Mathf.Min(d3, d1, d2);

		Tweener tweener;

		m_IdleToSnappingTransitionSequence = DOTween.Sequence();
		float animationDelay = 0;
		float animationDistanceTweener = 0;

		// Ties go to d2, then d3, before the direct path. In the example the first leg takes
		// 0.1/0.2 of 1 second = 0.5 s to reach 1; the ratio is then set to 0.01, and the final
		// tween uses the remaining 0.5 s.
		if (Math.Abs(min - d2) < Mathf.Epsilon)
		{
			animationDistanceTweener = (1 - m_CurrentBezierRatio) / d2 * TRANSITION_DURATION;
			animationDelay = animationDistanceTweener;
			tweener =
				DOTween.To(() => { return m_CurrentBezierRatio; },
					(x) => { m_CurrentBezierRatio = x; },
					1, animationDistanceTweener).SetEase(Ease.InSine).OnComplete(() => { m_CurrentBezierRatio = 0.01f; });

			m_IdleToSnappingTransitionSequence.Insert(0, tweener);
		}
		else if (Math.Abs(min - d3) < Mathf.Epsilon)
		{
			// Mirror case: for current 0.1 and target 0.9, d3 = 0.2, so the ratio tweens down to 0
			// in 0.5 s, jumps to 0.99, then heads to 0.9.
			animationDistanceTweener = m_CurrentBezierRatio / d3 * TRANSITION_DURATION;
			animationDelay = animationDistanceTweener;

			tweener =
				DOTween.To(() => { return m_CurrentBezierRatio; }, (x) => { m_CurrentBezierRatio = x; }, 0,
					animationDistanceTweener).SetEase(Ease.InSine).OnComplete(() => { m_CurrentBezierRatio = 0.99f; });

			m_IdleToSnappingTransitionSequence.Insert(0, tweener);
		}

		// When d1 wins, the delay and the first leg are 0, so one 1-second tween goes straight
		// there. Insert returns the sequence, so OutSine and onTransitionDone apply to the whole
		// sequence, and the callback fires after both legs.
		m_IdleToSnappingTransitionSequence.Insert(animationDelay,
			DOTween.To(() => { return m_CurrentBezierRatio; }, (x) => { m_CurrentBezierRatio = x; }, newBezierRatio,
				TRANSITION_DURATION - animationDistanceTweener)).SetEase(Ease.OutSine).OnComplete(onTransitionDone);


	}

	/// <summary>
	/// A duration of 0 or less moves the target at once. Update's LookAt follows the target every
	/// frame, so the aim changes while it moves.
	/// </summary>
	public void MoveLookAtTarget(Vector3 newLookAtTargetPosition,
		float duration = 0)
	{
		if (!m_IsInitialized)
		{
			return;
		}

		m_LookAtTargetMoveToTweener.Destroy();

		if (duration <= 0)
		{
			m_LookAtTarget.position = newLookAtTargetPosition;
		}
		else
		{
			m_LookAtTargetMoveToTweener = m_LookAtTarget.DOMove(newLookAtTargetPosition, duration);
		}
	}

	/// <summary>
	/// After this, m_CurrentBezierPath is null, so PlayIdle and TransitionToPosition must not run,
	/// and Update skips, until Initialize or SetBezierPath is called again.
	/// </summary>
	public void CleanUp()
	{
		m_CurrentBezierPath = null;

		if (m_TouchHandler != null)
		{
			m_TouchHandler.m_ScreenDraggedDelegate -= OnScreenDragged;
			m_TouchHandler.m_ScreenReleaseDelegate -= OnScreenReleased;
		}
		
		KillCameraTransformTweens();
		KillCameraSpeedMultiplierTween();
		KillCameraMoveToAnchorSequence();
	}

	public void SetCameraToDefaultState(float duration)
	{
		SetCameraTransformLocalProperties(MAIN_MENU_CAMERA_DEFAULT_LOCAL_POSITION, MAIN_MENU_CAMERA_DEFAULT_LOCAL_ROTATION, duration);
	}

	public void SetCameraToFtuxState(float duration)
	{
		SetCameraTransformLocalProperties(MAIN_MENU_CAMERA_FTUX_LOCAL_POSITION, MAIN_MENU_CAMERA_FTUX_LOCAL_ROTATION, duration);
	}

	// This will also set the camera back to default.
	public void MoveToAnchor(Transform cameraAnchor, float duration = -1)
	{
		// While unpaused with a path set, Update rewrites the container's position and rotation
		// every frame, overriding this move. The local reset always takes
		// CAMERA_RESET_LOCAL_PROPERTIES_DURATION, whatever duration is passed.
		KillCameraMoveToAnchorSequence();
		KillCameraTransformTweens();

		// Reset to default local values.
		SetCameraTransformLocalProperties(MAIN_MENU_CAMERA_DEFAULT_LOCAL_POSITION, MAIN_MENU_CAMERA_DEFAULT_LOCAL_ROTATION, CAMERA_RESET_LOCAL_PROPERTIES_DURATION);

		if (duration > 0)
		{
			m_CameraMoveToAnchorSequence = DOTween.Sequence();
			m_CameraMoveToAnchorSequence.Append(m_CameraContainerTransform.DOMove(cameraAnchor.transform.position, duration));
			m_CameraMoveToAnchorSequence.Join(m_CameraContainerTransform.DORotate(cameraAnchor.eulerAngles, duration));
		}
		else
		{
			m_CameraContainerTransform.position = cameraAnchor.transform.position;
			m_CameraContainerTransform.eulerAngles = cameraAnchor.transform.eulerAngles;
		}
	}

	/// <summary>
	/// The idle path is assigned before the switch, so NONE or any other value also selects it.
	/// PreCalculatePoints runs on whichever path is chosen.
	/// </summary>
	public void SetBezierPath(eBezierPathType bazierPathType)
	{
		m_CurrentBezierPath = m_IdleBezier;

		switch (bazierPathType)
		{
			case eBezierPathType.IDLE:
				m_CurrentBezierPath = m_IdleBezier;
				break;
			case eBezierPathType.INTRO:
				m_CurrentBezierPath = m_IntroBezierPath;
				break;
		}

		m_CurrentBezierPath.PreCalculatePoints();
	}
	#endregion

	#region PROTECTED METHODS
	/// <summary>
	/// Both flags are cleared together, so Update resumes the automatic advance from the ratio
	/// PlayIdle chose.
	/// </summary>
	protected void OnSnapToIdleTransitionDone()
	{
		m_IsPaused = false;
		m_IsTransitionning = false;
	}

	/// <summary>
	/// Drags count only while the current view key is MAIN_MENU and the camera is running, not
	/// transitioning, with touch handling on. A drag right by a tenth of the screen width, e.g. 108
	/// px on 1080, lowers the ratio by 0.1; Update wraps the result.
	/// </summary>
	protected void OnScreenDragged(Vector2 deltaPosition)
	{
		if (!m_IsInitialized || FlowManager.Instance.CurrentView.Key != "MAIN_MENU") 
		{
			return;
		}

		if (!m_IsPaused && !m_IsTransitionning && m_IsHandlingTouch)
		{
			m_IsDragging = true;
			m_CurrentBezierRatio += -deltaPosition.x / Screen.width;
		}
	}

	protected void OnScreenReleased(Vector2 touchPosition)
	{
		// Clearing this lets Update resume advancing the ratio on the next frame.
		m_IsDragging = false;
	}

	/// <summary>
	/// Position and rotation of the inner camera tween in parallel with InOutQuad. The previous
	/// local sequence is killed first so two can't fight.
	/// </summary>
	protected void SetCameraTransformLocalProperties(Vector3 localPosition, Vector3 localRotation, float duration)
	{
		KillCameraLocalTransformSequence();

		m_CameraLocalTransformSequence = DOTween.Sequence();
		m_CameraLocalTransformSequence.
			Append(m_CameraTransform.DOLocalMove(localPosition, duration).SetEase(Ease.InOutQuad));
		m_CameraLocalTransformSequence.
			Join(m_CameraTransform.DOLocalRotate(localRotation, duration).SetEase(Ease.InOutQuad));
	}

	/// <summary>
	/// Also kills the inner camera's local sequence, so PlayIdle, TransitionToPosition and
	/// MoveToAnchor stop any running default or FTUX tween.
	/// </summary>
	private void KillCameraTransformTweens()
	{
		if (m_SnappingToIdleTransitionSequence != null)
		{
			m_SnappingToIdleTransitionSequence.Kill();
			m_SnappingToIdleTransitionSequence = null;
		}

		if (m_IdleToSnappingTransitionSequence != null)
		{
			m_IdleToSnappingTransitionSequence.Kill();
			m_IdleToSnappingTransitionSequence = null;
		}

        KillCameraLocalTransformSequence();
	}

	private void KillCameraLocalTransformSequence()
	{
        if (m_CameraLocalTransformSequence != null)
        {
            m_CameraLocalTransformSequence.Kill();
            m_CameraLocalTransformSequence = null;
        }
	}

	private void KillCameraSpeedMultiplierTween()
	{
		if (m_CameraMovementSpeedMultiplierTween != null)
		{
			m_CameraMovementSpeedMultiplierTween.Kill();
			m_CameraMovementSpeedMultiplierTween = null;
		}
	}

	private void KillCameraMoveToAnchorSequence()
	{
		if (m_CameraMoveToAnchorSequence != null)
		{
			m_CameraMoveToAnchorSequence.Kill();
			m_CameraMoveToAnchorSequence = null;
		}
	}
	#endregion

	public enum eBezierPathType
	{
		NONE,
		INTRO,
		IDLE
	}
}
