/*
 * Shows the shop's current earnings per second as "$ N /sec", with the amount in color1 and the
 * suffix in color2. The text is refreshed on Start, on shelf slot updates, on shop level-up and on
 * any buff event.
 */
using UnityEngine;
using UnityEngine.UI;

public class EarningView : GameBehaviour
{
    public Text text;
    public Color color1;
    public Color color2;

    [Inject]
    private ShopComponent ShopComponent { get; set; }

    protected override void Start()
    {
        base.Start();
        UpdateView();
    }

    [ListenEventType(GameEvent.OnShelfSlotUpdate)]
    [ListenEventType(ShopEvent.OnShopLevelUp)]
    [ListenAllEvent(typeof(BuffEvent))]
    void UpdateView()
    {
        double earning = ShopComponent.GetCurrentEarningPerSecond();

        var number = earning.NumberToString(false);

        // Each part is wrapped in its own colour markup, so the two colours stay separate within
        // one Text.
        text.text = ("$ " + number).ToHtmlColorStr(color1) +
                    (" /sec").ToHtmlColorStr(color2);
    }
}
