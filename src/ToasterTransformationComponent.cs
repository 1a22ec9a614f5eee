/*
 * A container transformation for a toaster that always reports a free anchor. When
 * m_HighlightStackedItems is set, it mirrors the drop hint onto each object stacked on it:
 * starting the hint turns on a TRANSFORMATION highlight for each one, and stopping the hint sets
 * each back to DEFAULT. The stacked list is fetched fresh on each call and cleared afterwards, so
 * m_StackableChildren keeps no state between calls.
 */
using System.Collections.Generic;
using UnityEngine;

public class ToasterTransformationComponent : ContainerTransformationComponent
{
    [SerializeField]
    private bool m_HighlightStackedItems;

    /// <summary>
    /// Reports an anchor as available regardless of what is stacked.
    /// </summary>
    protected override bool HasAvailableAnchor { get { return true; } }

    protected List<StackableComponent> m_StackableChildren;

    public override void PlayDropppedOnTransformationHintAsReceiver(TransformationComponent draggingTransformationComponent)
    {
        base.PlayDropppedOnTransformationHintAsReceiver(draggingTransformationComponent);

        if (m_HighlightStackedItems)
        {
            StackableComponent currentStackableComponent = InteractiveObject.GetInteractiveComponent<StackableComponent>();

            if (currentStackableComponent != null)
            {
                m_StackableChildren = currentStackableComponent.GetAllChildrenStackable();
                // The toaster's own stackable is taken out of the list, so only the objects
                // stacked on it are highlighted.
                m_StackableChildren.Remove(currentStackableComponent);

                for (int i = 0; i < m_StackableChildren.Count; i++)
                {
                    GameServices.Instance.HighlightManagerService.SetCustomHighlightOnObject(true, m_StackableChildren[i].InteractiveObject, InteractiveObjectHighlight.eHighlightType.TRANSFORMATION);
                }

                m_StackableChildren.Clear();
            }
        }
    }

    public override void StopDroppedOnTransformationHintAsReceiver(TransformationComponent draggingTransformationComponent)
    {
        base.StopDroppedOnTransformationHintAsReceiver(draggingTransformationComponent);

        if (m_HighlightStackedItems)
        {
            StackableComponent currentStackableComponent = InteractiveObject.GetInteractiveComponent<StackableComponent>();

            if (currentStackableComponent != null)
            {
                m_StackableChildren = currentStackableComponent.GetAllChildrenStackable();
                m_StackableChildren.Remove(currentStackableComponent);

                for (int i = 0; i < m_StackableChildren.Count; i++)
                {
                    // Uses false and the DEFAULT type to undo the highlight set when the hint
                    // started.
                    GameServices.Instance.HighlightManagerService.SetCustomHighlightOnObject(false, m_StackableChildren[i].InteractiveObject, InteractiveObjectHighlight.eHighlightType.DEFAULT);
                }

                m_StackableChildren.Clear();
            }
        }
    }
}
