/*
 * Game-facing ad front end on a MonoBehaviour: it initializes Dorrimex.AD.ADManager, passes the
 * manager's rewarded-video events on to EventManager as ADInterface.Event values, and wraps show
 * requests with analytics. A show call first checks readiness and, if nothing is ready, dispatches
 * a NoAd game message and stops; otherwise it logs a Show event and then Success or Fail from the
 * manager's result.
 */
using System;

using UnityEngine;

public class ADInterface : MonoBehaviour
{
    public enum Event
    {
        OnRewardOpen, //激励视频广告打开
        OnRewardClose, //激励视频广告关闭
        OnRewardVideoLoad, //激励视频广告加载
    }

    public enum EventState
    {
        Show,
        Open,
        Success,
        Fail,
    }

    public enum EventType
    {
        RewardVideo,
        InterstitialVideo,
        BanerAd,
    }

    /// <summary>
    /// Set in Awake, so the last ADInterface to wake overwrites it.
    /// </summary>
    public static ADInterface Instance;

    /// <summary>
    /// ADManager.Init runs before the subscriptions so that ADManager.Instance exists when the
    /// handlers are attached.
    /// </summary>
    void Awake()
    {
        Instance = this;
        Dorrimex.AD.ADManager.Init();

        Dorrimex.AD.ADManager.Instance.OnRewardedVideoClosed += () => {
            Singleton<EventManager>.Instance.Dispatch(Event.OnRewardClose);
        };

        Dorrimex.AD.ADManager.Instance.OnRewardedVideoLoaded += (isLoaded) => {
            Singleton<EventManager>.Instance.Dispatch(Event.OnRewardVideoLoad, isLoaded);
        };

        Dorrimex.AD.ADManager.Instance.OnRewardedVideoShowed += () => {
            Singleton<EventManager>.Instance.Dispatch(Event.OnRewardOpen);
        };
    }
    /// <summary>
    /// Records an analytics event named after the ad type, with the caller's name under "Type" and
    /// the state under "State"; for example RewardVideo with Type "revive" and State "Success".
    /// </summary>
    void SendEvent(EventType type, EventState state, string name)
    {
        Dorrimex.Analysis.AnalysisManager.Instance.Event(type.ToString(), "Type", name, "State", state.ToString());
    }
    /// <summary>
    /// 激励视频广告是否就绪
    /// </summary>
    public bool IsRewardedVideoReady()
    {
        return Dorrimex.AD.ADManager.Instance.IsRewardedVideoReady();
    }
    /// <summary>
    /// 展示激励视频广告
    /// </summary>
    public void ShowRewardedVideo(string eventName, Action callBack)
    {
        if (!IsRewardedVideoReady())
        {
            Singleton<EventManager>.Instance.Dispatch(GameEvent.GameMessage, MessageType.NoAd);
            return;
        };
        SendEvent(EventType.RewardVideo, EventState.Show, eventName);
        Dorrimex.AD.ADManager.Instance.ShowRewardedVideo((b) =>
        {
            if(b)
            {
                // The caller's reward runs before the Success event is recorded; on a false result
                // the callback is never invoked.
                callBack?.Invoke();
                SendEvent(EventType.RewardVideo, EventState.Success, eventName);
            }
            else
            {
                SendEvent(EventType.RewardVideo, EventState.Fail, eventName);
            }
        });
    }

    /// <summary>
    /// 插屏视频广告是否就绪
    /// </summary>
    public bool IsInterstitialReady()
    {
       return Dorrimex.AD.ADManager.Instance.IsInterstitialReady();
    }
    /// <summary>
    /// 展示插屏视频广告
    /// </summary>
    public void ShowInterstitial(string name, Action callBack)
    {
        if (!IsInterstitialReady())
        {
            Singleton<EventManager>.Instance.Dispatch(GameEvent.GameMessage, MessageType.NoAd);
            return;
        };

        SendEvent(EventType.InterstitialVideo, EventState.Show, name);
        Dorrimex.AD.ADManager.Instance.ShowInterstitial((b) =>
        {
            if(b)
            {
                // Same rule as the rewarded path: callBack runs only on a true result.
                callBack?.Invoke();
                SendEvent(EventType.InterstitialVideo, EventState.Success, name);
            }
            else
            {
                SendEvent(EventType.InterstitialVideo, EventState.Fail, name);
            }
        });
    }
}
