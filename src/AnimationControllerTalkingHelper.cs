/*
 * Keeps a character's head animator and look-at target in step with voice-over and camera
 * position, polling from Update at most every 0.25 s of game time. Initialize must supply the
 * animation controller and character component first: until then Update does nothing, and
 * ProcessAnimatorUpdated only stores the idle indices it receives. For characters with the BARBIE
 * attribute, the head's idle and sit indices switch to fixed talk values while the FTUX voice-over
 * plays, and the stored values are restored afterwards. Separately, the character looks at the
 * camera while in normal idle, with no heads-up display other than a wish, and with the camera in
 * front of it.
 */
using TelraTia.Extensions;
using UnityEngine;

public class AnimationControllerTalkingHelper : MonoBehaviour
{
	#region Static Variables
	/// <summary>
	/// Seconds of Time.time; Update skips frames until this much has passed since the last run.
	/// </summary>
	private const float UPDATE_FUNCTION_INTERVAL = 0.25f;
	/// <summary>
	/// Restoring happens only while the animator still holds these talk values, so an index changed
	/// by something else in the meantime is left alone.
	/// </summary>
	private const float HEAD_IDLE_TALK_INDEX = 8f;
	private const float SIT_IDLE_TALK_INDEX = 9f;
	/// <summary>
	/// Compared against the dot product of the character's forward vector and the unit direction to
	/// the camera; 0.45 lets the camera sit up to roughly 63 degrees to either side of forward.
	/// </summary>
	private const float LOOK_AT_CAMERA_DOT_PRODUCT_THRESHOLD = .45f;
	#endregion

	#region Member Variables
	private CharacterAnimationController m_CharacterAnimationController;
	private CharacterComponent m_CharacterComponent;

	private float m_LastUpdateTime = 0;

	// Avoid passing parameters to minimized coupling
	private float m_AnimatorIdleIndex = 0;
	/// <summary>
	/// Last non-talking indices reported through ProcessAnimatorUpdated; written back to the head
	/// animator when talking ends.
	/// </summary>
	private float m_AnimatorSitIdleIndex = 0;

	private bool m_HasInitialized = false;
	private bool m_IsTalking = false;
	#endregion

	#region Properties
	public bool IsTalking { get => m_IsTalking; }
	private Transform InGameCameraTransform
	{
		get
		{
			// Null when GameServices is gone; otherwise the chain expects the camera service and
			// its camera to exist.
			return GameServices.IsInstanceNull ? null : GameServices.Instance.CameraInteractiveObjectService.Camera.transform;
		}
	}
	#endregion

	#region Unity Methods
	private void Update()
	{
		// These early exits do not touch m_LastUpdateTime, so after a pause the update runs on the
		// first frame at least 0.25 s past the last run.
		if (!m_HasInitialized || PauseManager.IsInstanceNull || PauseManager.Instance.IsPaused || GameServices.IsInstanceNull)
		{
			return;
		}

		// With the last run at 10.0, a frame at 10.2 is skipped, and a frame at 10.26 runs and
		// records 10.26.
		bool hasUpdateTimePassed = Time.time - m_LastUpdateTime >= UPDATE_FUNCTION_INTERVAL;
		if (!hasUpdateTimePassed)
		{
			return;
		}

		m_LastUpdateTime = Time.time;

		UpdateAnimationParameters();
		UpdateLookAtCameraBehaviour();
	}

	private void OnDestroy()
	{
		m_CharacterAnimationController = null;
		m_CharacterComponent = null;
	}
	#endregion

	#region Public Methods
	public void Initialize(CharacterAnimationController characterAnimationController, CharacterComponent characterComponent)
	{
		m_CharacterAnimationController = characterAnimationController;
		m_CharacterComponent = characterComponent;

		m_HasInitialized = true;
	}

	// Use values of -1f to indicate that they should be ignored
	public void ProcessAnimatorUpdated(float newStandIdleIndex = -1f, float newSitIdleIndex = -1f)
	{
		// Negative values leave the stored index unchanged and zero counts as a real index: (3f,
		// -1f) updates only the stand index, to 3.
		if (newStandIdleIndex >= 0f)
		{
			m_AnimatorIdleIndex = newStandIdleIndex;
		}

		if (newSitIdleIndex >= 0f)
		{
			m_AnimatorSitIdleIndex = newSitIdleIndex;
		}

		// In case the Character Component is disabled and we receive a call to change the animator
		// Only update animations if this happens after we initilize this component
		if (m_HasInitialized)
		{
			UpdateAnimationParameters();
		}
	}
	#endregion

