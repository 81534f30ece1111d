// Stand-in for DOTween (Demigiant): the DOxxx shortcuts on Transform (move, scale, rotate, punch),
// DOKill, and the module shortcut DOFade on SpriteRenderer. Each tween reads its start value when it
// starts playing, has the component it changes as its target, and ends exactly on the end value.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public enum RotateMode { Fast }

    public static partial class ShortcutExtensions
    {
        internal static Tweener To(object target, float duration, Func<Action<float>> setup)
        {
            return new Tweener { target = target, duration = duration, setup = setup };
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return To(target, duration, () =>
            {
                var start = target.position;
                return p => target.position = Vector3.LerpUnclamped(start, endValue, p);
            });
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return To(target, duration, () =>
            {
                var start = target.localPosition;
                return p => target.localPosition = Vector3.LerpUnclamped(start, endValue, p);
            });
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return To(target, duration, () =>
            {
                float start = target.localPosition.x;
                return p =>
                {
                    var v = target.localPosition;
                    v.x = start + (endValue - start) * p;
                    target.localPosition = v;
                };
            });
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return To(target, duration, () =>
            {
                var start = target.localScale;
                return p => target.localScale = Vector3.LerpUnclamped(start, endValue, p);
            });
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            return To(target, duration, () =>
            {
                float start = target.localScale.x;
                return p =>
                {
                    var v = target.localScale;
                    v.x = start + (endValue - start) * p;
                    target.localScale = v;
                };
            });
        }

        /// <summary>
        /// Fast mode takes the short way: an end angle past 360 is wrapped, and a turn of more than
        /// 180 degrees on an axis is shortened by one full turn (so a large negative target keeps all
        /// but one of its turns and ends on the same angle modulo 360).
        /// </summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return To(target, duration, () =>
            {
                var start = target.localEulerAngles;
                var change = new Vector3(Shortest(endValue.x, start.x), Shortest(endValue.y, start.y), Shortest(endValue.z, start.z));
                return p => target.localRotation = Quaternion.Euler(start + change * p);
            });
        }

        static float Shortest(float end, float start)
        {
            if (end > 360) end %= 360;
            float change = end - start;
            float abs = Math.Abs(change);
            if (abs > 180) change = change > 0 ? -(360 - abs) : 360 - abs;
            return change;
        }

        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            return Punch(target, () => target.localScale, v => target.localScale = v, punch, duration, vibrato, elasticity);
        }

        public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            return Punch(target, () => target.localPosition, v => target.localPosition = v, punch, duration, vibrato, elasticity);
        }

        /// <summary>
        /// DOTween's punch: vibrato * duration swings (at least 2), the first to the full punch, then
        /// alternating sides with falling strength (the back swings scaled by elasticity), ending on
        /// the start value; later swings last longer, and each swing eases OutQuad.
        /// </summary>
        static Tweener Punch(Transform target, Func<Vector3> get, Action<Vector3> set, Vector3 punch, float duration, int vibrato, float elasticity)
        {
            elasticity = Mathf.Clamp01(elasticity);
            int count = Math.Max(2, (int)(vibrato * duration));
            float strength = punch.magnitude;
            float decay = strength / count;
            var offsets = new Vector3[count];
            var times = new float[count];
            float sum = 0;
            for (int i = 0; i < count; i++)
            {
                times[i] = (i + 1f) / count;
                sum += times[i];
            }
            for (int i = 0; i < count; i++)
            {
                times[i] /= sum;
                if (i == count - 1) offsets[i] = Vector3.zero;
                else
                {
                    if (i == 0) offsets[i] = punch;
                    else if (i % 2 != 0) offsets[i] = -ClampMagnitude(punch, strength * elasticity);
                    else offsets[i] = ClampMagnitude(punch, strength);
                    strength -= decay;
                }
            }
            var t = To(target, duration, () =>
            {
                var start = get();
                return p =>
                {
                    float from = 0;
                    var previous = Vector3.zero;
                    for (int i = 0; i < count; i++)
                    {
                        if (p <= from + times[i] || i == count - 1)
                        {
                            float local = times[i] > 0 ? Mathf.Clamp01((p - from) / times[i]) : 1;
                            set(start + Vector3.LerpUnclamped(previous, offsets[i], Easing.Evaluate(Ease.OutQuad, local)));
                            return;
                        }
                        from += times[i];
                        previous = offsets[i];
                    }
                };
            });
            t.easeType = Ease.Linear;
            return t;
        }

        static Vector3 ClampMagnitude(Vector3 v, float max)
        {
            return v.magnitude > max ? v.normalized * max : v;
        }

        /// <summary>Kills the tweens whose target is this component, without completing them.</summary>
        public static int DOKill(this Component target)
        {
            return DOTween.Kill(target);
        }
    }

    public static class DOTweenModuleSprite
    {
        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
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
