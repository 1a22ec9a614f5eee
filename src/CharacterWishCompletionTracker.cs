/*
 * Keeps success and failure counts for three wish types, plus a completion index per type that
 * rises by 1 on success and falls by 1 on failure, never going below 0. Each record saves through
 * SaveManager under keys built from the wish type name. Init must run first: it rebuilds the
 * per-type records, and each one loads its saved values when constructed. ProcessWishCompleted
 * sends a result to the matching record and drops other types, while SaveData and ResetDatas write
 * every record. CleanUp sets the dictionary to null, so Init must run again before further use.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A tracker that holds the info of |character| on their own. Includes a persistent data
/// that will survive restarts.
/// </summary>
[System.Serializable]
public class CharacterWishCompletionTracker
{
	/// <summary>
	/// A list containing the wish types we're recording. Only those listed here will be saved.
	/// </summary>
	private static readonly List<GameEnums.eWishType> WISH_TYPES_TO_RECORD = new List<GameEnums.eWishType>() {
		GameEnums.eWishType.FETCH_OBJECT,
		GameEnums.eWishType.ACTIVITY,
		GameEnums.eWishType.SOCIAL_INTERACTION
	};
	
	/// <summary>
	/// Index step per success or failure; the per-type constructor takes the absolute value, so a
	/// negative rate still moves the index in the same direction.
	/// </summary>
	private const float DEFAULT_PERSISTENT_INDEX_INCREASE_RATE = 1f;
	private const float DEFAULT_PERSISTENT_INDEX_DECREASE_RATE = 1f;
	
	private Dictionary<GameEnums.eWishType, WishCompletionDataPerType> m_WishCompletionDataDictionary = 
		new Dictionary<GameEnums.eWishType, WishCompletionDataPerType>();
	
	[System.Serializable]
	private class WishCompletionDataPerType
	{
		/// <summary>
		/// Appended to the wish type name; for example, ACTIVITY gives the key
		/// ACTIVITY_SuccessCounter.
		/// </summary>
		private const string SAVE_SUCCESS_COUNTER_KEY = "_SuccessCounter";
		private const string SAVE_FAILURE_COUNTER_KEY = "_FailureCounter";
		private const string SAVE_PERSISTENT_COMPLETION_INDEX_KEY = "_PersistentCompletionIndexKey";
		
		private GameEnums.eWishType m_WishType;
		
		private int m_SuccessCounter;
		private int m_FailureCounter;
		private float m_PersistentCompletionIndex;
		private float m_PersistentCompletionIndexIncreaseRate;
		private float m_PersistentCompletionIndexDecreaseRate;

		public WishCompletionDataPerType(  GameEnums.eWishType wishType, 
		                                       float completionIndexIncreaseRate, 
		                                       float completionIndexDecreaseRate)
		{

			m_WishType = wishType;
			m_PersistentCompletionIndexIncreaseRate = Mathf.Abs(completionIndexIncreaseRate);
			m_PersistentCompletionIndexDecreaseRate = Mathf.Abs(completionIndexDecreaseRate);
			
			Load();
		}
		
		public float PersistentCompletionIndex
		{
			get	{  return m_PersistentCompletionIndex;  }
		}

		public void ProcessWishCompleted (Wish wish, bool completed)
		{
			// A wish of another type is ignored here, on top of the outer dictionary already
			// routing by type.
			if (wish.WishType == this.m_WishType)
			{
				if (completed)
				{
					m_SuccessCounter++;
					m_PersistentCompletionIndex += m_PersistentCompletionIndexIncreaseRate;
				}
				else
				{
					m_FailureCounter++;
					
					// With index 0.5 and rate 1, a failure gives -0.5, which is raised to 0;
					// successes have no upper bound.
					m_PersistentCompletionIndex -= m_PersistentCompletionIndexDecreaseRate;
					if (m_PersistentCompletionIndex < 0f)	{  m_PersistentCompletionIndex = 0; }
				}
			}
		}

		public void Save()
		{
			string baseKeySuffix = m_WishType.ToString();
			
			SaveManager.Instance.Save( baseKeySuffix + SAVE_SUCCESS_COUNTER_KEY, this.m_SuccessCounter);
			SaveManager.Instance.Save( baseKeySuffix + SAVE_FAILURE_COUNTER_KEY, this.m_FailureCounter);
			SaveManager.Instance.Save( baseKeySuffix + SAVE_PERSISTENT_COMPLETION_INDEX_KEY, this.m_PersistentCompletionIndex);
		}
		
		/// <summary>
		/// Zeroes everything and saves right away, so the reset is stored without a separate
		/// SaveData call.
		/// </summary>
		public void ResetDatas()
		{
			m_SuccessCounter = 0;
			m_FailureCounter = 0;
			m_PersistentCompletionIndex = 0;
			
			Save();
		}
		
		private void Load()
		{
			string baseKeySuffix = m_WishType.ToString();
			
			m_SuccessCounter = SaveManager.Instance.Load(baseKeySuffix + SAVE_SUCCESS_COUNTER_KEY, 0);
			m_FailureCounter = SaveManager.Instance.Load(baseKeySuffix + SAVE_FAILURE_COUNTER_KEY, 0);
			// Missing keys default to zero, so on first use every counter and the index start at
			// 0.
			m_PersistentCompletionIndex = SaveManager.Instance.Load(baseKeySuffix + SAVE_PERSISTENT_COMPLETION_INDEX_KEY, 0f);
		}
	}
	
	public CharacterWishCompletionTracker()
	{
	}
	
	public void Init()
	{
		// Recreates the dictionary if CleanUp set it to null, then clears it so a repeated Init
		// reloads from storage instead of adding duplicate keys.
		if (m_WishCompletionDataDictionary == null)
		{
			m_WishCompletionDataDictionary = new Dictionary<GameEnums.eWishType, WishCompletionDataPerType>();
		}
		m_WishCompletionDataDictionary.Clear();
		for(int i = 0; i < WISH_TYPES_TO_RECORD.Count; ++i)
		{
			WishCompletionDataPerType dataItem = new WishCompletionDataPerType( 
					WISH_TYPES_TO_RECORD[i],
			        DEFAULT_PERSISTENT_INDEX_INCREASE_RATE,
			        DEFAULT_PERSISTENT_INDEX_DECREASE_RATE
				);
			
			m_WishCompletionDataDictionary.Add(WISH_TYPES_TO_RECORD[i], dataItem);
		}
	}
	
	public void CleanUp()
	{
		m_WishCompletionDataDictionary.Clear();
		m_WishCompletionDataDictionary = null;
	}

	public void ResetDatas()
	{
		for(int i = 0; i < WISH_TYPES_TO_RECORD.Count; ++i)
		{
			m_WishCompletionDataDictionary[ WISH_TYPES_TO_RECORD[i] ].ResetDatas();
		}
	}
	
	public void ProcessWishCompleted( WishReceiver wishReceiver, bool wishSuccess)
	{
		// Takes the wish from the receiver's bubble and passes it on.
		Wish wish = wishReceiver.WishBubble.Wish;
		ProcessWishCompleted(wish, wishSuccess);
	}
	
	public void ProcessWishCompleted( Wish wish, bool wishSuccess)
	{
		// Types outside WISH_TYPES_TO_RECORD have no entry, so their results are dropped.
		if(m_WishCompletionDataDictionary.ContainsKey(wish.WishType))
		{
			m_WishCompletionDataDictionary[wish.WishType].ProcessWishCompleted(wish, wishSuccess);
		}
	}
	
	public void SaveData()	
	{
		for(int i = 0; i < WISH_TYPES_TO_RECORD.Count; ++i)
		{
			m_WishCompletionDataDictionary[ WISH_TYPES_TO_RECORD[i] ].Save();
		}	
	}
	
	public float GetWishPersistentCompletionIndex( GameEnums.eWishType wishType)
	{
		// Unrecorded types report 0 instead of throwing.
		if(m_WishCompletionDataDictionary.ContainsKey(wishType))	{	return m_WishCompletionDataDictionary[wishType].PersistentCompletionIndex;  }
		return 0f;
	}
}
