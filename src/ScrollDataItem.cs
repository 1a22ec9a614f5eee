using UnityEngine;

/// <summary>
/// One item of a scroll list: its id and the object shown in the container that holds it.
/// </summary>
public class ScrollDataItem : MonoBehaviour
{
	public GameObject m_ToBeDisplayed;
	[SerializeField] protected string m_ItemId = string.Empty;
	protected Collider m_ItemCollider;

	public string ItemId { get { return m_ItemId; } set { m_ItemId = value; } }
}
