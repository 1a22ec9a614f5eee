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

    /// <summary>
    /// The age gate on screen. It poses its own question, the product of two numbers, and checks the
    /// player's answer: a right one passes it, a wrong one fails it; closing it cancels.
    /// </summary>
    public class AgeGate : MonoBehaviour
    {
        private const int MIN_FACTOR = 6;
        private const int MAX_FACTOR = 10;

        private int m_FirstFactor;
        private int m_SecondFactor;

        public event Action<bool> Completed;
        public event Action Cancelled;

        public int FirstFactor { get { return m_FirstFactor; } }
        public int SecondFactor { get { return m_SecondFactor; } }

        protected void Awake()
        {
            m_FirstFactor = UnityEngine.Random.Range(MIN_FACTOR, MAX_FACTOR);
            m_SecondFactor = UnityEngine.Random.Range(MIN_FACTOR, MAX_FACTOR);
        }

        public void Answer(int answer)
        {
            Complete(answer == m_FirstFactor * m_SecondFactor);
        }

        private void Complete(bool passed)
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
