/*
 * Defines the contract an ad wrapper implements: setup, readiness checks, showing rewarded and
 * interstitial ads, and reporting results through callBack.
 */
using System;
using UnityEngine;

public interface ADClient
{
    void Init();
    bool IsRewardVideoReady();
    void ShowRewardedVideo();


    bool IsInterstitialReady();
    void ShowInterstitialAd();


    event Action<ADEvent> callBack;
}
