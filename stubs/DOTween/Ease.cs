// Stand-in for DOTween (Demigiant): the Ease enum, in DOTween's numeric order (the Inspector stores
// eases as ints), and the easing equations (Robert Penner's, with DOTween's default overshoot
// 1.70158 and period 0.3 of the duration). Unset, like DOTween's fallback, eases OutQuad.
using System;

namespace DG.Tweening
{
    public enum Ease
    {
        Unset, Linear,
        InSine, OutSine, InOutSine,
        InQuad, OutQuad, InOutQuad,
        InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart,
        InQuint, OutQuint, InOutQuint,
        InExpo, OutExpo, InOutExpo,
        InCirc, OutCirc, InOutCirc,
        InElastic, OutElastic, InOutElastic,
        InBack, OutBack, InOutBack,
        InBounce, OutBounce, InOutBounce,
        Flash, InFlash, OutFlash, InOutFlash,
        INTERNAL_Zero, INTERNAL_Custom
    }

    internal static class Easing
    {
        const float Overshoot = 1.70158f;
        const double HalfPi = Math.PI / 2, TwoPi = Math.PI * 2;

        /// <summary>Eased progress for x = elapsed / duration in 0..1.</summary>
        public static float Evaluate(Ease ease, float x)
        {
            double t = x;
            switch (ease)
            {
                case Ease.Linear: return x;
                case Ease.InSine: return (float)(1 - Math.Cos(t * HalfPi));
                case Ease.OutSine: return (float)Math.Sin(t * HalfPi);
                case Ease.InOutSine: return (float)(-0.5 * (Math.Cos(Math.PI * t) - 1));
                case Ease.InQuad: return (float)(t * t);
                case Ease.InOutQuad: return (float)(t < 0.5 ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t));
                case Ease.InCubic: return (float)(t * t * t);
                case Ease.OutCubic: return (float)(1 - Math.Pow(1 - t, 3));
                case Ease.InOutCubic: return (float)(t < 0.5 ? 4 * t * t * t : 1 - Math.Pow(2 - 2 * t, 3) / 2);
                case Ease.InQuart: return (float)Math.Pow(t, 4);
                case Ease.OutQuart: return (float)(1 - Math.Pow(1 - t, 4));
                case Ease.InOutQuart: return (float)(t < 0.5 ? 8 * Math.Pow(t, 4) : 1 - Math.Pow(2 - 2 * t, 4) / 2);
                case Ease.InQuint: return (float)Math.Pow(t, 5);
                case Ease.OutQuint: return (float)(1 - Math.Pow(1 - t, 5));
                case Ease.InOutQuint: return (float)(t < 0.5 ? 16 * Math.Pow(t, 5) : 1 - Math.Pow(2 - 2 * t, 5) / 2);
                case Ease.InExpo: return t <= 0 ? 0 : (float)Math.Pow(2, 10 * (t - 1));
                case Ease.OutExpo: return t >= 1 ? 1 : (float)(1 - Math.Pow(2, -10 * t));
                case Ease.InOutExpo:
                    if (t <= 0 || t >= 1) return x;
                    return (float)(t < 0.5 ? Math.Pow(2, 20 * t - 10) / 2 : (2 - Math.Pow(2, -20 * t + 10)) / 2);
                case Ease.InCirc: return (float)(1 - Math.Sqrt(1 - t * t));
                case Ease.OutCirc: return (float)Math.Sqrt(1 - (t - 1) * (t - 1));
                case Ease.InOutCirc:
                    return (float)(t < 0.5 ? (1 - Math.Sqrt(1 - 4 * t * t)) / 2 : (Math.Sqrt(1 - Math.Pow(2 - 2 * t, 2)) + 1) / 2);
                case Ease.InElastic:
                    if (t <= 0 || t >= 1) return x;
                    {
                        double s = 0.3 / TwoPi * Math.Asin(1 / Overshoot);
                        return (float)(-Overshoot * Math.Pow(2, 10 * (t - 1)) * Math.Sin((t - 1 - s) * TwoPi / 0.3));
                    }
                case Ease.OutElastic: return Elastic(t, 0.3);
                case Ease.InOutElastic:
                    return t < 0.5 ? (1 - Elastic(1 - 2 * t, 0.45)) / 2 : (1 + Elastic(2 * t - 1, 0.45)) / 2;
                case Ease.InBack: return (float)(t * t * ((Overshoot + 1) * t - Overshoot));
                case Ease.OutBack:
                    t -= 1;
                    return (float)(t * t * ((Overshoot + 1) * t + Overshoot) + 1);
                case Ease.InOutBack:
                    {
                        double s = Overshoot * 1.525;
                        return (float)(t < 0.5
                            ? Math.Pow(2 * t, 2) * ((s + 1) * 2 * t - s) / 2
                            : (Math.Pow(2 * t - 2, 2) * ((s + 1) * (2 * t - 2) + s) + 2) / 2);
                    }
                case Ease.InBounce: return 1 - Bounce(1 - t);
                case Ease.OutBounce: return Bounce(t);
                case Ease.InOutBounce: return (float)(t < 0.5 ? (1 - Bounce(1 - 2 * t)) / 2 : (1 + Bounce(2 * t - 1)) / 2);
                case Ease.INTERNAL_Zero: return 1;
                // The Flash eases and custom curves are named by nothing in the game; they run linear here.
                case Ease.Flash:
                case Ease.InFlash:
                case Ease.OutFlash:
                case Ease.InOutFlash:
                case Ease.INTERNAL_Custom: return x;
                default: return (float)(1 - (1 - t) * (1 - t)); // OutQuad, DOTween's default
            }
        }

        static float Elastic(double t, double period)
        {
            if (t <= 0 || t >= 1) return (float)t;
            double s = period / TwoPi * Math.Asin(1 / Overshoot);
            return (float)(Overshoot * Math.Pow(2, -10 * t) * Math.Sin((t - s) * TwoPi / period) + 1);
        }

        static float Bounce(double t)
        {
            if (t < 1 / 2.75) return (float)(7.5625 * t * t);
            if (t < 2 / 2.75) { t -= 1.5 / 2.75; return (float)(7.5625 * t * t + 0.75); }
            if (t < 2.5 / 2.75) { t -= 2.25 / 2.75; return (float)(7.5625 * t * t + 0.9375); }
            t -= 2.625 / 2.75;
            return (float)(7.5625 * t * t + 0.984375);
        }
    }
}
