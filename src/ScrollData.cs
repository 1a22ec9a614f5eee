using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The items of a scroll list, in order: the ScrollDataItems found under this object.
/// </summary>
public class ScrollData : MonoBehaviour
{
	public List<ScrollDataItem> m_ComponentList = new List<ScrollDataItem>();
	protected bool m_IsInitialized;
	/// <summary>
	/// Id of the item shown larger than the others (by m_HighlightScale).
	/// </summary>
	[SerializeField] protected string m_HighlightedItemId = string.Empty;
	[SerializeField] protected float m_HighlightScale = 1.1f;
	private readonly Dictionary<ScrollDataItem, Vector3> m_NormalScales = new Dictionary<ScrollDataItem, Vector3>();

	public List<ScrollDataItem> ComponentList { get { return m_ComponentList; } }

	public virtual void Initialization(bool forceInitialized = true)
	{
		if (m_IsInitialized && !forceInitialized)
			return;
		RefreshComponentList();
		m_IsInitialized = true;
	}

	/// <summary>
	/// Collects the items again from the children, keeping those already listed in their order.
	/// </summary>
	public virtual void RefreshComponentList()
	{
		foreach (ScrollDataItem item in GetComponentsInChildren<ScrollDataItem>(true))
			if (!m_ComponentList.Contains(item))
				m_ComponentList.Add(item);
		m_ComponentList.RemoveAll(item => item == null);
	}

	public virtual void SetComponentVisible(ScrollDataItem dataItem, bool visible)
	{
		if (dataItem != null && dataItem.m_ToBeDisplayed != null)
			dataItem.m_ToBeDisplayed.SetActive(visible);
	}

	/// <summary>
	/// Index of the item with that id, or -1.
	/// </summary>
	public virtual int GetIndex(string itemId)
	{
		return m_ComponentList.FindIndex(item => item != null && item.ItemId == itemId);
	}

	protected void HighlightData(ScrollDataItem dataItem)
	{
		if (!m_NormalScales.ContainsKey(dataItem))
		{
			m_NormalScales[dataItem] = dataItem.transform.localScale;
			dataItem.transform.localScale *= m_HighlightScale;
		}
	}

	protected void UnhighlightData(ScrollDataItem dataItem)
	{
		Vector3 scale;
		if (m_NormalScales.TryGetValue(dataItem, out scale))
		{
			dataItem.transform.localScale = scale;
			m_NormalScales.Remove(dataItem);
		}
	}

	protected virtual void OnDestroy()
	{
	}
}
