/*
 * Sets up a conversation between two humans seated on the animation anchors of a TV furniture
 * event. Setup first gathers every human on the given anchors, then keeps only the first two that
 * the controller reports as sitting on an anchor pair. With fewer than two candidates or no such
 * pair, it clears the listeners and fails. On success it generates topics, assigns roles, flags
 * both characters as in conversation and wires the four timers to their callbacks.
 */
using System;
using System.Collections.Generic;

public class CouchConversationBEI : BaseConversationEventInteraction
{
	/// <summary>
	/// Supplies the anchor-pair test that decides which seated characters may talk to each other.
	/// </summary>
	private TVFurnitureEventController m_Controller;

	public CouchConversationBEI(TVFurnitureEventController controller) : base()
	{
		m_Controller = controller;
	}

	public override bool TryInitializeEventInteraction(params KeyValuePair<string, object>[] parameters)
	{
		bool baseResult = base.TryInitializeEventInteraction(parameters);
		if (!baseResult)
		{
			return false;
		}

		if (!m_InitializationParameters.ContainsKey(INIT_FEC_CHARACTER_ANIMATION_ANCHOR_COMPONENT_LIST_KEY))
		{
			return false;
		}

		// Starts empty so that only characters found on the passed anchors become candidates.
		m_Listeners.Clear();

		List<BaseInteractiveComponent> animationAnchors = m_InitializationParameters[INIT_FEC_CHARACTER_ANIMATION_ANCHOR_COMPONENT_LIST_KEY] as List<BaseInteractiveComponent>;
		foreach(CharacterAnimationAnchorComponent animationAnchor in animationAnchors)
		{
			if(animationAnchor.Character != null && animationAnchor.Character.Attributes.Contains(GameEnums.eAttributes.HUMAN))
			{
				m_Listeners.Add(animationAnchor.Character.GetInteractiveComponent<CharacterComponent>());
			}
		}

		// Candidates are cut down to exactly two before any conversation state is touched, so a
		// failure here leaves no character flagged as in conversation.
		if(ChooseCompatibleChracters())
		{
			m_IsInitialized = true;
			TryGeneratePossibleConversationTopics();
			RoleSwap(null);

			m_Speaker.IsInConversation = true;
			foreach (CharacterComponent characterComponent in m_Listeners)
			{
				characterComponent.IsInConversation = true;
			}

			// Pause handling and done callbacks are attached only after success, so a failed setup
			// subscribes no handlers.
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
	/// Scans ordered pairs and takes the first (i, j) of distinct entries that the controller
	/// accepts. For example, with [A, B, C] where only A and C share an anchor pair, A-B fails, A-C
	/// succeeds and the list becomes [A, C].
	/// </summary>
	private bool ChooseCompatibleChracters()
	{
		if(m_Listeners.Count < 2)
		{
			return false;
		}

		bool compatibleCharacters = false;
		CharacterComponent characterComponent1 = null;
		CharacterComponent characterComponent2 = null;

		for(int i = 0; i < m_Listeners.Count; i++)
		{
			if(!compatibleCharacters)
			{
				characterComponent1 = m_Listeners[i];
				for(int j = 0; j < m_Listeners.Count; j++)
				{
					characterComponent2 = m_Listeners[j];
					if(characterComponent1 != characterComponent2 && AreListenersCompatible(characterComponent1, characterComponent2))
					{
						compatibleCharacters = true;
						break;
					}
				}
			}
			else
			{
				// Ends the outer loop once the inner loop has found a pair.
				break;
			}
		}

		if(compatibleCharacters)
		{
			m_Listeners.Clear();
			m_Listeners.Add(characterComponent1);
			m_Listeners.Add(characterComponent2);
		}

		return compatibleCharacters;
	}

	private bool AreListenersCompatible(CharacterComponent characterComponentA, CharacterComponent characterComponentB)
	{
		if(characterComponentA == null || characterComponentB == null)
		{
			return false;
		}

		return m_Controller.AreInteractiveObjectsOnAnchorPair(characterComponentA.InteractiveObject, characterComponentB.InteractiveObject);		
	}
}
