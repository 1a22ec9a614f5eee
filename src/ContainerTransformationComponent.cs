/*
 * Lets a container object carry out transformations for the objects stacked on it, not only for
 * itself. IsTransformationPossible accepts a partner if the base rule matches it or, for action
 * types other than DROPPED_ON and NONE, any object stacked under it. Either path first needs the
 * container's stack to report an anchor position. ProcessContainerTransformation runs the base
 * rule against every transformation component on the container's own stack and processes each
 * match. Each processed match gets a completion handler that restacks the new object into the
 * container and passes it on through m_OnContainedObjectTransformationComplete.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class ContainerTransformationComponent : TransformationComponent
{
    [Header("Container Transformation Component - Components")]
    [SerializeField] protected StackableComponent m_StackableComponent = null;

    /// <summary>
    /// Raised with each non-null object produced by a contained transformation, after the restack
    /// attempt; cleared in OnDestroy.
    /// </summary>
    public Action<InteractiveObject> m_OnContainedObjectTransformationComplete;
    protected virtual bool HasAvailableAnchor
    {
        get
        {
            // A missing stackable component means no anchor. Otherwise the anchor closest to
            // Vector3.zero must differ from GameConstants.Common.DEFAULT_VECTOR_3_VALUE, which the
            // code treats as "none found".
            return m_StackableComponent != null && m_StackableComponent.GetClosestAnchorPosition(Vector3.zero) != GameConstants.Common.DEFAULT_VECTOR_3_VALUE;
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        m_OnContainedObjectTransformationComplete = null;
    }

    public override bool IsTransformationPossible(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType, bool isReflectedCheck = false)
    {
        // The anchor check runs first, so a container with no anchor rejects every partner even
        // when the base rule would match.
        if (!HasAvailableAnchor)
        {
            return false;
        }

        if (base.IsTransformationPossible(otherTransformationComponent, actionType, isReflectedCheck))
        {
            return true;
        }

        // Drop and no-action checks end at the partner itself; other actions may also match
        // objects stacked on the partner.
        if (actionType != GameEnums.eActionType.DROPPED_ON && actionType != GameEnums.eActionType.NONE)
        {
            StackableComponent otherStackableComponent = otherTransformationComponent.InteractiveObject.GetInteractiveComponent<StackableComponent>();
            if (otherStackableComponent != null)
            {
                List<StackableComponent> childrenOtherStackable = otherStackableComponent.GetAllChildrenStackable(false);
                // The partner is taken out of its own child list because the base call above has
                // already tested it.
                childrenOtherStackable.RemoveAll((StackableComponent stackable) => stackable == otherStackableComponent);
                for (int i = 0; i < childrenOtherStackable.Count; i++)
                {
                    TransformationComponent childOtherTransformationComponent = childrenOtherStackable[i].InteractiveObject.GetInteractiveComponent<TransformationComponent>();
                    if (childOtherTransformationComponent != null &&
                        base.IsTransformationPossible(childOtherTransformationComponent, actionType, isReflectedCheck))
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    public virtual bool IsContainerTransformationPossible(GameEnums.eActionType actionType)
    {
        // Only the container's own stack contents are tested; unlike IsTransformationPossible, no
        // anchor check is made here.
        List<TransformationComponent> otherTransformationComponents = GetAllTransformationComponentOnStack();

        for (int i = 0; i < otherTransformationComponents.Count; i++)
        {
            if (base.IsTransformationPossible(otherTransformationComponents[i], actionType))
            {
                return true;
            }
        }

        return false;
    }

    public void ProcessContainerTransformation(GameEnums.eActionType actionType)
    {
        List<TransformationComponent> otherTransformationComponents = GetAllTransformationComponentOnStack();
        for (int i = 0; i < otherTransformationComponents.Count; i++)
        {
            TransformationComponent childOtherTransformationComponent = otherTransformationComponents[i];
            // Each stacked component is rechecked on its own, so only matching ones are processed.
            // The call below goes through this class's override, which hooks the completion
            // handler.
            if (base.IsTransformationPossible(childOtherTransformationComponent, actionType))
            {
                ProcessTransformation(childOtherTransformationComponent, actionType, null);
            }
        }
    }

    public override void ProcessTransformation(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType, Transform outputAnchor = null)
    {
        // Subscribed before the base call so the handler is already in place if the base call
        // completes the transformation at once.
        otherTransformationComponent.m_OnTransformationComplete += OnOtherTransformationComponentComplete;
        base.ProcessTransformation(otherTransformationComponent, actionType, outputAnchor);
    }

    protected virtual void OnOtherTransformationComponentComplete(InteractiveObject newObject)
    {
        if (newObject != null)
        {
            StackableComponent newObjectStackable = newObject.GetInteractiveComponent<StackableComponent>();
            // The new object is restacked only if it has a stackable component, has no parent
            // stack yet and is accepted by the container. The callback below fires whether or not
            // it was restacked.
            if (newObjectStackable != null &&
                newObjectStackable.ParentStackableComponent == null &&
                m_StackableComponent.IsInteractiveObjectAcceptable(newObjectStackable.InteractiveObject))
            {
                m_StackableComponent.StackChild(newObjectStackable);
            }
            if (m_OnContainedObjectTransformationComplete != null)
            {
                m_OnContainedObjectTransformationComplete(newObject);
            }
        }
    }

    protected List<TransformationComponent> GetAllTransformationComponentOnStack()
    {
        List<TransformationComponent> otherTransformationComponent = new List<TransformationComponent>();

        List<StackableComponent> containerChildStackable = m_StackableComponent.GetAllChildrenStackable(false);
        // Drops the container's own object from its child list so it never pairs with itself.
        containerChildStackable.RemoveAll((StackableComponent stackComponent) => stackComponent.InteractiveObject == m_InteractiveObject);

        for (int i = 0; i < containerChildStackable.Count; i++)
        {
            TransformationComponent childOtherTransformationComponent = containerChildStackable[i].InteractiveObject.GetInteractiveComponent<TransformationComponent>();
            // Stacked objects without a TransformationComponent are skipped, so the returned list
            // may be empty.
            if (childOtherTransformationComponent != null)
            {
                otherTransformationComponent.Add(childOtherTransformationComponent);
            }
        }

        return otherTransformationComponent;
    }
}
