// Stands in for UnityEngine.Gradient: colour and alpha keys blended over 0..1.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct GradientColorKey
    {
        public Color color; public float time;
        public GradientColorKey(Color col, float time) { color = col; this.time = time; }
    }
    [Serializable]
    public struct GradientAlphaKey
    {
        public float alpha; public float time;
        public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
    }

    [Serializable]
    public class Gradient
    {
        /// <summary>
        /// Keeps the given array; Unity copies keys on get and set.
        /// </summary>
        public GradientColorKey[] colorKeys { get; set; } = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        public GradientAlphaKey[] alphaKeys { get; set; } = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

        public Color Evaluate(float time)
        {
            var c = Blend(colorKeys, k => (Vector4)k.color, k => k.time, time);
            c.w = Blend(alphaKeys, k => new Vector4(k.alpha, 0, 0, 0), k => k.time, time).x;
            return c;
        }
        static Vector4 Blend<T>(T[] keys, Func<T, Vector4> value, Func<T, float> at, float t)
        {
            if (keys == null || keys.Length == 0) return Vector4.one;
            if (t <= at(keys[0])) return value(keys[0]);
            for (int i = 1; i < keys.Length; i++)
                if (t <= at(keys[i]))
                    return Vector4.Lerp(value(keys[i - 1]), value(keys[i]), Mathf.InverseLerp(at(keys[i - 1]), at(keys[i]), t));
            return value(keys[keys.Length - 1]);
        }
    }
}
