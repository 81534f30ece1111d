namespace GoogleMobileAds.Api
{
    using System;

    /// <summary>
    /// Event arguments passed in an ad error event.
    /// </summary>
    public class AdErrorEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the error message.
        /// </summary>
        /// <value>The message.</value>
        public string Message { get; set; }
    }
}
