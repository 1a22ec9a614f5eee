using System.Collections.Generic;

/// <summary>
/// Conversation between explicitly supplied attendees. Every attendee must be available, otherwise
/// initialization fails and no character is marked as in conversation.
/// </summary>
public class ConversationEventInteraction : BaseConversationEventInteraction
{
	public ConversationEventInteraction()
	{

	}

	public override bool TryInitializeEventInteraction(params KeyValuePair<string, object>[] parameters)
	{
		bool baseResult = base.TryInitializeEventInteraction(parameters);
		if (!baseResult)
		{
			return false;
		}

		if (!m_InitializationParameters.ContainsKey(INIT_CONVERSATION_CHARACTER_COMPONENTS))
		{
			return false;
		}

		// Attendees are read from the parameters as an array; every attendee goes on to the
		// listener list and RoleSwap then picks the speaker from it.
		CharacterComponent[] attendees = m_InitializationParameters[INIT_CONVERSATION_CHARACTER_COMPONENTS] as CharacterComponent[];

		//check whether these are animals conversing -> special rules for topics and responses
		if (attendees.Length > 1 && attendees[0] is AnimalCharacterComponent && attendees[1] is AnimalCharacterComponent)
		{
			//set the first attendee as a "speaker" to create topics for animals, then reset, so we don't mess up the conversation
			m_Speaker = attendees[0];
			// This temporary speaker/listener setup exists only so topic validation sees both
			// animals; both are removed again before the real role assignment below.
			m_Listeners.Add(attendees[1]);
			TryValidateSocialWishes();
			m_Speaker = null;
			m_Listeners.Remove(attendees[1]);
		}

		//first check that all attendees are currently available
		for (int attendee = 0; attendee < attendees.Length; attendee++)
		{
			// One unavailable attendee aborts the whole conversation, and no state other than the
			// animal topic pass has been changed yet.
			if (!IsCharacterAvailableForConversation(attendees[attendee]))
			{
				return false;
			}
		}

		// Must be set before topics are generated and roles swapped, since both run on an
		// initialized interaction.
		m_IsInitialized = true;
		TryGeneratePossibleConversationTopics();
		m_Listeners.AddRange(attendees);
		CharacterComponent droppedCharacterComponent = m_InitializationParameters[BaseConversationEventInteraction.INIT_CONVERSATION_DROPPED_CHARACTER_COMPONENT] as CharacterComponent;
		// The dropped character (may be null) is passed so RoleSwap can take it into account when
		// choosing the speaker from the listeners.
		RoleSwap(droppedCharacterComponent);

		m_Speaker.IsInConversation = true;
		foreach (CharacterComponent characterComponent in m_Listeners)
		{
			characterComponent.IsInConversation = true;
		}

		// Timers follow the pause manager, so a paused game also pauses conversation pacing.
		m_EventStartDelayTimer.IsHandlingPauseManager = true;
		m_EventStartDelayTimer.m_OnDone += new Timer.OnDone(OnEventStartDelayTimerDone);
		m_ConversationDurationTimer.IsHandlingPauseManager = true;
		m_ConversationDurationTimer.m_OnDone += new Timer.OnDone(OnConversationDone);
		m_ReactionWaitTimer.IsHandlingPauseManager = true;
		m_ReactionWaitTimer.m_OnDone += new Timer.OnDone(OnReactionWaitTimerDone);
		m_BetweenRoundsIdleWaitTimer.IsHandlingPauseManager = true;
		m_BetweenRoundsIdleWaitTimer.m_OnDone += new Timer.OnDone(OnBetweenRoundsIdleWaitTimerDone);
		return true;
	}

	protected override void SetCharacterLookAtEachOther(bool lookAtEachOther)
	{
		base.SetCharacterLookAtEachOther(lookAtEachOther);

		// We allow the speaker and currently looked-at target to look at one another
		// even while conversing with another character.
		if (lookAtEachOther)
		{
			// If look at each other was enabled, attempt to rotate the speak and the current look-at target
			// towards one another. We don't want them to be fully locked into each other's orientation simply
			// due to the conversation though (incase the conversation is meant to take place in a group),
			// so we limit the angle they can make to one another.
			if (m_Speaker != null && m_CurrentlyLookedAtListener != null && 
				m_CurrentlyLookedAtListener.HeadBoneTransform != null)
			{
				m_Speaker.RotateBodyTowards(m_CurrentlyLookedAtListener.HeadBoneTransform.position, 
					false, CharacterComponent.eBodyRotationBehaviour.LIMITED_FORWARD);
			}

			// Additionally, allow the speaker's head to look towards the other characters as well.
			if (m_Listeners != null && m_Speaker != null && m_Speaker.HeadBoneTransform != null)
			{
				for (int i = 0; i < m_Listeners.Count; i++)
				{
					if (m_Listeners[i] != null)
					{
						m_Listeners[i].RotateBodyTowards(m_Speaker.HeadBoneTransform.position, false,
							CharacterComponent.eBodyRotationBehaviour.LIMITED_FORWARD);
					}
				}
			}
		}
		else
		{
			// If look at each other is disabled, return the speaker and listeners to their prior
			// look at orientation settings.
			if (m_Speaker != null)
			{
				m_Speaker.ResetBodyRotation();
			}
			if (m_Listeners != null)
			{
				for (int i = 0; i < m_Listeners.Count; i++)
				{
					if (m_Listeners[i] != null)
					{
						m_Listeners[i].ResetBodyRotation();
					}
				}
			}
		}
	}

	/// <summary>
	/// Carriers of animated objects, characters on a pool surface, animals and anyone already busy
	/// or anchored are rejected.
	/// </summary>
	private bool IsCharacterAvailableForConversation(CharacterComponent characterComponent)
	{
		//exclude animals for now, as we have not yet designed correct reaction for when a conversation is interrupted by join
		//exclude carriers, due to limp rag animation blocking speaker/listener animation, because animation.weight is ignored on carriers
		return !characterComponent.IsInActivity() && characterComponent.CharacterAnimationAnchorComponent == null && 
			!characterComponent.IsInConversation && !(characterComponent is AnimalCharacterComponent) && 
			!characterComponent.CharacterHandsManager.ContainsObjectWithAnimation() && 
			(characterComponent.InteractiveObject.SurfaceAnchor == null || !(characterComponent.InteractiveObject.SurfaceAnchor is PoolSurfaceComponent));
	}
}
