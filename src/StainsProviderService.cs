/*
 * Keeps a fixed pool of stain objects built at startup and lends them to stain groups. Init fills
 * the pool from prefabs under a Resources path. AssignStains scans for stains whose
 * MeshStainComponent is not flagged as assigned and hands them to a group, and ReturnStain clears
 * the flag and parents the stain back under this object.
 */
using System.Collections.Generic;

using UnityEngine;

public class StainsProviderService : MonoBehaviour
{
	[SerializeField]
	protected string m_StainsPrefabsPath;

	[SerializeField]
	protected int m_MaxStains = 50;

	[SerializeField]
	private List<InteractiveObject> m_StainPool = new List<InteractiveObject>();

	protected List<InteractiveObject> m_ToAssign = new List<InteractiveObject>();

	protected List<InteractiveObject> m_UnassignedStains = new List<InteractiveObject>();

	/// <summary>
	/// Creates m_MaxStains instances, each from a prefab picked at random, parented under this
	/// object and marked free.
	/// </summary>
	public void Init()
	{
		Object[] stainsPrefabs = Resources.LoadAll(m_StainsPrefabsPath, typeof(InteractiveObject));
		for (int i = 0; i < m_MaxStains; ++i)
		{
			var stainPrefab = (InteractiveObject)stainsPrefabs[Random.Range(0, stainsPrefabs.Length)];
			if (stainPrefab != null)
			{
				var stainInstance = Instantiate(stainPrefab, transform);
				m_StainPool.Add(stainInstance);
				stainInstance.GetInteractiveComponent<MeshStainComponent>().IsAssigned = false;
			}
		}
	}

	/// <summary>
	/// All or nothing: if fewer free stains exist than the group has slots (for example 3 free for
	/// 4 slots), nothing is assigned. Otherwise it takes the first free stains in pool order, flags
	/// them and passes them to Populate, and m_ToAssign is cleared after Populate returns.
	/// </summary>
	public void AssignStains(StainGroupComponent sgc, Color stainColor)
	{
		GetUnassignedStains();
		if (m_UnassignedStains.Count - sgc.StainSlotsCount < 0)
		{
			return;
		}
		for (int i = 0; i < sgc.StainSlotsCount; ++i)
		{
			InteractiveObject stain = m_UnassignedStains[i];
			m_ToAssign.Add(stain);
			stain.GetInteractiveComponent<MeshStainComponent>().IsAssigned = true;
		}
		sgc.Populate(m_ToAssign, stainColor);
		m_ToAssign.Clear();
	}

	public void ReturnStain(InteractiveObject stain)
	{
		stain.GetInteractiveComponent<MeshStainComponent>().IsAssigned = false;
		stain.SetParent(transform, true, false, false);
	}

	public void OnDestroy()
	{
		m_StainPool.Clear();
		m_StainPool = null;
		m_ToAssign.Clear();
		m_ToAssign = null;
		m_UnassignedStains.Clear();
		m_UnassignedStains = null;
	}

	/// <summary>
	/// Rebuilds the free list each call, skipping destroyed entries and those without a
	/// MeshStainComponent.
	/// </summary>
	protected void GetUnassignedStains()
	{
		m_UnassignedStains.Clear();
		for (int i = 0; i < m_StainPool.Count; ++i)
		{
			InteractiveObject stain = m_StainPool[i];
			if (stain != null)
			{
				var stainComponent = stain.GetInteractiveComponent<MeshStainComponent>();
				if (stainComponent != null && !stainComponent.IsAssigned)
				{
					m_UnassignedStains.Add(stain);
				}
			}
		}
	}
}
