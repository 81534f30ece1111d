// Stand-in for DOTween's UI module (DOTweenModuleUI): DOFade on CanvasGroup, Image and Text, which
// tweens the alpha alone (the colour's other channels are read at each step and kept).
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTweenModuleUI
    {
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return ShortcutExtensions.To(target, duration, () =>
            {
                float start = target.alpha;
                return p => target.alpha = start + (endValue - start) * p;
            });
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return FadeGraphic(target, endValue, duration);
        }

        public static Tweener DOFade(this Text target, float endValue, float duration)
        {
            return FadeGraphic(target, endValue, duration);
        }

        static Tweener FadeGraphic(Graphic target, float endValue, float duration)
        {
            return ShortcutExtensions.To(target, duration, () =>
            {
                float start = target.color.a;
                return p =>
                {
                    var c = target.color;
                    c.a = start + (endValue - start) * p;
                    target.color = c;
                };
            });
        }
    }
}
