/// <summary>
/// On the offline-reward event, opens the offline reward window when a positive reward is pending
/// and no guide is running.
/// </summary>
public class OffLineRewardViewCtrl : UIController
{
    [Inject] private RewardComponent RewardComponent { get; set; }

    [ListenEventType(GameStateEvent.OnOffLineReward)]
    void OnOffLineReward()
    {
        if (RewardComponent.OffLineReward.Value > 0 && !GuideView.IsGuiding)
        {
            ShowWindow(WindowType.OffLineReward); 
        }
    }
}
