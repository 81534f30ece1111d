/// <summary>
/// Lists the ad outcomes sent through ADClient.callBack, from loading through reward to close.
/// </summary>
public enum ADEvent
{
    OnRewardVideoLoadFinish,
    OnRewardVideoLoadFail,
    OnRewardVideoOpen,
    OnRewardVideoShowFail,
    OnRewardVideoClose,
    OnUserEarnedReward,
    OnInterstitialAdClose
}
