/*
 * Shows the store's earning rate, refreshed on Start and whenever the shop levels up.
 */
using UnityEngine;
using UnityEngine.UI;

public class EarningsRateView : GameBehaviour
{
    public Text text;

    [Inject]
    private StoreComponent StoreComponent { get; set; }

    protected override void Start()
    {
        base.Start();
        OnValueUpdate();
    }

    [ListenEventType(ShopEvent.OnShopLevelUp)]
    void OnValueUpdate()
    {
        // One is added before formatting, so an EarningRate of 0.5 is passed to RateToString as
        // 1.5.
        var value = StoreComponent.CurrentInfo.EarningRate + 1;
        text.text = value.RateToString();
    }
}
