namespace GoogleMobileAds.Api
{
    using System;

    /// <summary>
    /// Event arguments passed in the CustomNativeTemplateAdLoaded event.
    /// </summary>
    public class CustomNativeEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the native ad.
        /// </summary>
        /// <value>The custom native ad.</value>
        public CustomNativeTemplateAd nativeAd { get; set; }
    }
}
