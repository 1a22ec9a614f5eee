using System.Collections.Generic;
using UnityEngine;

namespace TelraTia.Patterns.Pooling
{
    /// <summary>
    /// Reuses instances of one prefab: Get hands out an inactive instance (made when none is
    /// left), Release deactivates it for the next Get, Clear destroys the instances kept.
    /// </summary>
    public class GameObjectPool : MonoBehaviour
    {
        [SerializeField]
        protected GameObject m_Prefab;

        private Stack<GameObject> m_Available = new Stack<GameObject>();

        /// <summary>
        /// Makes instances until the pool keeps the given count.
        /// </summary>
        public void Fill(int count)
        {
            while (m_Available.Count < count)
                Release(Instantiate(m_Prefab, transform));
        }

        public GameObject Get()
        {
            GameObject instance = m_Available.Count > 0 ? m_Available.Pop() : Instantiate(m_Prefab, transform);
            instance.SetActive(true);
            return instance;
        }

        public void Release(GameObject instance)
        {
            instance.SetActive(false);
            m_Available.Push(instance);
        }

        public void Clear()
        {
            while (m_Available.Count > 0)
                Destroy(m_Available.Pop());
        }
    }
}
