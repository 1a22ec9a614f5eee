using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Component that plays the arrow hint indicator for InteractiveObject.
/// </summary>
public class ArrowHintComponent : BaseInteractiveComponent
{
    #region Serializable Variables

	/// <summary>
	/// List of the condition component checking to determine if interactive object
	/// is capable of playing hint.
	/// </summary>
    [SerializeField] private List<eConditionComponentCheck> m_ConditionComponentChecklist = new List<eConditionComponentCheck>();

	/// <summary>
	/// The hint anchor.
	/// </summary>
	[SerializeField] private Transform m_HintAnchor;

	#endregion

    #region Enums

	/// <summary>
	/// List of the different conditional checks.
	/// </summary>
	public enum eConditionComponentCheck
	{
		NONE,
		WASH_CLOTH_HANGER,
		CHARACTER_ANIMATION_ANCHOR,
		STACKABLE,
        SOIL
	}

	#endregion

    #region Private Variables

	/// <summary>
	/// In world units; a dragged object within this distance hides the hint instead of showing it.
	/// </summary>
	private const float HINT_HIDE_PROXIMITY = 1.5f;

	private BaseArrowHint m_CurrentArrowHint;

	#endregion

    #region Methods

	/// <summary>
	/// Tries to play the animation on the arrow hint.
	/// </summary>
	public virtual bool TryPlayAnimation(InteractiveObject interactiveObject)
	{
		// Check to see if all the condition checks pass
		if (!CanPlayAnimation(interactiveObject))
		{
			return false;
		}

		// The object must share at least one included attribute and none of the excluded ones.
		bool hasAttributeIncluded = InteractiveObjectHelper.AttributeListIntersectionCheck(interactiveObject.Attributes, m_AttributeInclusionList);
		bool hasAttributeExcluded = InteractiveObjectHelper.AttributeListIntersectionCheck(interactiveObject.Attributes, m_AttributeExclusionList);

		if (hasAttributeIncluded
		    && !hasAttributeExcluded)
		{
			// Do distance check
			if (!DistanceCheckFromHint(interactiveObject))
			{
				// Create new instance of arrow hint
				if (m_CurrentArrowHint == null)
				{
					// One hint is kept per component and reused until StopAnimation hands it back
					// to the service.
					m_CurrentArrowHint = GameServices.Instance.ArrowGameHintService.GetArrowHint();
				}

				// Check to see if the hint needs to play its animation (a more sophisticated check than using GetArrowHint())
				if (!m_CurrentArrowHint.IsHintPlaying)
				{
					// Reparenting is done only when not already playing, so repeated calls each
					// frame do not restart the animation.
					m_CurrentArrowHint.transform.parent = m_HintAnchor;
					m_CurrentArrowHint.transform.localPosition = Vector3.zero;
					m_CurrentArrowHint.PlayHintAnimation();
				}

				return true;
			}
			else
			{
				StopAnimation();
			}
		}

		return false;
	}

	/// <summary>
	/// Stops the animation on the arrow hint
	/// </summary>
	public virtual void StopAnimation()
	{
		// Skipped when GameServices is gone during shutdown; the hint reference is then kept.
		if (m_CurrentArrowHint != null && !GameServices.IsInstanceNull)
		{
			m_CurrentArrowHint.StopHintAnimation();
			GameServices.Instance.ArrowGameHintService.ReleaseArrowHint(m_CurrentArrowHint);
			m_CurrentArrowHint = null;
		}
	}

	/// <summary>
	/// Perform a check to see if the interactive object is in a position in which arrow hint can play.
	/// </summary>
	/// <returns><c>true</c>, if can play animation, <c>false</c> otherwise.</returns>
	/// <param name="interactiveObject">Interactive object.</param>
	protected bool CanPlayAnimation(InteractiveObject interactiveObject)
	{
		// Don't play hint if any condition check fails
		if (!ConditionComponentCheck(interactiveObject))
		{
			StopAnimation();
			return false;
		}

		// Check to see if the object is currently visible in the camera frustrum
		if (!GameServices.Instance.InteractiveObjectManagerService.IsInteractiveObjectInCameraFrustrum(m_InteractiveObject, 0.0f, 0.0f))
		{
			StopAnimation();
			return false;
		}

		// See if hint renderer needs to be disabled
		VisualBehaviourComponent visualBehaviourComponent = InteractiveObject.GetInteractiveComponent<VisualBehaviourComponent>();
		if (visualBehaviourComponent != null
			&& !visualBehaviourComponent.IsRenderersEnabled)
		{
			// Don't show hint when this obj's visual renderers are disabled.
			StopAnimation();
			return false;
		}

		return true;
	}

