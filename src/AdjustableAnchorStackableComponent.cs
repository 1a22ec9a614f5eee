/*
 * Swaps the anchor transforms of a stackable for a set chosen by an anchor type, so the same
 * holder can offer different attach points. AdjustAnchorForThisVisualShapeType picks the first
 * configured entry that lists the type, replaces m_Anchors with that entry's transforms and
 * rebuilds the base anchor dictionary. The chosen type goes into the save table as an int, and
 * Load reapplies it before the base class restores its own state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This component allows to adjust the anchors position to the size of the children visuals.
/// Ex: Can be useful for flower vase where you want to adjust the anchors depending on the flower type.
/// </summary>
public class AdjustableAnchorStackableComponent : StackableComponent
{
	#region Private variables
	//--------------------------------------------------
	private const string SAVE_ANCHOR_TYPE_KEY = "AnchorType";

	/// <summary>
	/// Current anchor type and the value Save writes. It changes only when
	/// AdjustAnchorForThisVisualShapeType runs with no children stacked.
	/// </summary>
	private GameEnums.eStackableAnchorType m_AnchorType;
	[Header("Adjustable Anchor - Properties")]
	[SerializeField] private List<AdjustableAnchorData> m_AdjustableAnchorDatas = new List<AdjustableAnchorData>();
	//--------------------------------------------------
	#endregion

	#region Unity Methods
	//--------------------------------------------------
	protected override void OnDestroy()
	{
		base.OnDestroy();

		CleanUp();
	}
	//--------------------------------------------------
	#endregion

	#region Save/Load Methods
	//--------------------------------------------------
	public override Hashtable Save()
	{
		Hashtable saveFileData = base.Save();

		if (saveFileData == null)
		{
			saveFileData = new Hashtable();
		}

		// Stored as the enum's integer value, so changing the enum's numbering changes what older
		// saves restore.
		int anchorTypeToSave = (int)m_AnchorType;
		saveFileData.Add(SAVE_ANCHOR_TYPE_KEY, anchorTypeToSave);

		return saveFileData;
	}

	public override void Load(Hashtable content)
	{
		if (content.ContainsKey(SAVE_ANCHOR_TYPE_KEY))
		{
			// Convert.ToInt32 accepts whatever numeric type the loaded table holds, where a direct
			// (int) unbox needs an exact int.
			int anchorType = System.Convert.ToInt32(content[SAVE_ANCHOR_TYPE_KEY]);
			AdjustAnchorForThisVisualShapeType((GameEnums.eStackableAnchorType)anchorType);
		}

		base.Load(content);
	}
	//--------------------------------------------------
	#endregion

	#region Destruction process
	//--------------------------------------------------
	public override void StartPreDestruction(bool detachGameplayDependencies = false)
	{
		base.StartPreDestruction(detachGameplayDependencies);

		CleanUp();
	}
	//--------------------------------------------------
	#endregion

	#region Public methods
	//--------------------------------------------------
	public void AdjustAnchorForThisVisualShapeType(GameEnums.eStackableAnchorType anchorType)
	{
		// Anchors are never swapped while children are stacked, because those children sit on the
		// current anchors. In that case m_AnchorType also stays unchanged.
		if (this.ChildStackableComponents.Count > 0)
		{
			return;
		}

		m_AnchorType = anchorType;

		// Remove previous anchors and add new ones
		m_Anchors.Clear();
		// If no entry lists the type, m_Anchors stays empty and the dictionary is rebuilt with no
		// anchors.
		AdjustableAnchorData adjustableAnchorData = GetAdjustableAnchorData();
		if (adjustableAnchorData != null)
		{
			m_Anchors.AddRange(adjustableAnchorData.SpecificAnchors);
		}

		// Recreate the anchor dictionary
		InitializeAnchorDictionary();
	}

	private AdjustableAnchorData GetAdjustableAnchorData()
	{
		for (int i = 0; i < m_AdjustableAnchorDatas.Count; i++)
		{
			// The first match wins. For example, with entries listing [A, B] and [B, C], type B
			// selects the first entry.
			if (m_AdjustableAnchorDatas[i].AnchorTypes.Contains(m_AnchorType))
			{
				return m_AdjustableAnchorDatas[i];
			}
		}

		return null;
	}
	//--------------------------------------------------
	#endregion

	#region Private Methods
	//--------------------------------------------------
	private void CleanUp()
	{

	}
	//--------------------------------------------------
	#endregion

	#region Class
	//--------------------------------------------------
	[System.Serializable]
	private class AdjustableAnchorData
	{
		[SerializeField] protected List<GameEnums.eStackableAnchorType> m_AnchorTypes;
		[SerializeField] protected List<Transform> m_SpecificAnchors;

		public List<GameEnums.eStackableAnchorType> AnchorTypes
		{
			get
			{
				return m_AnchorTypes;
			}
		}

		public List<Transform> SpecificAnchors
		{
			get
			{
				return m_SpecificAnchors;
			}
		}
	}
	//--------------------------------------------------
	#endregion
}
