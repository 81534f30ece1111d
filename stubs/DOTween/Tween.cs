// Stand-in for DOTween (Demigiant): Tween, Tweener, TweenerCore and Sequence. A tween plays over its
// duration (loops included) from the frame after it is made, as DOTween's autoplay does; reaching
// the end fires OnComplete, then an autoKill tween is killed. A Sequence drives the tweens put into
// it on one timeline and fires its AppendCallbacks as the timeline passes them.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);

    public enum LoopType { Restart, Yoyo }

    public abstract class Tween
    {
        public TweenCallback onComplete;
        public TweenCallback<int> onWaypointChange;

        internal object target;
        internal float delay;
        internal float duration;
        internal int loops = 1;                 // -1: forever
        internal LoopType loopType;
        internal Ease easeType = Ease.OutQuad;
        internal bool autoKill = true;
        internal bool isSpeedBased;

        internal bool active = true;
        internal bool isPlaying = true;
        internal bool isComplete;
        internal bool startupDone;
        internal int createdFrame;
        internal float elapsedDelay;
        internal float elapsed;                 // time played, loops included

        internal Tween()
        {
            TweenManager.Add(this);
        }

        internal float FullDuration
        {
            get { return loops < 0 ? float.PositiveInfinity : duration * loops; }
        }

        internal virtual void Startup()
        {
            startupDone = true;
        }

        /// <summary>Shows the state at time `to`, having been at time `from`.</summary>
        internal abstract void Render(float from, float to, bool callbacks);

        /// <summary>Back to the start values, without callbacks.</summary>
        internal abstract void Rewind();

        internal virtual bool TargetGone()
        {
            return target is UnityEngine.Object o && !o;
        }

        /// <summary>Moves to the given time; reaching the end stops the tween and fires OnComplete (unless it was killed meanwhile).</summary>
        internal void Goto(float to, bool callbacks)
        {
            if (!startupDone) Startup();
            to = Math.Max(0, Math.Min(to, FullDuration));
            float from = elapsed;
            elapsed = to;
            bool wasComplete = isComplete;
            isComplete = to >= FullDuration;
            Render(from, to, callbacks);
            if (!active) return;                // killed by one of its own callbacks
            if (isComplete && !wasComplete)
            {
                isPlaying = false;
                onComplete?.Invoke();
            }
        }
    }

    public class Tweener : Tween
    {
        internal Func<Action<float>> setup;     // at startup: reads the start value, gives the setter of eased progress
        Action<float> apply;

        internal Tweener() { }

        internal override void Startup()
        {
            base.Startup();
            apply = setup();
        }

        internal override void Render(float from, float to, bool callbacks)
        {
            int loop;
            float pos;
            if (to >= FullDuration) { loop = loops; pos = duration; }
            else { loop = (int)(to / duration); pos = to - loop * duration; }
            bool inverse = loopType == LoopType.Yoyo && (pos < duration ? loop % 2 != 0 : loop % 2 == 0);
            if (inverse) pos = duration - pos;
            apply(duration > 0 ? Easing.Evaluate(easeType, pos / duration) : 1);
        }

        internal override void Rewind()
        {
            if (startupDone) Render(elapsed, 0, false);
            elapsed = 0;
            isComplete = false;
        }
    }

    public sealed class Sequence : Tween
    {
        struct Item
        {
            public float at;
            public Tween tween;
            public TweenCallback callback;
        }

        readonly List<Item> items = new List<Item>();
        float lastInsert;
        bool cycleStarted;

        internal Sequence()
        {
            easeType = Ease.Linear;
        }

        /// <summary>As in DOTween, a tween put into a sequence loses its delay and autoKill, and cannot loop forever.</summary>
        internal void Insert(float at, Tween t)
        {
            TweenManager.Remove(t);
            t.delay = 0;
            t.autoKill = false;
            if (t.loops < 0) t.loops = 1;
            items.Add(new Item { at = at, tween = t });
            lastInsert = at;
            duration = Math.Max(duration, at + t.FullDuration);
        }

        internal void AppendTween(Tween t)
        {
            Insert(duration, t);
        }

        internal void JoinTween(Tween t)
        {
            Insert(lastInsert, t);
        }

        internal void AddCallback(TweenCallback callback)
        {
            items.Add(new Item { at = duration, callback = callback });
        }

        internal void AddInterval(float interval)
        {
            duration += interval;
        }

        internal override bool TargetGone()
        {
            foreach (var item in items)
                if (item.tween != null && item.tween.TargetGone()) return true;
            return false;
        }

        int LoopAt(float time)
        {
            return time >= FullDuration ? loops - 1 : (int)(time / duration);
        }

        internal override void Render(float from, float to, bool callbacks)
        {
            if (duration <= 0)
            {
                Cycle(0, 0, callbacks);
                return;
            }
            int fromLoop = LoopAt(from), toLoop = LoopAt(to);
            float pos = from - fromLoop * duration;
            for (int loop = fromLoop; active; loop++)
            {
                if (loop >= toLoop)
                {
                    Cycle(pos, to - toLoop * duration, callbacks);
                    break;
                }
                Cycle(pos, duration, callbacks);
                RewindItems();
                pos = 0;
            }
        }

        /// <summary>Plays one pass of the timeline from a to b; callbacks at the start fire once per pass.</summary>
        void Cycle(float a, float b, bool callbacks)
        {
            bool fresh = !cycleStarted;
            cycleStarted = true;
            for (int i = 0; i < items.Count && active; i++)
            {
                var item = items[i];
                if (item.callback != null)
                {
                    if (callbacks && item.at <= b && (item.at > a || fresh && item.at >= a)) item.callback();
                    continue;
                }
                var t = item.tween;
                if (b < item.at || a > item.at + t.FullDuration) continue;
                t.Goto(b - item.at, callbacks);
            }
        }

        void RewindItems()
        {
            for (int i = items.Count - 1; i >= 0; i--)
                if (items[i].tween != null && items[i].tween.startupDone) items[i].tween.Rewind();
            cycleStarted = false;
        }

        internal override void Rewind()
        {
            RewindItems();
            elapsed = 0;
            isComplete = false;
        }

        internal void KillItems()
        {
            foreach (var item in items)
                if (item.tween != null) TweenManager.Kill(item.tween);
        }
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>A tweener with its getter and setter; the game replaces the setter of a path tween.</summary>
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        public DOGetter<T1> getter;
        public DOSetter<T1> setter;

        internal TweenerCore() { }
    }
}
