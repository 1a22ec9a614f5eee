/*
 * Runs a script of events read from an XML TextAsset: each event names a listener key, a method
 * and typed arguments, and may hold child events. A cursor walks the tree, and each move that
 * lands on a node invokes that method by reflection on the object registered under the key. After
 * a non-blocking event, or when no listener is registered, the cursor advances depth-first by
 * itself, so a chain of events can run in one call. A blocking event stops the walk until a caller
 * moves the cursor again.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Mono.Xml;

public class ScriptManager
{
	
	static ScriptManager m_Instance = null;
	
	/// <summary>
	/// Resources path of the XML TextAsset read by LoadEventScript; must be set before that call.
	/// </summary>
	public string m_EventScript;

	EventTreeNode m_EventRootTreeNode;
	EventTreeNode m_CurrentEventNode;
    /// <summary>
    /// Listener objects keyed by the Component name of event nodes, one object per key.
    /// </summary>
    Hashtable m_ListenersList;

    private ScriptManager()
    {
		m_ListenersList = new Hashtable();

        // The constructor publishes itself, which is why the Instance getter can discard the
        // result of new.
        m_Instance = this;		
	}
	
	~ScriptManager()
	{
        m_ListenersList.Clear();
        m_ListenersList = null;

        m_EventRootTreeNode.Dispose();
        m_CurrentEventNode.Dispose();

		m_EventRootTreeNode = null;
		m_CurrentEventNode = null;

		m_Instance = null;
	}
	
	public static ScriptManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				new ScriptManager();
			}
			return m_Instance;
		}
	}

	public static bool IsInstanceNull { get { return (m_Instance == null); } }

	/// <summary>
	/// Rebuilds the tree from the first Event child of the XML root and puts the cursor on the root
	/// without invoking it; nothing runs until a move method is called.
	/// </summary>
	public void LoadEventScript()
	{
		if( m_EventRootTreeNode != null )
			m_EventRootTreeNode.Dispose();
		
		m_EventRootTreeNode = new EventTreeNode();
		m_CurrentEventNode = m_EventRootTreeNode;
		        
		TextAsset scriptTextAsset = Resources.Load( m_EventScript) as TextAsset;

        SecurityParser scriptParser = new SecurityParser();
        scriptParser.LoadXml(scriptTextAsset.text);
        
        System.Security.SecurityElement rootNode = scriptParser.ToXml();
              
        System.Security.SecurityElement eventNode = rootNode.SearchForChildByTag("Event");
         ReadEventNode(eventNode, m_EventRootTreeNode);
    }
	
	private void ReadEventNode(System.Security.SecurityElement eventNode, EventTreeNode parentNode)
	{
		// Created before the checks, so even a rejected node has an empty parameter list for
		// LoadEvent to read.
		parentNode.m_Parameters = new ArrayList();
		
		if(eventNode == null)
		{
			Debug.LogError("Node is null!");
			return;
		}
		
		if(eventNode.Tag != "Event")
		{
			Debug.LogError("Node is not an Event!");
			return;
		}

        parentNode.m_ComponentName = eventNode.SearchForTextOfTag("Component");
        parentNode.m_FunctionName = eventNode.SearchForTextOfTag("Function");
        string isBlocking = eventNode.SearchForTextOfTag("Blocking").ToLower();
        // Blocking is true for "true" or "yes" in any letter case.
        parentNode.m_IsBlocking = (isBlocking.Equals("true") || isBlocking.Equals("yes"));
              
        System.Security.SecurityElement parameterNode = eventNode.SearchForChildByTag("Parameters");
        if(parameterNode != null && parameterNode.Children != null)
        foreach (System.Security.SecurityElement param in parameterNode.Children)
		{
            // Arguments keep document order and unknown tags are skipped. Floats parse with the
            // invariant culture, so "2.5" reads as 2.5 on any device locale.
            switch( param.Tag.ToLower() )
            {
                case "int": parentNode.m_Parameters.Add( int.Parse(param.Text) ); break;
                case "float": parentNode.m_Parameters.Add( float.Parse(param.Text, System.Globalization.CultureInfo.InvariantCulture) ); break;
                case "bool": parentNode.m_Parameters.Add( param.Text.ToLower().Equals("true") || param.Text.ToLower().Equals("yes")); break;
                case "string": parentNode.m_Parameters.Add( param.Text ); break;
            }
			
		}

        System.Security.SecurityElement childrenNode = eventNode.SearchForChildByTag("ChildNodes");
        if(childrenNode != null && childrenNode.Children != null)
        foreach( System.Security.SecurityElement node in childrenNode.Children )
		{
			// Each child is appended and then filled recursively, so the tree mirrors the
			// ChildNodes nesting.
			EventTreeNode childNode = parentNode.Children.Add( new EventTreeNode() );
			ReadEventNode(node, childNode);
		}

    }

	/// <summary>
	/// Invokes the current node's method on its listener, passing the parsed arguments in order. A
	/// blocking node stops here. Any other node, including one with no listener, continues with
	/// LoadNextEvent, which can reach this method again.
	/// </summary>
	private void LoadEvent()
	{
        if (m_ListenersList.ContainsKey(m_CurrentEventNode.m_ComponentName))
        {
            object item = m_ListenersList[m_CurrentEventNode.m_ComponentName];

            if( item != null )
            {
                object[] param = new object[ m_CurrentEventNode.m_Parameters.Count ];
                int index = 0;
                foreach(object currParam in m_CurrentEventNode.m_Parameters)
                {
                    if(currParam is int)
                        param[index] = (int)currParam;
                    else if(currParam is float)
                        param[index] = (float)currParam;
                    else if(currParam is bool)
                        param[index] = (bool)currParam;
                    else
                        param[index] = (string)currParam;

                    ++index;
                }

                item.GetType().InvokeMember(m_CurrentEventNode.m_FunctionName, BindingFlags.InvokeMethod, null, item, param);

                if(m_CurrentEventNode.m_IsBlocking)
                    return;
            }
        }
        
        LoadNextEvent();
    }
	
	/// <summary>
	/// Depth-first step: go to the first child, else the next sibling, else climb and try each
	/// ancestor's next sibling. E.g. with a root holding A (child A1) and B, from A1 the search
	/// climbs to A and moves to B. Climbing does not invoke ancestors, and when nothing remains the
	/// cursor rests on the root.
	/// </summary>
	public void LoadNextEvent()
	{
		bool lookingForElegibleNode = true;
		
		if( !MoveDown() )
		while(lookingForElegibleNode)
		{
			if( MoveLateral( true ) )
			{
				lookingForElegibleNode = false;
			}
			else if(m_CurrentEventNode.Parent != null)
			{
				m_CurrentEventNode = m_CurrentEventNode.Parent;
			}
			else
			{
				lookingForElegibleNode = false;
			}
		}
	}

	/// <summary>
	/// Unlike the climbing in LoadNextEvent, this invokes the parent's event again.
	/// </summary>
	public bool MoveUp()
	{
		if(m_CurrentEventNode.Parent != null)
		{
			m_CurrentEventNode = m_CurrentEventNode.Parent;
			LoadEvent();
			return true;
		}

		return false;
	}

	public bool MoveToNext()
	{
		return MoveLateral(true);
	}
    
    /// <summary>
    /// Same search as LoadNextEvent but without trying children first. It returns false when no
    /// later node exists, leaving the cursor on the root.
    /// </summary>
    public bool MoveToNextLateral()
    {
        bool lookingForElegibleNode = true;

        while(lookingForElegibleNode)
        {
            if( MoveLateral( true ) )
            {
                lookingForElegibleNode = false;
                return true;
            }
            else if(m_CurrentEventNode.Parent != null)
            {
                m_CurrentEventNode = m_CurrentEventNode.Parent;
            }
            else
            {
                lookingForElegibleNode = false;
            }
        }
        return false;
    }

	/// <summary>
	/// Reports whether a later sibling exists, without moving or invoking anything.
	/// </summary>
	public bool HasNextLateral()
	{
		if (m_CurrentEventNode.Parent != null)
		{
			int index = 0;
			for (; index < m_CurrentEventNode.Parent.Children.Count; ++index)
			{
				if (m_CurrentEventNode == m_CurrentEventNode.Parent.Children[index])
				{
					++index;
					break;
				}
			}
		
			if (index < m_CurrentEventNode.Parent.Children.Count && index >= 0)
			{
				return true;
			}
		}
		return false;
	}

    public bool MoveToPrevious()
    {
        return MoveLateral(false);
    }

    /// <summary>
    /// Finds the current node among its parent's children by reference and steps one index forward
    /// or back. Stepping back from index 0 gives -1 and stepping past the last gives Count, and
    /// both are rejected. A root node has no parent and returns false.
    /// </summary>
    private bool MoveLateral( bool moveNext )
    {
        if(m_CurrentEventNode.Parent != null)
        {
            int index = 0;
            for (; index < m_CurrentEventNode.Parent.Children.Count; ++index)
            {
                if(m_CurrentEventNode == m_CurrentEventNode.Parent.Children[index])
                {
                    if(moveNext)
                        ++index;
                    else
                        --index;

                    break;
                }
            }
		
			if (index < m_CurrentEventNode.Parent.Children.Count && index >= 0)
            {
				m_CurrentEventNode = m_CurrentEventNode.Parent.Children[ index ];
				LoadEvent();
                return true;
            }
		}
        return false;
    }

	public bool MoveDown()
	{
		return MoveDownAt(0);
	}

	public bool MoveDownAt(int a_ChildIndex)
	{
		if(a_ChildIndex < m_CurrentEventNode.Children.Count && a_ChildIndex >= 0)
		{
			m_CurrentEventNode = m_CurrentEventNode.Children[a_ChildIndex];
			LoadEvent();
			return true;
		}

		return false;
	}

	public void MoveTo( EventTreeNode aEventNode )
	{
		m_CurrentEventNode = aEventNode;
		LoadEvent();
	}

	public void MoveToRoot()
	{
		m_CurrentEventNode = m_EventRootTreeNode;
		LoadEvent();
	}
	
    public EventTreeNode getCurrentEventNode()
	{
		return m_CurrentEventNode;
	}

    /// <summary>
    /// Restores a saved position without invoking its event, unlike MoveTo.
    /// </summary>
    public void SetCurrentEventNode(EventTreeNode savedBookmarkedNode)
    {
        m_CurrentEventNode = savedBookmarkedNode;
    }

    public EventTreeNode GetChildNodeFromEventNode(int childIndex, EventTreeNode node)
    {
        if (childIndex < node.Children.Count && childIndex >= 0)
        {
            return node.Children[childIndex];
        }

        return null;
    }
	
	/// <summary>
	/// A key already present is replaced, so the latest object registered wins.
	/// </summary>
	public void RegisterListener(string listenerKey, System.Object listenerObj)
	{
		if(m_ListenersList.ContainsKey(listenerKey))
		{
			m_ListenersList.Remove(listenerKey);
		}
		
		m_ListenersList.Add(listenerKey, listenerObj);
	}
	
	public void UnregisterListener(string listenerKey)
	{
        m_ListenersList.Remove(listenerKey);
	}

    public void MoveDownAtRandomInChildren()
    {
        // Random.Range with ints excludes the upper bound; with no children it yields 0, which
        // MoveDownAt rejects, so nothing happens.
        int rand = UnityEngine.Random.Range(0, m_CurrentEventNode.Children.Count);
        MoveDownAt(rand);
    }
}
