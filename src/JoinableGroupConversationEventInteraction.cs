using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This event only includes 2 speakers and many listeners.
/// All characters that are one of 2 initial speakers or inside listeners list are in same conversation.
/// Only characters not listed in listeners could join conversation after new conversation round starts.
/// </summary>
public class JoinableGroupConversationEventInteraction : GroupConversationEventInteraction
{
	#region Member variables

	protected List<CharacterComponent> m_CachedCharacters = new List<CharacterComponent>();

	#endregion

	#region Internal functions

	public override void ProcessObjectInHandsAdded(string handModifiedKey, InteractiveObject characterObject, InteractiveObject objectAdded)
	{
		CharacterComponent character = characterObject.GetInteractiveComponent<CharacterComponent>();
		// Keep record if character is eligible to join
		bool wasCharacterInConversationEventInteraction = m_CachedCharacters.Contains(character);
		
		// Let inherited function decide if character should join conversation
		base.ProcessObjectInHandsAdded(handModifiedKey, characterObject, objectAdded);
		
		// Re-add any previous cached character that's not listening to current conversation
		if (wasCharacterInConversationEventInteraction)
		{
			m_CachedCharacters.Add(character);
		}
	}

	public override void ProcessObjectInHandsRemoved(string handModifiedKey, InteractiveObject characterObject)
	{
		base.ProcessObjectInHandsRemoved(handModifiedKey, characterObject);
		
		// Add any cached character not having a object in hand to listeners
		CharacterComponent character = characterObject.GetInteractiveComponent<CharacterComponent>();
		// A character rejoins only with no animated object in hand, while cached, not listening
		// and not the speaker. Rejoining starts a new sub-round.
		if (character != null && !character.CharacterHandsManager.ContainsObjectWithAnimation() && IsCharacterRejoinable(character))
		{
			m_Listeners.Add(character);
			// Start new conversation round
			EndCurrentSubConversationRound();
		}
	}
	
	protected override void ProcessEventStarted()
	{
		base.ProcessEventStarted();
		
		RefreshCachedListOfCharacters();
	}
	
	protected override void ProcessEventStopped()
	{
		base.ProcessEventStopped();
		
		// Reset internal records
		m_CachedCharacters.Clear();
	}
	
	protected override void ProcessEventCleanUp()
	{
		base.ProcessEventCleanUp();
		
		m_CachedCharacters.Clear();
	}
	
	protected override void ProcessObjectAdded(InteractiveObject objectAdded)
	{
		base.ProcessObjectAdded(objectAdded);
		
		// Register eligible character
		CharacterComponent character = objectAdded.GetInteractiveComponent<CharacterComponent>();
		if (character != null && !m_CachedCharacters.Contains(character))
		{
			m_CachedCharacters.Add(character);
		}
	}
	
	public override void ProcessObjectRemoved(InteractiveObject objectRemoved)
	{
		base.ProcessObjectRemoved(objectRemoved);
		
		// Unregister any removed character
		CharacterComponent character = objectRemoved.GetInteractiveComponent<CharacterComponent>();
		if (character != null && m_CachedCharacters.Contains(character))
		{
			m_CachedCharacters.Remove(character);
		}
	}
	
	#endregion
	
	#region Utils
	
	/// <summary>
	/// Characters are compared with the speaker by CharacterName, not by reference.
	/// </summary>
	private bool IsCharacterRejoinable(CharacterComponent character)
	{
		// Character is eligible to rejoin if was in first conversation but is not currently in this conversation
		if (m_CachedCharacters.Contains(character) && !m_Listeners.Contains(character) && m_Speaker.CharacterName != character.CharacterName)
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Rebuilt at each event start from the speaker and the current listeners.
	/// </summary>
	private void RefreshCachedListOfCharacters()
	{
		m_CachedCharacters.Clear();
		// Store both inital participants from the start of BEI, including their spot checks
		if (m_Speaker != null)
		{
			m_CachedCharacters.Add(m_Speaker);
		}

		for (int i = 0; i < m_Listeners.Count; i++)
		{
			if (m_Listeners != null)
			{
				m_CachedCharacters.Add(m_Listeners[i]);
			}
		}
	}
	
	#endregion
}
