/*
 * Pairs a character with nearby characters for conversations. Around the given character's
 * interactive object, it asks each other character in the currently seen rooms whether that point
 * lies in its SOCIAL notice radius, and tries a conversation for each such pair. One pending
 * conversation instance is handed out on success and replaced with a new one, and Initialize must
 * run first.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterEventSolver : MonoBehaviour
{
    private ConversationEventInteraction m_ConversationEventInteraction;
    /// <summary>
    /// Reused result list, cleared on each call and returned by reference; copy it before calling
    /// again.
    /// </summary>
    private List<ConversationEventInteraction> m_CachedTempCharacterReactionEventInteraction = new List<ConversationEventInteraction>(5);

    #region Initialization
    public void Initialize()
    {
        CreateNewConversationEventInteraction();
    }
    
    public void CleanUp()
    {
        if (m_ConversationEventInteraction != null)
        {
            m_ConversationEventInteraction = null;
        }

        if (m_CachedTempCharacterReactionEventInteraction != null)
        {
            m_CachedTempCharacterReactionEventInteraction.Clear();
            m_CachedTempCharacterReactionEventInteraction = null;
        }
    }
    #endregion

    #region Conversation Event Interaction
    public List<ConversationEventInteraction> TryActivateNewConversationEventInteraction(CharacterComponent character)
    {
        m_CachedTempCharacterReactionEventInteraction.Clear();

        // The range test uses the other character's radius, measured to this character's object
        // position, so whether a pair forms depends on the listener's notice radius.
        Vector3 beiObject = character.InteractiveObject.transform.position;
        List<CharacterComponent> characters = ApplicationServices.Instance.CharactersService.GetCharactersInCurrentlySeenRooms();
        for (int i = 0; i < characters.Count; i++)
        {
            if (characters[i] == character)
            {
                continue;
            }
            if (characters[i].CharacterRadiusHandler.IsPointWithinNoticeRadius(beiObject, GameEnums.eCharacterNotificationRadiusType.SOCIAL))
            {
                // Index 0 is the character passed in, index 1 the nearby one, and a new array is
                // made for each pair.
                CharacterComponent[] characterReactionCharacters = new CharacterComponent[2];
                characterReactionCharacters[0] = character;
                characterReactionCharacters[1] = characters[i];
                if (m_ConversationEventInteraction.TryInitializeEventInteraction
                    (new KeyValuePair<string, object>("InitConversationDroppedCharacterComponents", characterReactionCharacters),
                    new KeyValuePair<string, object>("InitConversationDroppedCharacterComponent", character)))
                {
                    m_CachedTempCharacterReactionEventInteraction.Add(m_ConversationEventInteraction);
                    CreateNewConversationEventInteraction();
                }
            }
        }

        return m_CachedTempCharacterReactionEventInteraction;
    }
    #endregion

    #region Create New Event Interaction
    private void CreateNewConversationEventInteraction()
    {
        m_ConversationEventInteraction = new ConversationEventInteraction();
    }
    #endregion
}
