/*
 * Gem counter that refreshes its text on every diamond update and pulses it with an optional
 * DOTween animation. Diamond rewards queue a collect animation through TaskQueueManager, so it
 * plays in turn with other queued animations.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Threading.Tasks;
using DG.Tweening;

public class DiamondView : GameBehaviour
{
    [Inject]
    StateModel stateModel { get; set; }
    public Text text;
    public CollectCoinsAnimtor collectCoinsAnimtor;
    DOTweenAnimation tween;
    protected override void Awake()
    {
        base.Awake();
        // Runs before tween is fetched, so the first display in Awake never pulses.
        OnValueUpdate();
        tween = text.GetComponent<DOTweenAnimation>();
    }
    [ListenEventType(GameStateEvent.OnDiamondUpdate)]
    private void OnValueUpdate()
    {
        text.text = stateModel.Diamond.ToString();
        if (tween)
        {
            tween.DORestart();
        }
    }

    [ListenEventType(RewardEvent.OnHandleReward)]
    void OnConfirmReward(RewardData reward)
    {
        if (reward.type == RewardType.Dimond)
        {
            // Each diamond reward enqueues its own "Animtor" task.
            Singleton< TaskQueueManager>.Instance.Enqueue("Animtor", PlayAnim);
        }
    }
    async Task PlayAnim()
    {
        collectCoinsAnimtor.gameObject.SetActive(true);
        AudioManager.PlayClip(AudioManager.Clip.获得钻石, 1);
        // Holds the queue for 1200 ms; the animator object is activated here and left active by
        // this method.
        await Task.Delay(1200);
    }

}
