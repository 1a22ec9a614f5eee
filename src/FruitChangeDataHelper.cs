/*
 * Picks one fruit type from an object's attributes and finds the inspector-set juicer change data
 * for that type. GetFruitType runs first, and its result is the key that GetJuicerFruitChangeData
 * searches for.
 */
using UnityEngine;
using System.Collections.Generic;

public class FruitChangeDataHelper : MonoBehaviour
{
	/// <summary>
	/// The order of this list sets precedence: GetFruitType returns the earliest entry found.
	/// </summary>
	private readonly List<GameEnums.eAttributes> ACCEPTABLE_FRUIT = new List<GameEnums.eAttributes>
	{ 
		GameEnums.eAttributes.BANANA,
		GameEnums.eAttributes.STRAWBERRY,
		GameEnums.eAttributes.LEMON,
		GameEnums.eAttributes.ORANGE,
		GameEnums.eAttributes.APPLE,
		GameEnums.eAttributes.GRAPE,
		GameEnums.eAttributes.KIWI,
		GameEnums.eAttributes.CHERRY
	};
	
	[SerializeField]
	protected List<JuicerFruitChangeData> m_JuicerFruitChangeData;

	/// <summary>
	/// The search is linear and the first entry whose FruitType matches wins, so later duplicates
	/// are ignored. It returns null when nothing matches.
	/// </summary>
	public JuicerFruitChangeData GetJuicerFruitChangeData(GameEnums.eAttributes fruitTypeToFind)
	{
		for (int i = 0; i < m_JuicerFruitChangeData.Count; i++)
		{
			GameEnums.eAttributes fruitType = m_JuicerFruitChangeData[i].FruitType;
			
			if (fruitTypeToFind == fruitType)
			{
				return m_JuicerFruitChangeData[i];
			}
		}

		return null;
	}

	/// <summary>
	/// For example, attributes {GRAPE, BANANA} yield BANANA because BANANA comes first here. NONE
	/// means no listed fruit was present.
	/// </summary>
	public GameEnums.eAttributes GetFruitType(List<GameEnums.eAttributes> attributes)
	{
		for (int i = 0; i < ACCEPTABLE_FRUIT.Count; i++)
		{
			if (attributes.Contains(ACCEPTABLE_FRUIT[i]))
			{
				return ACCEPTABLE_FRUIT[i];
			}
		}
		
		return GameEnums.eAttributes.NONE;
	}
}
