using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One event of the ScriptManager's event tree: the listener component and function it calls with
/// its parameters, whether it waits before the next event, and its child events.
/// </summary>
public class EventTreeNode : IDisposable
{
    /// <summary>
    /// The children of a node; adding a node makes this node its parent.
    /// </summary>
    public class NodeList
    {
        private readonly EventTreeNode m_Owner;
        private readonly List<EventTreeNode> m_Nodes = new List<EventTreeNode>();

        public NodeList(EventTreeNode owner) { m_Owner = owner; }

        public int Count { get { return m_Nodes.Count; } }
        public EventTreeNode this[int index] { get { return m_Nodes[index]; } }

        public EventTreeNode Add(EventTreeNode node)
        {
            node.Parent = m_Owner;
            m_Nodes.Add(node);
            return node;
        }

        public void Clear() { m_Nodes.Clear(); }
    }

    public string m_ComponentName;
    public string m_FunctionName;
    public bool m_IsBlocking;
    public ArrayList m_Parameters = new ArrayList();

    public EventTreeNode()
    {
        Children = new NodeList(this);
    }

    public EventTreeNode Parent { get; private set; }
    public NodeList Children { get; private set; }

    public void Dispose()
    {
        for (int i = 0; i < Children.Count; i++)
        {
            Children[i].Dispose();
        }
        Children.Clear();
        if (m_Parameters != null) { m_Parameters.Clear(); }
        Parent = null;
    }
}
