/*
 * Reacts when an object is dragged over or dropped on an animal character. While an object hovers,
 * it plays a playful anticipation animation and species-specific treat sounds. A drop is handed to
 * the animal character as an overhead interaction. The hover hint plays a one-shot start clip and
 * starts a timer for that clip's length; when the timer fires, a looping treat-wait sound tagged
 * "AnimalTreatWaitSFX" starts only if the hover is still live. m_IsOverHead and m_IsStoppingHint
 * are shared by the hint calls, ProcessTransformation, LateUpdate and the timer callback, and
 * Initialize wires the jump-done event and the timer callback that both teardown paths undo.
 */
using UnityEngine;

public class AnimalOverheadComponent : TransformationComponent
{
	#region Inspector Variables
	/// <summary>
	/// Several methods here use this reference without checking it, so it is expected to be
	/// assigned in the inspector.
	/// </summary>
	[SerializeField]
	[Header("AnimalOverheadComponent - Components")]
	protected AnimalCharacterComponent m_AnimalCharacterComponent = null;
	#endregion

	#region Member Variables
	/// <summary>
	/// Set by StopDroppedOnTransformationHintAsReceiver and cleared by the next LateUpdate, which
	/// does the actual teardown of the hint animation and sound.
	/// </summary>
	protected bool m_IsStoppingHint = false;
	/// <summary>
	/// True while a dragged object hovers over the animal or a drop is being processed; the timer
	/// callback reads it so the looping wait sound starts only if the hover is still active.
	/// </summary>
	protected bool m_IsOverHead = false;
	/// <summary>
	/// Runs for the length of the one-shot start clip, so the looping wait sound begins right after
	/// that clip ends rather than over it.
	/// </summary>
	protected Timer m_LoopingTreatWaitDelayTimer = new Timer();
	#endregion

	#region Unity Methods
	/// <summary>
	/// Mirrors StartPreDestruction, so neither the character's jump event nor the timer can call
	/// back into a destroyed component.
	/// </summary>
	protected override void OnDestroy()
	{
		base.OnDestroy();
		if (m_AnimalCharacterComponent != null)
		{
			m_AnimalCharacterComponent.OnJumpSequenceDone -= OnJumpSequenceComplete;
		}

		if (m_LoopingTreatWaitDelayTimer != null)
		{
			m_LoopingTreatWaitDelayTimer.Stop();
			m_LoopingTreatWaitDelayTimer.m_OnDone = null;
		}
	}

	protected override void Update()
	{
		base.Update();
		// The timer only advances through this call; without it OnTreatWaitDelayTimerDone never
		// fires.
		m_LoopingTreatWaitDelayTimer.Update();
	}

