/*
 * Event interaction for one character holding an item: initialization succeeds only when services
 * exist, the base initialization accepts the parameters, and both the character and held-object
 * entries are present.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemEventInteraction : BaseEventInteraction
{
    #region Protected Fields
    protected InteractiveObject m_HeldObject;
    protected CharacterComponent m_CharacterComponent;
    #endregion Protected Fields

    #region BaseEventInteraction Functions
    public override bool TryInitializeEventInteraction(params KeyValuePair<string, object>[] parameters)
    {
        if (GameServices.Instance == null) { return false; }

        bool successfulInitialize = base.TryInitializeEventInteraction(parameters);

        if (!successfulInitialize) { return successfulInitialize; }

        if (!m_InitializationParameters.ContainsKey(INIT_CHARACTER_COMPONENT_KEY) ||
            !m_InitializationParameters.ContainsKey(INIT_OBJECT_IN_CHARACTER_HAND_KEY)) { return false; }

        // Values of the wrong type throw an InvalidCastException here; on success the holder is
        // added to the interaction's characters.
        m_CharacterComponent = (CharacterComponent)m_InitializationParameters[INIT_CHARACTER_COMPONENT_KEY];
        m_HeldObject = (InteractiveObject)m_InitializationParameters[INIT_OBJECT_IN_CHARACTER_HAND_KEY];
        m_CharactersInBEI.Add(m_CharacterComponent);
        return true;
    }
    #endregion
}
