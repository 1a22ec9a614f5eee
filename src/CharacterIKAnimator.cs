/*
 * Drives an Animator's head and chest look-at IK toward either a fixed world position or a
 * followed transform, fading the IK weight in and out with tweens. For a transform, Update glides
 * a separate target transform toward the object's position plus an offset, and OnAnimatorIK aims
 * at that target, so the gaze moves smoothly. A world position is aimed at directly. The public
 * calls set the mode and then go through SetLookAtWeight, which replaces any running weight tween.
 * Stopping without snap waits for the weight to reach zero before clearing the mode and the
 * followed object.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Animate character IK.
/// </summary>
public class CharacterIKAnimator : MonoBehaviour
{
	public enum eLookAtType
	{
		NONE,
		WORLD_POSITION,
		TRANSFORM
	}

	public Transform TransformToLookAt
	{
		get { return m_ObjectToLookAt; }
	}

	[SerializeField] protected Animator		m_Animator;
	[SerializeField] protected Transform	m_TargetTransform;

	/// <summary>
	/// SmoothDamp's velocity state for the target transform, carried from frame to frame.
	/// </summary>
	protected Vector3 m_CurrentTargetVelocity = Vector3.zero;

	protected bool					m_IsEnabled;
	protected eLookAtType			m_LookAtType;
	protected Transform				m_ObjectToLookAt;
	protected Vector3				m_Offset;
	protected bool					m_ClampToCameraZPosition;
	protected Vector3				m_WorldPositionToLookAt;
	/// <summary>
	/// Caps the target's speed in units per second. SetTargetSmoothDampMaxSpeed changes it.
	/// </summary>
	protected float 				m_TargetSmoothDampMaxSpeed = 100f;

	protected float					m_CurrentLookAtWeight;

	protected Tweener				m_LookAtTweener;

	protected const float CHEST_LOOK_AT_WEIGHT			= 0.05f;
	protected const float HEAD_LOOK_AT_WEIGHT			= 0.5f;
	protected const float TARGET_SMOOTH_TIME			= 0.15f;
	protected const float TARGET_SMOOTH_DAMP_MAX_SPEED	= 100f;
	protected const float LOOK_AT_WEIGHT_DURATION		= 2f;
	protected const float CLAMP_Z_POSITION				= 5f;


	//=======================================================
	// MONOBEHAVIOR
	//=======================================================
	protected void OnDestroy()
	{
		m_ObjectToLookAt = null;

		// Killing the weight tween stops its setter and its completion callback from running on a
		// destroyed component.
		if ( m_LookAtTweener != null )
		{
			m_LookAtTweener.Kill();
			m_LookAtTweener = null;
		}
	}


	protected void Update()
	{
		if ( m_IsEnabled )
		{
			switch ( m_LookAtType )
			{
				case eLookAtType.TRANSFORM:

					if ( m_ObjectToLookAt != null )
					{
						Vector3 targetPosition = m_ObjectToLookAt.position + m_Offset;
						
						if ( m_ClampToCameraZPosition )
						{
							// With clamping, z is pinned to 5 while x and y still follow the
							// object.
							targetPosition = new Vector3(targetPosition.x, targetPosition.y, CLAMP_Z_POSITION);
						}

						// Takes roughly 0.15 s to catch up, and never moves faster than the max
						// speed.
						m_TargetTransform.position = Vector3.SmoothDamp(m_TargetTransform.position, targetPosition, ref m_CurrentTargetVelocity, TARGET_SMOOTH_TIME, m_TargetSmoothDampMaxSpeed);
					}

					break;
			}
		}
	}


	protected void OnAnimatorIK()
	{
		if ( m_IsEnabled )
		{
			switch ( m_LookAtType )
			{
				case eLookAtType.TRANSFORM:

					if ( m_ObjectToLookAt != null )
					{
						m_Animator.SetLookAtPosition(m_TargetTransform.position);
					}

					break;

				case eLookAtType.WORLD_POSITION:

					m_Animator.SetLookAtPosition(m_WorldPositionToLookAt);

					break;
			}

			// The faded weight is the overall weight. The body and head shares are fixed at 0.05
			// and 0.5.
			m_Animator.SetLookAtWeight(m_CurrentLookAtWeight, CHEST_LOOK_AT_WEIGHT, HEAD_LOOK_AT_WEIGHT);
		}
		else if ( m_CurrentLookAtWeight != 0f )
		{
			// After a snapped stop the weight still holds its last value, so it is zeroed here
			// once. Later frames skip this branch.
			m_CurrentLookAtWeight = 0f;
			m_Animator.SetLookAtWeight(m_CurrentLookAtWeight, CHEST_LOOK_AT_WEIGHT, HEAD_LOOK_AT_WEIGHT);
		}
	}


	//=======================================================
	// METHODS
	//=======================================================
	/// <summary>
	/// Instantly look at position
	/// </summary>
	public void LookAtWorldPosition(Vector3 worldPosition, bool snap = false)
	{
		m_IsEnabled					= true;
		m_LookAtType				= eLookAtType.WORLD_POSITION;
		m_ObjectToLookAt			= null;
		m_WorldPositionToLookAt		= worldPosition;

		// The weight still fades in unless snap is true. Any followed object is dropped.
		SetLookAtWeight(true, snap);
	}


	/// <summary>
	/// Play look at transform animation
	/// </summary>
	/// <param name="objectToLookAt"> Object to look at </param>
	/// <param name="offset"> Offset added to the object position </param>
	public void LookAtTransform(Transform objectToLookAt, Vector3 offset, bool clampZPosition, bool snap = false)
	{
		// A null object is ignored and leaves the current look-at state unchanged.
		if ( objectToLookAt != null )
		{
			m_IsEnabled = true;
			m_LookAtType = eLookAtType.TRANSFORM;

			// Calling again with the same object keeps the earlier offset and clamp setting. Only
			// the weight is refreshed.
			if ( m_ObjectToLookAt != objectToLookAt )
			{
				bool wasLookingAtObject = m_ObjectToLookAt != null;
				
				m_ObjectToLookAt			= objectToLookAt;
				m_Offset					= offset;
				m_ClampToCameraZPosition	= clampZPosition;

				// With no previous object, the target jumps to the new one so the gaze doesn't
				// sweep in from a stale spot. When switching between objects, the target keeps its
				// place and Update glides it over.
				if ( !wasLookingAtObject )
				{	// Move target to new object instantly
					m_TargetTransform.position = m_ObjectToLookAt.position + offset;

					if ( clampZPosition )
					{
						m_TargetTransform.position = new Vector3(m_TargetTransform.position.x, m_TargetTransform.position.y, CLAMP_Z_POSITION);
					}
				}
			}

			SetLookAtWeight(true, snap);
		}
	}


	public void StopLookAtTransform(bool snap = false)
	{
		SetLookAtWeight(false, snap);
	}


	public void SetTargetSmoothDampMaxSpeed(float newValue)
	{
		m_TargetSmoothDampMaxSpeed = newValue;
	}

	
	//=======================================================
	// PROTECTED
	//=======================================================
	protected void SetLookAtWeight(bool enable, bool snap)
	{
		// Killing the running fade first means an enable and a disable never tween the weight at
		// once.
		if ( m_LookAtTweener != null )
		{
			m_LookAtTweener.Kill();
		}

		if ( enable )
		{
			if ( snap )
			{
				m_CurrentLookAtWeight = 1f;
			}
			else
			{
				// SetSpeedBased makes the 2 a rate. A fade from 0 to 1 lasts 0.5 s, and one from
				// 0.6 lasts 0.2 s.
				m_LookAtTweener = DOTween.To(() => { return m_CurrentLookAtWeight; },
											 x => { m_CurrentLookAtWeight = x; },
											 1f,
											 LOOK_AT_WEIGHT_DURATION)
											 .SetSpeedBased()
											 .SetEase(Ease.OutQuad);
			}
		}
		else if ( snap )
		{
			// A snapped stop clears the mode at once. OnAnimatorIK's disabled branch then zeroes
			// the weight.
			m_IsEnabled = false;
			m_LookAtType = eLookAtType.NONE;
			m_ObjectToLookAt = null;
		}
		else
		{
			// Fades out at the same rate and only then calls DisableLookAt, so the gaze keeps its
			// target while the weight drops.
			m_LookAtTweener = DOTween.To(() => { return m_CurrentLookAtWeight; },
											 x => { m_CurrentLookAtWeight = x; },
											 0f,
											 LOOK_AT_WEIGHT_DURATION)
											 .SetSpeedBased()
											 .SetEase(Ease.OutQuad)
											 .OnComplete(DisableLookAt);
		}
	}


	protected void DisableLookAt()
	{
		m_IsEnabled		= false;
		m_LookAtType	= eLookAtType.NONE;
		m_ObjectToLookAt = null;
	}
}
