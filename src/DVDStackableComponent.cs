/*
 * DVD item with a box mesh and a disk mesh. ToggleRenderers alternates which mesh is visible, and
 * the disk can be reparented to a player's anchor and back to its own visual anchor.
 */
using UnityEngine;

public class DVDStackableComponent : StackableComponent
{
	private static readonly Vector3 DEFAULT_EULER_ANGLES = new Vector3(90.0f, 90.0f, 0.0f);

	#region Private variables
	//--------------------------------------------------
	private bool m_IsShowingBox = false;
	[SerializeField] private Transform m_VisualAnchor;
	[SerializeField] private MeshRenderer m_BoxRenderer;
	[SerializeField] private MeshRenderer m_DiskRenderer;
	[SerializeField] private GameEnums.eVideoType m_VideoType;
	//--------------------------------------------------
	#endregion

	#region Public variables
	//--------------------------------------------------
	public GameEnums.eVideoType VideoType
	{
		get { return m_VideoType; }
	}
	//--------------------------------------------------
	#endregion

	#region Public Methods
	//--------------------------------------------------
	public void ToggleRenderers()
	{
		// Trace from the starting state, where the flag is false. The first call enables the disk,
		// hides the box and sets the flag. The second call shows the box and hides the disk again.
		// Calls must alternate to stay in sync.
		m_DiskRenderer.enabled = !m_IsShowingBox;
		m_BoxRenderer.enabled = m_IsShowingBox;
		m_IsShowingBox = !m_IsShowingBox;
	}

	public void SetDiskParent(Transform newParent)
	{
		m_DiskRenderer.transform.SetParent(newParent);
		m_DiskRenderer.transform.localPosition = Vector3.zero;
		m_DiskRenderer.transform.localScale = Vector3.one;
		// The local transform is reset after reparenting so the disk sits exactly on the new
		// anchor, unrotated and at unit scale.
		m_DiskRenderer.transform.localEulerAngles = Vector3.zero;
	}

	public void ResetDiskParent()
	{
		m_DiskRenderer.transform.SetParent(m_VisualAnchor);
		m_DiskRenderer.transform.localPosition = Vector3.zero;
		m_DiskRenderer.transform.localScale = Vector3.one;
		// Restores the rotation the disk uses under its own visual anchor, unlike SetDiskParent,
		// which zeroes it.
		m_DiskRenderer.transform.localEulerAngles = DEFAULT_EULER_ANGLES;
	}
	//--------------------------------------------------
	#endregion
}
