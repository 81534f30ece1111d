/*
 * Wraps the Google Mobile Ads SDK for one interstitial slot and a pool of rewarded ads, and
 * reports lifecycle changes to listeners through callBack. Init takes the platform IDs from the
 * ADMobConfig resource, initializes the SDK, starts a polling loop that tops up the rewarded pool,
 * and requests the first interstitial. A rewarded ad moves from loading_queue to finish_queue when
 * it loads and leaves finish_queue when it is shown, with at most five held across both lists.
 * Every SDK handler defers its body through UnityThread.ExecuteUpdate, so queue edits and callBack
 * invocations happen inside that deferred action rather than in the SDK callback itself.
 */
using Dorrimex.Async;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;
using GoogleMobileAds.Api;

namespace AD
{
    public class ADMobClient : ADClient
    {
        private string app_id = string.Empty;
        private string reward_id = string.Empty;
        private string interstitial_id = string.Empty;
        private InterstitialAd interstitial;
        /// <summary>
        /// Ads whose load has completed, in load order; index 0 is the next one shown, and together
        /// with loading_queue it counts toward the cap of five in LoadRewardAD.
        /// </summary>
        List<RewardedAd> finish_queue = new List<RewardedAd>();
        /// <summary>
        /// Ads whose LoadAd request is still pending; an entry leaves on either the loaded or the
        /// failed-to-load callback.
        /// </summary>
        List<RewardedAd> loading_queue = new List<RewardedAd>();

        /// <summary>
        /// Receives ADEvent values for interstitial close and for rewarded load, load failure,
        /// open, show failure, close and reward, always from inside the deferred handler actions.
        /// </summary>
        public event Action<ADEvent> callBack;
        #region 初始化

        public void Init()
        {
            ADMobConfig adMobConfig = Resources.Load<ADMobConfig>("ADMobConfig");
            // Without the config asset nothing starts: no SDK call, no polling loop and no
            // interstitial.
            if(adMobConfig == null) { return; }
            // On any platform other than Android or iPhone player the IDs stay empty and are still
            // passed to the SDK.
            if(Application.platform == RuntimePlatform.Android)
            {
                app_id = adMobConfig.appID_android;
                reward_id = adMobConfig.rewardID_android;
                interstitial_id = adMobConfig.InterstitialID_android;
            }
            else if(Application.platform == RuntimePlatform.IPhonePlayer)
            {
                app_id = adMobConfig.appID_ios;
                reward_id = adMobConfig.rewardID_ios;
                interstitial_id = adMobConfig.InterstitialID_ios;
            }
            // MobileAds初始化
            MobileAds.Initialize(app_id);

            // Not awaited, so Init returns while this loop keeps running for the rest of the
            // object's lifetime.
            StartLoadReward();

          LoadInterstitialAd();
        }
        #endregion


        #region 插屏
        /// <summary>
        /// Each call replaces the current interstitial, so an ad that was already loaded is
        /// destroyed and requested anew.
        /// </summary>
        void LoadInterstitialAd()
        {
            //释放上一个
            DestroyInterstitialAD();

            this.interstitial = new InterstitialAd(interstitial_id);
            // Called when an ad request has successfully loaded.
            this.interstitial.OnAdLoaded += HandleOnAdLoaded;
            // Called when an ad request failed to load.
            this.interstitial.OnAdFailedToLoad += HandleOnAdFailedToLoad;
            // Called when an ad is shown.
            this.interstitial.OnAdOpening += HandleOnAdOpened;
            // Called when the ad is closed.
            this.interstitial.OnAdClosed += HandleOnAdClosed;
            // Called when the ad click caused the user to leave the application.
            this.interstitial.OnAdLeavingApplication += HandleOnAdLeavingApplication;

            AdRequest request = new AdRequest.Builder().Build();
            // Load the interstitial with the request.
            this.interstitial.LoadAd(request);
        }