	/// <summary>
	/// Perform a distance check from the hint to the interactive object.
	/// This method is virtual to allow other component classes to have their
	/// own specific distance check implementation.
	/// </summary>
	/// <returns><c>true</c>, if the object is within the hide proximity, <c>false</c> otherwise.</returns>
	/// <param name="interactiveObject">Interactive object.</param>
	protected virtual bool DistanceCheckFromHint(InteractiveObject interactiveObject)
	{
		float distance = Vector3.Distance(interactiveObject.transform.position, m_InteractiveObject.transform.position);
		return distance <= HINT_HIDE_PROXIMITY;
	}

	/// <summary>
	/// Condition component check.
	/// </summary>
	/// <returns>The component check.</returns>
	protected bool ConditionComponentCheck(InteractiveObject interactiveObject)
	{
		// An empty list, or NONE entries, pass, so the hint depends only on attributes, visibility
		// and distance.
		for (int i = 0, count = m_ConditionComponentChecklist.Count; i < count; i++)
		{
			bool passedCheck = true;

			switch (m_ConditionComponentChecklist[i])
            {
                case eConditionComponentCheck.WASH_CLOTH_HANGER:
                    passedCheck = WashClothHangerCanPlayHintCheck();
					break;
				case eConditionComponentCheck.CHARACTER_ANIMATION_ANCHOR:
					passedCheck = CharacterAnimationAnchorCanPlayHintCheck();
					break;
				case eConditionComponentCheck.STACKABLE:
					passedCheck = StackableCanPlayHintCheck();
					break;
                case eConditionComponentCheck.SOIL:
					passedCheck = SoilCanPlayHintCheck(interactiveObject);
					break;
				default:
					break;
			}

			// All conditions must pass, so if any returns false then do not play hint
			if (!passedCheck)
			{
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// Wash cloth hanger can play hint check.
	/// </summary>
	/// <returns><c>true</c>, if cloth hanger can play hint, <c>false</c> otherwise.</returns>
	protected bool WashClothHangerCanPlayHintCheck()
	{
		// Assumes the component exists when the check is listed; a null component would throw.
		WashClothHangerComponent washClothHangerComponent = m_InteractiveObject.GetInteractiveComponent<WashClothHangerComponent>();
		return washClothHangerComponent.CurrentWashClothComponent == null;
	}

	/// <summary>
	/// Character animation anchor can play hint check.
	/// </summary>
	/// <returns><c>true</c>, if character animation anchor can play hint, <c>false</c> otherwise.</returns>
	protected bool CharacterAnimationAnchorCanPlayHintCheck()
	{
		CharacterAnimationAnchorComponent characterAnimationAnchorComponent = m_InteractiveObject.GetInteractiveComponent<CharacterAnimationAnchorComponent>();
		return characterAnimationAnchorComponent.Character == null;
	}

	/// <summary>
	/// Stackable can play hint check.
	/// </summary>
	/// <returns><c>true</c>, if can play hint, <c>false</c> otherwise.</returns>
	protected bool StackableCanPlayHintCheck()
	{
		StackableComponent stackableComponent = m_InteractiveObject.GetInteractiveComponent<StackableComponent>();
		// Only an object with nothing stacked on it shows a hint.
		return stackableComponent.ChildStackableComponents.Count == 0;
	}

	/// <summary>
	/// Soil can play hint check.
	/// </summary>
	/// <returns><c>true</c>, if play hint, <c>false</c> otherwise.</returns>
	protected bool SoilCanPlayHintCheck(InteractiveObject interactiveObject)
	{
		// A disabled collider means the soil cannot receive drops, so no hint.
		if (!m_InteractiveObject.Collider.enabled)
		{
			return false;
		}

		bool canPlayHint = false;

		SoilComponent soilComponent = m_InteractiveObject.GetInteractiveComponent<SoilComponent>();
		TransformationComponent transformationComponent = interactiveObject.GetInteractiveComponent<TransformationComponent>();
		if(transformationComponent != null
		   && transformationComponent.InteractiveObject != null)
		{
            // Asks the soil whether dropping this object on it would be a valid action.
            canPlayHint = soilComponent.CanPlayArrowHint(transformationComponent, GameEnums.eActionType.DROPPED_ON);
		}

		return canPlayHint;
	}

	#endregion
}
