/*
 * Serializable data that pairs a list of life-event IDs with a prefab name.
 * IsDataCurrentlyApplicable checks whether the service's active life event is in the list, and
 * ApplyData loads the named prefab from Resources under a folder and instantiates it under a
 * parent.
 */
using System.Collections.Generic;
using System.IO;

using UnityEngine;

using Pelsavia.LifeEvents;

using Extensions = TelraTia.Extensions;

[System.Serializable]
public class MainMenuLifeEventData
{
	#region PROTECTED MEMBERS
	[SerializeField]
    protected List<LifeEvent.LifeEventID> m_LifeEventIDs = new List<LifeEvent.LifeEventID>();

	[SerializeField]
	protected string m_PrefabName = string.Empty;
	#endregion

	#region PUBLIC PROPERTIES
	public List<LifeEvent.LifeEventID> LifeEventIDs
	{
        get { return m_LifeEventIDs; }
	}
    #endregion

    #region PUBLIC METHODS
    /// <summary>
    /// Returns false when the service singleton or its LifeEventService is missing, and also when
    /// the list is empty.
    /// </summary>
    public bool IsDataCurrentlyApplicable()
    {
        bool isDataCurrentlyApplicable = false;

        if (!ApplicationServices.IsInstanceNull &&
			ApplicationServices.Instance.LifeEventService != null)
		{
			isDataCurrentlyApplicable = m_LifeEventIDs.Contains(ApplicationServices.Instance.LifeEventService.ActiveLifeEventID);
		}
        
        return isDataCurrentlyApplicable;
    }

	/// <summary>
	/// Returns null when no Transform loads from the combined path. ResetLocalValues runs after
	/// parenting, so it acts on the instance as a child of parent.
	/// </summary>
	public Transform ApplyData(string folderPath, Transform parent)
	{
		Transform newInstance = null;

		string prefabPath = Path.Combine(folderPath, m_PrefabName);
		Transform loadedTransform = Resources.Load<Transform>(prefabPath);

		if (loadedTransform != null)
		{
			newInstance = Transform.Instantiate(loadedTransform);

			if (newInstance != null)
			{
				newInstance.parent = parent;
				Extensions.TransformExtensions.ResetLocalValues(newInstance);
			}
		}

		return newInstance;
	}
	#endregion
}
