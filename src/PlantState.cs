/*
 * Base for plant growth states. Starting a state sets the plant's crop animation from m_CropsState
 * and plays its start effects. With auto-skip on, the state ends after m_DelayBeforeSkip seconds,
 * or at once without any animation when that delay is zero or less. Subclasses refine
 * transformations, taps and effects.
 */
using UnityEngine;

// Possible behaviour
public class PlantState : GardeningState
{
	#region Initialization and Monobehaviour

	// Constants
	protected const string SEEDLING_STATE_NAME = "Seedling";
	protected const string LEAVES_STATE_NAME = "Leaves";
	protected const string BLOOMING_STATE_NAME = "Blooming";
	protected const string RIPE_STATE_NAME = "Ripe";
	protected const string ROTTEN_STATE_NAME = "Rotten";

	//Members
	[SerializeField]
	protected PlantState m_DeleteSelfPlantState;

	[SerializeField]
	protected bool m_AutoSkipState;
	[SerializeField, ConditionalShow("m_AutoSkipState")]
	protected float m_DelayBeforeSkip;

	protected bool m_PlayedDeathParticles = false;
	/// <summary>
	/// Ticked only while the state is active, and its done callback is Skip.
	/// </summary>
	protected Timer m_SkipTimer = new Timer(0);

	// Abstracts
	protected virtual GameEnums.eCropsState m_CropsState { get { return GameEnums.eCropsState.NONE; } }

	protected PlantGardeningContext CurrentPlantGardeningContext { get { return m_GardeningContext as PlantGardeningContext; } }

	// Accessors
	public bool PlayedDeathParticles { get { return m_PlayedDeathParticles; } }
	
	public bool AutoSkipState
	{
		get { return m_AutoSkipState; }
		set { m_AutoSkipState = value; }
	}

	public float DelayBeforeSkip
	{
		get { return m_DelayBeforeSkip; }
		set { m_DelayBeforeSkip = value; }
	}

	// Monobehaviors
	public override void CleanUp()
	{
		base.CleanUp();

		m_SkipTimer.Stop();
		// Unsubscribing here means a pending skip cannot end the state after cleanup.
		m_SkipTimer.m_OnDone -= Skip;
	}

	public override void UpdateState()
	{
		base.UpdateState();

		if (m_IsStateActive)
		{
			m_SkipTimer.Update();
		}
	}

	#endregion

	#region Methods

	public override bool IsTransformationPossible(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType)
	{
		// An auto-skipping state accepts no tool at all.
		if (m_AutoSkipState)
		{
			return false;
		}
		else
		{
			return base.IsTransformationPossible(otherTransformationComponent, actionType);
		}
	}
	
	public override void StartState()
	{
		// A zero-delay skip ends the state without the base start, the animation or any effects.
		if (m_AutoSkipState && m_DelayBeforeSkip <= 0)
		{
			EndState();
		}
		else
		{
			base.StartState();
			StartStateTriggered();

			((PlantGardeningContext)m_GardeningContext).SetAnimationState(m_CropsState);
			PlayStartStateVFX();

			if (m_AutoSkipState)
			{
				// Unsubscribing first means a restarted state never adds Skip twice.
				m_SkipTimer.m_OnDone -= Skip;
				m_SkipTimer.m_OnDone += Skip;
				m_SkipTimer.IsHandlingPauseManager = true;
				m_SkipTimer.Start(m_DelayBeforeSkip);
			}
		}
	}

	/// <summary>
	/// Returns whether the tap was handled, and plain states ignore taps.
	/// </summary>
	public virtual bool OnTapped()
	{
		return false;
	}

	protected virtual void StartStateTriggered()
	{
	}

	/// <summary>
	/// Unsubscribes before ending, so the timer cannot run Skip again.
	/// </summary>
	protected void Skip()
	{
		m_SkipTimer.m_OnDone -= Skip;
		m_SkipTimer.Stop();
		EndState();
	}

	protected virtual void UpdateVisuals()
	{
	}

	protected virtual void PlayStartStateVFX() { }

	#endregion
}
