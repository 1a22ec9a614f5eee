/*
 * Extends the one-slide scroll so item containers shrink the farther they sit from the
 * controller's center point, while a fixed set of containers cycles through the data list. Each
 * move goes through MoveItemContainersByPositionOffset, which moves every container and then
 * rescales it. SwitchItemContainers recycles the top or bottom container to the other end once it
 * passes a clipping point. CanMove halts a non-loopable list at its first and last data items.
 * m_TopIndex and m_BottomIndex mark the end containers and must stay consistent with the
 * controller's ScrollItemReferenceIndex.
 */
using UnityEngine;

public class ScaleScrollBehaviour : OneSlideScrollBehaviour
{
	/// <summary>
	/// Selects which half-size of a BoxCollider GetScaleOneExtent returns.
	/// </summary>
	public enum eAxis
	{
		Axis_X,
		Axis_Y
	}

	private const float DEFAULT_SCALE_FACTOR = 1f;
	private const int INTERPOLATION_START_VALUE = 0;
	private const int INTERPOLATION_END_VALUE = 1;

	/// <summary>
	/// Scale applied at or beyond the begin clipping point's distance from the center; a container
	/// at the center gets full scale 1.
	/// </summary>
	private float m_DownScaleFactor;

	public ScaleScrollBehaviour(ScrollItemController scrollItemController, float downScaleFactor = 0.5f) : base(scrollItemController)
	{
		m_DownScaleFactor = downScaleFactor;
		// Scales at construction so containers are sized before the first move.
		ScaleContainers();
	}

