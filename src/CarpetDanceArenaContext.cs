using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class CarpetDanceArenaContext : ProcessorBaseContext
{
	public enum eFloorState
	{
		NONE,
		CARPET,
		DANCE_FLOOR
	}

	/// <summary>
	/// The floor type is saved by this key and read back by Load through Enum.Parse on its name.
	/// </summary>
	private const string SAVE_ACTIVE_FLOOR_STATE_KEY = "ActiveFloorState";

	#region Components
	/// <summary>
	/// Shortcut for accessing various required components in this game mode.
	/// </summary>
	[SerializeField]
	[Header("CDA Context")]
	private CDAObjectAccessor m_ObjectAccesor;
	#endregion

	public CDAObjectAccessor ObjectAccessor { get { return m_ObjectAccesor; } }

	public eFloorState InitialActiveFloorState { get { return m_InitialActiveFloorState; } }

	private eProcessorStateID m_NextQueudId = eProcessorStateID.NONE;
	private Hashtable m_SaveHashtable = new Hashtable(5);
	private eFloorState m_InitialActiveFloorState = eFloorState.CARPET;

	private List<CharacterComponent> m_CachedCharacterList = new List<CharacterComponent>();

	#region Process Context and State Override Methods
	protected override void OnDestroy()
	{
		base.OnDestroy();

		if (m_ObjectAccesor != null
		&& m_ObjectAccesor.ActivationTapComponent != null)
		{
			m_ObjectAccesor.ActivationTapComponent.m_OnButtonTappedValidationRequest -=
				OnActivationButtonTapped;
		}

		m_SaveHashtable.Clear();
		m_SaveHashtable = null;

		m_CachedCharacterList.Clear();
		m_CachedCharacterList = null;
	}

    public override Hashtable Save()
    {
        m_SaveHashtable.Clear();

        // With no current state, null is returned rather than an empty table.
        if (m_CurrentState != null)
        {
            var state = m_CurrentState as BaseCDAProcessorState;

            if (state != null)
            {
                m_SaveHashtable.Add(SAVE_ACTIVE_FLOOR_STATE_KEY, state.GetFloorState());
            }
            
            return m_SaveHashtable;
        }

        return null;
    }

    public override void Load(Hashtable content)
    {
		base.Load(content);

		// A missing key or a name that is not an eFloorState makes this throw. Init turns NONE
		// back into CARPET.
		m_InitialActiveFloorState = (eFloorState)Enum.Parse(typeof(eFloorState), content[SAVE_ACTIVE_FLOOR_STATE_KEY].ToString());
    }

	/// <summary>
	/// Use when the state processor is ready to start processing states.
	/// </summary>
	public override void Init()
	{
		base.Init();

		if (m_InitialActiveFloorState == eFloorState.NONE)
		{
			//loaded data is either NULL or String.Empty. Force a default setup.
			m_InitialActiveFloorState = eFloorState.CARPET;
		}
			
		// Init subscribes and OnDestroy unsubscribes. Calling Init twice would make every tap
		// validate twice.
		m_ObjectAccesor.ActivationTapComponent.m_OnButtonTappedValidationRequest +=
					OnActivationButtonTapped;

		SetCurrentState(eProcessorStateID.CDA_INITIALIZATION);
	}

	/// <summary>
	/// Returns the processor Queued State Id that is needed next
	/// to detail the next operation in etiher showing the carpet and 
	/// dance floor or vice-versa.
	/// This value is reset after callback invocation.
	/// </summary>
	/// <returns>The queued state identifier.</returns>
	public string GetQueuedStateId()
	{
		// The queued id is read once: it goes back to NONE as soon as it is returned, so a second
		// call gives NONE.
		if (!string.IsNullOrEmpty(m_NextQueudId))
		{
			var stateId = m_NextQueudId;
			m_NextQueudId = eProcessorStateID.NONE;
			return stateId;
		}

		return eProcessorStateID.NONE;
	}
	#endregion

	#region Characters from Carpet 
	/// <summary>
	/// Returns the list of characters to transition to the next level active floor.
	/// </summary>
	/// <returns>The characters.</returns>
	public List<CharacterComponent> RetrieveCharacters()
	{
		m_CachedCharacterList.Clear();

		// Check the attached objects and find those from this surface
		var attachedObjects = m_ObjectAccesor.CarpetSurfaceComponent.AttachedObjects;

		// Goes from the end backward because DetachObject removes entries from the same list being
		// walked.
		for (var i = attachedObjects.Count - 1; i >= 0; --i)
		{
			var character = attachedObjects[i].GetInteractiveComponent<CharacterComponent>();

			if (character != null)
			{
				m_ObjectAccesor.CarpetSurfaceComponent.DetachObject(character.InteractiveObject);

				if (!(character is AnimalCharacterComponent))
				{
					// Humans are put at the front and animals at the back, so humans come first in
					// the returned list.
					m_CachedCharacterList.Insert(0, character);
				}
				else
				{
					m_CachedCharacterList.Add(character);
				}
			}

		}

		// Check the animation anchors
		for (var i = m_ObjectAccesor.DanceFloorAnimationAnchorComponents.Count - 1; i >= 0; --i)
		{
			if (m_ObjectAccesor.DanceFloorAnimationAnchorComponents[i].Character != null)
			{
				var character = m_ObjectAccesor.DanceFloorAnimationAnchorComponents[i].Character
					.GetInteractiveComponent<CharacterComponent>();

				// On second thought, let's not destroy them and just remove
				m_ObjectAccesor.DanceFloorAnimationAnchorComponents[i].OnCharacterRemoved();

				if (!(character is AnimalCharacterComponent))
				{
					m_CachedCharacterList.Insert(0, character);
				}
				else
				{
					m_CachedCharacterList.Add(character);
				}
			}
		}

		// Make sure each character, animal or human, is idle
		for (var i = 0; i < m_CachedCharacterList.Count; ++i)
		{
			m_CachedCharacterList[i].CharacterAnimationController.PlayAnimation(
				GameEnums.eCharacterAnimation.IDLE);
		}

		// The same cached list is cleared and reused on every call, so callers must not hold it
		// past the next call.
		return m_CachedCharacterList;
	}
	#endregion

	#region Private Methods
	private bool OnActivationButtonTapped(bool nextValue)
	{
		// A switch is allowed only from the settled carpet or dance floor states, and only while
		// no carpet animal is mid-jump.
		if (InTransitionableState() && CanAllCarpetAttachedCharactersTransition())
		{
			// Ending the current state makes the processor ask GetQueuedStateId for the id set
			// just below.
			m_CurrentState.IsDone = true;

			if (nextValue)
			{
				m_NextQueudId = eProcessorStateID.CDA_DANCE_FLOOR_SHOW;
			}
			else
			{
				m_NextQueudId = eProcessorStateID.CDA_CARPET_SHOW;
			}

            // Overhead jumps are turned off for the transition. CDACarpetState turns them back on
            // once the carpet settles.
            DisableAnimalComponentsCanOverheadJumpFlags();

			// Returning false rejects the tap, so the button does not change value.
			return true;
		}

		return false;
	}

	private bool InTransitionableState()
	{
		return m_CurrentState.StateId == eProcessorStateID.CDA_CARPET
		|| m_CurrentState.StateId == eProcessorStateID.CDA_DANCE_FLOOR;
	}

	// NOTE: For now, we are only checking for the animals to see if they are in a jump
	private bool CanAllCarpetAttachedCharactersTransition()
	{
		var attachedObjects = m_ObjectAccesor.CarpetSurfaceComponent.AttachedObjects;

		for (var i = 0; i < attachedObjects.Count; ++i)
		{
			var interactiveObject = attachedObjects[i];

			if (interactiveObject != null
			&& interactiveObject.GetInteractiveComponent<CharacterComponent>() != null
			&& interactiveObject.GetInteractiveComponent<CharacterComponent>() is AnimalCharacterComponent)
			{
				var character = interactiveObject.GetInteractiveComponent<CharacterComponent>() as AnimalCharacterComponent;

				if (character.IsInJumpAnimation)
				{
					return false;
				}
			}

		}

		return true;
	}

    private void DisableAnimalComponentsCanOverheadJumpFlags()
    {
        var attachedObjects = m_ObjectAccesor.CarpetSurfaceComponent.AttachedObjects;

        for (var i = 0; i < attachedObjects.Count; ++i)
        {
            var interactiveObject = attachedObjects[i];

            if (interactiveObject != null
            && interactiveObject.GetInteractiveComponent<CharacterComponent>() != null
            && interactiveObject.GetInteractiveComponent<CharacterComponent>() is AnimalCharacterComponent)
            {
                var character = interactiveObject.GetInteractiveComponent<CharacterComponent>() as AnimalCharacterComponent;
                character.SetEnableOverheadJump(false, true);
            }
        }
    }
	#endregion
}
