// Stand-in for DOTween Pro's DOTweenAnimation component: a tween set up in the Inspector, played by
// DORestart, DOPlayForward and DOPlayBackwards. No prefab here sets one up, so those calls do nothing.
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
        public override void DORestart()
        {
        }

        public override void DOPlayForward()
        {
        }

        public override void DOPlayBackwards()
        {
        }
    }
}
