/*
 * Lets a sink fill a dropped liquid container and run a timed hand wash on its faucet. Initialize
 * hooks the hand-wash timer's done event, Update ticks the timer each frame, and OnDestroy unhooks
 * it. StartHandWashing turns the faucet on and starts the timer; when the timer ends, listeners
 * added through AddActionToOnHandWashingDone are called. While a drop hint shows, the faucet is
 * turned on, and afterwards it is put back to whatever it was doing before.
 */
using UnityEngine;

using System;

public class BathroomSinkComponent : TransformationComponent
{
	[SerializeField] protected Color m_FillGlassColor;
	
	/// <summary>
	/// Seconds a hand wash lasts before the faucet stops and the done callbacks fire.
	/// </summary>
	protected const float HAND_WASH_DURATION = 5f;
	protected Timer m_HandWashTimer;
	protected Action m_OnHandWashDone;
	[SerializeField] protected LavatoryFaucetLiquidPourerComponent m_Faucet;
	
	/// <summary>
	/// Holds the faucet's pouring state from when the drop hint started, so ending the hint does
	/// not turn off a faucet that was already running.
	/// </summary>
	private bool m_WasPouringBeforeTransformation = false;
	
	public BathroomSinkComponent ()
	{
		this.m_HandWashTimer = new Timer(HAND_WASH_DURATION, false);
		return;
	}
	
	public void Update ()
	{
		this.m_HandWashTimer.Update();
		return;
	}
	
	protected override void OnDestroy ()
	{
		base.OnDestroy();
		this.m_HandWashTimer.m_OnDone -= new Timer.OnDone(this.OnHandWashTimerDone);
		this.m_HandWashTimer.Stop();
		this.m_OnHandWashDone = null;
		return;
	}
	
	public override void Initialize (InteractiveObject interactiveObject)
	{
		base.Initialize(interactiveObject);
		this.m_HandWashTimer.m_OnDone += new Timer.OnDone(this.OnHandWashTimerDone);
		this.m_HandWashTimer.IsHandlingPauseManager = true;
		return;
	}
	
	public override bool IsTransformationPossible (TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType, bool isReflectedCheck = false)
	{
		// Only liquid containers are accepted, and only while a faucet is assigned.
		return base.IsTransformationPossible(otherTransformationComponent, actionType, isReflectedCheck) && otherTransformationComponent is LiquidContainerTransformationComponent && this.m_Faucet != null;
	}
	
	public override void ProcessTransformation (TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType, Transform outputAnchor)
	{
		// Only a drop fills the container; every other action type is ignored.
		if (actionType != GameEnums.eActionType.DROPPED_ON)
		{
			return;
		}
		
		LiquidContainerTransformationComponent liquidContainerTransformationComponent = otherTransformationComponent as LiquidContainerTransformationComponent;
		if (this.m_Faucet != null && liquidContainerTransformationComponent != null)
		{
			liquidContainerTransformationComponent.Fill(this.m_FillGlassColor, false);
		}
		
		return;
	}
	
	public override void StopDroppedOnTransformationHintAsReceiver (TransformationComponent draggingTransformationComponent)
	{
		if (!this.m_WasPouringBeforeTransformation)
		{
			this.m_Faucet.Stop();
		}
		
		return;
	}
	
	public override void PlayDropppedOnTransformationHintAsReceiver (TransformationComponent draggingTransformationComponent)
	{
		this.m_WasPouringBeforeTransformation = this.m_Faucet.IsPouring;
		if (!this.m_Faucet.IsPouring)
		{
			this.m_Faucet.Pour();
		}
		
		return;
	}
	
	public void StartHandWashing ()
	{
		if (this.m_Faucet == null)
		{
			return;
		}
		
		this.m_Faucet.Pour();
		this.m_HandWashTimer.Start();
		return;
	}
	
	public void StopHandWashing ()
	{
		if (this.m_Faucet == null)
		{
			return;
		}
		
		this.m_Faucet.Stop();
		this.m_HandWashTimer.Stop();
		return;
	}
	
	public void AddActionToOnHandWashingDone (Action action)
	{
		if (action != null)
		{
			// Removing the action before adding it stops it from being subscribed twice, so it
			// runs once per wash.
			this.m_OnHandWashDone -= action;
			this.m_OnHandWashDone += action;
		}
		
		return;
	}
	
	public void RemoveActionFromOnHandWashingDone (Action action)
	{
		if (action != null)
		{
			this.m_OnHandWashDone -= action;
		}
		
		return;
	}
	
	/// <summary>
	/// The faucet and timer are stopped only when a faucet exists, but listeners are notified
	/// either way.
	/// </summary>
	private void OnHandWashTimerDone ()
	{
		if (this.m_Faucet != null)
		{
			this.m_Faucet.Stop();
			this.m_HandWashTimer.Stop();
		}
		
		if (this.m_OnHandWashDone != null)
		{
			this.m_OnHandWashDone();
		}
		
		return;
	}
}
