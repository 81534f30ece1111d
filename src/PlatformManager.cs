using Dorrimex.SDK;
using UnityEngine;

/// <summary>
/// Platform services: opens the game's page in the app market.
/// </summary>
public class PlatformManager : Singleton<PlatformManager>
{
    public void OpenAppMarket()
    {
        Application.OpenURL(SDKSetting.Instance.AppMarketUrl);
    }
}
