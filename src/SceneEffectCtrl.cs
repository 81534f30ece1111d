/*
 * Shows the earnings buff effect while at least one EarningsMultiplied buff exists, checked at
 * Start and on every BuffEvent. Plays a one-off effect when a link game is won.
 */
using UnityEngine;

public class SceneEffectCtrl : GameBehaviour
{
    [Inject]
    ShopRoom shopRoom { get; set; }
    public GameObject earningBuffEffect;
    public GameObject linkGameWinEffect;
    protected override void Start()
    {
        this.UpdateEffect();
    }

    [ListenAllEvent(typeof(BuffEvent))]
    void UpdateEffect()
    {
        var buffs = this.shopRoom.GetComponent<BuffComponent>().GetBuffsByType(BuffType.EarningsMultiplied);
        this.earningBuffEffect.gameObject.SetActive(buffs.Count > 0);
    }

    [ListenEventType(GameEvent.OnLinkGameWin)]
    void OnLinkGameWin()
    {
        BaseScriptConfig<EffectConfig>.Instance.PlayEffect(linkGameWinEffect, transform);
    }
}
