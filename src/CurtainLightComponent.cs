using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

/// <summary>
/// Curtain that opens and closes on tap, driving an animator trigger and lerping box colliders in
/// step. m_IsOpen tracks the state the curtain is in now or is heading toward.
/// </summary>
public class CurtainLightComponent : BaseTapLightingComponent
{
	/// <summary>Animates a box collider between its initial state and a final center and size.</summary>
	[System.Serializable]
	public class AnimationColliderData
	{
		[SerializeField]
		protected BoxCollider m_BoxCollider;
		[SerializeField]
		protected Vector3 m_ColliderFinalCenter;
		[SerializeField]
		protected Vector3 m_ColliderFinalSize;

		protected Vector3 m_InitialCenter;
		protected Vector3 m_InitialSize;
	
		/// <summary>Gets initial state of the collider.</summary>
		public void Initialize()
		{
			// Must run before any UpdateCollider call; the lerp start point is whatever the
			// collider holds at this moment.
			m_InitialCenter = m_BoxCollider.center;
			m_InitialSize = m_BoxCollider.size;
		}
		
		/// <summary>
		/// Updates the collider size to fit the update toward the final size.
		/// </summary>
		public void UpdateCollider(float ratio)
		{
			// Ratio 0 gives the initial shape and 1 the final one; at 0.5 a center moving from
			// (0,0,0) to (0,2,0) sits at (0,1,0).
			m_BoxCollider.center = Vector3.Lerp(m_InitialCenter, m_ColliderFinalCenter, ratio);
			m_BoxCollider.size = Vector3.Lerp(m_InitialSize, m_ColliderFinalSize, ratio);
		}
	}

	/// <summary>Animations will be sent using the given Animator's ResetTrigger/SetTrigger functions.</summary>
	[Header("Animation")]
	[SerializeField]
	protected Animator m_CurtainAnimator;

	/// <summary>
	/// Ratio 0 matches open curtains and 1 matches closed ones.
	/// </summary>
	protected float m_ColliderAnimationRatio;		//Stores the current position of the collider snap ratio between its min size and its max so DOTween can do its job
	protected Tweener m_ColliderSizeAnimation;
	protected const string OPEN_CURTAIN_TRIGGER = "OpenCurtains";			//Both triggers are in the animator, this is just to assigning the strings so we dont use the literals.
	protected const string CLOSE_CURTAIN_TRIGGER = "CloseCurtains";
	protected const float ANIMATION_DURATION = 1.0f;						//The duration of the lifting and folding the curtains up/down on the animator

	[Header("Collider")]
	[SerializeField]
	protected List<AnimationColliderData> m_AnimatedColliders = new List<AnimationColliderData>();
	protected bool m_IsInit = false;
	protected bool m_IsOpen = true;

	protected override void OnDestroy ()
	{
		base.OnDestroy();
		
		KillTweeners();
		m_AnimatedColliders.Clear();
		m_AnimatedColliders = null;
	}
	protected void OnEnable()
	{
		// Before Initialize the collider data has no initial state, so re-enabling would lerp from
		// zeroed values.
		if (m_IsInit)															//Makes sure the script has been initialize
		{
			// Both triggers are cleared first so a stale trigger cannot fire after the one set
			// below.
			m_CurtainAnimator.ResetTrigger(CLOSE_CURTAIN_TRIGGER);
			m_CurtainAnimator.ResetTrigger(OPEN_CURTAIN_TRIGGER);
			if (m_IsOpen)
			{
				// Re-enabling re-sends the trigger for the stored state so the animator matches
				// m_IsOpen again.
				AnimateBoxCollider(false, 0.0f);
				m_CurtainAnimator.SetTrigger(OPEN_CURTAIN_TRIGGER);
			}
			else
			{
				AnimateBoxCollider(false, 1.0f);
				m_CurtainAnimator.SetTrigger(CLOSE_CURTAIN_TRIGGER);
			}
		}
	}

	/**
	* @brief Initialize this component and then initialize all internal animation collider data.
	* @details Sets initial visual state of this component.
	* @param interactiveObject Holds references to behaviors in this object.
	*/
	public override void Initialize(InteractiveObject interactiveObject)
	{
		base.Initialize(interactiveObject);
		
		for (int i = 0; i < m_AnimatedColliders.Count; ++i)
		{
			m_AnimatedColliders[i].Initialize();
		}
		m_IsInit = true;
		// Starting with the light off means starting closed, so the collider moves to ratio 1 and
		// the state is flipped.
		if (!m_TurnOnLightAtStart)
		{
			AnimateBoxCollider(false, 1.0f);
			m_CurtainAnimator.SetTrigger(CLOSE_CURTAIN_TRIGGER);
			m_IsOpen = false;
		}
	}
	
	public override void OnTapped()
	{
		base.OnTapped();
		// The running tween is killed first so two tweens never write the ratio at once.
		KillTweeners();
		m_CurtainAnimator.ResetTrigger(CLOSE_CURTAIN_TRIGGER);
		m_CurtainAnimator.ResetTrigger(OPEN_CURTAIN_TRIGGER);
		if (m_IsOpen)
		{
			AnimateBoxCollider(false, 1.0f);
			m_CurtainAnimator.SetTrigger(CLOSE_CURTAIN_TRIGGER);
		}
		else
		{
			AnimateBoxCollider(false, 0.0f);
			m_CurtainAnimator.SetTrigger(OPEN_CURTAIN_TRIGGER);
		}		
		// m_IsOpen still holds the state before the tap here, so open curtains play the closing
		// sound; the flip comes after.
		AudioManager.Instance.TryPlay3DSFXUnderTransform(gameObject, 
														 AudioManager.eSfxType.SFX, 
														 this.transform, 
														 m_IsOpen? "BDH_Rooms_CurtainClose" : "BDH_Rooms_CurtainOpen");
		
		m_IsOpen = !m_IsOpen;
	}

	/**
	* @brief Kills the Tweening for the size of the collider. 
	*/
	protected void KillTweeners()
	{
		if (m_ColliderSizeAnimation != null)
		{
			m_ColliderSizeAnimation.Kill();
			m_ColliderSizeAnimation = null;
		}
	}
	
	/**
	* @brief Sets the value of the size in a range of 0 -> 1 to be tween.. 
	*/
	protected void AnimateBoxCollider(bool snap, float ratio)
	{
		
		if (snap)
		{
			m_ColliderAnimationRatio = ratio;
			UpdateColliderSize();
		}
		else
		{
			// The tween starts from the current ratio, so a tap during a move continues from where
			// the collider is.
			m_ColliderSizeAnimation = DOTween.To(() =>
			{
				return m_ColliderAnimationRatio;
			}, (x) =>
			{
				m_ColliderAnimationRatio = x;
			}, ratio, ANIMATION_DURATION).OnUpdate(() => UpdateColliderSize());
		}
	}
	
	/**
	* @brief Sets the value for the colliders in every data.
	*/
	protected void UpdateColliderSize()
	{
		for (int i = 0; i < m_AnimatedColliders.Count; ++i)
		{
			m_AnimatedColliders[i].UpdateCollider(m_ColliderAnimationRatio);
		}
	}

	protected override void UpdateVisual(bool snap)
	{
		base.UpdateVisual(snap);
	}

}