	/// <summary>
	/// Runs once per container slot, so a large jump can recycle several containers in one call.
	/// Each pass re-reads the current top container (moving upwards) or bottom container. For a
	/// horizontal list, upwards means moving toward smaller x.
	/// </summary>
	public override void SwitchItemContainers(Vector3 positionOffset, bool upwards)
	{
		GameObject switchableContainer = null;
		float temporaryDifference = 0f;

		for (var i = 0; i < m_ScrollItemController.ItemContainers.Count; i++)
		{
			// A null container is skipped without changing m_TopIndex or m_BottomIndex, so later
			// passes check the same slot again.
			var checkedIndex = upwards ? m_TopIndex : m_BottomIndex;

				if (m_ScrollItemController.ItemContainers[checkedIndex] == null)
					continue;
			Vector3 containerPosition = m_ScrollItemController.ItemContainers[checkedIndex].transform.position;

			if (upwards)
			{
			    // The top container is recycled once its pivot passes the begin clipping point by
			    // its unscaled half-extent: above it when vertical, to its left when horizontal.
			    float breakpointY = m_ScrollItemController.BeginClippingPoint.position.y + GetScaleOneExtent(m_ScrollItemController.ItemContainers[checkedIndex].GetComponent<Collider>(), eAxis.Axis_Y);
			    float breakpointX = m_ScrollItemController.BeginClippingPoint.position.x - GetScaleOneExtent(m_ScrollItemController.ItemContainers[checkedIndex].GetComponent<Collider>(), eAxis.Axis_X);

			    var breakpoint = m_ScrollItemController.IsVertical ? breakpointY : breakpointX;


				if (m_ScrollItemController.IsVertical && containerPosition.y > breakpoint
				|| !m_ScrollItemController.IsVertical && containerPosition.x < breakpoint)
				{
					temporaryDifference = 0f;

					// Data index that follows the one shown by the current bottom container.
					int lastDataIndex = m_ScrollItemController.GetNextDataIndex(m_ScrollItemController.ScrollItemReferenceIndex[m_BottomIndex]);

					// A non-loopable list recycles only if the next index is greater. The bottom
					// container showing the last item therefore stops recycling instead of
					// wrapping to the start.
					if (m_ScrollItemController.IsLoopable || 
						(lastDataIndex > m_ScrollItemController.ScrollItemReferenceIndex[m_BottomIndex]))
					{
						//Update index reference
						m_ScrollItemController.ScrollItemReferenceIndex[checkedIndex] = lastDataIndex;

						//Если обновление списка изображения то нужно обновить данные по которым идет обновление

						m_ScrollItemController.UpdateContainerImage(m_ScrollItemController.ScrollItemReferenceIndex[checkedIndex]);

                        float positionChange = m_ScrollItemController.GetScrollItemContainerAdjustment(m_ScrollItemController.ItemContainers[checkedIndex]);

						switchableContainer = m_ScrollItemController.ItemContainers[m_BottomIndex];

						if (m_ScrollItemController.IsVertical)
						{
							//Update position
							if (switchableContainer != null)
							{
								// Pivot minus collider center, added back so that the collider
								// centers, not the pivots, are spaced out.
								temporaryDifference = m_ScrollItemController.ItemContainers[checkedIndex].transform.position.y - m_ScrollItemController.ItemContainers[checkedIndex].GetComponent<Collider> ().bounds.center.y;
								// Places the recycled container below the bottom one. With a
								// bottom center of y 0, both half-extents 1 and padding 0.5, the
								// result is y -2.5 plus the pivot offset.
								containerPosition.y = switchableContainer.GetComponent<Collider> ().bounds.center.y - GetScaleOneExtent(m_ScrollItemController.ItemContainers[checkedIndex].GetComponent<Collider>(), eAxis.Axis_Y) - GetScaleOneExtent(switchableContainer.GetComponent<Collider> (), eAxis.Axis_Y) - m_ScrollItemController.PaddingPerItem + temporaryDifference;
								m_ScrollItemController.ItemContainers[checkedIndex].transform.position = containerPosition;
								// The offset entry is stored relative to positionOffset rather
								// than as an absolute position.
								m_ScrollItemController.ScrollItemContainersOffset [checkedIndex].y = containerPosition.y - positionOffset.y;
							}

							//Update center
							containerPosition = m_ScrollItemController.ItemContainers[checkedIndex].transform.localPosition;					
							// Sets the cross-axis local position to the pivot-to-collider-center
							// difference plus the adjustment fetched after the image update.
							containerPosition.x = m_ScrollItemController.ItemContainers[checkedIndex].transform.position.x - m_ScrollItemController.ItemContainers[checkedIndex].GetComponent<Collider> ().bounds.center.x;
						    containerPosition.x += positionChange;					
							m_ScrollItemController.ItemContainers[checkedIndex].transform.localPosition = containerPosition;
						}
						else
						{
							//Update position
							if (switchableContainer != null)
							{
								temporaryDifference = m_ScrollItemController.ItemContainers[checkedIndex].transform.position.x - m_ScrollItemController.ItemContainers[checkedIndex].GetComponent<Collider> ().bounds.center.x;
								// The horizontal case mirrors the vertical one, placing the
								// container to the right of the bottom one at its center plus both
								// half-extents plus padding.
								containerPosition.x = switchableContainer.GetComponent<Collider>().bounds.center.x + GetScaleOneExtent(m_ScrollItemController.ItemContainers[checkedIndex].GetComponent<Collider>(), eAxis.Axis_X) + GetScaleOneExtent(switchableContainer.GetComponent<Collider>(), eAxis.Axis_X) + m_ScrollItemController.PaddingPerItem + temporaryDifference;
								m_ScrollItemController.ItemContainers[checkedIndex].transform.position = containerPosition;
								m_ScrollItemController.ScrollItemContainersOffset[checkedIndex].x = containerPosition.x - positionOffset.x;
							}

							//Update center
							containerPosition = m_ScrollItemController.ItemContainers[checkedIndex].transform.localPosition;
							containerPosition.y = m_ScrollItemController.ItemContainers[checkedIndex].transform.position.y - m_ScrollItemController.ItemContainers[checkedIndex].GetComponent<Collider> ().bounds.center.y;
						    containerPosition.y += positionChange;
							m_ScrollItemController.ItemContainers[checkedIndex].transform.localPosition = containerPosition;
						}

						// The recycled container becomes the new bottom, and the slot after it
						// from GetNextIndex becomes the new top.
						m_BottomIndex = checkedIndex;
						m_TopIndex = m_ScrollItemController.GetNextIndex(checkedIndex);
					}
				}
			}
			else
			{
			    // The bottom container is recycled once its pivot passes the end clipping point by
			    // its unscaled half-extent: below it when vertical, to its right when horizontal.
			    float breakpointY = m_ScrollItemController.EndClippingPoint.position.y - GetScaleOneExtent(m_ScrollItemController.ItemContainers[checkedIndex].GetComponent<Collider>(), eAxis.Axis_Y);
			    float breakpointX = m_ScrollItemController.EndClippingPoint.position.x + GetScaleOneExtent(m_ScrollItemController.ItemContainers[checkedIndex].GetComponent<Collider>(), eAxis.Axis_X);

			    var breakpoint = m_ScrollItemController.IsVertical ? breakpointY : breakpointX;


				if (m_ScrollItemController.IsVertical && containerPosition.y < breakpoint
				|| !m_ScrollItemController.IsVertical && containerPosition.x > breakpoint)
				{
					temporaryDifference = 0f;

					int previousDataIndex = m_ScrollItemController.GetPreviousDataIndex(m_ScrollItemController.ScrollItemReferenceIndex[m_TopIndex]);

					// For a non-loopable list the previous index must be smaller than the top's,
					// so recycling stops once the top container shows the first item.
					if (m_ScrollItemController.IsLoopable || 
						(previousDataIndex < m_ScrollItemController.ScrollItemReferenceIndex[m_TopIndex]))
					{
						//Update index reference
						m_ScrollItemController.ScrollItemReferenceIndex[checkedIndex] = previousDataIndex;

						//Если обновление списка изображения то нужно обновить данные по которым идет обновление

						m_ScrollItemController.UpdateContainerImage(m_ScrollItemController.ScrollItemReferenceIndex[checkedIndex]);

						float positionChange = m_ScrollItemController.GetScrollItemContainerAdjustment(m_ScrollItemController.ItemContainers[checkedIndex]);

						switchableContainer = m_ScrollItemController.ItemContainers[m_TopIndex];

						if (m_ScrollItemController.IsVertical)
						{
							//Update position
							if (switchableContainer != null)
							{
								temporaryDifference = m_ScrollItemController.ItemContainers[checkedIndex].transform.position.y - m_ScrollItemController.ItemContainers[checkedIndex].GetComponent<Collider> ().bounds.center.y;
								// Places the recycled container above the top one, mirroring the
								// upward case with the signs flipped.
								containerPosition.y = switchableContainer.GetComponent<Collider> ().bounds.center.y + GetScaleOneExtent(m_ScrollItemController.ItemContainers[checkedIndex].GetComponent<Collider>(), eAxis.Axis_Y) + GetScaleOneExtent(switchableContainer.GetComponent<Collider> (), eAxis.Axis_Y) + m_ScrollItemController.PaddingPerItem + temporaryDifference;
								m_ScrollItemController.ScrollItemContainersOffset [checkedIndex].y = containerPosition.y - positionOffset.y;
								m_ScrollItemController.ItemContainers[checkedIndex].transform.position = containerPosition;
							}

							//Update center
							containerPosition = m_ScrollItemController.ItemContainers[checkedIndex].transform.localPosition; 
							containerPosition.x = m_ScrollItemController.ItemContainers[checkedIndex].transform.position.x - m_ScrollItemController.ItemContainers[checkedIndex].GetComponent<Collider> ().bounds.center.x;
							containerPosition.x += positionChange;
							m_ScrollItemController.ItemContainers[checkedIndex].transform.localPosition = containerPosition;
						}
						else
						{
							//Update position
							if (switchableContainer != null)
							{
								temporaryDifference = m_ScrollItemController.ItemContainers[checkedIndex].transform.position.x - m_ScrollItemController.ItemContainers[checkedIndex].GetComponent<Collider> ().bounds.center.x;
								// In the horizontal case it goes to the left of the top container.
								containerPosition.x = switchableContainer.GetComponent<Collider> ().bounds.center.x - GetScaleOneExtent(m_ScrollItemController.ItemContainers[checkedIndex].GetComponent<Collider>(), eAxis.Axis_X) - GetScaleOneExtent(switchableContainer.GetComponent<Collider> (), eAxis.Axis_X) - m_ScrollItemController.PaddingPerItem + temporaryDifference;
								m_ScrollItemController.ScrollItemContainersOffset [checkedIndex].x = containerPosition.x - positionOffset.x;
								m_ScrollItemController.ItemContainers[checkedIndex].transform.position = containerPosition;
							}

							//Update center
							containerPosition = m_ScrollItemController.ItemContainers[checkedIndex].transform.localPosition; 
							containerPosition.y = m_ScrollItemController.ItemContainers[checkedIndex].transform.position.y - m_ScrollItemController.ItemContainers[checkedIndex].GetComponent<Collider> ().bounds.center.y;
							containerPosition.y += positionChange;
							m_ScrollItemController.ItemContainers[checkedIndex].transform.localPosition = containerPosition;
						}

						// The recycled container becomes the new top, and the slot before it
						// becomes the new bottom.
						m_TopIndex = checkedIndex;
						m_BottomIndex = m_ScrollItemController.GetPreviousIndex(checkedIndex);
					}
				}
			}
		}
	}

