// Stands in for DOTween's TweenSettingsExtensions (settings, callbacks, sequence building) and
// TweenExtensions (control: Play, Pause, Restart, Rewind, Complete, Kill and queries).
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        /// <summary>
        /// DOTween also has SetEase overloads that take an overshoot, an amplitude and period, or
        /// an AnimationCurve; this stub offers only the plain Ease form.
        /// </summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { return t.SetLoops(loops, t.loopType); }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (!t.started) { t.loops = loops == 0 ? 1 : loops; t.loopType = loopType; }
            return t;
        }
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (!t.started) t.delay = t.delayLeft = delay;
            return t;
        }
        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween { t.relative = isRelative; return t; }
        public static T SetSpeedBased<T>(this T t, bool isSpeedBased = true) where T : Tween { t.speedBased = isSpeedBased; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween { t.autoKill = autoKillOnCompletion; return t; }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
        public static T OnPlay<T>(this T t, TweenCallback action) where T : Tween { t.onPlay = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween { t.onStepComplete = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween { t.onKill = action; return t; }

        public static Sequence Append(this Sequence s, Tween t) { return s.Add(s.duration, t, null); }
        public static Sequence Join(this Sequence s, Tween t) { return s.Add(s.LastStart, t, null); }
        public static Sequence Insert(this Sequence s, float atPosition, Tween t) { return s.Add(atPosition, t, null); }
        public static Sequence AppendCallback(this Sequence s, TweenCallback callback) { return s.Add(s.duration, null, callback); }
        public static Sequence InsertCallback(this Sequence s, float atPosition, TweenCallback callback) { return s.Add(atPosition, null, callback); }
        public static Sequence AppendInterval(this Sequence s, float interval) { s.Interval(interval, false); return s; }
        public static Sequence PrependInterval(this Sequence s, float interval) { s.Interval(interval, true); return s; }
    }

    public static class TweenExtensions
    {
        public static T Play<T>(this T t) where T : Tween
        {
            if (t != null && t.active && !t.playing && !t.complete) t.playing = t.playPending = true;
            return t;
        }
        public static T Pause<T>(this T t) where T : Tween
        {
            if (t != null && t.active) t.playing = false;
            return t;
        }
        /// <summary>
        /// DOTween's Restart also takes a changeDelayTo argument that sets a new delay before
        /// playing again; this stub has only includeDelay.
        /// </summary>
        public static void Restart(this Tween t, bool includeDelay = true)
        {
            if (t == null || !t.active || t.parent != null) return;
            t.DoRewind(includeDelay);
            t.playing = t.playPending = true;
        }
        public static void Rewind(this Tween t, bool includeDelay = true)
        {
            if (t == null || !t.active || t.parent != null) return;
            t.DoRewind(includeDelay);
            t.playing = false;
        }
        // withCallbacks false jumps to the end without firing OnComplete or the sequence's callbacks.
        public static void Complete(this Tween t, bool withCallbacks = true) { if (t != null) t.DoComplete(withCallbacks); }
        public static void Kill(this Tween t, bool complete = false) { if (t != null) t.DoKill(complete); }

        public static bool IsActive(this Tween t) { return t != null && t.active; }
        public static bool IsPlaying(this Tween t) { return t != null && t.isPlaying; }
        public static float Elapsed(this Tween t, bool includeLoops = true)
        {
            if (t == null) return 0;
            return includeLoops || t.duration <= 0 ? t.position : t.position - t.duration * Mathf.Floor(t.position / t.duration);
        }
    }
}
