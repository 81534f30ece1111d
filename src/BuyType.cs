/// <summary>
/// Lists payment methods. Their values index StoreItemView.buyTypeSprites, and the store picks
/// Guide while a tutorial runs.
/// </summary>
public enum BuyType
{
    /// <summary>
    /// 金币
    /// </summary>
    Glod,
    /// <summary>
    /// 钻石
    /// </summary>
    Dimond,
    /// <summary>
    /// 广告
    /// </summary>
    AdReward,

    Guide
}
