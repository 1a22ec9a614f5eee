using System;
using UnityEngine;

namespace TelraTia.AgeGates
{
    /// <summary>
    /// Puts the age gate on screen from its prefab and reports whether it was passed. A gate that
    /// cannot be shown counts as failed, so nothing behind it opens.
    /// </summary>
    public class AgeGateBuilder
    {
        private const string PREFAB_PATH = "Prefabs/AgeGate/AgeGate";

        public event Action Succeeded;
        public event Action Failed;
        public event Action Cancelled;

        public void ShowAgeGate()
        {
            GameObject prefab = Resources.Load<GameObject>(PREFAB_PATH);
            AgeGate gate = prefab != null ? UnityEngine.Object.Instantiate(prefab).GetComponent<AgeGate>() : null;
            if (gate == null)
            {
                Debug.LogWarning("[AgeGate] No age gate to show: " + PREFAB_PATH);
                Failed?.Invoke();
                return;
            }
            gate.Completed += passed =>
            {
                if (passed)
                {
                    Succeeded?.Invoke();
                }
                else
                {
                    Failed?.Invoke();
                }
            };
            gate.Cancelled += () => Cancelled?.Invoke();
        }
    }

    /// <summary>The age gate on screen: its answer ends it, passed or not, or the player closes it.</summary>
    public class AgeGate : MonoBehaviour
    {
        public event Action<bool> Completed;
        public event Action Cancelled;

        public void Complete(bool passed)
        {
            Completed?.Invoke(passed);
            Destroy(gameObject);
        }

        public void Cancel()
        {
            Cancelled?.Invoke();
            Destroy(gameObject);
        }
    }
}
