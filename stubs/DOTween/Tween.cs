// Stands in for DOTween's core (DG.Tweening): Tween, Tweener, Sequence and the DOTween entry point.
// Every root tween is advanced each frame by a hidden DOTweenComponent on the engine's frame loop.
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public enum LoopType { Restart, Yoyo, Incremental }

    public abstract class Tween
    {
        public float timeScale = 1f;
        internal float duration, delay, delayLeft, position; // position: time past the delay, over all loops
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease;
        public bool active { get; internal set; } = true;
        public TweenCallback onComplete;
        internal bool playing = true, playPending = true, autoKill = true, started, complete, relative, speedBased, firing;
        internal Sequence parent;
        internal TweenCallback onStart, onPlay, onUpdate, onStepComplete, onKill;

        public bool isPlaying { get { return active && playing; } }
        internal float End { get { return loops < 0 ? float.PositiveInfinity : duration * loops; } }
        internal float Span { get { return delay + duration * Math.Max(1, loops); } }
        int Done(float p) { return p >= End ? loops : duration > 0 ? (int)(p / duration) : 0; }

        internal abstract void Startup();
        internal abstract void Render(float t, int loop); // t: time inside loop number loop

        // Eased progress (0..1 and beyond for overshooting eases) of time t inside loop number loop.
        internal float Progress(float t, int loop)
        {
            float p = duration > 0 ? t / duration : 1f;
            if (loopType == LoopType.Yoyo && loop % 2 == 1) p = 1f - p;
            return EaseCurve.Evaluate(ease, p);
        }

        // Root tweens: advances by one frame.
        internal void Update(float dt)
        {
            if (!active || !playing) return;
            dt *= timeScale;
            if (delayLeft > 0) { delayLeft -= dt; if (delayLeft > 0) return; dt = -delayLeft; delayLeft = 0; }
            if (!started) { started = true; Startup(); if (onStart != null) onStart(); }
            if (playPending) { playPending = false; if (onPlay != null) onPlay(); }
            Goto(position + dt, true);
        }

        // Moves to position pos (delay excluded), firing callbacks when fire is set.
        internal void Goto(float pos, bool fire)
        {
            if (!started) { started = true; Startup(); if (fire && onStart != null) onStart(); }
            pos = Mathf.Clamp(pos, 0, End);
            int before = Done(position), after = Done(pos);
            bool wasComplete = complete;
            complete = loops >= 0 && pos >= End;
            int loop = complete ? loops - 1 : after;
            firing = fire;
            for (int l = before; l < loop; l++) Render(duration, l);
            position = pos;
            Render(complete ? duration : pos - loop * duration, loop);
            if (!active) return;
            if (!fire) { if (complete) Finish(wasComplete, false); return; }
            if (onUpdate != null) onUpdate();
            if (!active) return;
            for (int l = before; l < after && onStepComplete != null; l++) onStepComplete();
            if (complete) Finish(wasComplete, true);
        }

        void Finish(bool wasComplete, bool fire)
        {
            if (wasComplete) return;
            if (parent == null) playing = false;
            if (fire && onComplete != null) onComplete();
            if (autoKill && parent == null) DoKill(false);
        }

        internal void DoKill(bool completeFirst)
        {
            if (!active || parent != null) return;
            if (completeFirst) DoComplete(true);
            if (!active) return;
            active = playing = false;
            if (onKill != null) onKill();
        }

        internal void DoComplete(bool withCallbacks)
        {
            if (!active || complete || loops < 0) return;
            delayLeft = 0;
            Goto(End, withCallbacks);
        }

        internal virtual void DoRewind(bool includeDelay)
        {
            if (started) Goto(0, false);
            complete = false;
            delayLeft = includeDelay ? delay : 0;
        }
    }

    public class Tweener : Tween
    {
        readonly Func<Tweener, Action<float>> init;
        Action<float> apply;
        internal PathOptions path;

        // init runs when the tween starts: it reads the start value and returns the setter of an eased progress.
        internal Tweener(Func<Tweener, Action<float>> init, float duration)
        {
            this.init = init;
            this.duration = duration;
            ease = Ease.OutQuad;
            DOTween.Add(this);
        }

        internal override void Startup() { apply = init(this); }

        internal override void Render(float t, int loop)
        {
            apply(Progress(t, loop) + (loopType == LoopType.Incremental ? loop : 0));
        }

        // Duration of a speed-based tween once its distance is known.
        internal void Measure(float distance)
        {
            if (speedBased && parent == null) duration = duration > 0 ? distance / duration : 0;
        }
    }

    public sealed class Sequence : Tween
    {
        sealed class Item { public float at; public Tween tween; public TweenCallback callback; }
        readonly List<Item> items = new List<Item>();
        float lastStart, local = -1;
        int lastLoop;

        public Sequence() { ease = Ease.Linear; DOTween.Add(this); }

        internal Sequence Add(float at, Tween t, TweenCallback cb)
        {
            if (t != null)
            {
                if (t.parent != null || !t.active) return this;
                t.parent = this;
                if (t.loops < 0) t.loops = 1;
                DOTween.tweens.Remove(t);
                duration = Math.Max(duration, at + t.Span);
                lastStart = at;
            }
            else duration = Math.Max(duration, at);
            items.Add(new Item { at = at, tween = t, callback = cb });
            return this;
        }
        internal void Interval(float d, bool prepend)
        {
            if (prepend) { foreach (var i in items) i.at += d; lastStart += d; }
            duration += d;
        }
        internal float LastStart { get { return lastStart; } }

        internal override void Startup()
        {
            var sorted = items.OrderBy(i => i.at).ToList();
            items.Clear();
            items.AddRange(sorted);
        }

        internal override void Render(float t, int loop)
        {
            if (loop != lastLoop)
            {
                bool back = loopType == LoopType.Yoyo && lastLoop % 2 == 1;
                Move(back ? 0 : duration);
                if (loopType != LoopType.Yoyo) { Move(0); local = -1; }
                lastLoop = loop;
            }
            Move(Mathf.Clamp(Progress(t, loop), 0, 1) * duration);
        }

        // Plays the children and callbacks on the timeline from the last local time to to.
        void Move(float to)
        {
            float from = local;
            local = to;
            bool forward = to >= from;
            for (int n = 0; n < items.Count; n++)
            {
                if (!active) return;
                var i = items[forward ? n : items.Count - 1 - n];
                if (i.callback != null) { if (forward && firing && from < i.at && i.at <= to) i.callback(); continue; }
                var c = i.tween;
                float ct = to - i.at - c.delay;
                if (!c.started && (ct < 0 || !forward)) continue;
                // At the sequence's end every child whose end lies there completes, though float may fall short of it.
                if (forward && to >= duration && !float.IsInfinity(c.End)) ct = c.End;
                ct = Mathf.Clamp(ct, 0, c.End);
                if (c.started && ct == c.position) continue;
                c.Goto(ct, forward && firing);
            }
        }

        internal override void DoRewind(bool includeDelay)
        {
            base.DoRewind(includeDelay);
            local = -1;
            lastLoop = 0;
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenComponent driver;

        internal static void Add(Tween t)
        {
            if (driver == null)
            {
                var go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                driver = go.AddComponent<DOTweenComponent>();
            }
            tweens.Add(t);
        }

        internal static void Update(float dt)
        {
            // As DOTween's safe mode does, a tween that throws is logged and dropped; the others go on.
            foreach (var t in tweens.ToArray())
                try { t.Update(dt); } catch (Exception e) { Debug.LogException(e); t.active = false; }
            tweens.RemoveAll(t => !t.active);
        }

        public static Sequence Sequence() { return new Sequence(); }

        internal static Tweener To<T>(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration)
        {
            return new Tweener(tw =>
            {
                T start = getter(), end = tw.relative ? Ops<T>.Add(start, endValue) : endValue;
                tw.Measure(Ops<T>.Distance(start, end));
                return k => setter(Ops<T>.Lerp(start, end, k));
            }, duration);
        }
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) { return To<float>(getter, setter, endValue, duration); }
        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration) { return To<Vector3>(getter, setter, endValue, duration); }
        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration) { return To<Color>(getter, setter, endValue, duration); }

        // Tweens a value of its own from startValue, handing each step to setter.
        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            float v = startValue;
            return To<float>(() => v, x => { v = x; setter(x); }, endValue, duration);
        }

        public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
        {
            return To<float>(() => getter().a, a => { var c = getter(); c.a = a; setter(c); }, endValue, duration);
        }
    }

    // Interpolation (exact at both ends), addition and distance of the value types that tweens move.
    internal static class Ops<T>
    {
        internal static Func<T, T, float, T> Lerp;
        internal static Func<T, T, T> Add;
        internal static Func<T, T, float> Distance;
        static Ops() { OpsTable.Register(); }
        internal static void Set(Func<T, T, float, T> lerp, Func<T, T, T> add, Func<T, T, float> distance) { Lerp = lerp; Add = add; Distance = distance; }
    }

    internal static class OpsTable
    {
        internal static void Register()
        {
            Ops<float>.Set((a, b, k) => a * (1 - k) + b * k, (a, b) => a + b, (a, b) => Math.Abs(b - a));
            Ops<Vector2>.Set((a, b, k) => a * (1 - k) + b * k, (a, b) => a + b, Vector2.Distance);
            Ops<Vector3>.Set((a, b, k) => a * (1 - k) + b * k, (a, b) => a + b, Vector3.Distance);
            Ops<Color>.Set((a, b, k) => a * (1 - k) + b * k, (a, b) => a + b, (a, b) => 0f);
        }
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T value);

    // The hidden object that runs the tweens on the frame loop.
    public class DOTweenComponent : MonoBehaviour
    {
        /// <summary>
        /// Every root tween advances here, in Update, on the scaled Time.deltaTime. DOTween can
        /// also run tweens in LateUpdate, in FixedUpdate or on unscaled time by their update type,
        /// and scales them all by DOTween.timeScale; this stub has neither.
        /// </summary>
        void Update() { DOTween.Update(Time.deltaTime); }
    }
}
