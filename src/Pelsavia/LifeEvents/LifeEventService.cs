/*
 * Picks the life event that is currently in effect and drives the manager mapped to it. Init
 * creates and loads the configuration, turns its entries into LifeEvent objects sorted by start
 * date, and selects the first one that is active. Later configuration updates rebuild that list,
 * but the active event changes only when Refresh is called. Init must run before the other Init
 * calls, because those act only on managers whose ID matches the active event, and that event is
 * null until Init has run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Pelsavia.LifeEvents
{
    public class LifeEventService : MonoBehaviour
    {
        #region Static Vars

        public static readonly List<LifeEvent.LifeEventID> MINOR_LIFE_EVENTS = new List<LifeEvent.LifeEventID>
        {
            LifeEvent.LifeEventID.EASTER
        };

        #endregion

        #region Serialized Vars

        /// <summary>
        /// Maps event IDs to managers. When several entries share an ID, all of them are
        /// initialized and cleaned up, but GetActiveLifeEventManagerFromEvent returns only the
        /// first.
        /// </summary>
        [SerializeField]
        private List<LifeEventManagerData> m_LifeEventManagers = new List<LifeEventManagerData>();

        #endregion

        #region Member Vars

        private LifeEventConfiguration m_Configration;

        private List<LifeEvent> m_LifeEvents = new List<LifeEvent>();

        private LifeEvent m_ActiveLifeEvent;

        private BaseLifeEventManager m_ActiveLifeEventManager;

        /// <summary>
        /// Multicast delegate holding OnUpdate from each initialized manager. Update invokes it
        /// every frame.
        /// </summary>
        private Action m_UpdateLifeEventManagersEvent;

        #endregion

        #region Life Cycle

        /// <summary>
        /// Unsubscribes ParseLifeEvents so the configuration no longer calls into this destroyed
        /// component.
        /// </summary>
        void OnDestroy()
        {
            DeregisterConfigurationCallbacks();
        }

        void Update()
        {
            if (m_UpdateLifeEventManagersEvent != null)
            {
                m_UpdateLifeEventManagersEvent();
            }
        }

        #endregion

        #region Accessors

        public LifeEvent.LifeEventID ActiveLifeEventID
        {
            get { return (m_ActiveLifeEvent != null) ? m_ActiveLifeEvent.ID : LifeEvent.LifeEventID.NONE; }
        }

        public LifeEvent ActiveLifeEvent
        {
            get { return m_ActiveLifeEvent; }
        }

        #endregion

        #region Public Funcs

        public void Init()
        {
            Load();
        }

        /// <summary>
        /// Returns true when the selected event differs from the previous one according to !=, for
        /// example going from null to an event once its window opens.
        /// </summary>
        public bool Refresh()
        {
            LifeEvent oldActiveEvent = m_ActiveLifeEvent;

            m_ActiveLifeEvent = GetActiveLifeEvent();
            // This must follow the previous line, because the manager lookup reads
            // m_ActiveLifeEvent.
            m_ActiveLifeEventManager = GetActiveLifeEventManagerFromEvent();

            return oldActiveEvent != m_ActiveLifeEvent;
        }

        /// <summary>
        /// Calling this twice adds each matching manager's OnUpdate to the delegate a second time,
        /// so it would then run twice per frame.
        /// </summary>
        public void InitDependenciesOnGameServices()
        {
            InitLifeEventManagers();
        }

        public void CleanupDependenciesOnGameServices()
        {
            if (m_ActiveLifeEvent != null)
            {
                for (int i = 0; i < m_LifeEventManagers.Count; i++)
                {
                    if (m_LifeEventManagers[i].m_LifeEventID == m_ActiveLifeEvent.ID)
                    {
                        m_LifeEventManagers[i].m_LifeEventManager.CleanUp();
                    }
                }
            }
        }

        /// <summary>
        /// Returns the cached manager when there is one, otherwise it searches again. The result is
        /// null when there is no active event or no entry matches its ID.
        /// </summary>
        public BaseLifeEventManager GetActiveLifeEventManager()
        {
            // Check the member var first, as we shouldn't have a life event manager that's not in their active life event.
            if (m_ActiveLifeEventManager != null)
                return m_ActiveLifeEventManager;
            // Just in case it errors out, we can pull from the event again.
            BaseLifeEventManager eventManager = GetActiveLifeEventManagerFromEvent();
            // If this returns null, nothing else to do.
            if (eventManager != null)
            {
                return eventManager;
            }
            return null;
        }

        public void InitDependenciesOnHouseContent()
        {
            InitLifeManagersDepenciesOnHouseContent();
        }

        /// <summary>
        /// Requires an active event. Without one ActiveLifeEvent is null and this line throws.
        /// </summary>
        public int HoursBetweenUpsellPopup()
        {
            return ActiveLifeEvent.HoursBetweenUpsellPopup;
        }

        #endregion

        #region Helper Funcs

        private void Load()
        {
            LoadConfiguration();

            // LoadConfiguration has registered ParseLifeEvents on Updated, so later configuration
            // updates rebuild the list without touching the active event until Refresh runs.
            ParseLifeEvents(m_Configration);

            Refresh();
        }

        private void LoadConfiguration()
        {
            // Each load creates a fresh configuration instance, which replaces the reference held
            // before.
            m_Configration = ScriptableObject.CreateInstance<LifeEventConfiguration>();
            m_Configration.Load();
            RegisterConfigurationCallbacks();
        }

        /// <summary>
        /// The parameter only matches the signature of the Updated event; the entries are read from
        /// m_Configration. Missing data or missing entries leave the list empty, so no event
        /// becomes active.
        /// </summary>
        private void ParseLifeEvents(TelraTia.Configurations.DynamicConfiguration config)
        {
            m_LifeEvents.Clear();

            if (m_Configration.Data != null && m_Configration.Data.Entries != null)
            {
                for (int i = 0; i < m_Configration.Data.Entries.Count; i++)
                {
                    LifeEvent lifeEvent = new LifeEvent(m_Configration.Data.Entries[i]);
                    m_LifeEvents.Add(lifeEvent);
                }
            }

            // Sorting puts the earliest start first, so when active events overlap,
            // GetActiveLifeEvent picks the earliest-starting one. List.Sort is not stable, so
            // events with equal start dates can end up in either order.
            m_LifeEvents.Sort(SortByStartDate);
        }

        private void RegisterConfigurationCallbacks()
        {
            // Removing before adding keeps at most one ParseLifeEvents subscription on this
            // configuration instance.
            DeregisterConfigurationCallbacks();

            if (m_Configration != null)
            {
                m_Configration.Updated += ParseLifeEvents;
            }
        }

        private void DeregisterConfigurationCallbacks()
        {
            if (m_Configration != null)
            {
                m_Configration.Updated -= ParseLifeEvents;
            }
        }

        /// <summary>
        /// Orders events by StartDate only. A negative result places the first argument earlier in
        /// the list.
        /// </summary>
        private int SortByStartDate(LifeEvent first, LifeEvent second)
        {
            if (first.StartDate < second.StartDate)
            {
                return -1;
            }
            else if (first.StartDate > second.StartDate)
            {
                return 1;
            }
            return 0;
        }

        private LifeEvent GetActiveLifeEvent()
        {
            if (m_LifeEvents != null)
            {
                for (int i = 0; i < m_LifeEvents.Count; i++)
                {
                    if (IsLifeEventActive(m_LifeEvents[i]))
                    {
                        return m_LifeEvents[i];
                    }
                }
            }

            return null;
        }

        private BaseLifeEventManager GetActiveLifeEventManagerFromEvent()
        {
            if (m_ActiveLifeEvent != null)
            {
                for (int i = 0; i < m_LifeEventManagers.Count; i++)
                {
                    if (m_LifeEventManagers[i].m_LifeEventID == m_ActiveLifeEvent.ID)
                    {
                        return m_LifeEventManagers[i].m_LifeEventManager;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// The event's IsActive flag is always required. IgnoreTime skips the time window, and
        /// otherwise both bounds are strict, so an event whose StartDate equals the current time is
        /// not active yet.
        /// </summary>
        private bool IsLifeEventActive(LifeEvent lifeEvent)
        {
            if (lifeEvent != null && lifeEvent.IsActive)
            {
                return lifeEvent.IgnoreTime || ((lifeEvent.StartDate < ValidatedTimeHelper.CurrentTime) && (ValidatedTimeHelper.CurrentTime < lifeEvent.EndDate));
            }

            return false;
        }

        private void InitLifeEventManagers()
        {
            if (m_ActiveLifeEvent != null)
            {
                for (int i = 0; i < m_LifeEventManagers.Count; i++)
                {
                    if (m_LifeEventManagers[i].m_LifeEventID == m_ActiveLifeEvent.ID)
                    {
                        m_LifeEventManagers[i].m_LifeEventManager.Init();

                        m_UpdateLifeEventManagersEvent += m_LifeEventManagers[i].m_LifeEventManager.OnUpdate;
                    }
                }
            }
        }

        private void InitLifeManagersDepenciesOnHouseContent()
        {
            if (m_ActiveLifeEvent != null)
            {
                for (int i = 0; i < m_LifeEventManagers.Count; i++)
                {
                    if (m_LifeEventManagers[i].m_LifeEventID == m_ActiveLifeEvent.ID)
                    {
                        m_LifeEventManagers[i].m_LifeEventManager.InitDependenciesOnHouseContent();
                    }
                }
            }
        }

        #endregion

        #region Classes

        [Serializable]
        public class LifeEventManagerData
        {
            public LifeEvent.LifeEventID m_LifeEventID;
            public BaseLifeEventManager m_LifeEventManager;
        }

        #endregion
    }
}
