/*
 * Wraps an enumerator so Unity can run it as a coroutine that stops on request and holds still
 * while the pause manager is paused.
 */
using UnityEngine;
using System.Collections;

namespace TelraTia.Extensions
{
    public class StoppableCoroutine : IEnumerator
    {
        private bool m_Stop;
        private IEnumerator m_Enumerator;
        private bool m_IsPausable = true;

        public StoppableCoroutine(MonoBehaviour monoBehaviour, IEnumerator enumerator, bool isPausable = true)
        {
            m_Enumerator = enumerator;
            m_IsPausable = isPausable;
            // The constructor starts the coroutine on the given MonoBehaviour, so creating the
            // object is enough to run it.
            monoBehaviour.StartCoroutine(this);
        }

        public object Current
        {
            get { return m_Enumerator.Current; }
        }

        public bool MoveNext()
        {
            // While paused, a pausable coroutine reports itself alive without advancing the inner
            // enumerator; Stop takes effect at the next MoveNext.
            if (PauseManager.Instance.IsPaused && m_IsPausable)
                return !m_Stop;

            return !m_Stop && m_Enumerator.MoveNext();
        }

        public void Reset()
        {
            m_Enumerator.Reset();
        }

        public void Stop()
        {
            m_Stop = true;
        }
    }
}
