/*
 * Shows one randomly chosen stain mesh tinted with a single vertex colour and shrinks it with a
 * DOTween scale tween. UpdateStain destroys any previous mesh copy before making a new one, so at
 * most one copy is held at a time. IsAssigned is a flag that the pool service sets and reads.
 */
using System.Collections.Generic;

using DG.Tweening;

using UnityEngine;

public class MeshStainComponent : BaseInteractiveComponent
{
	[SerializeField]
	protected List<Mesh> m_Meshes;

	[SerializeField]
	protected MeshFilter m_MeshFilter;

	#region Unassign Uncertainty fix
	/// <summary>
	/// Pool flag; StainsProviderService sets it to reserve the stain and clears it on return.
	/// </summary>
	protected bool m_IsAssigned;

	protected Mesh m_AssignedMesh;

	public bool IsAssigned {
		get { return m_IsAssigned; }
		set { m_IsAssigned = value; }
	}
	#endregion

	protected Tweener m_Tweener;

	protected override void OnDestroy()
	{
		base.OnDestroy();
		KillTweens();
		if (m_AssignedMesh != null)
		{
			Destroy(m_AssignedMesh);
			m_AssignedMesh = null;
		}
		m_Meshes.Clear();
		m_Meshes = null;
		m_MeshFilter = null;
	}

	/// <summary>
	/// Instantiating the picked mesh gives a copy, so writing vertex colours does not change the
	/// shared asset. The colour array must match the vertex count to be accepted by Mesh.colors.
	/// The scale is reset to one so that a stain shrunk earlier shows again.
	/// </summary>
	public void UpdateStain(Color color)
	{
		if (m_AssignedMesh != null)
		{
			Destroy(m_AssignedMesh);
			m_AssignedMesh = null;
		}
		if (m_Meshes != null && m_Meshes.Count > 0)
		{
			var sharedMesh = m_Meshes[Random.Range(0, m_Meshes.Count)];
			if (sharedMesh != null)
			{
				sharedMesh = Instantiate(sharedMesh);
				m_AssignedMesh = sharedMesh;
				m_MeshFilter.mesh = m_AssignedMesh;
				Color[] colors = new Color[m_AssignedMesh.vertices.Length];
				for (var i = 0; i < colors.Length; ++i)
				{
					colors[i] = color;
				}
				m_AssignedMesh.colors = colors;
			}
		}

		m_MeshFilter.gameObject.transform.localScale = Vector3.one;
	}

	/// <summary>
	/// Replaces any running tween, so repeated calls restart the shrink from the current scale.
	/// </summary>
	public void ShrinkOverTime(float time)
	{
		KillTweens();
		m_Tweener = m_MeshFilter.gameObject.transform.DOScale(Vector3.zero, time);
	}

	public void CancelShrink()
	{
		KillTweens();
	}

	protected void KillTweens()
	{
		if (m_Tweener != null)
		{
			m_Tweener.Kill();
			m_Tweener = null;
		}
	}
}
