/*
 * Animates the level reward box. Its looping Animation plays while levelDiamonds holds entries and
 * stops when the list is empty. It is checked on enable and on the open-reward event. When a level
 * reward is received, a fly-in is also queued on the shared "Animtor" task queue: the box pops
 * from start to twice its size and back, then moves to end.
 */
using System.Threading.Tasks;
using DG.Tweening;
using UnityEngine;

public class LevelRewardBoxView : UIBehaviour
{
    public Transform start;
    public Transform end;
    public Animation anim;
    public Transform box;

    [Inject]
    private RewardComponent RewardComponent { get; set; }

    protected override void OnEnable()
    {
        base.OnEnable();
        OnOpenLevelReward();
    }

    [ListenEventType(RewardEvent.OnOpenLevelReward)]
    void OnOpenLevelReward()
    {
        if (RewardComponent.levelDiamonds.Count > 0)
        {
            anim.Play();
        }
        else
        {
            anim.Stop();
        }
    }

    [ListenEventType(GameStateEvent.OnGetLevelReward, -10)]
    void OnGetLevelReward()
    {
        if (RewardComponent.levelDiamonds.Count > 0)
        {
            anim.Play();
            // Queuing keeps this fly-in in order with other tasks on the "Animtor" queue.
            TaskQueueManager.Instance.Enqueue("Animtor", StartAnim);
        }
        else
        {
            anim.Stop();
        }
    }

    private async Task StartAnim()
    {
        box.position = start.position;

        Sequence animation = DOTween.Sequence();
        // The box is shown inside the sequence, so it appears only when the tween starts, and the
        // last callback hides it again.
        animation.AppendCallback(() => { box.gameObject.SetActive(true); });
        animation.Append(box.DOScale(Vector3.one * 2, 0.25f));
        animation.Append(box.DOScale(Vector3.one, 0.25f));
        animation.Append(box.DOMove(end.position, 1));
        animation.AppendCallback(() => { box.gameObject.SetActive(false); });
        // The delay equals the sequence length, 0.25 + 0.25 + 1 = 1.5 s. The task ends with the
        // animation rather than when the tween is created.
        await Task.Delay(1500);
    }
}
