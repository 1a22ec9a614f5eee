using UnityEngine;

/// <summary>
/// How a scroll list moves: all containers slide by the same offset. A list that does not loop
/// stops with its first item at the begin clipping point and its last at the end one; a loopable
/// list moves the container that leaves one end to the other end, showing the next item there.
/// m_TopIndex and m_BottomIndex are the containers at the begin and end of the list.
/// </summary>
public class OneSlideScrollBehaviour
{
	protected ScrollItemController m_ScrollItemController;
	protected int m_TopIndex;
	protected int m_BottomIndex;

	public bool IsScrolling { get; private set; }

	public OneSlideScrollBehaviour(ScrollItemController scrollItemController)
	{
		m_ScrollItemController = scrollItemController;
	}

	/// <summary>
	/// Slides the list; upwards is toward the begin point (up when vertical, left when
	/// horizontal). False when the end of the list stopped it.
	/// </summary>
	public bool Move(Vector3 positionOffset)
	{
		bool upwards = m_ScrollItemController.IsVertical ? positionOffset.y > 0f : positionOffset.x < 0f;
		return upwards ? MoveUpwards(positionOffset) : MoveDownwards(positionOffset);
	}

	public bool MoveUpwards(Vector3 positionOffset) { return Move(positionOffset, true); }

	public bool MoveDownwards(Vector3 positionOffset) { return Move(positionOffset, false); }

	public void ResetBounds()
	{
		int count = m_ScrollItemController.ItemContainers.Count;
		m_TopIndex = 0;
		m_BottomIndex = Mathf.Max(count - 1, 0);
		for (int i = 0; i < count; i++)
		{
			int reference = m_ScrollItemController.ScrollItemReferenceIndex[i];
			if (reference >= 0 && reference < m_ScrollItemController.ScrollItemReferenceIndex[m_TopIndex])
				m_TopIndex = i;
			if (reference > m_ScrollItemController.ScrollItemReferenceIndex[m_BottomIndex])
				m_BottomIndex = i;
		}
	}

	public void ResetScrollState()
	{
		IsScrolling = false;
	}

	private bool Move(Vector3 positionOffset, bool upwards)
	{
		if (m_ScrollItemController.ItemContainers.Count == 0)
			return false;
		IsScrolling = true;
		bool free = CanMove(positionOffset, upwards);
		if (free)
			MoveItemContainersByPositionOffset(positionOffset);
		SwitchItemContainers(positionOffset, upwards);
		return free;
	}

	/// <summary>
	/// Recycles the container that went past the clipping point at the end the list moves toward.
	/// </summary>
	public virtual void SwitchItemContainers(Vector3 positionOffset, bool upwards)
	{
		if (!m_ScrollItemController.IsLoopable || m_ScrollItemController.BeginClippingPoint == null || m_ScrollItemController.EndClippingPoint == null)
			return;
		bool vertical = m_ScrollItemController.IsVertical;
		int checkedIndex = upwards ? m_TopIndex : m_BottomIndex;
		GameObject container = m_ScrollItemController.ItemContainers[checkedIndex];
		GameObject other = m_ScrollItemController.ItemContainers[upwards ? m_BottomIndex : m_TopIndex];
		if (container == null || other == null || container == other)
			return;
		Vector3 position = container.transform.position;
		Vector3 limit = (upwards ? m_ScrollItemController.BeginClippingPoint : m_ScrollItemController.EndClippingPoint).position;
		bool outside = upwards ? (vertical ? position.y > limit.y : position.x < limit.x) : (vertical ? position.y < limit.y : position.x > limit.x);
		if (!outside)
			return;
		int[] references = m_ScrollItemController.ScrollItemReferenceIndex;
		references[checkedIndex] = upwards ? m_ScrollItemController.GetNextDataIndex(references[m_BottomIndex]) : m_ScrollItemController.GetPreviousDataIndex(references[m_TopIndex]);
		m_ScrollItemController.UpdateContainerImage(references[checkedIndex]);
		Vector3 step = (other.transform.position - (upwards ? m_ScrollItemController.ItemContainers[m_ScrollItemController.GetPreviousIndex(m_BottomIndex)] : m_ScrollItemController.ItemContainers[m_ScrollItemController.GetNextIndex(m_TopIndex)]).transform.position);
		container.transform.position = other.transform.position + step;
		if (upwards)
		{
			m_BottomIndex = checkedIndex;
			m_TopIndex = m_ScrollItemController.GetNextIndex(checkedIndex);
		}
		else
		{
			m_TopIndex = checkedIndex;
			m_BottomIndex = m_ScrollItemController.GetPreviousIndex(checkedIndex);
		}
	}

	/// <summary>
	/// False when the move would take the first item past the begin point or the last past the end
	/// point; the list is then moved only up to that point.
	/// </summary>
	protected virtual bool CanMove(Vector3 positionOffset, bool upwards)
	{
		if (m_ScrollItemController.IsLoopable || m_ScrollItemController.BeginClippingPoint == null || m_ScrollItemController.EndClippingPoint == null || !m_ScrollItemController.IsScrollable)
			return m_ScrollItemController.IsLoopable;
		bool vertical = m_ScrollItemController.IsVertical;
		GameObject edge = m_ScrollItemController.ItemContainers[upwards ? m_BottomIndex : m_TopIndex];
		Vector3 limit = (upwards ? m_ScrollItemController.EndClippingPoint : m_ScrollItemController.BeginClippingPoint).position;
		Collider edgeCollider = edge.GetComponent<Collider>();
		float extent = edgeCollider != null ? (vertical ? edgeCollider.bounds.extents.y : edgeCollider.bounds.extents.x) : 0f;
		float after = (vertical ? edge.transform.position.y + positionOffset.y : edge.transform.position.x + positionOffset.x);
		float allowed = vertical ? limit.y + (upwards ? extent : -extent) : limit.x + (upwards ? -extent : extent);
		bool passes = upwards ? (vertical ? after > allowed : after < allowed) : (vertical ? after < allowed : after > allowed);
		if (!passes)
			return true;
		float difference = (vertical ? edge.transform.position.y : edge.transform.position.x) - allowed;
		OffsetContainers(difference, positionOffset);
		return false;
	}

	/// <summary>
	/// Moves every container back by the difference along the axis, so the edge item sits on its
	/// limit.
	/// </summary>
	protected void OffsetContainers(float difference, Vector3 positionOffset)
	{
		Vector3 offset = m_ScrollItemController.IsVertical ? new Vector3(0f, -difference, 0f) : new Vector3(-difference, 0f, 0f);
		MoveItemContainersByPositionOffset(offset);
	}

	protected virtual void MoveItemContainersByPositionOffset(Vector3 positionOffset)
	{
		foreach (GameObject container in m_ScrollItemController.ItemContainers)
			if (container != null)
				container.transform.position += positionOffset;
	}
}
