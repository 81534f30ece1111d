/*
 * Ad loader contract: LoadAd takes a request and returns nothing.
 */
using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    public interface IAdLoaderClient
    {
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        /// <summary>
        /// The result is reported through the failure or custom-template-loaded events.
        /// </summary>
        void LoadAd(AdRequest request);
    }
}
