/*
 * Holds the offline subscription grace-period settings, an on/off flag and a duration, which start
 * from the defaults of enabled and one day. The constructor asks the data server client for the
 * JSON stored under the given key. The file it returns is loaded at once, and the registered
 * callback loads a parsed copy of the response when it runs. Both paths end in
 * GetOfflineGracePeriodData, which overwrites both fields, so the last load wins.
 */
using UnityEngine;
using System.Collections;
using TelraTia.JsonUtilities;
using System;
using TelraTia;

namespace GardeTro
{
    public class SubscriptionGracePeriod
    {
        private static class Defaults
        {
            public static readonly bool GRACE_PERIOD_ENABLED = true;
            /// <summary>
            /// Days, hours, minutes, seconds: one day.
            /// </summary>
            public static readonly TimeSpan OFFLINE_GRACE_PERIOD = new TimeSpan(1, 0, 0, 0);
        }

        private static class Keys
        {
            public static class OfflineGracePeriod
            {
                /// <summary>
                /// JSON key names; DAYS through SECONDS are read inside the object stored under
                /// KEY.
                /// </summary>
                public const string ENABLED = "GracePeriodEnabled";
                public const string KEY = "OfflineGracePeriod";
                public const string DAYS = "Days";
                public const string HOURS = "Hours";
                public const string MINUTES = "Minutes";
                public const string SECONDS = "Seconds";
            }
        }

        /// <summary>
        /// The toggle to turn Offline Grace Period on/off.
        /// </summary>
        private bool m_Enabled = Defaults.GRACE_PERIOD_ENABLED;

        /// <summary>
        /// The amount of time offline until the player's subscription expires.
        /// </summary>
        private TimeSpan m_OfflineGracePeriod = Defaults.OFFLINE_GRACE_PERIOD;

        public SubscriptionGracePeriod(string dataServerClientKey)
        {
            LoadFromDataServerClient(dataServerClientKey);
        }

        public bool Enabled { get { return m_Enabled; } }

        public TimeSpan OfflineGracePeriod { get { return m_OfflineGracePeriod; } }

        #region DataLoading methods

        /// <summary>
        /// Loads the data from the jsonFile.
        /// </summary>
        private void GetOfflineGracePeriodData(JSONFile jsonFile)
        {
            // Each load starts from the defaults, so a file that lacks a key resets that setting
            // to its default instead of keeping an earlier loaded value.
            var enabledValue = Defaults.GRACE_PERIOD_ENABLED;
            var timeSpanValue = Defaults.OFFLINE_GRACE_PERIOD;
            if (jsonFile != null)
            {
                if (!string.IsNullOrEmpty(Keys.OfflineGracePeriod.ENABLED))
                {
                    if (jsonFile.ContainsKey(Keys.OfflineGracePeriod.ENABLED))
                    {
                        enabledValue = jsonFile.GetBoolValue(Keys.OfflineGracePeriod.ENABLED);
                    }
                }

                if (!string.IsNullOrEmpty(Keys.OfflineGracePeriod.KEY))
                {
                    if (jsonFile.ContainsKey(Keys.OfflineGracePeriod.KEY))
                    {
                        var hash = jsonFile.GetObjectValue(Keys.OfflineGracePeriod.KEY) as Hashtable;
                        if (hash != null)
                        {
                            // Each missing part takes the default's matching part. Example: an
                            // object holding only Hours 6 gives 1 day plus 6 hours, while one
                            // holding only Days 0 gives zero because the other default parts are
                            // 0.
                            var days = hash.GetValue<int>(Keys.OfflineGracePeriod.DAYS, timeSpanValue.Days);
                            var hours = hash.GetValue<int>(Keys.OfflineGracePeriod.HOURS, timeSpanValue.Hours);
                            var minutes = hash.GetValue<int>(Keys.OfflineGracePeriod.MINUTES, timeSpanValue.Minutes);
                            var seconds = hash.GetValue<int>(Keys.OfflineGracePeriod.SECONDS, timeSpanValue.Seconds);
                            // TimeSpan adds the parts together, so out-of-range parts roll over,
                            // e.g. 0 days and 30 hours give 1 day 6 hours.
                            timeSpanValue = new TimeSpan(days, hours, minutes, seconds);
                        }
                    }
                }
            }
            m_Enabled = enabledValue;
            m_OfflineGracePeriod = timeSpanValue;
        }

        /// <summary>
        /// Loads the offline grace period data from the data server using the given key to load from.
        /// </summary>
        /// <param name="key">Key used fo load from the data server client.</param>
        private void LoadFromDataServerClient(string key)
        {
            // An empty key skips loading and leaves the defaults.
            if(!string.IsNullOrEmpty(key))
            {
                // The callback is registered here; the file returned now is loaded at once, and a
                // null file leaves the fields unchanged.
                var jsonFile = DataServerClient.Instance.GetJSONFileForKey(key, OnDataServerClientResponse);
                LoadFromJsonFile(jsonFile);
            }
        }

        private void LoadFromJsonFile(JSONFile jsonFile)
        {
            if(jsonFile != null)
            {
                GetOfflineGracePeriodData(jsonFile);
            }
        }

        #endregion DataLoading methods

        #region DataServerClient Callbacks

        private void OnDataServerClientResponse(DataServerRequest request)
        {
            // Errored, null or empty responses are ignored and the current values stay.
            if(request != null && !request.DidError && !string.IsNullOrEmpty(request.Data))
            {
                // The JSONFile is created as a ScriptableObject instance and filled from the
                // response text.
                var jsonFile = ScriptableObject.CreateInstance<JSONFile>();
                jsonFile.ParseFromString(request.Data);
                LoadFromJsonFile(jsonFile);
            }
        }

        #endregion DataServerClient Callbacks
    }
}
