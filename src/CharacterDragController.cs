/*
 * Turns horizontal drag input into a momentum value between -1 and 1 for the character animator's
 * drag momentum float, and can slide an anchor transform out by a fixed offset while a drag lasts.
 * OnDragMoved raises a target momentum. Update decays that target toward zero, and a smoothed
 * current momentum follows it to the animator. The anchor slide is a 0.3 s tween of a ratio toward
 * 1 on drag begin and toward 0 on drag end.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Get drag directions from the interactable controller and calls on character animator
/// </summary>
public class CharacterDragController : MonoBehaviour
{
	[SerializeField] protected InteractableComponent		m_InteractableComponent;
	[SerializeField] protected CharacterAnimationController	m_CharacterAnimationController;

	[SerializeField] protected float 			m_DeltaDistanceMultiplier	= 1f;
	[SerializeField] protected float			m_SpeedReduction			= 0.05f;
	[SerializeField] protected float			m_SmoothTime				= 0.1f;
	[SerializeField] protected bool 			m_UseDragOnBodyOnly 		= true;
	[SerializeField] protected Transform 		m_DragOffsetAnchor			= null;
	[SerializeField] protected Vector3 			m_DragOffset 				= Vector3.zero;

	/// <summary>
	/// m_CurrentMomentum is the value sent to the animator. It trails m_TargetMomentum through
	/// SmoothDamp, which keeps its rate in m_CurrentVelocity between frames.
	/// </summary>
	protected float 							m_CurrentMomentum;
	protected float 							m_TargetMomentum;
	protected float 							m_CurrentVelocity;

	protected Tweener 							m_DragOffsetTweener			= null;
	protected float 							m_CurrentDragRatio			= 0f;

	protected const float MIN_MOMENTUM				= -1f;
	protected const float MAX_MOMENTUM				= 1f;
	protected const float DELTA_DISTANCE_MULTIPLIER	= 1f;
	protected const float SPEED_REDUCTION			= 0.05f;


	//=======================================================
	// MONOBEHAVIOR
	//=======================================================
	protected void Update()
	{
		m_CurrentMomentum = Mathf.SmoothDamp(m_CurrentMomentum, m_TargetMomentum, ref m_CurrentVelocity, m_SmoothTime);

		// Reduce momentum every frame
		ReduceMomentum();
	}


	protected void OnDestroy()
	{
		// Stopping the tween keeps its update callback from writing to the anchor once this
		// component is gone.
		if ( m_DragOffsetTweener != null )
		{
			m_DragOffsetTweener.Kill();
			m_DragOffsetTweener = null;
		}
	}


	//=======================================================
	// INTERFACE
	//=======================================================
	public void Init()
	{
		// Scales input relative to a 1024-pixel-wide screen. At 2048 pixels a multiplier of 1
		// becomes 0.5. Each call divides again.
		m_DeltaDistanceMultiplier /= Screen.width/1024f;
	}

	public void OnDragBegin()
	{
		ApplyOffset();
	}

	public void OnDragMoved()
	{
		// Example: a 30-pixel horizontal move in a 0.016 s frame with multiplier 1 adds 0.48. Only
		// the x component counts.
		m_TargetMomentum += m_InteractableComponent.CurrentTouchEvent.deltaPosition.x * Time.deltaTime * m_DeltaDistanceMultiplier;
		m_TargetMomentum = Mathf.Clamp(m_TargetMomentum, MIN_MOMENTUM, MAX_MOMENTUM);
		ApplyMomentum();
	}

	public void OnDragEnd()
	{
		RemoveOffset();
	}


	//=======================================================
	// PROTECTED
	//=======================================================
	protected void ReduceMomentum()
	{
		// Once the target is exactly zero, this path stops pushing values to the animator.
		if ( m_TargetMomentum != 0f )
		{
			m_TargetMomentum = MoveMomentumTowardZero(m_TargetMomentum);
			ApplyMomentum();
		}
	}


	protected float MoveMomentumTowardZero(float momentum)
	{
		bool wasPositive = momentum >= 0f;

		// Decay is linear at m_SpeedReduction per second. With the default 0.05, a full momentum
		// of 1 takes 20 seconds to drain.
		momentum = Mathf.MoveTowards(momentum, 0f, m_SpeedReduction * Time.deltaTime);
		
		if ( wasPositive && momentum < 0f )	// Crossed zero, stop here
		{
			momentum = 0f;
		}
		else if ( !wasPositive && momentum > 0f )
		{
			momentum = 0f;
		}

		return momentum;
	}


	protected void ApplyMomentum()
	{
		if ( m_UseDragOnBodyOnly )
		{
			m_CharacterAnimationController.SetBodyAnimatorFloat(GameEnums.eCharacterAnimationFloats.DRAG_MOMENTUM, m_CurrentMomentum);
		}
		else
		{
			m_CharacterAnimationController.SetAnimatorFloat(GameEnums.eCharacterAnimationFloats.DRAG_MOMENTUM, m_CurrentMomentum);
		}
	}

	protected void ApplyOffset()
	{
		// Without an anchor or with a zero offset, drag begin does nothing.
		if ( m_DragOffsetAnchor != null && m_DragOffset != Vector3.zero)
		{
			// The running tween is killed so a pending return slide can't fight this one. The new
			// tween starts from the current ratio, so an interrupted slide resumes from where it
			// stopped.
			if ( m_DragOffsetTweener != null )
			{
				m_DragOffsetTweener.Kill();
			}

			m_DragOffsetTweener =
				DOTween.To(() => { return m_CurrentDragRatio; },
						   x => { m_CurrentDragRatio = x; },
						   1f,
						   0.3f)
						   .OnUpdate(OnDragOffsetUpdate);
		}
	}

	protected void RemoveOffset()
	{
		if ( m_DragOffsetAnchor != null && m_DragOffset != Vector3.zero )
		{
			if ( m_DragOffsetTweener != null )
			{
				m_DragOffsetTweener.Kill();
			}

			m_DragOffsetTweener = DOTween.To(() => { return m_CurrentDragRatio; },
											 x => { m_CurrentDragRatio = x; },
											 0f,
											 0.3f)
											 .OnUpdate(OnDragOffsetUpdate);
		}
	}

	protected void OnDragOffsetUpdate()
	{
		// Ratio 0 puts the anchor at its local origin, ratio 1 at the full m_DragOffset, and 0.5
		// halfway.
		m_DragOffsetAnchor.localPosition = m_DragOffset * m_CurrentDragRatio;
	}
}
