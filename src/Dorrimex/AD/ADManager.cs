/*
 * Wraps one ad client behind the static Instance that Init creates, so Init must run before any
 * other call. Each show method stores a one-shot callback. Client events arrive at OnADEvent,
 * which raises load, open and close as C# events and hands each show's result to its stored
 * callback.
 */
using System;

namespace Dorrimex.AD
{
    /// <summary>
    /// Drives the ad client (AD.ADMobClient). Its events, which the client raises on the main
    /// thread, become this manager's events and the result of the current show: a rewarded video
    /// reports true on close only if the reward was earned.
    /// </summary>
    public class ADManager
    {
        public static ADManager Instance { get; private set; }

        public event Action OnRewardedVideoClosed;
        public event Action<bool> OnRewardedVideoLoaded;
        public event Action OnRewardedVideoShowed;

        readonly ADClient client = new global::AD.ADMobClient();
        Action<bool> onRewardDone;
        Action<bool> onInterstitialDone;
        /// <summary>
        /// Set only by the earned-reward event, and reset at each show and each finish, so a reward
        /// from an earlier video never carries into the next one.
        /// </summary>
        bool rewardEarned;

        public static void Init()
        {
            Instance = new ADManager();
            Instance.client.callBack += Instance.OnADEvent;
            Instance.client.Init();
        }

        public bool IsRewardedVideoReady()
        {
            return client.IsRewardVideoReady();
        }

        public void ShowRewardedVideo(Action<bool> onDone)
        {
            // Replaces any pending callback, so only the latest show gets a result.
            onRewardDone = onDone;
            rewardEarned = false;
            client.ShowRewardedVideo();
        }

        public bool IsInterstitialReady()
        {
            return client.IsInterstitialReady();
        }

        public void ShowInterstitial(Action<bool> onDone)
        {
            onInterstitialDone = onDone;
            client.ShowInterstitialAd();
        }

        void OnADEvent(ADEvent adEvent)
        {
            switch (adEvent)
            {
                case ADEvent.OnRewardVideoLoadFinish:
                    OnRewardedVideoLoaded?.Invoke(true);
                    break;
                case ADEvent.OnRewardVideoLoadFail:
                    OnRewardedVideoLoaded?.Invoke(false);
                    break;
                case ADEvent.OnRewardVideoOpen:
                    OnRewardedVideoShowed?.Invoke();
                    break;
                case ADEvent.OnUserEarnedReward:
                    rewardEarned = true;
                    break;
                case ADEvent.OnRewardVideoClose:
                    OnRewardedVideoClosed?.Invoke();
                    // Closed listeners run first, then the callback gets whether the reward was
                    // earned during this video.
                    FinishReward(rewardEarned);
                    break;
                case ADEvent.OnRewardVideoShowFail:
                    // A failed show reports false and raises no OnRewardedVideoClosed.
                    FinishReward(false);
                    break;
                case ADEvent.OnInterstitialAdClose:
                    // The field is cleared before the call, so a callback that starts another
                    // interstitial keeps its new callback.
                    var done = onInterstitialDone;
                    onInterstitialDone = null;
                    done?.Invoke(true);
                    break;
            }
        }

        void FinishReward(bool earned)
        {
            // Same as the interstitial case: the result goes to this show's callback, and the
            // fields are reset before it runs.
            var done = onRewardDone;
            onRewardDone = null;
            rewardEarned = false;
            done?.Invoke(earned);
        }
    }
}
