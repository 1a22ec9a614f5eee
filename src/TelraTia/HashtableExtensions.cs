using System;
using System.Collections;

namespace TelraTia
{
    public static class HashtableExtensions
    {
        /// <summary>
        /// The value under the key converted to T (JSON numbers are doubles), or the default when
        /// the key is missing or null.
        /// </summary>
        public static T GetValue<T>(this Hashtable table, object key, T defaultValue)
        {
            object value = table[key];
            if (value == null)
                return defaultValue;
            if (value is T)
                return (T)value;
            return (T)Convert.ChangeType(value, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