	protected void LateUpdate()
	{
		bool isCharacterHandEmpty = true;
		if (m_AnimalCharacterComponent != null && m_AnimalCharacterComponent.CharacterHandsManager != null)
		{
			AnimalHandsManager animalHandsManager = m_AnimalCharacterComponent.CharacterHandsManager as AnimalHandsManager;
			if (animalHandsManager != null && animalHandsManager.CurrentInteractiveObject == null)
			{
				isCharacterHandEmpty = false;
			}
		}

		// If the hint is stopping or the other object was taken from character's hand, stop the hint animation
		if (m_IsStoppingHint || isCharacterHandEmpty)
		{
			// Clearing m_IsOverHead here also makes a still-pending timer callback skip starting
			// the loop.
			m_IsOverHead = false;
			m_IsStoppingHint = false;

			// Returns to idle only if the anticipation pose is still playing and no jump has taken
			// over, so a jump in progress is not cut off.
			if ((m_AnimalCharacterComponent.CharacterAnimationController as AnimalCharacterAnimationController).IsPlayfulAnticipationAnimPlaying && !m_AnimalCharacterComponent.IsInJumpAnimation)
			{
				m_AnimalCharacterComponent.CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.IDLE, true);
			}

			// Stop treat wait sfx if it is not going to be stopped
			AudioManager.Instance.StopLooping3DSFX("AnimalTreatWaitSFX", m_AnimalCharacterComponent.gameObject);
			// Stopping the timer cancels a loop that was scheduled but has not started yet.
			m_LoopingTreatWaitDelayTimer.Stop();
		}
	}
	#endregion

	#region TransformationComponent Methods
	/// <summary>
	/// Returns true only when the base rules pass, the dragged object is not a stack with children,
	/// and the character can currently jump overhead.
	/// </summary>
	public override bool IsTransformationPossible(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType, bool isReflectedCheck = false)
	{
		bool isBaseTransformationPossible = base.IsTransformationPossible(otherTransformationComponent, actionType, isReflectedCheck);
		if (otherTransformationComponent != null && isBaseTransformationPossible)
		{
			StackableComponent draggingStackableComponent = otherTransformationComponent.InteractiveObject.GetInteractiveComponent<StackableComponent>();
			if (draggingStackableComponent != null && draggingStackableComponent.ChildStackableComponents.Count > 0)
			{
				// To fix the case where pet bed (or any object with overhead jump component) has a child stack and the object we're dragging is that stack, so it results in a self interaction, prevent that by checking if this object has child stacks first
				isBaseTransformationPossible = false;
			}
		}

		return isBaseTransformationPossible && m_AnimalCharacterComponent.CanPerformOverheadJump;
	}

	public override void Initialize(InteractiveObject interactiveObject)
	{
		base.Initialize(interactiveObject);
		if (m_AnimalCharacterComponent != null)
		{
			// m_IsCurrentlyTransforming is cleared only through this event, so it must be hooked
			// before any ProcessTransformation call.
			m_AnimalCharacterComponent.OnJumpSequenceDone += OnJumpSequenceComplete;
		}

		m_LoopingTreatWaitDelayTimer.IsHandlingPauseManager = true;
		// Both teardown paths set m_OnDone to null rather than unsubscribing, which removes this
		// handler along with any other.
		m_LoopingTreatWaitDelayTimer.m_OnDone += OnTreatWaitDelayTimerDone;
	}

	public override void StartPreDestruction(bool detachGameplayDependencies = false)
	{
		base.StartPreDestruction(detachGameplayDependencies);
		if (m_AnimalCharacterComponent != null)
		{
			m_AnimalCharacterComponent.OnJumpSequenceDone -= OnJumpSequenceComplete;
		}

		if (m_LoopingTreatWaitDelayTimer != null)
		{
			m_LoopingTreatWaitDelayTimer.Stop();
			m_LoopingTreatWaitDelayTimer.m_OnDone = null;
		}
	}

	public override void ProcessTransformation(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType, Transform outputAnchor)
	{
		// Null data means no configured transformation matches this object and action, so nothing
		// happens and no flags change.
		TransformationData transformationData = GetTransformationData(otherTransformationComponent, actionType);
		if (transformationData != null)
		{
			// Stays true until OnJumpSequenceDone fires.
			m_IsCurrentlyTransforming = true;
			m_IsStoppingHint = false;
			m_IsOverHead = true;
			// The jump itself is delegated to the character; its completion comes back through
			// OnJumpSequenceComplete.
			m_AnimalCharacterComponent.ProcessOverheadInteraction(otherTransformationComponent.InteractiveObject, actionType);

			// Stop the treat wait SFX once the object is dropped on the animal
			if (actionType == GameEnums.eActionType.DROPPED_ON)
			{
				AudioManager.Instance.StopLooping3DSFX("AnimalTreatWaitSFX", m_AnimalCharacterComponent.gameObject);
			}
		}
	}

	public override void PlayDropppedOnTransformationHintAsReceiver(TransformationComponent draggingTransformationComponent)
	{
		base.PlayDropppedOnTransformationHintAsReceiver(draggingTransformationComponent);
		// Clears a stop requested by an earlier hover, so the next LateUpdate does not tear down
		// this new hint.
		m_IsStoppingHint = false;
		m_IsOverHead = true;
		m_AnimalCharacterComponent.PlayPlayfulAnticipationAnimation();

		// Play treat anticipation SFXs if there is a dragged object
		if (draggingTransformationComponent != null)
		{
			PlayAnimalAnticipationSFXs(draggingTransformationComponent);
		}
	}

	public override void StopDroppedOnTransformationHintAsReceiver(TransformationComponent draggingTransformationComponent)
	{
		base.StopDroppedOnTransformationHintAsReceiver(draggingTransformationComponent);
		// Only sets the flag; the animation reset happens in the next LateUpdate.
		m_IsStoppingHint = true;

		// Stop the timer that might start the treat wait SFX
		m_LoopingTreatWaitDelayTimer.Stop();
		AudioManager.Instance.StopLooping3DSFX("AnimalTreatWaitSFX", m_AnimalCharacterComponent.gameObject);
	}
	#endregion

	#region Private Methods
	/// <summary>
	/// Species other than dog or cat return early, with no sound and no timer. The timer length
	/// equals the start clip's length: a 1.2 s clip schedules the loop 1.2 s later. If the clip
	/// lookup returns null, no timer starts and the loop never plays.
	/// </summary>
	private void PlayAnimalAnticipationSFXs(TransformationComponent transformationComponent)
	{
		GameEnums.eSpeciesType speciesType = GameConstants.CHARACTER_TO_SPECIES[m_AnimalCharacterComponent.CharacterName];
		string sfxName = string.Empty;
		switch (speciesType)
		{
			case GameEnums.eSpeciesType.DOG:
				sfxName = "BDH_Dog_TreatStart";
				break;
			case GameEnums.eSpeciesType.CAT:
				sfxName = "BDH_Cat_TreatStart";
				break;
			default:
				return;
		}

		AudioManager.Instance.TryPlay3DSFXUnderTransform(m_AnimalCharacterComponent.gameObject, AudioManager.eSfxType.SFX, m_AnimalCharacterComponent.transform, sfxName);

		AudioClip audioClip = AudioManager.Instance.GetSFXClip(sfxName);
		if (audioClip != null)
		{
			float duration = audioClip.length;
			m_LoopingTreatWaitDelayTimer.Start(duration);
		}
	}

	/// <summary>
	/// Ends the transforming state set in ProcessTransformation.
	/// </summary>
	private void OnJumpSequenceComplete()
	{
		m_IsCurrentlyTransforming = false;
	}

	private void OnTreatWaitDelayTimerDone()
	{
		// Guards against the audio manager no longer existing when the timer fires.
		if (AudioManager.IsInstanceNull)
		{
			return;
		}

		GameEnums.eSpeciesType speciesType = GameConstants.CHARACTER_TO_SPECIES[m_AnimalCharacterComponent.CharacterName];
		string startTreatSfxName = string.Empty;
		string endTreatSfxName = string.Empty;
		string loopTreatSfxName = string.Empty;
		switch (speciesType)
		{
			case GameEnums.eSpeciesType.DOG:
				startTreatSfxName = "BDH_Dog_TreatWait_START";
				endTreatSfxName = "BDH_Dog_TreatWait_END";
				loopTreatSfxName = "BDH_Dog_TreatWait_LOOP";
				break;
			case GameEnums.eSpeciesType.CAT:
				startTreatSfxName = "BDH_Cat_TreatWait_START";
				endTreatSfxName = "BDH_Cat_TreatWait_END";
				loopTreatSfxName = "BDH_Cat_TreatWait_LOOP";
				break;
			default:
				return;
		}

		// Any loop already playing under the same tag is stopped first, so loops never stack.
		AudioManager.Instance.StopLooping3DSFX("AnimalTreatWaitSFX", m_AnimalCharacterComponent.gameObject);
		if (m_IsOverHead && !m_IsStoppingHint)
		{
			// Start, loop and end clips share the "AnimalTreatWaitSFX" tag, which every stop call
			// in this class uses.
			AudioManager.Instance.TryPlay3DLoopingSFXUnderTransform(m_AnimalCharacterComponent.gameObject, AudioManager.eSfxType.SFX, m_AnimalCharacterComponent.transform, startTreatSfxName, loopTreatSfxName, endTreatSfxName, "AnimalTreatWaitSFX");
		}
	}
	#endregion
}
