using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Chooses a reaction for one character. It tracks a per-type call counter and the item ids already
/// seen, and both last for the life of the instance.
/// </summary>
[System.Serializable]
public class CharacterReactionOutcomeHandler
{
    private const int REACTION_FREQUENCY_INDEX_CAP = 4;
    private CharacterComponent m_CharacterComponent;
    private Dictionary<GameEnums.eCharacterReactionType, int> m_ReactionFrequencyDictionary;
    private List<string> m_SeenTransformations;
    /// <summary>
    /// Initializes a new Reaction Outcome Handler
    /// </summary>
    /// <param name="characterComponent"></param>
    public CharacterReactionOutcomeHandler(CharacterComponent characterComponent)
    {
        // Every type that can reach the chance check must have a key here, or the lookup in
        // ReactionFrequencyChancesCheck throws.
        m_ReactionFrequencyDictionary = new Dictionary<GameEnums.eCharacterReactionType, int>
        {
            { GameEnums.eCharacterReactionType.PANIC, 0 },
            { GameEnums.eCharacterReactionType.EXCITEMENT, 0 },
            { GameEnums.eCharacterReactionType.SURPRISE, 0 },
            { GameEnums.eCharacterReactionType.LOVE, 0 },
            { GameEnums.eCharacterReactionType.FRUSTRATION, 0 },
            { GameEnums.eCharacterReactionType.JOY, 0 }
        };

        m_SeenTransformations = new List<string>(20);

        m_CharacterComponent = characterComponent;
    }

    /// <summary>
    /// Handles cleaning up the instance
    /// </summary>
    public void CleanUp()
    {
        m_CharacterComponent = null;
        m_ReactionFrequencyDictionary.Clear();
        m_ReactionFrequencyDictionary = null;
        m_SeenTransformations.Clear();
        m_SeenTransformations = null;
    }

    /// <summary>
    /// Returns a Character Reaction Type based on the data type for edge cases.
    /// If not found, it returns a None type
    /// </summary>
    /// <param name="reactionData"></param>
    /// <returns></returns>
    public GameEnums.eCharacterReactionType TryTriggerReactionByDataType(CharacterReactionData reactionData)
    {
        // Edge case for Pool activities
        if (reactionData.CharacterReactionDataType == GameEnums.eCharacterReactionDataType.POOL_DIVING ||
            reactionData.CharacterReactionDataType == GameEnums.eCharacterReactionDataType.POOL_SLIDING)
        {
            // Random.Range with int arguments excludes the upper bound, so every index in the list
            // can be picked. An empty list would throw here.
            int randomIndex = Random.Range(0, CharacterReactionInfoDatabase.POOL_ACTIVITY_POSSIBLE_REACTIONS.Count);
            return CharacterReactionInfoDatabase.POOL_ACTIVITY_POSSIBLE_REACTIONS[randomIndex];
        }
        
        if(reactionData.CharacterReactionDataType == GameEnums.eCharacterReactionDataType.BURNING)
        {
            return GameEnums.eCharacterReactionType.PANIC;
        }

        return GameEnums.eCharacterReactionType.NONE;
    }

    /// <summary>
    /// Returns a Character Reaction Type based on Reaction Priority
    /// If there are no reactions, it returns a None.
    /// </summary>
    /// <param name="reactionData"></param>
    public GameEnums.eCharacterReactionType TryTriggerReactionByPriority(CharacterReactionData reactionData)
    {
        // Loops through reaction types in Character Reaction Database by order of priority
        for (int i = 0; i < CharacterReactionInfoDatabase.REACTION_PRIORITY_LIST.Count; i++)
        {
            // Only the first reaction that applies, in priority order, gets a roll. If that roll
            // fails, the result is NONE and later types are never tried, which keeps a failed
            // high-priority reaction from falling through to a lower one.
            if (TryTriggerSpecificReaction(CharacterReactionInfoDatabase.REACTION_PRIORITY_LIST[i], reactionData))
            {
                // If the reaction InvokeType passes the chance check, we return that type
                if (ReactionFrequencyChancesCheck(CharacterReactionInfoDatabase.REACTION_PRIORITY_LIST[i]))
                {
                    return CharacterReactionInfoDatabase.REACTION_PRIORITY_LIST[i];
                }
                else
                {
                    // We break out of the loop
                    break;
                }
            }
        }

        return GameEnums.eCharacterReactionType.NONE;
    }