        /// <summary>
        /// Setting the field to null is what lets IsInterstitialReady see that a new load is
        /// needed.
        /// </summary>
        void DestroyInterstitialAD()
        {
            //释放上一个
            if(interstitial != null)
            {
                interstitial.Destroy();
                interstitial = null;
            }
        }
        /// <summary>
        /// 判断插屏广告是否已加载，未创建时主动加载
        /// </summary>
        public bool IsInterstitialReady()
        {
            if(interstitial != null)
            {
                return this.interstitial.IsLoaded();
            }
            else//主动加载广告
            {
                // This call still returns false even though a load has started; the caller has to
                // ask again once that load completes.
                LoadInterstitialAd();
            }
            return false;
        }

        public void ShowInterstitialAd()
        {
            // If no interstitial exists, this starts a load and shows nothing.
            if(IsInterstitialReady())
            {
                interstitial.Show();
            }
        }

        private void HandleOnAdLoaded(object sender, EventArgs args)
        {
            UnityThread.ExecuteUpdate(() =>
            {
                Debug.Log("HandleAdLoaded event received");
            });
        }

        private void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
        {
            UnityThread.ExecuteUpdate(() =>
            {
                Debug.Log("HandleFailedToReceiveAd event received with message: "
                                + args.Message);
                // Dropping the failed ad makes the next IsInterstitialReady call request a fresh
                // one; nothing else retries the interstitial.
                DestroyInterstitialAD();
            });
        }

        private void HandleOnAdOpened(object sender, EventArgs args)
        {
            UnityThread.ExecuteUpdate(() =>
            {
                Debug.Log("HandleAdOpened event received");
            });
        }

        private void HandleOnAdClosed(object sender, EventArgs args)
        {
            UnityThread.ExecuteUpdate(() =>
            {
                Debug.Log("HandleAdClosed event received");

                // The next interstitial is requested before listeners hear of the close.
                LoadInterstitialAd();
                callBack?.Invoke(ADEvent.OnInterstitialAdClose);
            });
        }
        private void HandleOnAdLeavingApplication(object sender, EventArgs args)
        {
            UnityThread.ExecuteUpdate(() =>
            {
                Debug.Log("HandleAdLeavingApplication event received");
            });
        }
        #endregion


        #region Reward
        public bool IsRewardVideoReady()
        {
            // Only the oldest finished ad is checked, so other ads in the list do not count if
            // index 0 reports not loaded.
            return finish_queue.Count > 0 && finish_queue[0].IsLoaded();
        }

        public void ShowRewardedVideo()
        {
            if(IsRewardVideoReady())
            {
                RewardedAd ad = finish_queue[0];
                // The ad leaves the pool before Show; if showing fails, OnAdFailedToShow reports
                // it but the ad is not put back.
                finish_queue.Remove(ad);
                ad.Show();
                Debug.Log("ShowRewardedVideo,finish queue count: " + finish_queue.Count);
            }

            // Runs whether or not an ad was shown, to refill the freed slot. Example: with 4
            // finished and 1 loading, showing one drops the total to 4, so a new load starts.
            LoadRewardAD();
        }

        async void StartLoadReward()
        {
            Debug.Log("Start Load reward video task!");
            // Every 3000 ms, while the device reports any network reachability, it asks for
            // another ad; the cap in LoadRewardAD makes extra passes harmless, and this loop is
            // the only retry after a failed load.
            while(true)
            {
                if(Application.internetReachability != NetworkReachability.NotReachable)
                {
                    LoadRewardAD();
                }
                await Task.Delay(3000);
            }
        }

