/*
 * Shakes the printer's stackable object when printing begins, then moves the printer to its next
 * state once the shake ends. The context comes from a lazily cached cast of the inherited current
 * context.
 */
#region Namespaces
using DG.Tweening;
using UnityEngine;
#endregion

public class FoodPrinterBeginState : ProcessorBeginState
{
	#region Constants

	const float WIGGLE_ANIMATION_DURATION = 0.75f;

	#endregion

	#region Fields

	protected FoodPrinterContext 		m_FoodPrinterContext;
	protected Tweener					m_WiggleTweener;

	string 								m_LastPrintedFood;

	#endregion

	#region Properties

	protected FoodPrinterContext FoodPrinterContext
	{
		get
		{
			if (m_FoodPrinterContext == null)
			{
				m_FoodPrinterContext = m_CurrentContext as FoodPrinterContext;
			}

			return m_FoodPrinterContext;
		}
	}
	
	#endregion

	#region Inherited

	public override void OnBegin()
	{
		base.OnBegin();

		DoWiggleAnimation();
	}

	#endregion

	#region Private

	private void DoWiggleAnimation()
	{
		var movableObject = FoodPrinterContext.StackableComponent.InteractiveObject.transform;
		// The shake lasts 0.75 s, with strength 2 and vibrato 10. The next state is triggered only
		// from OnComplete, so a shake killed before it finishes never advances the printer.
		m_WiggleTweener = movableObject.DOShakeRotation(WIGGLE_ANIMATION_DURATION, 2f, 10).OnComplete(OnWiggleAnimationComplete); 
	}

	private void OnWiggleAnimationComplete()
	{
		FoodPrinterContext.TriggerNextState();
	}

	#endregion
}
