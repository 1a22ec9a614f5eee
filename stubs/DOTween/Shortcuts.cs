// Stands in for DOTween's ShortcutExtensions: the DO... tweens on Transform (move, scale, rotate,
// punch, shake, path, jump) and on materials and lights.
using System;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }
    public enum PathType { Linear, CatmullRom }
    /// <summary>
    /// DOTween's PathMode also has TopDown2D, which this stub leaves out, so only Full3D and
    /// Sidescroller2D can be chosen for orientation here.
    /// </summary>
    public enum PathMode { Ignore, Full3D, Sidescroller2D }
    /// <summary>
    /// Only X and Z are defined in this stub, so SetOptions can lock just those two axes; DOTween's
    /// AxisConstraint also has Y (4) and W (16).
    /// </summary>
    [Flags] public enum AxisConstraint { None = 0, X = 2, Z = 8 }

    public static class ShortcutExtensions
    {
        static readonly System.Random random = new System.Random();

        static Vector3 Snap(Vector3 v, bool snapping) { return snapping ? new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z)) : v; }

        static Tweener Move(Transform t, bool local, Vector3 end, float duration, bool snapping)
        {
            return DOTween.To<Vector3>(() => local ? t.localPosition : t.position,
                v => { if (local) t.localPosition = Snap(v, snapping); else t.position = Snap(v, snapping); }, end, duration);
        }
        static Tweener MoveAxis(Transform t, bool local, int axis, float end, float duration, bool snapping)
        {
            return DOTween.To<float>(() => (local ? t.localPosition : t.position)[axis], f =>
            {
                var p = local ? t.localPosition : t.position;
                p[axis] = snapping ? Mathf.Round(f) : f;
                if (local) t.localPosition = p; else t.position = p;
            }, end, duration);
        }
        static Tweener ScaleAxis(Transform t, int axis, float end, float duration)
        {
            return DOTween.To<float>(() => t.localScale[axis], f => { var s = t.localScale; s[axis] = f; t.localScale = s; }, end, duration);
        }

        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false) { return Move(t, false, endValue, duration, snapping); }
        public static Tweener DOMoveX(this Transform t, float endValue, float duration, bool snapping = false) { return MoveAxis(t, false, 0, endValue, duration, snapping); }
        public static Tweener DOMoveY(this Transform t, float endValue, float duration, bool snapping = false) { return MoveAxis(t, false, 1, endValue, duration, snapping); }
        public static Tweener DOMoveZ(this Transform t, float endValue, float duration, bool snapping = false) { return MoveAxis(t, false, 2, endValue, duration, snapping); }
        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration, bool snapping = false) { return Move(t, true, endValue, duration, snapping); }
        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration, bool snapping = false) { return MoveAxis(t, true, 0, endValue, duration, snapping); }
        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration, bool snapping = false) { return MoveAxis(t, true, 1, endValue, duration, snapping); }
        public static Tweener DOLocalMoveZ(this Transform t, float endValue, float duration, bool snapping = false) { return MoveAxis(t, true, 2, endValue, duration, snapping); }

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
        {
            return DOTween.To<Vector3>(() => t.localScale, v => t.localScale = v, endValue, duration);
        }
        public static Tweener DOScale(this Transform t, float endValue, float duration) { return t.DOScale(Vector3.one * endValue, duration); }
        public static Tweener DOScaleX(this Transform t, float endValue, float duration) { return ScaleAxis(t, 0, endValue, duration); }
        /// <summary>
        /// DOTween also offers DOScaleZ; this stub stops at the Y axis.
        /// </summary>
        public static Tweener DOScaleY(this Transform t, float endValue, float duration) { return ScaleAxis(t, 1, endValue, duration); }

        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) { return Rotate(t, false, endValue, duration, mode); }
        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) { return Rotate(t, true, endValue, duration, mode); }

        // Fast takes the shortest way, FastBeyond360 turns through the euler angles as given,
        // the AxisAdd modes add the angles around the local or world axes.
        static Tweener Rotate(Transform t, bool local, Vector3 end, float duration, RotateMode mode)
        {
            return new Tweener(tw =>
            {
                Quaternion q0 = local ? t.localRotation : t.rotation;
                Vector3 e0 = q0.eulerAngles, e1 = tw.relative && mode <= RotateMode.FastBeyond360 ? e0 + end : end;
                Quaternion q1 = Quaternion.Euler(e1);
                tw.Measure(mode == RotateMode.Fast ? Quaternion.Angle(q0, q1) : (e1 - (mode == RotateMode.FastBeyond360 ? e0 : Vector3.zero)).magnitude);
                return k =>
                {
                    Quaternion q = mode == RotateMode.Fast ? Quaternion.SlerpUnclamped(q0, q1, k)
                        : mode == RotateMode.FastBeyond360 ? Quaternion.Euler(Vector3.LerpUnclamped(e0, e1, k))
                        : mode == RotateMode.LocalAxisAdd ? q0 * Quaternion.Euler(end * k) : Quaternion.Euler(end * k) * q0;
                    if (local) t.localRotation = q; else t.rotation = q;
                };
            }, duration);
        }

        // A tween that adds offset(progress) to the start value of a vector property.
        static Tweener Offset(Func<Vector3> get, Action<Vector3> set, Func<float, Vector3> offset, float duration)
        {
            return new Tweener(tw => { Vector3 v0 = get(); return k => set(v0 + offset(k)); }, duration).SetEase(Ease.Linear);
        }

        // Swings along punch and back with shrinking amplitude; elasticity scales the swings past the start.
        static Func<float, Vector3> Punch(Vector3 punch, int vibrato, float elasticity)
        {
            return k =>
            {
                float s = Mathf.Sin(Mathf.Clamp01(k) * Mathf.PI * Math.Max(1, vibrato)) * (1 - Mathf.Clamp01(k));
                return punch * (s < 0 ? s * elasticity : s);
            };
        }
        public static Tweener DOPunchPosition(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1, bool snapping = false)
        {
            return Offset(() => t.localPosition, v => t.localPosition = Snap(v, snapping), Punch(punch, vibrato, elasticity), duration);
        }
        public static Tweener DOPunchScale(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            return Offset(() => t.localScale, v => t.localScale = v, Punch(punch, vibrato, elasticity), duration);
        }
        public static Tweener DOPunchRotation(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            return Offset(() => t.localEulerAngles, v => t.localRotation = Quaternion.Euler(v), Punch(punch, vibrato, elasticity), duration);
        }

        // Random points, one per vibration, alternating sides of strength and fading out if asked; ends back at the start.
        static Func<float, Vector3> Shake(float duration, Vector3 strength, int vibrato, float randomness, bool fadeOut)
        {
            int n = Math.Max(2, (int)(vibrato * duration));
            var points = new Vector3[n + 1];
            for (int i = 1; i < n; i++)
            {
                // Here randomness scales each axis of the strength: each component gets a jitter
                // in [-0.5, 0.5) times randomness/90, so the default 90 gives 0.5 to 1.5 of
                // strength per axis, and 0 gives exactly strength. In DOTween randomness is
                // instead an angle from 0 to 180 degrees by which each shake direction is turned
                // at random.
                Vector3 jitter = new Vector3((float)random.NextDouble() - .5f, (float)random.NextDouble() - .5f, (float)random.NextDouble() - .5f) * (randomness / 90f);
                points[i] = Vector3.Scale(strength, (Vector3.one + jitter) * (i % 2 == 0 ? 1 : -1)) * (fadeOut ? 1 - (float)i / n : 1);
            }
            return k =>
            {
                float f = Mathf.Clamp01(k) * n;
                int i = Math.Min((int)f, n - 1);
                return Vector3.LerpUnclamped(points[i], points[i + 1], f - i);
            };
        }
        public static Tweener DOShakePosition(this Transform t, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            return t.DOShakePosition(duration, Vector3.one * strength, vibrato, randomness, snapping, fadeOut);
        }
        public static Tweener DOShakePosition(this Transform t, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            return Offset(() => t.localPosition, v => t.localPosition = Snap(v, snapping), Shake(duration, strength, vibrato, randomness, fadeOut), duration);
        }
        public static Tweener DOShakeRotation(this Transform t, float duration, float strength = 90, int vibrato = 10, float randomness = 90, bool fadeOut = true)
        {
            return t.DOShakeRotation(duration, Vector3.one * strength, vibrato, randomness, fadeOut);
        }
        public static Tweener DOShakeRotation(this Transform t, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool fadeOut = true)
        {
            return Offset(() => t.localEulerAngles, v => t.localRotation = Quaternion.Euler(v), Shake(duration, strength, vibrato, randomness, fadeOut), duration);
        }
        public static Tweener DOShakeScale(this Transform t, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool fadeOut = true)
        {
            return t.DOShakeScale(duration, Vector3.one * strength, vibrato, randomness, fadeOut);
        }
        public static Tweener DOShakeScale(this Transform t, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool fadeOut = true)
        {
            return Offset(() => t.localScale, v => t.localScale = v, Shake(duration, strength, vibrato, randomness, fadeOut), duration);
        }

        // Hops numJumps times jumpPower high while moving to endValue; the jumps are a sequence, as callers expect.
        public static Sequence DOLocalJump(this Transform t, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            var hop = new Tweener(tw =>
            {
                Vector3 p0 = t.localPosition;
                return k =>
                {
                    float j = Mathf.Clamp01(k) * Math.Max(1, numJumps);
                    j -= Mathf.Floor(j);
                    t.localPosition = Snap(Vector3.LerpUnclamped(p0, endValue, k) + Vector3.up * (jumpPower * 4 * j * (1 - j)), snapping);
                };
            }, duration).SetEase(Ease.Linear);
            return DOTween.Sequence().Append(hop);
        }

        /// <summary>
        /// The color argument is ignored in this stub; in DOTween it sets the colour of the path
        /// gizmo drawn in the editor's Scene view.
        /// </summary>
        public static Tweener DOPath(this Transform t, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? color = null)
        {
            return Path(t, false, path, duration, pathType, pathMode, resolution);
        }
        /// <summary>
        /// As in DOPath, color is not used here.
        /// </summary>
        public static Tweener DOLocalPath(this Transform t, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? color = null)
        {
            return Path(t, true, path, duration, pathType, pathMode, resolution);
        }

        // Moves at constant speed along the waypoints (from the current position), smoothed by
        // Catmull-Rom if asked, facing ahead along the path once SetLookAt is set.
        static Tweener Path(Transform t, bool local, Vector3[] waypoints, float duration, PathType type, PathMode mode, int resolution)
        {
            var o = new PathOptions();
            var tween = new Tweener(tw =>
            {
                Vector3 p0 = local ? t.localPosition : t.position;
                var pts = new Vector3[waypoints.Length + 1];
                pts[0] = p0;
                for (int i = 0; i < waypoints.Length; i++) pts[i + 1] = tw.relative ? p0 + waypoints[i] : waypoints[i];
                int steps = type == PathType.CatmullRom ? Math.Max(1, resolution) : 1;
                var samples = new Vector3[(pts.Length - 1) * steps + 1];
                for (int i = 0; i < pts.Length - 1; i++)
                    for (int s = 0; s < steps; s++)
                        samples[i * steps + s] = CatmullRom(pts[Math.Max(0, i - 1)], pts[i], pts[i + 1], pts[Math.Min(pts.Length - 1, i + 2)], (float)s / steps);
                samples[samples.Length - 1] = pts[pts.Length - 1];
                var lengths = new float[samples.Length];
                for (int i = 1; i < samples.Length; i++) lengths[i] = lengths[i - 1] + Vector3.Distance(samples[i - 1], samples[i]);
                float total = lengths[lengths.Length - 1];
                tw.Measure(total);
                Func<float, Vector3> at = k =>
                {
                    float d = Mathf.Clamp01(k) * total;
                    int i = 1;
                    while (i < lengths.Length - 1 && lengths[i] < d) i++;
                    float seg = lengths[i] - lengths[i - 1];
                    return Vector3.LerpUnclamped(samples[i - 1], samples[i], seg > 0 ? (d - lengths[i - 1]) / seg : 1);
                };
                return k =>
                {
                    Vector3 p = at(k), cur = local ? t.localPosition : t.position;
                    if ((o.lockPosition & AxisConstraint.X) != 0) p.x = cur.x;
                    if ((o.lockPosition & AxisConstraint.Z) != 0) p.z = cur.z;
                    if (local) t.localPosition = p; else t.position = p;
                    if (o.lookAhead < 0 || mode == PathMode.Ignore) return;
                    Vector3 dir = at(Mathf.Min(k + o.lookAhead, 1)) - p;
                    if (k + o.lookAhead > 1) dir = p - at(k - o.lookAhead);
                    if (mode == PathMode.Sidescroller2D) dir.z = 0;
                    if (dir.sqrMagnitude < 1e-10f) return;
                    Vector3 e = (Quaternion.LookRotation(dir) * Quaternion.Inverse(Quaternion.LookRotation(o.forward))).eulerAngles;
                    if ((o.lockRotation & AxisConstraint.X) != 0) e.x = 0;
                    if ((o.lockRotation & AxisConstraint.Z) != 0) e.z = 0;
                    if (local) t.localRotation = Quaternion.Euler(e); else t.rotation = Quaternion.Euler(e);
                };
            }, duration);
            tween.path = o;
            return tween;
        }

        public static Tweener DOColor(this Material m, Color endValue, float duration) { return m.DOColor(endValue, "_Color", duration); }
        public static Tweener DOColor(this Material m, Color endValue, string property, float duration)
        {
            return DOTween.To<Color>(() => m.GetColor(property), c => m.SetColor(property, c), endValue, duration);
        }
        public static Tweener DOFade(this Material m, float endValue, float duration) { return m.DOFade(endValue, "_Color", duration); }
        public static Tweener DOFade(this Material m, float endValue, string property, float duration)
        {
            return DOTween.ToAlpha(() => m.GetColor(property), c => m.SetColor(property, c), endValue, duration);
        }
        public static Tweener DOFloat(this Material m, float endValue, string property, float duration)
        {
            return DOTween.To<float>(() => m.GetFloat(property), f => m.SetFloat(property, f), endValue, duration);
        }
        public static Tweener DOOffset(this Material m, Vector2 endValue, float duration) { return m.DOOffset(endValue, "_MainTex", duration); }
        public static Tweener DOOffset(this Material m, Vector2 endValue, string property, float duration)
        {
            return DOTween.To<Vector2>(() => m.GetTextureOffset(property), v => m.SetTextureOffset(property, v), endValue, duration);
        }
        public static Tweener DOShadowStrength(this Light l, float endValue, float duration)
        {
            return DOTween.To<float>(() => l.shadowStrength, f => l.shadowStrength = f, endValue, duration);
        }

        static Vector3 CatmullRom(Vector3 a, Vector3 b, Vector3 c, Vector3 d, float s)
        {
            return 0.5f * (2 * b + (c - a) * s + (2 * a - 5 * b + 4 * c - d) * (s * s) + (3 * b - a - 3 * c + d) * (s * s * s));
        }
    }

    public static class PathTweenExtensions
    {
        /// <summary>
        /// On a tween that is not a path tween this stub returns it unchanged; in DOTween this
        /// overload is declared only for path tweens, so such a call does not compile, and a
        /// further overload takes a closePath flag, which this stub does not offer.
        /// </summary>
        public static Tweener SetOptions(this Tweener t, AxisConstraint lockPosition, AxisConstraint lockRotation = AxisConstraint.None)
        {
            if (t.path != null) { t.path.lockPosition = lockPosition; t.path.lockRotation = lockRotation; }
            return t;
        }
        /// <summary>
        /// DOTween's SetLookAt also takes an optional up vector for the look rotation; this stub
        /// has only lookAhead and the forward direction, and, like SetOptions here, does nothing on
        /// a tween that is not a path tween.
        /// </summary>
        public static Tweener SetLookAt(this Tweener t, float lookAhead, Vector3? forwardDirection = null)
        {
            if (t.path != null) { t.path.lookAhead = lookAhead; t.path.forward = forwardDirection ?? Vector3.forward; }
            return t;
        }
    }
}

namespace DG.Tweening.Plugins.Options
{
    // Settings of a path tween.
    public class PathOptions
    {
        internal float lookAhead = -1;
        internal Vector3 forward = Vector3.forward;
        internal AxisConstraint lockPosition, lockRotation;
    }
}
