/*
 * Copies an anchor transform's world position onto this object while activated. SetActive snaps to
 * the anchor at once on activation. Update then copies the position only when the anchor has moved
 * away from the last copied position.
 */
using UnityEngine;

public class TransformAnchorOffsetter : MonoBehaviour 
{
	[Header("Transform Anchor Offsetter - Component")]
	[SerializeField] private Transform m_AnchorTransform;

	private bool m_IsActivated;
	private Vector3 m_CachedPosition = Vector3.zero;

	private void Update()
	{
		if(!m_IsActivated)
		{
			return;
		}

		// m_CachedPosition starts at zero and holds the last copied position. An anchor must be
		// assigned before activation, since Update reads it unchecked.
		if(m_AnchorTransform.position != m_CachedPosition)
		{
			transform.position = m_AnchorTransform.position;
			m_CachedPosition = transform.position;
		}
	}

	public void AssignAnchorTransform(Transform newAnchorTransform)
	{
		m_AnchorTransform = newAnchorTransform;
	}

	public void SetActive(bool isActivated)
	{
		m_IsActivated = isActivated;

		if(m_IsActivated && m_AnchorTransform != null)
		{
			transform.position = m_AnchorTransform.position;
		}
	}
}
