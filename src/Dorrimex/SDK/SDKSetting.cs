/*
 * A settings asset, created from the SDK/Setting menu, that holds debug flags and the store
 * package name, and builds a market link from that name.
 */
using UnityEngine;

namespace Dorrimex.SDK
{
    [CreateAssetMenu(menuName = "SDK/Setting/SDK Setting")]
    public class SDKSetting : SettingBase<SDKSetting>
    {


        [Header("Debug")]
        public bool DebugMode;
        /// <summary>
        /// New assets start with logging on and debug mode off.
        /// </summary>
        public bool DebugLog = true;

        [Header("Store")]
        public string PackageName = string.Empty;
        public string StoreAppID = string.Empty;

        //https://support.google.com/googleplay/answer/1057955?hl=zh-hant&ref_topic=3364260
        public string AppMarketUrl
        {
            get
            {
                return string.Format("market://details?id={0}", PackageName);
            }

        }
    }
}
