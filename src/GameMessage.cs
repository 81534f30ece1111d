public class GameMessage {
    /// <summary>
    /// 金币不足。统一由 ModuleManager.FloatingMessge 飘出
    /// </summary>
    public const string NoEnoughMoney = "NoEnoughMoney";

    /// <summary>
    /// 钻石不足。统一由 ModuleManager.FloatingMessge 飘出
    /// </summary>
    public const string NoEnoughDiamond = "NoEnoughDiamond";

    /// <summary>
    /// 抽卡机抽卡资格不足。统一由 ModuleManager.FloatingMessge 飘出
    /// </summary>
    public const string NoEnoughDrawTimes = "NoEnoughDrawTimes";

    /// <summary>
    /// 货架没有剩余空间。统一由 ModuleManager.FloatingMessge 飘出
    /// </summary>
    public const string NoTableSlot = "NoTableSlot";

    /// <summary>
    /// 没有适合合成的零食。统一由 ModuleManager.FloatingMessge 飘出
    /// </summary>
    public const string NoElementToMerge = "NoElementToMerge";
    /// <summary>
    /// 零食到达最高级，无法合成。统一由 ModuleManager.FloatingMessge 飘出
    /// </summary>
    public const string ElementMaxLevelLimit = "ElementMaxLevelLimit";
    /// <summary>
    /// 未解锁。统一由 ModuleManager.FloatingMessge 飘出
    /// </summary>
    public const string NoLevelUnLock = "NoLevelUnLock";

    /// <summary>
    /// 没有广告。统一由 ModuleManager.FloatingMessge 飘出
    /// </summary>
    public const string NoAd = "NoAd";

    /// <summary>
    /// 当前关卡是顶级 无法再升级
    /// </summary>
    public const string ShopLevelLimt = "ShopLevelLimt";

    /// <summary>
    /// 已经是vip了，购买无效
    /// </summary>
    public const string AlreadyVip = "AlreadyVip";
    /// <summary>
    /// 恢复成功
    /// </summary>
    public const string RestoreSuccess = "RestoreSuccess";
    /// <summary>
    /// 你还没有购买过VIP，请重现登录你之前购买VIP的谷歌账号。再次尝试。
    /// </summary>
    public const string VipNotPurchased = "VipNotPurchased";
}
