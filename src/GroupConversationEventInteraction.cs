/*
 * Builds a conversation among every eligible human gathered from a furniture event's animation
 * anchors and from objects attached to its surfaces. A character is eligible when it carries the
 * HUMAN attribute, has a character component and holds nothing with its own animation. At least
 * two listeners are needed; otherwise the list is cleared and setup fails. On success it generates
 * topics, assigns roles, flags all participants as in conversation and wires the timers. Humans
 * added after setup join as listeners.
 */
using System;
using System.Collections.Generic;

public class GroupConversationEventInteraction : BaseConversationEventInteraction
{
	public GroupConversationEventInteraction()
	{

	}

	public override bool TryInitializeEventInteraction(params KeyValuePair<string, object>[] parameters)
	{
		bool baseResult = base.TryInitializeEventInteraction(parameters);
		if (!baseResult)
		{
			return false;
		}

		// Starts empty so that only characters found through the passed anchors and surfaces are
		// collected.
		m_Listeners.Clear();

		// Either key may be missing, so each source is read only when its key is present.
		if (m_InitializationParameters.ContainsKey(INIT_FEC_CHARACTER_ANIMATION_ANCHOR_COMPONENT_LIST_KEY))
		{
			List<BaseInteractiveComponent> animationAnchors = m_InitializationParameters[INIT_FEC_CHARACTER_ANIMATION_ANCHOR_COMPONENT_LIST_KEY] as List<BaseInteractiveComponent>;
			foreach (CharacterAnimationAnchorComponent animationAnchor in animationAnchors)
			{
				if (animationAnchor.Character != null && IsInteractiveObjectEligible(animationAnchor.Character))
				{
					m_Listeners.Add(animationAnchor.Character.GetInteractiveComponent<CharacterComponent>());
				}
			}
		}

		if (m_InitializationParameters.ContainsKey(INIT_FEC_SURFACE_COMPONENT_LIST_KEY))
		{
			List<BaseInteractiveComponent> surfaceAnchors = m_InitializationParameters[INIT_FEC_SURFACE_COMPONENT_LIST_KEY] as List<BaseInteractiveComponent>;
			for (int i = 0; i < surfaceAnchors.Count; i++)
			{
				SurfaceComponent surfaceComponent = surfaceAnchors[i] as SurfaceComponent;
				for (int j = 0; j < surfaceComponent.AttachedObjects.Count; j++)
				{
					InteractiveObject interactiveObject = surfaceComponent.AttachedObjects[j];
					if (IsInteractiveObjectEligible(interactiveObject))
					{
						// A character found on both an anchor and a surface is listed only once.
						CharacterComponent character = interactiveObject.GetInteractiveComponent<CharacterComponent>();
						if (!m_Listeners.Contains(character))
						{
							m_Listeners.Add(character);
						}
					}
				}
			}
		}

		// One character cannot hold a conversation, so setup fails with zero or one listener and
		// leaves no one flagged as in conversation.
		if (m_Listeners.Count > 1)
		{
			m_IsInitialized = true;
			TryGeneratePossibleConversationTopics();
			RoleSwap(null);

			m_Speaker.IsInConversation = true;
			foreach (CharacterComponent characterComponent in m_Listeners)
			{
				characterComponent.IsInConversation = true;
			}

			// Callbacks are attached only on success, so a failed setup leaves the timers
			// unsubscribed.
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
		else
		{
			m_Listeners.Clear();
			return false;
		}
	}

	/// <summary>
	/// Humans who arrive after setup are added once as listeners, without the hands check, so they
	/// can join a conversation already under way.
	/// </summary>
	protected override void ProcessObjectAdded(InteractiveObject objectAdded)
	{
		base.ProcessObjectAdded(objectAdded);

		if (InteractiveObjectHelper.IsAttributeContainedInList(objectAdded.Attributes, GameEnums.eAttributes.HUMAN))
		{
			CharacterComponent character = objectAdded.GetInteractiveComponent<CharacterComponent>();
			if (character != null && !m_Listeners.Contains(character))
			{
				m_Listeners.Add(character);
			}
		}
	}

	/// <summary>
	/// Virtual so that derived conversations can narrow who may take part; the same test screens
	/// both anchor and surface characters.
	/// </summary>
	protected virtual bool IsInteractiveObjectEligible(InteractiveObject targetObject)
	{
		if (InteractiveObjectHelper.IsAttributeContainedInList(targetObject.Attributes, GameEnums.eAttributes.HUMAN))
		{
			CharacterComponent character = targetObject.GetInteractiveComponent<CharacterComponent>();
			if (character != null && !character.CharacterHandsManager.ContainsObjectWithAnimation())
			{
				return true;
			}
		}
		return false;
	}
}
