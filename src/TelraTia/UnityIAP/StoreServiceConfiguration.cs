/*
 * Base asset for the settings of one billing service; each subclass gives a display name and
 * reloads itself from a JSON configuration.
 */
using TelraTia.JsonUtilities;
using UnityEngine;

namespace TelraTia.UnityIAP
{
    /// <summary>Base of the settings of one billing service.</summary>
    public abstract class StoreServiceConfiguration : ScriptableObject
    {
        public abstract string DisplayName { get; }

        protected abstract void Reload(JSONFile configuration);

        protected class Keys
        {
        }

        protected class Defaults
        {
        }
    }
}
