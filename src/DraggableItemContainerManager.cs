using UnityEngine;

/// <summary>
/// Makes the copy that stays in a scroll list when one of its containers is dragged out.
/// </summary>
public class DraggableItemContainerManager : MonoBehaviour
{
	protected ScrollItemController m_ScrollController;

	protected virtual void Awake()
	{
		m_ScrollController = GetComponent<ScrollItemController>();
	}

	/// <summary>
	/// A copy of the container at its place, under the same parent.
	/// </summary>
	public virtual GameObject Clone(GameObject objToClone)
	{
		GameObject clone = Instantiate(objToClone, objToClone.transform.parent);
		clone.transform.position = objToClone.transform.position;
		clone.transform.localScale = objToClone.transform.localScale;
		OnClone(objToClone.GetComponent<ItemContainer>(), clone.GetComponent<ItemContainer>());
		return clone;
	}

	/// <summary>
	/// The copy holds the same item as the original.
	/// </summary>
	protected virtual void OnClone(ItemContainer oldItemContainer, ItemContainer newItemContainer)
	{
		if (oldItemContainer != null && newItemContainer != null)
			newItemContainer.ScrollDataItem = oldItemContainer.ScrollDataItem;
	}
}
