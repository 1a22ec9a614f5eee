/*
 * Base for distributors that take in a dropped object as a whole. It picks the first
 * transformation rule that fits the target's attributes, and it accepts objects by excluded and
 * included attributes. It also switches the transformation highlight while something is dragged
 * over it. The transformation hooks here do nothing, so subclasses supply the behaviour.
 */
using UnityEngine;

public class GlobalDistributorComponent : DistributorComponent
{
	public virtual void ProcessGlobalTransformation(InteractiveObject targetObject, GameEnums.eActionType actionType, Transform outputAnchor = null)
	{
	}

	/// <summary>
	/// Returns the first entry in m_TransformationDatas that reports itself valid for the target's
	/// attributes and the action. List order therefore decides which rule wins, and the result is
	/// null when none match or the list is empty.
	/// </summary>
	public virtual TransformationData GetTransformationData(InteractiveObject targetObject, GameEnums.eActionType actionType, bool activatedAsInitiatorCheck = false, bool activateAsReactorCheck = false)
	{
		for (int i = 0; i < m_TransformationDatas.Count; i++)
		{
			TransformationData transformationData = m_TransformationDatas[i];
			if (transformationData.IsTransformationValid(targetObject.Attributes, actionType))
			{
				return transformationData;
			}
		}
		return null;
	}

	/// <summary>
	/// Acceptance first needs this distributor's own object to have an InteractableComponent.
	/// Exclusion beats inclusion: an object carrying both an excluded and an included attribute is
	/// rejected. An object that matches neither list, or an empty inclusion list, also gives false.
	/// </summary>
	public override bool IsInteractiveObjectAcceptable(InteractiveObject interactiveObject, bool ignoreReceivingItemStatus = false)
	{
		InteractableComponent interactableComponent = InteractiveObject.GetInteractiveComponent<InteractableComponent>();
		if (interactableComponent != null)
		{
			for (int i = 0; i < AttributeExclusionList.Count; i++)
			{
				if (interactiveObject.Attributes.Contains(AttributeExclusionList[i]))
				{
					return false;
				}
			}
			for (int j = 0; j < AttributeInclusionList.Count; j++)
			{
				if (interactiveObject.Attributes.Contains(AttributeInclusionList[j]))
				{
					return true;
				}
			}
		}
		return false;
	}

	public override void PlayDropppedOnTransformationHintAsReceiver(TransformationComponent draggingTransformationComponent)
	{
		GameServices.Instance.HighlightManagerService.SetCustomHighlightOnObject(true, m_InteractiveObject, InteractiveObjectHighlight.eHighlightType.TRANSFORMATION, true);
	}

	public override void StopDroppedOnTransformationHintAsReceiver(TransformationComponent draggingTransformationComponent)
	{
		GameServices.Instance.HighlightManagerService.SetCustomHighlightOnObject(false, m_InteractiveObject, InteractiveObjectHighlight.eHighlightType.DEFAULT, true);
	}

	protected virtual void CompleteGlobalProcessTransformation(InteractiveObject targetObject, TransformationData transformationData)
	{
	}
}
