/*
 * Pop-up announcer for gift boxes and boosts. Box rewards and newly added or updated buffs of kind
 * 1 or 2 are collected into pending state. A single task queued on TaskQueueManager then plays
 * them one after another: the box first, then buffs in arrival order. The isPlaying flag keeps a
 * second task from being queued while one is running.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using GameConfig;

public class BuffAnimView : UIBehaviour
{
    public GameObject animator;
    public Image sprite1;
    public Sprite[] sprites1;
    public TextMeshProUGUI count_text;
    public Text name_text;
    /// <summary>
    /// Pending buff ids; each id is held at most once until it is shown.
    /// </summary>
    List<int> buffList = new List<int>();
    /// <summary>
    /// Only the latest pending box reward is kept; a newer one overwrites it.
    /// </summary>
    RewardData reward;

    [ListenEventType(RewardEvent.OnHandleReward)]
    void OnGetReward(RewardData reward)
    {
        if (reward.type == RewardType.Box)
        {
            this.reward = reward;
            ShowAnim();
        }
    }

    [ListenEventType(BuffEvent.OnAddBuff)]
    [ListenEventType(BuffEvent.OnBuffUpdate)]
    void OnGetBuff(BuffData buff)
    {
        // ShowAnim runs even when nothing new was added, but it does nothing without pending work.
        if (!buffList.Contains(buff.id))
        {
            if (buff.Vo.BuffKind == 1|| buff.Vo.BuffKind == 2)
            {
                buffList.Add(buff.id);
            }
        }
        ShowAnim();
    }

    bool isPlaying;
    void ShowAnim()
    {
        if (!isPlaying)
        {
            if (buffList.Count > 0 || reward != null)
            {
                // The running task drains the list with a while loop, so buffs that arrive during
                // playback are still shown by it.
                Singleton<TaskQueueManager>.Instance.Enqueue("BuffAnim", StartAnim);
            }
        }
    }

    async Task StartAnim()
    {
        isPlaying = true;
        if (reward != null)
        {
            TextConfig.SetTextTerm(name_text, "UI/Gifts");
            count_text.text = $"x{reward.value}!";
            sprite1.SetSprite( sprites1[0]);
            sprite1.SetNativeSize();
            // Cleared before awaiting so the reward is not replayed by a later task.
            reward = null;
            await PlayAnim();
        }
        while (buffList.Count > 0)
        {
            // The buff id doubles as the key into the buff config, and cfg.id indexes sprites1,
            // where slot 0 is used for boxes.
            var cfg = GetConfig<BuffVauleCfg>()[buffList[0]];
            buffList.RemoveAt(0);
            sprite1.SetSprite( sprites1[cfg.id]);
            sprite1.SetNativeSize();
            var value = (int)cfg.Vaule;
            TextConfig.SetTextTerm(name_text, cfg.name_keys);
            // Shows the configured value plus one, e.g. Vaule 1 becomes "x2!".
            count_text.text = $"x{value + 1}!";
            await PlayAnim();
        }
        isPlaying = false;
        ShowAnim();
    }
    async Task PlayAnim()
    {
        animator.SetActive(true);
        AudioManager.PlayClip(AudioManager.Clip.获得Buff, 1);
        // The wait matches the length of the animator's current state on layer 0, and a 100 ms gap
        // follows before the next pop-up.
        var info=animator.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
        await Task.Delay((int)(info.length*1000));
        animator.SetActive(false);
        await Task.Delay(100);
    }
}
