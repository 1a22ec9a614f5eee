// Stands in for UnityEngine.MonoBehaviour, coroutines and their yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (go == null || !go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            EngineLoop.coroutines.Add(co);
            co.Advance();
            return co;
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null && routine.owner == this) routine.Stop(); }
        public void StopAllCoroutines() { foreach (var co in EngineLoop.coroutines.ToArray()) if (co.owner == this) co.Stop(); }

    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal readonly IEnumerator Root;
        internal object wait;
        internal int waitFrame;
        internal float waitUntil;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; Root = routine; stack.Push(routine); }

        internal void Stop() { done = true; stack.Clear(); EngineLoop.coroutines.Remove(this); }

        // Runs the routine until its next yield. A nested routine that ends without yielding costs its parent a frame.
        internal void Advance()
        {
            IEnumerator fresh = null;
            while (!done)
            {
                if (owner.destroyed || !owner.gameObject.activeInHierarchy) { Stop(); return; }
                var top = stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Stop(); return; }
                // The step stopped its own coroutine (it destroyed or deactivated its object, or unloaded its scene).
                if (done) return;
                if (!moved)
                {
                    stack.Pop();
                    if (stack.Count == 0) { Stop(); return; }
                    if (top == fresh) { Wait(null); return; }
                    continue;
                }
                fresh = null;
                var y = top.Current;
                if (y is IEnumerator nested) { stack.Push(nested); fresh = nested; continue; }
                Wait(y);
                return;
            }
        }

        void Wait(object y)
        {
            wait = y;
            waitFrame = Time.frameCount;
            if (y is WaitForSeconds s) waitUntil = Time.time + s.seconds;
            if (y is WaitForSecondsRealtime r) waitUntil = Time.realtimeSinceStartup + r.seconds;
        }

        internal bool Ready(EngineLoop.Phase phase)
        {
            if (wait is WaitForEndOfFrame) return phase == EngineLoop.Phase.EndOfFrame;
            if (wait is WaitForFixedUpdate) return phase == EngineLoop.Phase.Fixed;
            if (phase != EngineLoop.Phase.Update || Time.frameCount <= waitFrame) return false;
            if (wait is WaitForSeconds) return Time.time >= waitUntil;
            if (wait is WaitForSecondsRealtime) return Time.realtimeSinceStartup >= waitUntil;
            if (wait is Coroutine c) return c.done;
            if (wait is AsyncOperation op) return op.isDone;
            return true;
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    /// <summary>
    /// Unity makes WaitForSecondsRealtime a CustomYieldInstruction, which is itself an enumerator.
    /// In this stub it is a plain YieldInstruction, and Coroutine.Wait and Ready check its deadline
    /// against Time.realtimeSinceStartup.
    /// </summary>
    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        bool finished;
        public bool isDone { get { return finished; } }
        /// <summary>
        /// In this stub the flag is only stored, and nothing in this class reads it. In Unity a
        /// scene load with it false halts at progress 0.9, and isDone stays false until it is set
        /// true.
        /// </summary>
        public bool allowSceneActivation { get; set; } = true;
        public event Action<AsyncOperation> completed;
        internal void Finish()
        {
            finished = true;
            completed?.Invoke(this);
        }
    }
}
