/*
 * Wraps one life event configuration entry and exposes its fields read-only; each property reads
 * straight through to the held entry, so the object keeps no state of its own.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Pelsavia.LifeEvents
{
    public class LifeEvent
    {
        /// <summary>
        /// StringEnumConverter makes Json.NET write and read these IDs as their names instead of
        /// numbers.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public enum LifeEventID
        {
            NONE = 0,
            CANDLE_NIGHT,
            EASTER,
            DOG_CLEANUP
        }

        private LifeEventConfiguration.LifeEventEntry m_Data;

        public LifeEventID ID
        {
            get { return m_Data.ID; }
        }

        public DateTime StartDate
        {
            get { return m_Data.StartDate; }
        }

        public DateTime EndDate
        {
            get { return m_Data.EndDate; }
        }

        public bool IsActive
        {
            get { return m_Data.IsActive; }
        }

        public bool IgnoreTime
        {
            get { return m_Data.IgnoreTime; }
        }

        public int HoursBetweenUpsellPopup
        {
            get { return m_Data.HoursBetweenUpsellPopup; }
        }

        public LifeEvent(LifeEventConfiguration.LifeEventEntry data)
        {
            m_Data = data;
        }
    }
}
