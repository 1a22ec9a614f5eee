/*
 * Holds the cleanup and restock choices: stain cleanup, the tray types to clean or restore,
 * distributor restock and non-winnable object restock. Values are set by the constructor and
 * widened by MergeData. Only the distributor flag goes through Save and Load as a Hashtable.
 */
using System.Collections;
using System.Collections.Generic;
using TelraTia.Extensions;

[System.Serializable]
public class CleanUpRestockingData
{
	private const string SAVE_RESTOCK_DISTRIBUTORS_KEY = "RestockDistributors";

	private bool m_CleanUpStains = false;
	private List<GameEnums.eTrayType> m_TrayTypesToCleanUp = new List<GameEnums.eTrayType>();
	private List<GameEnums.eTrayType> m_TrayTypesToRestore = new List<GameEnums.eTrayType>();
	private bool m_RestockDistributors = false;
	private bool m_RestockNonWinnableObjects = false;
	/// <summary>
	/// With this constructor every flag stays false, while the other constructor's
	/// restockDistributors parameter defaults to true.
	/// </summary>
	public CleanUpRestockingData() {}
	public CleanUpRestockingData(bool cleanUpStains, List<GameEnums.eTrayType> traysToCleanUp, List<GameEnums.eTrayType> traysToRestore, bool restockDistributors = true, bool restockNonWinnableObjects = false)
	{
		m_CleanUpStains = cleanUpStains;
		m_TrayTypesToCleanUp.AddRangeUniqueOnly(traysToCleanUp);
		m_TrayTypesToRestore.AddRangeUniqueOnly(traysToRestore);
		m_RestockDistributors = restockDistributors;
		m_RestockNonWinnableObjects = restockNonWinnableObjects;
	}

	public bool CleanUpStains
	{
		get { return m_CleanUpStains; }
	}

	/// <summary>
	/// Both list getters hand back this object's own list, so a caller who edits the returned list
	/// changes this object's state.
	/// </summary>
	public List<GameEnums.eTrayType> TrayTypesToCleanUp
	{
		get { return m_TrayTypesToCleanUp; }
	}

	public List<GameEnums.eTrayType> TrayTypesToRestore
	{
		get { return m_TrayTypesToRestore; }
	}

	public bool RestockDistributors
	{
		get { return m_RestockDistributors; }
		set { m_RestockDistributors = value; }
	}

	public bool RestockNonWinnableObjects
	{
		get { return m_RestockNonWinnableObjects; }
	}

	public Hashtable Save()
	{
		return SaveToData();
	}

	public void Load(Hashtable loadData)
	{
		LoadFromData(loadData);
	}

	/// <summary>
	/// Merging only ever turns flags on, because they are OR-ed, and AddRangeUniqueOnly adds to the
	/// lists. Distributor restock always merges. Everything else merges only when
	/// isCurrentlySeenRooms is true. Example: if this CleanUpStains is false and the other is true,
	/// it stays false with the default argument and becomes true when the argument is true.
	/// </summary>
	public void MergeData(CleanUpRestockingData otherData, bool isCurrentlySeenRooms = false)
	{
		m_RestockDistributors |= otherData.RestockDistributors;
		if(isCurrentlySeenRooms)
		{
			m_CleanUpStains |= otherData.CleanUpStains;
			m_TrayTypesToCleanUp.AddRangeUniqueOnly(otherData.TrayTypesToCleanUp);
			m_TrayTypesToRestore.AddRangeUniqueOnly(otherData.TrayTypesToRestore);
			m_RestockNonWinnableObjects |= otherData.RestockNonWinnableObjects;
		}
	}
	
	/// <summary>
	/// Stains, tray lists and non-winnable restock are not written, so after Load they keep their
	/// constructor or merged values.
	/// </summary>
	private Hashtable SaveToData()
	{
		Hashtable saveData = new Hashtable();
		saveData.Add(SAVE_RESTOCK_DISTRIBUTORS_KEY, m_RestockDistributors);
		
		return saveData;
	}
	
	private void LoadFromData(Hashtable loadData)
	{
		// A null table, an empty table and a table without the key all leave m_RestockDistributors
		// unchanged.
		if (loadData == null || loadData.Count <= 0)
		{
			return;
		}
		
		if (loadData.ContainsKey(SAVE_RESTOCK_DISTRIBUTORS_KEY))
		{
			m_RestockDistributors = SerializationHelper.DeSerializeBool(loadData[SAVE_RESTOCK_DISTRIBUTORS_KEY]);
		}
	}
}