	protected override void MoveItemContainersByPositionOffset(Vector3 positionOffset)
	{
		// Rescaling after every move keeps each container's size in step with its new distance
		// from the center.
		base.MoveItemContainersByPositionOffset(positionOffset);

		ScaleContainers();
	}

	/// <summary>
	/// Loopable lists can always move. Otherwise a move is refused once the end item has reached
	/// its stop position, after OffsetContainers is called with the overshoot.
	/// </summary>
	protected override bool CanMove(Vector3 positionOffset, bool upwards)
	{
		if (!m_ScrollItemController.IsLoopable)
		{
			float offsetFromCenter = 0f;
			float difference = 0f;

			GameObject container = null;

			// Applies only when moving upwards while the bottom container shows the last data
			// item.
			if (upwards && m_ScrollItemController.ScrollItemReferenceIndex[m_BottomIndex] == m_ScrollItemController.ScrollData.m_ComponentList.Count - 1)
			{
				container = m_ScrollItemController.ItemContainers[m_BottomIndex];

				if (m_ScrollItemController.IsVertical)
				{
					offsetFromCenter = container.transform.position.y - container.GetComponent<Collider> ().bounds.center.y;
					// Difference is the pivot's distance past the stop point: end clipping y plus
					// half-extent plus padding plus pivot offset. With end y -10, half-extent 1,
					// padding 0.5 and no pivot offset, the stop is -8.5. A pivot at -8.3 then
					// gives 0.2, and the move is refused.
					difference = container.transform.position.y - (m_ScrollItemController.EndClippingPoint.position.y + GetScaleOneExtent(container.GetComponent<Collider>(), eAxis.Axis_Y) + m_ScrollItemController.PaddingPerItem + offsetFromCenter);

					if (difference >= 0f)
					{
						OffsetContainers(difference, positionOffset);

						return false;
					}
				}
				else
				{
					offsetFromCenter = container.transform.position.x - container.GetComponent<Collider> ().bounds.center.x;
					// The horizontal stop lies left of the end clipping point, so the test flips
					// to difference <= 0.
					difference = container.transform.position.x - (m_ScrollItemController.EndClippingPoint.position.x - GetScaleOneExtent(container.GetComponent<Collider>(), eAxis.Axis_X) - m_ScrollItemController.PaddingPerItem + offsetFromCenter);

					if (difference <= 0f)
					{
						OffsetContainers(difference, positionOffset);
						
						return false;
					}
				}
			}
			
			// Mirrors the check for moving downwards while the top container shows data index 0,
			// measured against the begin clipping point.
			if (!upwards && m_ScrollItemController.ScrollItemReferenceIndex[m_TopIndex] == 0)
			{
				container = m_ScrollItemController.ItemContainers[m_TopIndex];

				if (m_ScrollItemController.IsVertical)
				{
					offsetFromCenter = container.transform.position.y - container.GetComponent<Collider> ().bounds.center.y;
					difference = container.transform.position.y - (m_ScrollItemController.BeginClippingPoint.position.y - GetScaleOneExtent(container.GetComponent<Collider>(), eAxis.Axis_Y) - m_ScrollItemController.PaddingPerItem + offsetFromCenter);

					if (difference <= 0f)
					{
						OffsetContainers(difference, positionOffset);

						return false;
					}
				}
				else
				{
					offsetFromCenter = container.transform.position.x - container.GetComponent<Collider> ().bounds.center.x;
					difference = container.transform.position.x - (m_ScrollItemController.BeginClippingPoint.position.x + GetScaleOneExtent(container.GetComponent<Collider>(), eAxis.Axis_X) + m_ScrollItemController.PaddingPerItem + offsetFromCenter);

					if (difference >= 0f)
					{
						OffsetContainers(difference, positionOffset);
						
						return false;
					}
				}
			}
		}

		return true;
	}


