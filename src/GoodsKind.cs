/// <summary>
/// Goods kinds of the GoodsPrice table (its GoodsKind and ProducType columns).
/// </summary>
public enum GoodsKind
{
    Subscription = 8,
    GrownGoods = 9,
}
