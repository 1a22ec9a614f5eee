/*
 * Offers a character's newly held object to a tea cup and then a popcorn interaction, each kept as
 * one pending instance that is returned and replaced when its initialization succeeds. Initialize
 * must run before TryInitializeItemEventInteraction.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemsEventSolver : MonoBehaviour
{
    private TeaCupEventInteraction m_TeaCupEventInteraction;
    private PopcornEventInteraction m_PopcornEventInteraction;

    #region Initialization
    public void Initialize()
    {
        CreateNewTeaCupEventInteraction();
        CreateNewPopcornEventInteraction();
    }
    #endregion

    #region Initialize Item Event Interaction
    /// <summary>
    /// Both candidates are always tried; if both accept, the popcorn interaction is returned while
    /// the tea cup one is still replaced. With neither accepting, the result is null.
    /// </summary>
    public ItemEventInteraction TryInitializeItemEventInteraction(CharacterComponent specifiedCharacter, InteractiveObject addedObject)
    {
        ItemEventInteraction itemEventInteraction = null;

        if (m_TeaCupEventInteraction.TryInitializeEventInteraction
        (new KeyValuePair<string, object>("InitCharacterComponent", specifiedCharacter),
        new KeyValuePair<string, object>("InitObjectInCharacterHand", addedObject)))
        {
            itemEventInteraction = m_TeaCupEventInteraction;
            CreateNewTeaCupEventInteraction();
        }

        if (m_PopcornEventInteraction.TryInitializeEventInteraction
        (new KeyValuePair<string, object>("InitCharacterComponent", specifiedCharacter),
        new KeyValuePair<string, object>("InitObjectInCharacterHand", addedObject)))
        {
            itemEventInteraction = m_PopcornEventInteraction;
            CreateNewPopcornEventInteraction();
        }

        return itemEventInteraction;
    }
    #endregion

    #region Create New Event Interaction
    private void CreateNewTeaCupEventInteraction()
    {
        m_TeaCupEventInteraction = new TeaCupEventInteraction();
    }

    private void CreateNewPopcornEventInteraction()
    {
        m_PopcornEventInteraction = new PopcornEventInteraction();
    }
    #endregion
}
