/*
 * Holds the life-event schedule read from a remote-updatable dynamic configuration. Each entry
 * gives an event ID, a start and end date, flags for active state and ignoring time, and the hours
 * between upsell popups. The initial file load and later remote updates both deserialize into
 * LifeEventData, and each replaces the previous data in full.
 */
using System;
using System.Collections.Generic;
using TelraTia.Configurations;
using TelraTia.JsonUtilities;

namespace Pelsavia.LifeEvents
{
    public class LifeEventConfiguration : SwrveDynamicConfiguration
    {
        #region Json Classes
        public class LifeEventEntry
        {
            public LifeEvent.LifeEventID ID;
            public DateTime StartDate;
            public DateTime EndDate;

            public bool IsActive;
            public bool IgnoreTime;
            public int HoursBetweenUpsellPopup;
        }

        public class LifeEventData
        {
            public List<LifeEventEntry> Entries = new List<LifeEventEntry>();
        }


        #endregion

        private const string FILENAME = "LifeEvents";

        LifeEventData m_Data;

        /// <summary>
        /// The base configuration uses this key to find the file.
        /// </summary>
        protected override string Key
        {
            get { return FILENAME; }
        }

        public LifeEventData Data
        {
            get
            {
                return m_Data;
            }
        }

        /// <summary>
        /// Called when the remote copy updates; a null file keeps the current data.
        /// </summary>
        protected override void OnSwrveUpdatedJsonFile(JSONFile jsonFile)
        {
            if (jsonFile != null)
            {
                m_Data = JsonConvert.Deserialize<LifeEventData>(jsonFile.ToJson());
            }
        }

        /// <summary>
        /// Same deserialization as the update path, so both sources produce identical data.
        /// </summary>
        protected override void LoadFromJsonFile(JSONFile configuration)
        {
            if (configuration != null)
            {
                m_Data = JsonConvert.Deserialize<LifeEventData>(configuration.ToJson());
            }
        }
    }

}
