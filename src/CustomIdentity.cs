/// <summary>
/// Lists named UI controls, tagged with IdentityType.
/// </summary>
[IdentityType]
public enum CustomIdentity
{
QuickBuyBtn,
TableSlot,
ShelfSlot,
BackBtn,
SnackBtn,
BuySnackBtn,
AutoMergeBtn,
CharmBtn,
RankBtn,
BoostsBtn,
LotteryBtn
}