	#region Private Methods
	/// <summary>
	/// Does nothing for characters without the BARBIE attribute, so IsTalking changes only for
	/// them. While the voice-over plays, each talk index is written only if it differs, which
	/// avoids setting the same value every tick.
	/// </summary>
	private void UpdateAnimationParameters()
	{
		if (InteractiveObjectHelper.HasAttribute(m_CharacterComponent.InteractiveObject, GameEnums.eAttributes.BARBIE))
		{
			if (VOController.IsFtuxVoiceOverPlaying)
			{
				m_IsTalking = true;
				if (!m_CharacterAnimationController.GetHeadAnimatorFloat(GameEnums.eCharacterAnimationFloats.IDLE_ANIMATION_INDEX).ApproximatelyEqualsTo(HEAD_IDLE_TALK_INDEX))
				{
					m_CharacterAnimationController.SetHeadAnimatorFloat(GameEnums.eCharacterAnimationFloats.IDLE_ANIMATION_INDEX, HEAD_IDLE_TALK_INDEX);
				}

				if (!m_CharacterAnimationController.GetHeadAnimatorFloat(GameEnums.eCharacterAnimationFloats.SIT_TYPE_INDEX).ApproximatelyEqualsTo(SIT_IDLE_TALK_INDEX))
				{
					m_CharacterAnimationController.SetHeadAnimatorFloat(GameEnums.eCharacterAnimationFloats.SIT_TYPE_INDEX, SIT_IDLE_TALK_INDEX);
				}
			}
			else
			{
				m_IsTalking = false;
				if (m_CharacterAnimationController.GetHeadAnimatorFloat(GameEnums.eCharacterAnimationFloats.IDLE_ANIMATION_INDEX).ApproximatelyEqualsTo(HEAD_IDLE_TALK_INDEX))
				{
					m_CharacterAnimationController.SetHeadAnimatorFloat(GameEnums.eCharacterAnimationFloats.IDLE_ANIMATION_INDEX, m_AnimatorIdleIndex);
				}

				if (m_CharacterAnimationController.GetHeadAnimatorFloat(GameEnums.eCharacterAnimationFloats.SIT_TYPE_INDEX).ApproximatelyEqualsTo(SIT_IDLE_TALK_INDEX))
				{
					m_CharacterAnimationController.SetHeadAnimatorFloat(GameEnums.eCharacterAnimationFloats.SIT_TYPE_INDEX, m_AnimatorSitIdleIndex);
				}
			}
		}
	}

	private void UpdateLookAtCameraBehaviour()
	{
		// With no camera the whole look-at step is skipped, so a camera look-at already set stays
		// in place.
		if (InGameCameraTransform != null)
		{
			Vector3 currentForwardVector = m_CharacterComponent.GetCurrentRotationForwardVector();
			Vector3 directionToCamera = (InGameCameraTransform.position - m_CharacterComponent.InteractiveObject.transform.position).normalized;

			// Try to look at camera if in "normal idle" state and no heads up display other than a wish is shown
			if (m_CharacterAnimationController.IsNormalIdleAnimPlaying && (m_CharacterComponent.CurrentHeadsUpDisplayType == GameEnums.eCharacterHeadsUpDisplayType.NONE
				|| m_CharacterComponent.CurrentHeadsUpDisplayType == GameEnums.eCharacterHeadsUpDisplayType.WISH))
			{
				// Do not look at camera behind character
				if (Vector3.Dot(currentForwardVector, directionToCamera) > LOOK_AT_CAMERA_DOT_PRODUCT_THRESHOLD)
				{
					// Lock looking at camera if it isn't already
					if (m_CharacterAnimationController.TransformToLookAt == null)
					{
						m_CharacterComponent.LookAtTransform(InGameCameraTransform);
					}

					// Returning here keeps the release step below from undoing the look-at.
					return;
				}
			}

			// Unlock looking at camera if it is
			if (m_CharacterAnimationController.TransformToLookAt != null && m_CharacterAnimationController.TransformToLookAt == InGameCameraTransform)
			{
				// Reached when not in normal idle, when another heads-up display shows, or when
				// the camera is behind; only a look-at aimed at the camera is released, and other
				// targets are kept.
				m_CharacterComponent.StopLookAtTransform(false);
			}
		}
	}
	#endregion
}
