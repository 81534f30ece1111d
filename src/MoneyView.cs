/*
 * Shows the current money and replays the text's tween on each money update. When a gold reward is
 * handled, the coin collection animation is queued on the shared "Animtor" task queue. That task
 * activates the animator, plays the coin sound and holds the queue for 1.2 s.
 */
using System;
using System.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MoneyView : GameBehaviour
{
    public Text text;
    public CollectCoinsAnimtor collectCoinsAnimtor;
    private DOTweenAnimation tween;

    [Inject]
    private StateModel stateModel { get; set; }

    protected override void Awake()
    {
        base.Awake();
        // The tween is looked up after this first update, so the initial display in Awake never
        // plays the tween.
        OnMoneyUpdate();
        tween = text.GetComponent<DOTweenAnimation>();
    }

    [ListenEventType(GameStateEvent.OnMoneyUpdate)]
    void OnMoneyUpdate()
    {
        text.text = stateModel.CurrentMoney.Value.NumberToString(false);
        if (tween)
            tween.DORestart();
    }


    [ListenEventType(RewardEvent.OnHandleReward)]
    void OnConfirmReward(RewardData reward)
    {
        // Only gold rewards trigger the animation, and only if collectCoinsAnimtor is assigned.
        if (reward.type == RewardType.Glod && collectCoinsAnimtor)
        {
            TaskQueueManager.Instance.Enqueue("Animtor", PlayAnim);
        }
    }

    async Task PlayAnim()
    {
        collectCoinsAnimtor.gameObject.SetActive(true);
        AudioManager.PlayClip(AudioManager.Clip.获得金币, 1f);
        // The delay sets how long this task blocks the queue. The animator object is not
        // deactivated here.
        await Task.Delay(1200);
    }
}
