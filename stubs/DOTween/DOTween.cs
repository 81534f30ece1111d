// Stand-in for DOTween (Demigiant): the DOTween static class and the tween manager. Tweens advance
// once per frame on the engine stand-in's player loop, by the scaled frame time (DOTween's default
// update type). As in DOTween's safe mode, a tween whose target was destroyed is killed without
// callbacks, and an error in one tween's callback does not stop the others.
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static Sequence Sequence()
        {
            return new Sequence();
        }

        /// <summary>Kills the tweens of that target without completing them; gives how many.</summary>
        public static int Kill(object targetOrId)
        {
            return TweenManager.KillTarget(targetOrId);
        }
    }

    internal static class TweenManager
    {
        static readonly List<Tween> tweens = new List<Tween>();

        static TweenManager()
        {
            EnginePlayer.Ticked += Update;
            EnginePlayer.Ended += tweens.Clear;
        }

        internal static void Add(Tween t)
        {
            t.createdFrame = Time.frameCount;
            tweens.Add(t);
        }

        internal static void Remove(Tween t)
        {
            tweens.Remove(t);
        }

        internal static void Kill(Tween t)
        {
            t.active = false;
            t.isPlaying = false;
            tweens.Remove(t);
            if (t is Sequence s) s.KillItems();
        }

        internal static int KillTarget(object target)
        {
            int killed = 0;
            foreach (var t in tweens.ToArray())
            {
                if (t.active && ReferenceEquals(t.target, target))
                {
                    Kill(t);
                    killed++;
                }
            }
            return killed;
        }

        static void Update(float deltaTime, float unscaledDeltaTime)
        {
            List<Exception> errors = null;
            foreach (var t in tweens.ToArray())
            {
                if (!t.active || !t.isPlaying || t.createdFrame == Time.frameCount) continue;
                if (t.TargetGone())
                {
                    Kill(t);
                    continue;
                }
                float step = deltaTime;
                if (t.elapsedDelay < t.delay)
                {
                    t.elapsedDelay += step;
                    if (t.elapsedDelay < t.delay) continue;
                    step = t.elapsedDelay - t.delay;
                    t.elapsedDelay = t.delay;
                }
                try
                {
                    t.Goto(t.elapsed + step, true);
                }
                catch (Exception e)
                {
                    (errors ?? (errors = new List<Exception>())).Add(e);
                }
                if (t.active && t.isComplete && t.autoKill) Kill(t);
            }
            if (errors != null)
            {
                if (errors.Count == 1) ExceptionDispatchInfo.Capture(errors[0]).Throw();
                throw new AggregateException(errors);
            }
        }
    }
}
