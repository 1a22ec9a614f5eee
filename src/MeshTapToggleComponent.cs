/*
 * Toggles a button's mesh between its starting mesh and a swap mesh on each tap, with an optional
 * object shown only while toggled on.
 */
using UnityEngine;

public class MeshTapToggleComponent : BaseTapComponent
{
	[SerializeField]
	protected MeshFilter m_ButtonMeshFilter;

	[SerializeField]
	protected Mesh m_MeshToSwapTo;

	[SerializeField]
	protected Transform m_OptionalDisableOnTapTransform;

	private Mesh m_DefaultMesh;

	private bool m_IsToggleOn;

	protected override void OnDestroy()
	{
		base.OnDestroy();
		m_DefaultMesh = null;
		m_MeshToSwapTo = null;
		m_ButtonMeshFilter = null;
	}

	public override void Initialize(InteractiveObject interactiveObject)
	{
		base.Initialize(interactiveObject);
		// Captures the starting mesh, so Initialize must run before the first tap can switch back
		// to it.
		m_DefaultMesh = m_ButtonMeshFilter.mesh;
		if (m_OptionalDisableOnTapTransform != null)
		{
			// Hidden at start to match the off state.
			m_OptionalDisableOnTapTransform.gameObject.SetActive(false);
		}
	}

	public override void OnTapped()
	{
		base.OnTapped();
		if (m_IsToggleOn)
		{
			m_ButtonMeshFilter.mesh = m_DefaultMesh;
			m_IsToggleOn = false;
		}
		else
		{
			m_ButtonMeshFilter.mesh = m_MeshToSwapTo;
			m_IsToggleOn = true;
		}
		if (m_OptionalDisableOnTapTransform != null)
		{
			m_OptionalDisableOnTapTransform.gameObject.SetActive(m_IsToggleOn);
		}
	}
}
