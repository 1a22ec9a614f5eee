/*
 * Exposes an inspector-assigned MeshFilter and MeshRenderer through read-only properties.
 */
using UnityEngine;

public class LiquidContainerAttachableVisual : MonoBehaviour
{
	[SerializeField]
	protected MeshFilter m_MeshFilter = null;
	[SerializeField]
	protected MeshRenderer m_MeshRenderer = null;

	public MeshFilter MeshFilter
	{
		get { return m_MeshFilter; }
	}

	public MeshRenderer MeshRenderer
	{
		get { return m_MeshRenderer; }
	}
}
