/*
 * Collects every StackableComponent in a stack. The stored base is first walked up to its topmost
 * parent, then a breadth-first walk over child lists gathers the whole tree. Both walks are capped
 * by GameConstants.Common.WHILE_LOOP_ITERATION_LIMIT, and the two algorithm lists are buffers
 * reused between calls.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class StackData {
    private StackableComponent m_BaseStackableComponent;

    // Algorithm data
    private List<StackableComponent> m_OpenListForAlgorithm = new List<StackableComponent>(50);
    private List<StackableComponent> m_StackListForAlgorithm = new List<StackableComponent>(50);

    #region constructors
    public StackData(StackableComponent baseStackableComponent) {
        m_BaseStackableComponent = baseStackableComponent;

        UpdateBaseStackableComponent();
    }
    #endregion
    #region public properties

    public StackableComponent BaseStackableComponent {
        get { return m_BaseStackableComponent;}
    }
    #endregion
    #region public methods

    // Get the list of stacked components
    public List<StackableComponent> GetAllStackableComponentInStack () {
        // The returned list is m_StackListForAlgorithm itself, so a reference a caller keeps is
        // cleared and refilled by the next call, including calls made through
        // ContainsStackableComponent.
        m_OpenListForAlgorithm.Clear();
        m_StackListForAlgorithm.Clear();

        UpdateBaseStackableComponent();

        if (m_BaseStackableComponent == null) {
            // A fresh empty list, not the shared buffer, when there is no base.
            return new List<StackableComponent>();
        }

        m_OpenListForAlgorithm.Add(m_BaseStackableComponent);

        int counter = 0;

        while (m_OpenListForAlgorithm.Count > 0 && counter < GameConstants.Common.WHILE_LOOP_ITERATION_LIMIT) { 
            ++counter;
            
            // Remove first element...
            StackableComponent checkComponent = m_OpenListForAlgorithm [0];
            // Taking from index 0 makes the open list a queue, so components come out level by
            // level; the Contains checks keep a component that is reached twice from being listed
            // twice.
            m_OpenListForAlgorithm.RemoveAt (0);

            if(!m_StackListForAlgorithm.Contains (checkComponent)) {
                m_StackListForAlgorithm.Add (checkComponent);
            }

            // Add children
            for (int i = 0; i < checkComponent.ChildStackableComponents.Count; ++i) {
                if (!m_OpenListForAlgorithm.Contains (checkComponent.ChildStackableComponents [i])) {
                    m_OpenListForAlgorithm.Add (checkComponent.ChildStackableComponents [i]);
                }
            }
        }

        return m_StackListForAlgorithm;
    }

    public bool ContainsStackableComponent (StackableComponent targetComponent) {
        List<StackableComponent> stackList = GetAllStackableComponentInStack();
        if (stackList.Contains (targetComponent)) {
            return true;
        }

        return false;
    }

    #endregion

    #region private methods
    // Keeps the base correct, update the stack base component if needed
    private void UpdateBaseStackableComponent () {
        // Replaces the base with its topmost ancestor; e.g. with C under B under A, a base of C
        // becomes A after two steps.
        if (m_BaseStackableComponent != null && m_BaseStackableComponent.ParentStackableComponent != null) {
            int counter = 0;
            while (counter < GameConstants.Common.WHILE_LOOP_ITERATION_LIMIT && m_BaseStackableComponent.ParentStackableComponent != null) {
                m_BaseStackableComponent = m_BaseStackableComponent.ParentStackableComponent;
                counter ++;
            }
        }
    } 
    #endregion

}
