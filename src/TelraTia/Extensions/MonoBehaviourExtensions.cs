/*
 * Adds helpers to any MonoBehaviour: starting a coroutine that can be stopped and paused, and
 * looking up a component on ancestors only.
 */
using UnityEngine;
using System.Collections;

namespace TelraTia.Extensions
{
    public static class MonoBehaviourExtensions
    {
        public static StoppableCoroutine StartStoppableCoroutine(this MonoBehaviour self, IEnumerator enumerator, bool isPausable = true)
        {
            return new StoppableCoroutine(self, enumerator, isPausable);
        }

        /// <summary>
        /// The search starts at the parent, so the object itself is skipped; disabled matches are
        /// passed over while higher ancestors remain.
        /// </summary>
        public static T GetComponentInParent<T>(this MonoBehaviour self) where T : Component
        {
            Transform t = self.transform.parent;
            Object component = null;
            while (t != null && (component == null || (component != null && !((component as MonoBehaviour).enabled))))
            {
                component = t.GetComponent(typeof(T));
                t = t.parent;
            }
            return component as T;
        }
    }
}
