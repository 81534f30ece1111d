namespace GoogleMobileAds.Api
{
    using System;

    /// <summary>
    /// Event arguments passed in a FailedToLoad event.
    /// </summary>
    public class AdFailedToLoadEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the error message.
        /// </summary>
        /// <value>The message.</value>
        public string Message { get; set; }
    }
}
