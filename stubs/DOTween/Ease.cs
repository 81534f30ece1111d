// Stand-in for DOTween (Demigiant): the Ease enum, in DOTween's numeric order (the Inspector stores
// eases as ints), and the easing equations of the eases the game and these stand-ins name (Robert
// Penner's, with DOTween's default overshoot 1.70158). Unset and any other ease run OutQuad,
// DOTween's default.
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

        /// <summary>Eased progress for x = elapsed / duration in 0..1.</summary>
        public static float Evaluate(Ease ease, float x)
        {
            double t = x;
            switch (ease)
            {
                case Ease.Linear: return x;
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InOutSine: return (float)(-0.5 * (Math.Cos(Math.PI * t) - 1));
                case Ease.OutBack:
                    t -= 1;
                    return (float)(t * t * ((Overshoot + 1) * t + Overshoot) + 1);
                default: return (float)(1 - (1 - t) * (1 - t)); // OutQuad
            }
        }
    }
}
