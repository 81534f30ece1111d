/*
 * Ad placements are spaced by ten and None is -1, so default(ADLocationType) is 0, which has no
 * name.
 */
namespace Dorrimex.AD
{
    public enum ADLocationType
    {
        None = -1,
        Banner = 10,
        Interstitial = 20,
        RewardedVideo = 30,
        NativeAd = 40,
    }

    public enum ADSourceState
    {
        /// <summary>
        /// Zero, so a new source state starts as Unload.
        /// </summary>
        Unload = 0,
        Loading = 1,
        Loaded = 2,
    }
}
