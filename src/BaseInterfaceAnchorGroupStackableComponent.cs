/*
 * Tracks which anchor slot each stacked child occupies and moves children between two such anchor
 * groups. TransferObjectsTo unstacks every anchored child from this group and restacks it on the
 * target. Each child keeps its slot index when that slot is free and in range; otherwise it takes
 * the lowest free slot. After a transfer only the target is flagged as receiving items. Other
 * helpers rescale anchored children to their anchor's box collider, destroy them, or set their
 * visual layer from the linked interface's enabled state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TelraTia.Extensions;

public class BaseInterfaceAnchorGroupStackableComponent : AnchorGroupStackableComponent
{
    protected BaseInterfaceComponent m_InterfaceComponent;

    [SerializeField, Header("Base Interface Properties")] protected List<BoxCollider> m_AnchorBounds;

    protected Dictionary<StackableComponent, int> m_StackToAnchorIndexDictionary = new Dictionary<StackableComponent, int>();
    protected Action m_OnStackChild;

    /// <summary>
    /// Removing before adding keeps any handler subscribed at most once, however often it is added.
    /// </summary>
    public event Action OnStackChild
    {
        add
        {
            m_OnStackChild -= value;
            m_OnStackChild += value;
        }
        remove
        {
            m_OnStackChild -= value;
        }
    }

    public int StacksOnAnchorsCount
    {
        get { return m_StackToAnchorIndexDictionary.Count; }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        m_StackToAnchorIndexDictionary.Clear();
        m_StackToAnchorIndexDictionary = null;
        m_OnStackChild = null;
    }

    public void TransferObjectsTo(BaseInterfaceAnchorGroupStackableComponent toStack)
    {
        var childStackableComponents = m_ChildStackableComponents;
        // Iterates over a copy, so changes UnStackChild makes to the child list cannot disturb the
        // loop.
        var stackOperationList = new List<StackableComponent>();
        stackOperationList.AddRange(childStackableComponents);

        for (int i = 0; i < stackOperationList.Count; i++)
        {
            if (stackOperationList[i] != null && m_StackToAnchorIndexDictionary.ContainsKey(stackOperationList[i]) == true)
            {
                int index = m_StackToAnchorIndexDictionary[stackOperationList[i]];
                UnStackChild(stackOperationList[i], false);
                // Forces a new slot when the target already holds something at this index; for
                // example, with three anchors and slots 0 and 2 taken, index 2 becomes 1.
                toStack.HandleResultToInterfaceIndex(ref index, toStack.m_StackToAnchorIndexDictionary.ContainsValue(index));
                toStack.StackChild(stackOperationList[i], true, 0f, index, true);
            }
        }

        m_IsReceivingItem = false;
        toStack.m_IsReceivingItem = true;

        toStack.OnTransferToComplete();
    }

    public virtual void OnTransferToComplete()
    {
        // intentionally blank
    }

    public virtual void LinkInterfaceToStackableComponent(BaseInterfaceComponent interfaceComponent)
    {
        m_InterfaceComponent = interfaceComponent;
    }

    public void ResizeToFitBounds()
    {
        var childStackableComponents = m_ChildStackableComponents;
        for (int i = 0; i < childStackableComponents.Count; i++)
        {
            if (childStackableComponents[i] != null && m_StackToAnchorIndexDictionary.ContainsKey(childStackableComponents[i]))
            {
                int index = m_StackToAnchorIndexDictionary[childStackableComponents[i]];

                // Expects each anchored child's collider to be a BoxCollider; the cast throws for
                // any other collider type.
                Vector3 itemBounds = ((BoxCollider)childStackableComponents[i].InteractiveObject.Collider).size;
                Vector3 anchorBounds = m_AnchorBounds[index].size;

                float maxItemScale = Mathf.Max(itemBounds.x, itemBounds.y, itemBounds.z);
                float maxAnchorScale = Mathf.Max(anchorBounds.x, anchorBounds.y, anchorBounds.z);

                // Uniform scale that fits the item's largest dimension to the anchor's largest: an
                // item sized (0.2, 0.5, 0.1) on an anchor sized (1, 1, 0.25) gets 1 / 0.5 = 2.
                float scaleMultiplier = maxAnchorScale / maxItemScale;

                childStackableComponents[i].InteractiveObject.SetLocalScale(new Vector3(scaleMultiplier, scaleMultiplier, scaleMultiplier), -1f, false);
            }
        }
    }

    //This is to destroy the items on the interactive anchor after transfering back the items to the interface
    public void DestroyItemsOnAnchor()
    {
        // Walking backwards keeps the indices of unvisited entries stable if unstacking removes
        // the child from this list.
        for (int i = m_ChildStackableComponents.Count - 1; i > -1; i--)
        {
            if (m_ChildStackableComponents[i] != null && m_StackToAnchorIndexDictionary.ContainsKey(m_ChildStackableComponents[i]) == true)
            {
                var interactiveObject = m_ChildStackableComponents[i].InteractiveObject;
                UnStackChild(m_ChildStackableComponents[i], false);
                interactiveObject.DidPlayerInitiateDestruction = true;
                interactiveObject.StartDestruction(true);
            }
        }
    }

    public void UpdateAnchorsList()
    {
        InitializeAnchorDictionary();
    }

    /// <summary>
    /// Leaves the index alone when it is in range and not forced; otherwise it replaces it with the
    /// first free slot, which is -1 when every anchor is occupied.
    /// </summary>
    protected virtual void HandleResultToInterfaceIndex(ref int anchorIndex, bool forceNewIndex = false)
    {
        if (anchorIndex >= m_Anchors.Count || forceNewIndex)
        {
            anchorIndex = GetFreeAnchorIndex();
        }
    }

    protected void ChangeVisualContainerLayer(StackableComponent newStackableComponent)
    {
        if (m_InterfaceComponent != null)
        {
            // The layer follows the linked interface: HighlightHint while it is open, Default when
            // closed; nothing changes when no interface is linked.
            string layer = m_InterfaceComponent.IsEnabled ? "HighlightHint" : "Default";

            var visualBehaviourComponent = newStackableComponent.InteractiveObject.GetInteractiveComponent<VisualBehaviourComponent>();
            if (visualBehaviourComponent != null)
            {
                var visualContainer = visualBehaviourComponent.VisualContainer;
                visualContainer.gameObject.ChangeLayersRecursively(layer);
            }
        }
    }

    /// <summary>
    /// Returns the lowest anchor index not present as a value in the stack-to-anchor map, or -1 if
    /// all are taken.
    /// </summary>
    private int GetFreeAnchorIndex()
    {
        var unavailableIndexList = new List<int>();

        // build a list of indices that are already occupied by an stack item
        for (int j = 0; j < m_Anchors.Count; j++)
        {
            if (m_StackToAnchorIndexDictionary.ContainsValue(j))
            {
                unavailableIndexList.Add(j);
            }
        }

        // see if there is an index left available on the anchor to place the stack item
        for (int i = 0; i < m_Anchors.Count; i++)
        {
            if (!unavailableIndexList.Contains(i))
            {
                return i;
            }
        }

        return -1;
    }
}
