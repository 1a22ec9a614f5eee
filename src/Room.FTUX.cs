/*
 * Inspector-configured data types for Room, each kept in a list field on the room.
 * StaticObjectData links a lookup key to a room-bound object. GetRoomStaticObject and
 * InitRoomBoundObjects use these entries. PackActivityData links a pack name to a centre transform
 * for GetPackActivityCenter. FeatureDependentData removes a set of scene objects when a platform
 * feature is not in the expected state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class Room : MonoBehaviour
{
	#region Serialized
	/// <summary>
	/// A static object datas.
	/// </summary>
	[Serializable]
	protected class StaticObjectData
	{
		#region Serialized
		/// <summary>
		/// The key matched exactly by GetRoomStaticObject, such as the STATIC_OBJECT_* constants in
		/// Room.
		/// </summary>
		[SerializeField] private string m_DataKey;
        [SerializeField] private RoomBoundObject m_DataObject;
        #endregion

        #region Properties
        public string DataKey { get { return m_DataKey; } }
        public RoomBoundObject DataObject { get { return m_DataObject; } }
        #endregion
    }

	/// <summary>
	/// A packActivity data.
	/// </summary>
	[Serializable]
	protected class PackActivityData
	{
		#region Serialized
		/// <summary>
		/// Matched exactly against the name passed to GetPackActivityCenter. The first match wins.
		/// </summary>
		[SerializeField] protected string m_PackName;
		[SerializeField] protected Transform m_ActivityCenter;
        #endregion

        #region Properties
        public string PackName { get { return m_PackName; } }
        public Transform ActivityCenter { get { return m_ActivityCenter; } }
        #endregion
    }

	/// <summary>
	/// A data object that defines objects linked to platform features.
	/// </summary>
	[Serializable]
	protected class FeatureDependentData
	{
        #region Serialized
        /// <summary>
        /// The elements below survive only when the feature's current state equals m_FeatureState.
        /// </summary>
        [Header("Feature Conditions")]
        [SerializeField] private FeatureByPlatformService.eFeatureType m_FeatureType;
        [SerializeField] private FeatureByPlatformService.eFeatureState m_FeatureState;
        [Header("Elements")]
		[SerializeField] protected List<InteractiveObject> m_InteractiveObjects = new List<InteractiveObject>();
		[SerializeField] protected List<InteractionBlocker> m_InteractionBlockers = new List<InteractionBlocker>();
		[SerializeField] protected List<GameObject> m_GameObjects = new List<GameObject>();
		#endregion

		/// <summary>
		/// Checks if the feature state matches the expectations and eventually destroys the linked objects.
		/// </summary>
		public void Initialize()
		{
			// When the state matches, nothing happens. When it differs, every listed element is
			// destroyed.
			if (ApplicationServices.Instance.FeatureByPlatformService.GetFeatureState(m_FeatureType) != m_FeatureState)
			{
				for (int i = 0; i < m_InteractiveObjects.Count; ++i)
				{
					// Interactive objects go through their own destruction path rather than a
					// direct Destroy.
					m_InteractiveObjects[i].StartDestruction(false);
				}
				m_InteractiveObjects.Clear();

				// Blockers are destroyed by their GameObject, not just the component.
				for (int i = m_InteractionBlockers.Count - 1; i >= 0; --i)
				{
					Destroy(m_InteractionBlockers[i].gameObject);
				}
				m_InteractionBlockers.Clear();

				for (int i = m_GameObjects.Count - 1; i >= 0; --i)
				{
					Destroy(m_GameObjects[i]);
				}
				// The lists are cleared, so calling Initialize a second time does nothing.
				m_GameObjects.Clear();
			}
		}
	}
	#endregion
}
