/*
 * Asset holding the AdMob app, rewarded and interstitial IDs for each platform; it is created from
 * the Config menu and loaded by name in ADMobClient.
 */
using UnityEngine;
[CreateAssetMenu(fileName = "ADMobConfig", menuName = "Config/ADMobConfig")]
public class ADMobConfig : ScriptableObject
{
    [Header("Android")]
    public string appID_android = "ca-app-pub-0000000000000000~0000000000";
    public string rewardID_android = "ca-app-pub-0000000000000000/0000000000";
    public string InterstitialID_android = "ca-app-pub-0000000000000000/0000000001";
    /// <summary>
    /// The iOS IDs default to empty and must be filled in on the asset.
    /// </summary>
    [Header("IOS")]
    public string appID_ios = string.Empty;
    public string rewardID_ios = string.Empty;
    public string InterstitialID_ios = string.Empty;
}
