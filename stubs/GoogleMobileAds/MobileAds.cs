// Stand-in for the Google Mobile Ads Unity plugin (pre-6.0 API), the types that the game's partial
// copy in src/GoogleMobileAds lacks: MobileAds, InterstitialAd, RewardedAd, AdRequest (and its
// Builder), Reward and CustomNativeTemplateAd. It is an ad network that always fills: LoadAd loads at
// once (OnAdLoaded is raised during the call) and Show raises OnAdOpening, then, for a rewarded ad,
// OnUserEarnedReward, then OnAdClosed. The sender of every event is the ad.
//
// The failure events take AdErrorEventArgs / AdFailedToLoadEventArgs, which the game declares itself
// in src/GoogleMobileAds/Api. This assembly cannot name those types, so these events are AdErrorEvent
// slots that keep the handlers added with += as delegates; an always-filling network never raises them.
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        /// <summary>Starts the SDK; there is nothing to start here.</summary>
        public static void Initialize(string appId)
        {
        }
    }

    public class AdRequest
    {
        AdRequest() { }

        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    /// <summary>A custom native template ad; the game's own CustomNativeEventArgs carries one, and nothing loads them.</summary>
    public class CustomNativeTemplateAd
    {
    }

    /// <summary>An ad event whose argument type lives in the game's assembly: handlers of any signature are kept.</summary>
    public sealed class AdErrorEvent
    {
        readonly List<Delegate> handlers = new List<Delegate>();

        public static AdErrorEvent operator +(AdErrorEvent e, Delegate handler)
        {
            e.handlers.Add(handler);
            return e;
        }
    }

    public class InterstitialAd
    {
        bool loaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        public AdErrorEvent OnAdFailedToLoad { get; set; } = new AdErrorEvent();
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request)
        {
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        /// <summary>The ad is seen and closed by the player; a loaded ad is shown once.</summary>
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        public void Destroy()
        {
            loaded = false;
        }
    }

    public class RewardedAd
    {
        bool loaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        public AdErrorEvent OnAdFailedToLoad { get; set; } = new AdErrorEvent();
        public event EventHandler<EventArgs> OnAdOpening;
        public AdErrorEvent OnAdFailedToShow { get; set; } = new AdErrorEvent();
        public event EventHandler<Reward> OnUserEarnedReward;
        public event EventHandler<EventArgs> OnAdClosed;

        public RewardedAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request)
        {
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        /// <summary>The player watches the whole ad: opening, the reward, closed. A loaded ad is shown once.</summary>
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnUserEarnedReward?.Invoke(this, new Reward { Type = "Reward", Amount = 1 });
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
