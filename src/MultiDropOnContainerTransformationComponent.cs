/*
 * Fills every free anchor of the container after another component produces an object. If the new
 * object has no parent it is stacked, and then fresh copies are instantiated from its PrefabPath
 * and stacked until HasAvailableAnchor is false.
 */
using UnityEngine;

public class MultiDropOnContainerTransformationComponent : ContainerTransformationComponent
{
    protected override void OnOtherTransformationComponentComplete(InteractiveObject newObject)
    {
        if (newObject != null)
        {
            StackableComponent newObjectStackable = newObject.GetInteractiveComponent<StackableComponent>();
            if (newObjectStackable != null && newObjectStackable.ParentStackableComponent == null && HasAvailableAnchor)
            {
                m_StackableComponent.StackChild(newObjectStackable);
                int attempt = 0;
                // Capped at 100 copies so a stack that never fills cannot loop forever. Example:
                // with three free anchors the original takes one and two copies take the rest.
                while (HasAvailableAnchor && attempt < 100)
                {
                    attempt++;
                    InteractiveObject copiedNewObject = Instantiate(Resources.Load<InteractiveObject>(newObject.PrefabPath));
                    copiedNewObject.Initialize();
                    m_StackableComponent.StackChild(copiedNewObject.GetInteractiveComponent<StackableComponent>());
                }
            }
        }
    }
}
