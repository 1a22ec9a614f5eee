/*
 * Loads a group of slices through auto-loaders and collects each loaded slice's InteractiveObject;
 * OnAutoLoaderComplete counts loader completions against the loader list. Custom parameters that
 * arrive before every loader has reported are queued and passed to all slices at completion,
 * together with the m_OnAutoLoadComplete callback. Loaded slices do not receive items until one is
 * dragged, and then RemoveObjectFromAnchor detaches it. RestackLoadedObjects chains the slices
 * into one stack.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SliceGroupComponent : BaseInteractiveComponent
{
	#region Events
	/// <summary>
	/// Invoked from OnAutoLoaderComplete when the completion count reaches the loader count.
	/// </summary>
	public Action m_OnAutoLoadComplete;
	#endregion

	#region Properties

	//Cached
	protected int m_CurrentAutoLoaderCompletionCount;

	//Exposed In Inspector
	[SerializeField] protected List<ResourceAssetLoader.AutoLoader> m_SliceAutoLoaders = new List<ResourceAssetLoader.AutoLoader>();

	//Normal
	protected List<InteractiveObject> m_InteractiveObjects = new List<InteractiveObject>();
	/// <summary>
	/// Parameters held until loading completes, then sent to every slice and cleared.
	/// </summary>
	protected Dictionary<string, object> m_CustomParametersToPass = new Dictionary<string, object>();
	#endregion

	#region Accessors
	public List<InteractiveObject> InteractiveObjects { get { return m_InteractiveObjects; } }
	#endregion

	#region Unity Methods
	protected override void OnDestroy()
	{
		base.OnDestroy();
		m_OnAutoLoadComplete = null;

		m_InteractiveObjects.Clear();
		m_InteractiveObjects = null;

		m_CustomParametersToPass.Clear();
		m_CustomParametersToPass = null;
	}
	#endregion

	#region Event Trigger Methods
	#endregion

	#region Class Methods
	/// <summary>
	/// Subscribes to and triggers only loaders that have not yet generated an object; the
	/// completion count still has to reach the full loader count.
	/// </summary>
	public override void InitializeDependencies()
	{
		base.InitializeDependencies();
		for (int i = 0; i < m_SliceAutoLoaders.Count; i++)
		{
			if(m_SliceAutoLoaders[i] != null && m_SliceAutoLoaders[i].GeneratedGameObject == null)
			{
				m_SliceAutoLoaders[i].ItemLoaded += OnAutoLoaderComplete;
				m_SliceAutoLoaders[i].TriggerAutoLoad();
			}
		}
	}

	/// <summary>
	/// Stacks the slices in list order, each on the previous one: parent, slice 0, slice 1 and so
	/// on, with childComponent placed on the last slice. With no slices, nothing is stacked,
	/// including childComponent.
	/// </summary>
	public virtual void RestackLoadedObjects(StackableComponent parentComponent, StackableComponent childComponent)
	{
		if (parentComponent != null)
		{
			StackableComponent workingParent = parentComponent;
			for (int i = 0; i < m_InteractiveObjects.Count; i++)
			{
				InteractiveObject item = m_InteractiveObjects[i];
				item.Initialize();
				item.ResetEulerAngles(-1f);

				StackableComponent itemStackable = item.GetInteractiveComponent<StackableComponent>();
				workingParent.StackChild(itemStackable, true, 0, -1, true);
				workingParent = itemStackable;

				if (i == m_InteractiveObjects.Count - 1 && childComponent != null)
				{
					workingParent.StackChild(childComponent, false, 0, -1, true);
				}
			}
		}
	}

	/// <summary>
	/// Once every loader has reported, parameters go straight to each slice; before that they are
	/// merged into the queue, where Dictionary.Add throws if the same key is queued twice.
	/// </summary>
	public override void LoadCustomParameters(Dictionary<string, object> parameters)
	{
		base.LoadCustomParameters(parameters);

		if(m_CurrentAutoLoaderCompletionCount == m_SliceAutoLoaders.Count)
		{
			for (int i = 0; i < m_InteractiveObjects.Count; i++)
			{
				m_InteractiveObjects[i].SendCustomParameters(parameters);
			}
		}
		else
		{
			foreach (KeyValuePair<string, object> item in parameters)
			{
				m_CustomParametersToPass.Add(item.Key, item.Value);
			}
		}
	}

	/// <summary>
	/// Counts every completion, even when the loaded object has no InteractiveObject, and plays the
	/// slice sound on each one.
	/// </summary>
	protected virtual void OnAutoLoaderComplete(GameObject gameObject)
	{
		m_CurrentAutoLoaderCompletionCount++;
		InteractiveObject itemInteractiveObject = gameObject.GetComponent<InteractiveObject>();

		if(itemInteractiveObject != null)
		{
			m_InteractiveObjects.Add(itemInteractiveObject);
			itemInteractiveObject.Initialize();

			itemInteractiveObject.AddOnObjectDragBeginAction(RemoveObjectFromAnchor);
			StackableComponent itemStackable = itemInteractiveObject.GetInteractiveComponent<StackableComponent>();
			if(itemStackable != null)
			{
				// Stops the slice receiving items while it sits in the group;
				// RemoveObjectFromAnchor turns this back on.
				itemStackable.IsReceivingItems = false;
			}
		}

		// At the last completion it fires the callback, flushes the queued parameters and
		// unsubscribes from all loaders.
		if(m_CurrentAutoLoaderCompletionCount == m_SliceAutoLoaders.Count)
		{
			if(m_OnAutoLoadComplete != null)
			{
				m_OnAutoLoadComplete();
			}

			for (int i = 0; i < m_InteractiveObjects.Count; i++)
			{
				m_InteractiveObjects[i].SendCustomParameters(m_CustomParametersToPass);
			}
			m_CustomParametersToPass.Clear();

			for (int i = 0; i < m_SliceAutoLoaders.Count; i++)
			{
				m_SliceAutoLoaders[i].ItemLoaded -= OnAutoLoaderComplete;
			}
		}

		AudioManager.Instance.TryPlaySFX("BDH_FI_Slice");
	}

	/// <summary>
	/// Drag-begin handler: moves the slice under the current view, removes itself so it runs once
	/// per slice, and lets the slice receive items again.
	/// </summary>
	protected void RemoveObjectFromAnchor(InteractiveObject objToRemove)
	{
		objToRemove.transform.SetParent(FlowManager.Instance.CurrentView.transform);
		objToRemove.RemoveOnObjectDragBeginAction(RemoveObjectFromAnchor);

		StackableComponent objStackableComponent = objToRemove.GetInteractiveComponent<StackableComponent>();
		if(objStackableComponent != null)
		{
			objStackableComponent.IsReceivingItems = true;
		}
	}
	#endregion
}
