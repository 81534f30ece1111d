/// <summary>
/// Shared game enums: failure notices, offline reward kinds, quality tiers, reward sources and
/// types, sign-in rewards, technology kinds, and unlock conditions and types. RewardType skips 4
/// and 5, so casting 4 to RewardType yields an unnamed value. TechnologyType, UnlcokCondition and
/// UnlockType start at 1. As a result, default(UnlockType) is 0, which has no name. MessageType and
/// RewardSource run without gaps from zero, so their default is the first member.
/// </summary>
public enum MessageType
{
    NoEnoughMoney = 0,
    NoEnoughDiamond = 1,
    NoEnoughDrawTimes = 2,
    NoTableSlot = 3,
    NoElementToMerge = 4,
    ElementMaxLevelLimit = 5,
    NoLevelUnLock = 6,
    NoAd = 7,
    ShopLevelLimt = 8,
    AlreadyVip = 9,
    RestoreSuccess = 10,
    VipNotPurchased = 11,
    CantDeleteSuperElement = 12,
    CantGiveReward = 13,
    NeedSuperSnack = 14,
    NeedUnLock = 15,
    NoOffLineReward = 16,
}

public enum OffLineRewardType
{
    Normal = 0,
    Diamond = 1,
    FreeVideo = 2,
}

public enum QualityType
{
    Normal = 0,
    Advance = 1,
}

public enum RewardSource
{
    IAP = 0,
    UpgradeElement = 1,
    Shop = 2,
    LevelUp = 3,
    Sing = 4,
    Boosts = 5,
    VIP = 6,
    Charm = 7,
    OffLineReward = 8,
    AvatarShop = 9,
    AvatarTask = 10,
    RandomEvent = 11,
    Lottery = 12,
    LevelTask = 13,
    LinkGame = 14,
    ShopLevelUp = 15,
    DailyPaper = 16,
    SuperShelf = 17,
    Share = 18,
}

public enum RewardType
{
    None = 0,
    Buff = 1,
    Box = 2,
    Dimond = 3,
    Element = 6,
    Glod = 7,
    TableSlot = 8,
    ShelfSlot = 9,
    Avatar = 10,
}

public enum SigninRewardType
{
    Boots = 0,
    Diamond = 1,
    Box = 2,
    Avatar = 3,
}

public enum TechnologyType
{
    Earnings = 1,
    Discount = 2,
}

public enum UnlcokCondition
{
    UserLevel = 1,
    SnackLevel = 2,
}

public enum UnlockType
{
    ShopLevelUp = 1,
    Lottery = 2,
    TimeMachine = 3,
}
