/*
 * On each unlock event, queues an animation that shows the unlocked item's sprite and name. It
 * waits for the animator's current state length, then dispatches OnNewUIOpen with the same data
 * and hides the animator.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Threading.Tasks;
using Dorrimex.Event;

public class UnLockTriggerView : View
{
    public Image iconImage;

    public GameObject animtor;

    public Text text;

    [ListenEventType(UnlockEvent.OnUnlock)]
    private void OnLevelUpdate(UnLockData data)
    {
        Singleton<TaskQueueManager>.Instance.Enqueue("Animtor", () => StartAnim(data));
    }

    private async Task StartAnim(UnLockData data)
    {
        gameObject.SetActive(true);

        iconImage.sprite = Resources.Load<Sprite>(data.Vo.AnimSprite);
        TextConfig.SetTextTerm(text, data.Vo.NameKey);

        animtor.SetActive(true);
        var stateInfo = animtor.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
        // The state length is in seconds, so 1.5 becomes a 1500 ms delay.
        await Task.Delay((int)(stateInfo.length * 1000));

        Dispatch(ViewEvent.OnNewUIOpen, data);
        animtor.SetActive(false);
    }
}
