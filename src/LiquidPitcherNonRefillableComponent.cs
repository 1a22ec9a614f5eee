/*
 * Represents a pitcher that cannot be refilled and destroys its object after its last content is
 * poured. Initialize subscribes to m_LiquidPourComplete on every liquid pour animation among its
 * transformation datas, and StartPreDestruction removes those subscriptions before the base
 * teardown. After each pour, an empty m_Content plays the generic transformation effect and starts
 * the object's destruction. Transformations with another liquid container, or with an object that
 * has the COOKING_PAN or OVEN attribute, are refused.
 */
using System;
using UnityEngine;

/// <summary>
/// This class is used for liquid container that can NOT be refilled. 
/// (Ex: pouring baking batter and the container is then put in the oven.)
/// </summary>
public class LiquidPitcherNonRefillableComponent : LiquidPitcherTransformationComponent
{
	public override void Initialize(InteractiveObject interactiveObject)
	{
		base.Initialize(interactiveObject);
		for (int i = 0; i < m_TransformationDatas.Count; i++)
		{
			TransformationData currentTransformationData = m_TransformationDatas[i];
			if (currentTransformationData != null)
			{
                BaseLiquidTransformationAnimationComponent liquidAnimationComponent = currentTransformationData.TransformationAnimationComponent as BaseLiquidTransformationAnimationComponent;
				// Unity's Object bool conversion is false both for null and for a destroyed
				// component.
				if (liquidAnimationComponent)
				{
					liquidAnimationComponent.m_LiquidPourComplete += OnLiquidPourComplete;
                }
			}
		}
	}

	public override void StartPreDestruction(bool detachGameplayDependencies = false)
	{
		for (int i = 0; i < m_TransformationDatas.Count; i++)
		{
			TransformationData currentTransformationData = m_TransformationDatas[i];
			if (currentTransformationData != null)
			{
                BaseLiquidTransformationAnimationComponent liquidAnimationComponent = currentTransformationData.TransformationAnimationComponent as BaseLiquidTransformationAnimationComponent;
				if (liquidAnimationComponent)
				{
					liquidAnimationComponent.m_LiquidPourComplete -= OnLiquidPourComplete;
				}
			}
		}

		base.StartPreDestruction(detachGameplayDependencies);
	}

	/// <summary>
	/// Does nothing and does not call the base, so neither content nor stains ever change through
	/// Fill.
	/// </summary>
	public override void Fill(Color color, bool instant)
	{
		
	}

	public override bool IsTransformationPossible(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType, bool isReflectedCheck = false)
	{
		if (!base.IsTransformationPossible(otherTransformationComponent, actionType, isReflectedCheck))
		{
			return false;
		}

		LiquidContainerTransformationComponent otherLiquidContainer = otherTransformationComponent as LiquidContainerTransformationComponent;
		// Any liquid container type, pitchers included, is rejected.
		if (otherLiquidContainer)
		{
			// Only one side of the transformation can pour things
			return false;
		}

		if (InteractiveObjectHelper.HasAttribute(otherTransformationComponent.InteractiveObject, GameEnums.eAttributes.COOKING_PAN) || 
			InteractiveObjectHelper.HasAttribute(otherTransformationComponent.InteractiveObject, GameEnums.eAttributes.OVEN))
		{
			return false;
		}

		return true;
	}

	public override bool IsResettable()
	{
		return false;
	}

    protected void DestroySelf()
    {
        PlayGenericTransformationEffect(transform);
		InteractiveObject.DidPlayerInitiateDestruction = true;
        InteractiveObject.StartDestruction(false);
    }
	/// <summary>
	/// Runs after every pour, but destroys the object only once Consume has emptied m_Content.
	/// </summary>
	protected void OnLiquidPourComplete()
    {
        if (m_Content.Count <= 0)
        {
            DestroySelf();
        }
	}
}
