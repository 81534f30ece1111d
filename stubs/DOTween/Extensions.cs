// Stand-in for DOTween (Demigiant): the settings, control and sequence methods the game chains on
// tweens (TweenSettingsExtensions, TweenExtensions), with DOTween's meaning: Complete() jumps to the
// end without firing a sequence's callbacks, Kill() never completes, Restart() rewinds and plays.
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.easeType = ease;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween
        {
            t.autoKill = autoKillOnCompletion;
            return t;
        }

        /// <summary>The duration given becomes a speed (units per second); the path tween turns it into a time when it starts.</summary>
        public static T SetSpeedBased<T>(this T t) where T : Tween
        {
            t.isSpeedBased = true;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            s.AppendTween(t);
            return s;
        }

        public static Sequence Join(this Sequence s, Tween t)
        {
            s.JoinTween(t);
            return s;
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            s.AddCallback(callback);
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            s.AddInterval(interval);
            return s;
        }
    }

    public static class TweenExtensions
    {
        /// <summary>Rewinds (delay included) and plays again; a killed tween is left alone.</summary>
        public static void Restart(this Tween t)
        {
            if (!t.active) return;
            t.Rewind();
            t.elapsedDelay = 0;
            t.isPlaying = true;
        }

        public static void Kill(this Tween t)
        {
            if (t.active) TweenManager.Kill(t);
        }

        public static void PlayForward(this Tween t)
        {
            if (!t.active) return;
            if (!t.isComplete) t.isPlaying = true;
        }

        public static bool IsPlaying(this Tween t)
        {
            return t.active && t.isPlaying;
        }

        /// <summary>Jumps to the end (a sequence's callbacks are skipped) and fires OnComplete; endless loops can't complete.</summary>
        public static void Complete(this Tween t)
        {
            if (!t.active || t.loops < 0) return;
            t.Goto(t.FullDuration, false);
            if (t.autoKill) TweenManager.Kill(t);
        }
    }
}