	/// <summary>
	/// Scale depends only on each container's distance from the center along the scroll axis,
	/// relative to the center-to-begin clipping distance.
	/// </summary>
	public void ScaleContainers()
	{
		float currentContainerScale;
		float atTargetScale;
		Vector3 directionFromBeginToEnd = m_ScrollItemController.CenterPoint.transform.position - m_ScrollItemController.BeginClippingPoint.transform.position;

		for (var i = 0; i < m_ScrollItemController.ItemContainers.Count; i++)
		{

				if (m_ScrollItemController.ItemContainers[i] == null)
					continue;
			Vector3 directionFromCenterToContainer = m_ScrollItemController.ItemContainers[i].transform.position - m_ScrollItemController.CenterPoint.transform.position;

			if (m_ScrollItemController.IsVertical)
			{
				// The input ratio is 1 at the center and 0 at the begin distance. For example,
				// center y 0, begin y 10 and a container at y 5 give 0.5. Containers farther out
				// give negative values.
				atTargetScale = InterpolationAnimation.GetInterpolationRatio(INTERPOLATION_START_VALUE, INTERPOLATION_END_VALUE, 1f - Mathf.Abs(directionFromCenterToContainer.y / directionFromBeginToEnd.y), InterpolationAnimation.EaseInOutType.Linear);
			}
			else
			{
				atTargetScale = InterpolationAnimation.GetInterpolationRatio(INTERPOLATION_START_VALUE, INTERPOLATION_END_VALUE, 1f - Mathf.Abs(directionFromCenterToContainer.x / directionFromBeginToEnd.x), InterpolationAnimation.EaseInOutType.Linear);
			}

			// Mathf.Lerp clamps its parameter to 0..1. With the default factor 0.5, a parameter of
			// 0.5 gives scale 0.75.
			currentContainerScale = Mathf.Lerp(m_DownScaleFactor, DEFAULT_SCALE_FACTOR, atTargetScale);
			m_ScrollItemController.ItemContainers[i].transform.localScale = new Vector3(currentContainerScale, currentContainerScale, 1);
		}
	}

	/// <summary>
	/// Casts the collider to BoxCollider and returns half its size on the chosen axis.
	/// BoxCollider.size is local, so the result ignores the container's current scale.
	/// </summary>
	private float GetScaleOneExtent(Collider itemCollider, eAxis axis)
	{
		var boxCollider = itemCollider as BoxCollider;
	    
		return axis == eAxis.Axis_X ? boxCollider.size.x / 2 : boxCollider.size.y / 2;
	}
}
