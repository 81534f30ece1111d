/*
 * Shows the next unfinished avatar collection task for one AvatarType: owned count against the
 * target, description, reward icon and amount, with a grey state while the task can't be completed
 * yet. The view is rebuilt on Start, when a reward is claimed for this type and when an avatar of
 * this type is added. Once every task of the type is finished, the whole object is hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class AvatarTaskView : GameBehaviour
{
    public AvatarType type;
    public Text completed_Text;
    public Text des_text;
    public Text reward_Text;
    public Image rewardtype_image;
    public Sprite[] rewardTypeSprites;
    public GreySpriteToggle spriteToggle;

    [Inject]
    private AvatarComponent avatarComponent { get; set; }

    private GameConfig.AvatarTaskInfo cfg;

    protected override void Start()
    {
        base.Start();
        UpdateView();
    }

    [ListenEventType(AvatarEvent.OnGetReward)]
    private void OnGetReward(AvatarType avatarType)
    {
        if(avatarType == type)
        {
            UpdateView();
        }
    }

    [ListenEventType(AvatarEvent.OnAddAvatar)]
    private void OnAddAvatar(AvatarData data)
    {
        if (data.Type == type)
        {
            UpdateView();
        }
    }

    private void UpdateView()
    {
        cfg = null;

        int count = avatarComponent.GetOwnedCount(type);
        // Rows keep config order, so the first unfinished row is the current task; for example, if
        // the first two rows of this type are finished, the third one is shown.
        var cfgs = this.GetConfig<GameConfig.AvatarTaskInfoCfg>().Where(info => info.Type == (int)type).ToList();
        for (int i = 0; i < cfgs.Count; i++)
        {
            if (!avatarComponent.IsTaskFinished(cfgs[i].id))
            {
                cfg = cfgs[i];
                break;
            }
        }

        if (cfg != null)
        {
            completed_Text.text = count + "/" + cfg.Count;

            TextConfig.SetTextTerm(des_text, cfg.Des_keys);
            rewardtype_image.sprite = rewardTypeSprites[cfg.RewardType];

            // Reward type 0 uses the large-number formatting; other reward types print the raw
            // number.
            reward_Text.text = cfg.RewardType == 0 ? cfg.Num.NumberToString() : cfg.Num.ToString();
            gameObject.SetActive(true);

            spriteToggle.Value = !avatarComponent.CanFinishTask(cfg.id);
        }
        else
        {
            gameObject.SetActive(false);
        }


    }

    public void OnClickBtn()
    {
        // Nothing happens when no task is shown; the view itself only changes when OnGetReward
        // arrives for this type.
        if(cfg != null)
            avatarComponent.GetReward(cfg.id);

    }

}
