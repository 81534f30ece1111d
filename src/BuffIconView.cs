/*
 * Icon for one buff type that shows its combined multiplier and remaining time. UpdateView runs on
 * start and on VIP, buff and shop level-up events. It decides visibility, updates the rate text
 * and icon, and then restarts a once-a-second UpdateTime. UpdateTime shows the longest timer among
 * buffs of that type and stops repeating when it reaches zero.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class BuffIconView : GameBehaviour
{
    public BuffType type;

    public Text timerText;
    public Text valueText;

    public Image icon;
    [Inject]
    BuffComponent BuffComponent { get; set; }
    #region 生命周期
    protected override void Start()
    {
        base.Start();
        UpdateView();
    }
    #endregion

    #region 事件监听

    [ListenEventType(GameStateEvent.OnVipChange)]
    [ListenEventType(BuffEvent.OnAddBuff)]
    [ListenEventType(BuffEvent.OnBuffUpdate)]
    [ListenEventType(BuffEvent.OnRemoveBuff)]
    [ListenEventType(ShopEvent.OnShopLevelUp)]
    private void UpdateView()
    {
        // The rate is 1 plus the summed buff value, so a value of 0.5 shows as a 1.5 rate. The
        // icon is visible only above 1.
        var value = 1 + BuffComponent.GetValueByType(type);
        if (value > 1)
        {
            if (valueText)//更新倍率显示
            {
                valueText.text = value.RateToString();
            }
            if (type == BuffType.EarningsMultiplied)//如果是奖励倍率buff，则更新倍率图标
            {
                SpriteConfig.Instance.SetEarningsBuffSprite(icon, value);
            }
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
        // For AutoMerge, visibility is decided by remaining time instead, overriding the rate
        // check above.
        if (type == BuffType.AutoMerge)
        {
            if (BuffComponent.GetBuffTimeByType(type) > 0)
            {
                this.gameObject.SetActive(true);
            }
            else
            {
                this.gameObject.SetActive(false);

            }
        }
        // CancelInvoke clears any earlier schedule first, so repeated events never stack several
        // UpdateTime loops.
        CancelInvoke();
        InvokeRepeating("UpdateTime", 0, 1);
    }
    private void UpdateTime()
    {
        var buffs= BuffComponent.GetBuffsByType(type);
        var timer = 0f;
        if (buffs.Count > 0)
        {
            // When several buffs share the type, the longest remaining one is shown.
            timer = buffs.Max(a => a.timer);
        }
        if (timer <= 0)
        {
            // The timer's parent object is hidden, and the loop stops until the next UpdateView
            // restarts it.
            timerText.transform.parent.gameObject.SetActive(false);
            CancelInvoke();
        }
        else
        {
            timerText.transform.parent.gameObject.SetActive(true);
            timerText.text = TimeUtil.ToTimeString(timer);
        }
    }
    #endregion
}