    /// <summary>
    /// Attempts to return the specification of the given reaction type
    /// returns false if this specific reaction is not valid
    /// </summary>
    /// <param name="reactionType"></param>
    /// <param name="reactionData"></param>
    /// <returns></returns>
    private bool TryTriggerSpecificReaction(GameEnums.eCharacterReactionType reactionType, CharacterReactionData reactionData)
    {
        switch (reactionType)
        {
            case GameEnums.eCharacterReactionType.SURPRISE:
                // The first time an item id appears it counts as a surprise, and it is recorded
                // before the chance roll. A failed roll therefore still uses up the item's one
                // surprise.
                if (!m_SeenTransformations.Contains(reactionData.ItemId))
                {
                    m_SeenTransformations.Add(reactionData.ItemId);
                    return true;
                }
                else
                {
                    return false;
                }
            case GameEnums.eCharacterReactionType.EXCITEMENT:
                if (CharacterReactionInfoDatabase.EXCITEMENT_ITEMS.Contains(reactionData.ItemId))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            case GameEnums.eCharacterReactionType.LOVE:
                // A character missing from the dictionary never feels love, and the lookup cannot
                // throw for it.
                if (CharacterReactionInfoDatabase.CHARACTER_LOVED_ITEM_DICTIONARY.ContainsKey(m_CharacterComponent.CharacterName) &&
                    CharacterReactionInfoDatabase.CHARACTER_LOVED_ITEM_DICTIONARY[m_CharacterComponent.CharacterName].Contains(reactionData.ItemId))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            case GameEnums.eCharacterReactionType.FRUSTRATION:
                if (CharacterReactionInfoDatabase.CHARACTER_FRUSTRATION_ITEM_DICTIONARY.ContainsKey(m_CharacterComponent.CharacterName) &&
                    CharacterReactionInfoDatabase.CHARACTER_FRUSTRATION_ITEM_DICTIONARY[m_CharacterComponent.CharacterName].Contains(reactionData.ItemId))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            case GameEnums.eCharacterReactionType.JOY:
                // JOY always applies, so when it sits in the priority list, types after it are
                // never checked.
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Checks to see if the reaction chance passes a random check
    /// </summary>
    /// <param name="reactionType"></param>
    /// <returns> whether the randomly generated float is lesser than the chance value </returns>
    private bool ReactionFrequencyChancesCheck(GameEnums.eCharacterReactionType reactionType)
    {
        bool shouldInvokeReaction = false;
        // The index is read before it advances, so the first call for a type reads entry 0. It
        // counts calls per type, whether or not the roll succeeded.
        int reactionFrequencyIndex = m_ReactionFrequencyDictionary[reactionType];
        float reactionChance = CharacterReactionInfoDatabase.REACTION_CHANCES_PER_TYPE[reactionType][reactionFrequencyIndex];
        // The range includes both ends, so a chance of 1 always passes and a chance of 0 passes
        // only on a roll of exactly 0.
        shouldInvokeReaction = Random.Range(0.0f, 1.0f) <= reactionChance;

        // Moves the frequency index by one, setting it back to 0 to handle the frequency cap
        reactionFrequencyIndex++;
        // The index stays within 0..4, so every chance list needs five entries, one per call in
        // the cycle. Moving past 4 wraps to 5 % 4 = 1, which means index 0 is used only on the
        // first call and after that the cycle runs 1, 2, 3, 4, 1.
        if (reactionFrequencyIndex > REACTION_FREQUENCY_INDEX_CAP)
        {
            reactionFrequencyIndex %= REACTION_FREQUENCY_INDEX_CAP;
        }
        m_ReactionFrequencyDictionary[reactionType] = reactionFrequencyIndex;

        return shouldInvokeReaction;
    }
}
