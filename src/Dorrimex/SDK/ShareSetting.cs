/*
 * A settings asset, created from the Setting menu, that holds the URL, title and description used
 * for sharing.
 */
using UnityEngine;

namespace Dorrimex.SDK
{
    [CreateAssetMenu(menuName = "Setting/Share Setting")]
    public class ShareSetting : SettingBase<ShareSetting>
    {

        [Header("Share")]
        public string ShareUrl;
        public string ShareTitle;
        public string ShareDesc;

    }
}