        /// <summary>
        /// Returns at once when finish_queue plus loading_queue already hold 5 ads, for example 3
        /// finished and 2 loading.
        /// </summary>
        void LoadRewardAD()
        {
            //超过最大加载数量，直接放弃
            if((finish_queue.Count + loading_queue.Count) >= 5) return;

            Debug.Log("Loading reward video");
            RewardedAd ad = new RewardedAd(reward_id);
            // Called when an ad request has successfully loaded.
            ad.OnAdLoaded += HandleRewardedAdLoaded;
            // Called when an ad request failed to load.
            ad.OnAdFailedToLoad += HandleRewardedAdFailedToLoad;
            // Called when an ad is shown.
            ad.OnAdOpening += HandleRewardedAdOpening;
            // Called when an ad request failed to show.
            ad.OnAdFailedToShow += HandleRewardedAdFailedToShow;
            // Called when the user should be rewarded for interacting with the ad.
            ad.OnUserEarnedReward += HandleUserEarnedReward;
            // Called when the ad is closed.
            ad.OnAdClosed += HandleRewardedAdClosed;

            AdRequest request = new AdRequest.Builder().Build();
            ad.LoadAd(request);

            // The ad is tracked right after LoadAd, so the cap counts the pending request.
            loading_queue.Add(ad);
        }

        private void HandleRewardedAdLoaded(object sender, EventArgs args)
        {
            UnityThread.ExecuteUpdate(() =>
            {
                Debug.Log("HandleRewardedAdLoaded event received");
                // If the sender is not a RewardedAd, the queue moves are skipped but the
                // load-finished event still fires.
                RewardedAd ad = sender as RewardedAd;
                if(ad != null)
                {
                    //移除加载列表,放入成功列表
                    loading_queue.Remove(ad);
                    Debug.Log("remove ad from loading queue");
                    finish_queue.Add(ad);
                    Debug.Log("add ad in finish queue , count: " + finish_queue.Count);
                    //继续加载
                    LoadRewardAD();
                }
                // LoadRewardAD is called again above, so each successful load chains into the next
                // until the pool reaches five.
                callBack?.Invoke(ADEvent.OnRewardVideoLoadFinish);
            });
        }

        private void HandleRewardedAdFailedToLoad(object sender, AdErrorEventArgs args)
        {
            UnityThread.ExecuteUpdate(() =>
            {
                Debug.Log("HandleRewardedAdFailedToLoad event received with message: " + args.Message);
                RewardedAd ad = sender as RewardedAd;
                if(ad != null)
                {
                    //移除加载列表
                    loading_queue.Remove(ad);
                    // A failed ad is just dropped; the polling loop in StartLoadReward requests
                    // its replacement.
                    Debug.Log("remove ad from loading queue");
                }
                callBack?.Invoke(ADEvent.OnRewardVideoLoadFail);
            });
        }


        private void HandleRewardedAdOpening(object sender, EventArgs args)
        {
            UnityThread.ExecuteUpdate(() =>
            {
                Debug.Log("HandleRewardedAdOpening event received");
                callBack?.Invoke(ADEvent.OnRewardVideoOpen);
            });
        }

        private void HandleRewardedAdFailedToShow(object sender, AdErrorEventArgs args)
        {
            UnityThread.ExecuteUpdate(() =>
            {
                Debug.Log("HandleRewardedAdFailedToShow event received with message: "
                                    + args.Message);

                callBack?.Invoke(ADEvent.OnRewardVideoShowFail);
            });
        }
        private void HandleRewardedAdClosed(object sender, EventArgs args)
        {
            UnityThread.ExecuteUpdate(() =>
            {
                Debug.Log("HandleRewardedAdClosed event received");
                // Tops up the pool after the shown ad has been used up.
                LoadRewardAD();
                callBack?.Invoke(ADEvent.OnRewardVideoClose);
            });
        }
        private void HandleUserEarnedReward(object sender, Reward args)
        {
            UnityThread.ExecuteUpdate(() =>
            {
                string type = args.Type;
                double amount = args.Amount;
                Debug.Log("HandleRewardedAdRewarded event received for " + amount.ToString() + " " + type);
                // The reward Type and Amount are only logged; listeners get the bare
                // OnUserEarnedReward event.
                callBack?.Invoke(ADEvent.OnUserEarnedReward);
            });
        }
        #endregion

    }
}
