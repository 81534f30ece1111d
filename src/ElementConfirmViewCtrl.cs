/*
 * Opens the element confirmation window for each added reward of type Element, passing the reward
 * value as the level.
 */
using UnityEngine;

public class ElementConfirmViewCtrl : UIController
{
    [ListenEventType(RewardEvent.OnAddReward)]
    public void OnTrigger(RewardData reward)
    {
        if (reward.type == RewardType.Element)
        {
            ShowWindow(WindowType.ElementConfirm, (int)reward.value);
        }
    }
}
