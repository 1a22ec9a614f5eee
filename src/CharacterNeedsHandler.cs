/*
 * Picks a character's next need by weighted random draw, keeping recently picked needs out of the
 * pool, and stores per-need cooldown counters through SaveManager. The constructor lists every
 * need type except NONE with a zero cooldown, then overwrites each counter from saved data, so
 * Initialize must run before Load. Counters reach storage only through Save or ResetDatas.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Handles Character Needs Logic
/// </summary>
[System.Serializable]
public class CharacterNeedsHandler
{
	private GameEnums.eCharacters            m_CharacterType;
	public GameEnums.eCharacterNeedsType CurrentCharacterNeeds
	{
		get { return m_CurrentCharacterNeeds; }
	}
	/// <summary>
	/// Last result of GetNextCharacterNeedsType, kept only in memory.
	/// </summary>
	private GameEnums.eCharacterNeedsType    m_CurrentCharacterNeeds;

	private Dictionary<GameEnums.eCharacterNeedsType, int>   m_NeedsCoolDownCounterDictionary = new Dictionary<GameEnums.eCharacterNeedsType, int>();
	/// <summary>
	/// Rebuilt on every draw, mapping each available need to the start of its slice on the
	/// cumulative chance scale.
	/// </summary>
	private Dictionary<GameEnums.eCharacterNeedsType, float> m_NeedsProbabilityDictionary     = new Dictionary<GameEnums.eCharacterNeedsType, float>();

	private List<GameEnums.eCharacterNeedsType> m_AllNeedsTypes       = new List<GameEnums.eCharacterNeedsType>();
	private List<GameEnums.eCharacterNeedsType> m_AvailableNeedsTypes = new List<GameEnums.eCharacterNeedsType>();

	private const string SAVE_NEEDS_COOLDOWN_COUNTER_KEY = "_NeedsCooldownCounter";
    
    /// <summary>
    /// A picked need's counter drops to 2, 1 and 0 over the next three calls, which skip it; it is
    /// eligible again on the fourth.
    /// </summary>
    private const int NEEDS_COOLDOWN_INCREASE_ON_SELECTION = 3;

	
	#region Public Method
	
	public CharacterNeedsHandler(GameEnums.eCharacters characterType)
	{
		m_CharacterType = characterType;
		Initialize();
		Load();
	}
	
	public void Save()
	{
		foreach (KeyValuePair<GameEnums.eCharacterNeedsType, int> needCooldownKeyValuePair in m_NeedsCoolDownCounterDictionary)
		{
			// The key is the character and need enum names plus the suffix, so renaming an enum value
			// drops its saved cooldown.
			SaveManager.Instance.Save(m_CharacterType + "_" + needCooldownKeyValuePair.Key + SAVE_NEEDS_COOLDOWN_COUNTER_KEY, needCooldownKeyValuePair.Value);
		}
	}

	public GameEnums.eCharacterNeedsType GetNextCharacterNeedsType()
	{
		m_AvailableNeedsTypes.Clear();

		for (int currentNeedsCheckIndex = 0; currentNeedsCheckIndex < m_AllNeedsTypes.Count; currentNeedsCheckIndex++)
		{
			GameEnums.eCharacterNeedsType figurativeNeedsCoolDownType = m_AllNeedsTypes[currentNeedsCheckIndex];

			int theNeedsCooldownCounter = m_NeedsCoolDownCounterDictionary[figurativeNeedsCoolDownType];
			// A need on cooldown ticks down and is skipped this call, even when the tick brings it
			// to zero.
			if (theNeedsCooldownCounter > 0)
			{
				m_NeedsCoolDownCounterDictionary[figurativeNeedsCoolDownType]--;
			}
			else
			{
				m_AvailableNeedsTypes.Add(figurativeNeedsCoolDownType);
			}
		}

		// When every need is on cooldown the pool is empty, so NONE comes back, is stored as the
		// current need, and no cooldown is set.
		GameEnums.eCharacterNeedsType electedCharacterNeedsType = RandomGetNeedsTypeFromAvailableNeeds();
		if (electedCharacterNeedsType != GameEnums.eCharacterNeedsType.NONE)
		{
			m_NeedsCoolDownCounterDictionary[electedCharacterNeedsType] = NEEDS_COOLDOWN_INCREASE_ON_SELECTION;
		}

		m_CurrentCharacterNeeds = electedCharacterNeedsType;
		return electedCharacterNeedsType;
	}

	public void ResetDatas()
	{
		for (int allNeedsIndex = 0; allNeedsIndex < m_AllNeedsTypes.Count; allNeedsIndex++)
		{
			m_NeedsCoolDownCounterDictionary[m_AllNeedsTypes[allNeedsIndex]] =  0;
		}

		// Zeroed counters are written at once.
		Save();
	}
	
	#endregion

	#region Private
	
	private void Initialize()
	{
		m_NeedsCoolDownCounterDictionary.Clear();
		m_AllNeedsTypes.Clear();

		foreach (GameEnums.eCharacterNeedsType needsIteratorType in System.Enum.GetValues(typeof(GameEnums.eCharacterNeedsType)))
		{
			if (needsIteratorType != GameEnums.eCharacterNeedsType.NONE)
			{
				m_AllNeedsTypes.Add(needsIteratorType);
				m_NeedsCoolDownCounterDictionary.Add(needsIteratorType, 0);
			}
		}
	}

	GameEnums.eCharacterNeedsType RandomGetNeedsTypeFromAvailableNeeds()
	{
		m_NeedsProbabilityDictionary.Clear();

		float sumNeedsOccurringChances = 0;
		for (int availableNeedsIndex = 0; availableNeedsIndex < m_AvailableNeedsTypes.Count; availableNeedsIndex++)
		{
			GameEnums.eCharacterNeedsType figurativeNeedsType = m_AvailableNeedsTypes[availableNeedsIndex];

			// Stores the running total before this need's chance is added: chances A=2 and B=3
			// give starts 0 and 2 and a total of 5.
			m_NeedsProbabilityDictionary.Add(figurativeNeedsType, sumNeedsOccurringChances);
			sumNeedsOccurringChances += WishRelatedDatabase.NEEDS_OCCURRING_CHANCES[figurativeNeedsType];
		}

		// The float Random.Range includes both ends; with an empty pool the total is 0 and the
		// loop below finds nothing.
		float needsRandomizer = Random.Range(0, sumNeedsOccurringChances);

		GameEnums.eCharacterNeedsType electedNeedsType = GameEnums.eCharacterNeedsType.NONE;
		for (int availableNeedsIndex = 0; availableNeedsIndex < m_AvailableNeedsTypes.Count; availableNeedsIndex++)
		{
			GameEnums.eCharacterNeedsType figurativeNeedsType = m_AvailableNeedsTypes[availableNeedsIndex];

			float currentMin = m_NeedsProbabilityDictionary[figurativeNeedsType];
			float currentMax = currentMin + WishRelatedDatabase.NEEDS_OCCURRING_CHANCES[figurativeNeedsType];

			// Both bounds are inclusive, so a roll on a boundary goes to the earlier need: with
			// A=2 and B=3, a roll of 2 picks A and anything above 2 up to 5 picks B.
			if (needsRandomizer >= currentMin && needsRandomizer <= currentMax)
			{
				 electedNeedsType = figurativeNeedsType;
				break;
			}
		}

		return electedNeedsType;
	}
	
	private void Load()
	{
		for (int allNeedsIndex = 0; allNeedsIndex < m_AllNeedsTypes.Count; allNeedsIndex++)
		{
			GameEnums.eCharacterNeedsType figurativeNeedsCoolDownType = m_AllNeedsTypes[allNeedsIndex];
			// A need with no stored value falls back to 0, meaning available.
			m_NeedsCoolDownCounterDictionary[figurativeNeedsCoolDownType] = SaveManager.Instance.Load(m_CharacterType + "_" + figurativeNeedsCoolDownType + SAVE_NEEDS_COOLDOWN_COUNTER_KEY, 0);
		}
	}
	
	#endregion
}
