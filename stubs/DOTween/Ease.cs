// Stands in for DOTween's Ease enum and its easing equations (DG.Tweening.Ease).
using System;

namespace DG.Tweening
{
    // Value / 10 is the curve family, value % 10 the kind: 0 In, 1 Out, 2 InOut.
    public enum Ease
    {
        Unset = 0, Linear = 1, Flash = 2,
        InSine = 10, OutSine, InOutSine,
        InQuad = 20, OutQuad, InOutQuad,
        InCubic = 30, OutCubic, InOutCubic,
        InQuart = 40, OutQuart,
        InQuint = 50, OutQuint, InOutQuint,
        InExpo = 60, OutExpo, InOutExpo,
        InCirc = 70, OutCirc,
        InBack = 80, OutBack, InOutBack,
        InElastic = 90, OutElastic, InOutElastic,
        InBounce = 100, OutBounce, InOutBounce,
    }

    internal static class EaseCurve
    {
        const float Overshoot = 1.70158f;

        internal static float Evaluate(Ease ease, float t)
        {
            int family = (int)ease / 10;
            if (family == 0) return ease == Ease.Flash ? Flash(t) : ease == Ease.Unset ? Evaluate(Ease.OutQuad, t) : t;
            switch ((int)ease % 10)
            {
                case 0: return In(family, t);
                case 1: return 1 - In(family, 1 - t);
                default: return t < 0.5f ? In(family, 2 * t) / 2 : 1 - In(family, 2 - 2 * t) / 2;
            }
        }

        // The "In" form of each family; Out and InOut mirror it.
        static float In(int family, float t)
        {
            switch (family)
            {
                case 1: return 1 - (float)Math.Cos(t * Math.PI / 2);
                case 6: return t <= 0 ? 0 : (float)Math.Pow(2, 10 * t - 10);
                case 7: return 1 - (float)Math.Sqrt(Math.Max(0, 1 - t * t));
                case 8: return t * t * ((Overshoot + 1) * t - Overshoot);
                case 9: return t <= 0 || t >= 1 ? t : -(float)(Math.Pow(2, 10 * t - 10) * Math.Sin((t * 10 - 10.75) * 2 * Math.PI / 3));
                case 10: return 1 - OutBounce(1 - t);
                default: return (float)Math.Pow(t, family); // Quad 2 .. Quint 5
            }
        }

        static float OutBounce(float t)
        {
            const float n = 7.5625f, d = 2.75f;
            if (t < 1 / d) return n * t * t;
            if (t < 2 / d) return n * (t -= 1.5f / d) * t + 0.75f;
            if (t < 2.5f / d) return n * (t -= 2.25f / d) * t + 0.9375f;
            return n * (t -= 2.625f / d) * t + 0.984375f;
        }

        // Goes to the end while flashing back to the start once on the way.
        static float Flash(float t) { return t * Math.Abs((float)Math.Cos(Math.PI * t)); }
    }
}
