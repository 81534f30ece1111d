/*
 * Shows the VIP diamond reward button only while the pending reward is positive, tracks changes
 * through the value's change event, and claims the reward on click.
 */
using Dorrimex.Event;

public class VipDiamondRewardView : View
{
    [Inject]
    private RewardComponent RewardComponent { get; set; }

    protected override void Awake()
    {
        base.Awake();
        // Subscribed in Awake and removed in OnDestroy, so the handler keeps running while the
        // object is inactive and can activate it again.
        RewardComponent.VipDiamondReward.OnValueChange += VipDiamondReward_OnValueChange;
        UpdateState();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        RewardComponent.VipDiamondReward.OnValueChange -= VipDiamondReward_OnValueChange;
    }

    private void VipDiamondReward_OnValueChange(int oldValue, int newValue)
    {
        UpdateState();
    }

    private void UpdateState()
    {
        if (RewardComponent.VipDiamondReward > 0)
        {
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    public void OnClick()
    {
        RewardComponent.GetVipDailyReward();
    }
}
