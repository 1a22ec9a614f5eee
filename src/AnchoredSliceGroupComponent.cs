/*
 * Keeps a slice group stacked on its own stackable, and destroys the group once it holds no
 * children. Objects produced by the auto-loader are stacked as children and snapped onto the stack
 * anchor. Detach handling is hooked in InitializeDependencies and unhooked in StartPreDestruction,
 * so those two calls must bracket the object's life.
 */
using UnityEngine;

public class AnchoredSliceGroupComponent : SliceGroupComponent
{
    /// <summary>
    /// Looked up on every access rather than cached, so each use relies on the owning interactive
    /// object carrying a StackableComponent.
    /// </summary>
    private StackableComponent MyStackableComponent
    {
        get { return m_InteractiveObject.GetInteractiveComponent<StackableComponent>(); }
    }

    public override void InitializeDependencies()
    {
        base.InitializeDependencies();
        MyStackableComponent.m_OnDetached += OnStackableDetached;
    }

    public override void StartPreDestruction(bool detachGameplayDependencies = false)
    {
        base.StartPreDestruction(detachGameplayDependencies);
        MyStackableComponent.m_OnDetached -= OnStackableDetached;
    }

    public override void RestackLoadedObjects(StackableComponent parentComponent, StackableComponent childComponent)
    {
        // Only the parent argument is used. When it is set, this group is stacked under it and
        // every loaded member stops receiving items; a null parent leaves everything untouched.
        if (parentComponent != null)
        {
            parentComponent.StackChild(MyStackableComponent);
            
            for (int i = 0; i < m_InteractiveObjects.Count; i++)
            {
                if (m_InteractiveObjects[i] != null)
                {
                    m_InteractiveObjects[i].SetComponentIsReceivingItemFlag(false);
                }
            }
        }
    }

    protected override void OnAutoLoaderComplete(GameObject gameObject)
    {
        base.OnAutoLoaderComplete(gameObject);

        InteractiveObject interactiveObject = gameObject.GetComponent<InteractiveObject>();
        StackableComponent stackableComponent = interactiveObject.GetInteractiveComponent<StackableComponent>();

        if (stackableComponent != null)
        {
            MyStackableComponent.StackChild(stackableComponent);

            // The local transform is reset after stacking so the child sits exactly on the stack
            // anchor with no rotation and unit scale.
            interactiveObject.transform.localPosition = Vector3.zero;
            interactiveObject.transform.localEulerAngles = Vector3.zero;
            interactiveObject.transform.localScale = Vector3.one;

            // Members only stop receiving items when this group already sits on a parent stack,
            // the same rule RestackLoadedObjects applies.
            if (MyStackableComponent.ParentStackableComponent != null)
            {
                interactiveObject.SetComponentIsReceivingItemFlag(false);
            }            
        }
    }

    private void OnStackableDetached(Transform anchor, InteractiveObject detachedObject)
    {
        // A detached item can receive items again, undoing the flag cleared when it was stacked.
        detachedObject.SetComponentIsReceivingItemFlag(true);

        // Once the last child is gone, the empty group destroys itself as a player-initiated
        // destruction.
        if (MyStackableComponent.ChildStackableComponents.Count <= 0)
        {
            m_InteractiveObject.DidPlayerInitiateDestruction = true;
            m_InteractiveObject.StartDestruction(false);
        }
    }
}
