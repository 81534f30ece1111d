// Stand-in for DOTween Pro's DOTweenAnimation component: a tween set up in the Inspector (here the
// serialized fields below, for the move and scale kinds), made in Awake and played by DORestart,
// DOPlayForward and DOPlayBackwards. With no kind set it makes no tween and those calls do nothing.
using UnityEngine;

namespace DG.Tweening.Core
{
    public abstract class ABSAnimationComponent : MonoBehaviour
    {
        public abstract void DORestart();
        public abstract void DOPlayForward();
        public abstract void DOPlayBackwards();
    }
}

namespace DG.Tweening
{
    public class DOTweenAnimation : Core.ABSAnimationComponent
    {
        /// <summary>DOTween Pro's numbering, for the kinds this stand-in plays.</summary>
        public enum AnimationType { None = 0, Move = 1, LocalMove = 2, Scale = 5 }

        public AnimationType animationType;
        public float delay;
        public float duration = 1;
        public Ease easeType = Ease.OutQuad;
        public int loops = 1;
        public LoopType loopType;
        public bool autoPlay = true;
        public bool autoKill = true;
        public Vector3 endValueV3;

        Tween tween;

        void Awake()
        {
            switch (animationType)
            {
                case AnimationType.Move: tween = transform.DOMove(endValueV3, duration); break;
                case AnimationType.LocalMove: tween = transform.DOLocalMove(endValueV3, duration); break;
                case AnimationType.Scale: tween = transform.DOScale(endValueV3, duration); break;
                default: return;
            }
            tween.SetDelay(delay).SetEase(easeType).SetLoops(loops, loopType).SetAutoKill(autoKill);
            tween.isPlaying = autoPlay;
        }

        public override void DORestart()
        {
            tween?.Restart();
        }

        public override void DOPlayForward()
        {
            tween?.PlayForward();
        }

        public override void DOPlayBackwards()
        {
            tween?.PlayBackwards();
        }
    }
}
