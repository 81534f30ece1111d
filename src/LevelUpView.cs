/*
 * A level-up popup showing the new level, a progress bar across the current block of levelRange
 * levels, and the rewards of the level just reached. SetRewards reads the LevelValueCfg row for
 * that level and fills four reward rows in fixed slots: gold, shelf slot, table slot and skin. It
 * hides rows with no reward and grants the rest. Gold and slots go to RewardComponent as one list,
 * and the skin is unlocked through AvatarComponent. A diamond reward is queued by id in
 * levelDiamonds before GiveLvUpDiamond runs.
 */
using System.Collections.Generic;
using GameConfig;
using UnityEngine;
using UnityEngine.UI;
using Dorrimex.Util;
using Dorrimex.Analysis;
using DG.Tweening;

public class LevelUpView : UIWindow
{
    public Text levelLab;
    public Text startLevel;
    public Text endLevel;
    public Slider slider;
    public Transform startPos;
    public Transform endPos;
    public Transform pointRoot;
    public GameObject rewardPoint;
    public LevelUpRewardItemView[] items;
    /// <summary>
    /// Number of levels covered by one progress bar block.
    /// </summary>
    public int levelRange = 8;
    [Inject]
    RewardComponent RewardComponent { get; set; }

    [Inject]
    AvatarComponent AvatarComponent{get;set;}
    [Inject]
    StateModel statemodel { get; set; }
    public override void OnShow()
    {
        base.OnShow();
        var level = statemodel.Level.Value;
        SetLevelText(levelLab, level);
        SetSlider(level);
        SetRewards();
        AudioManager.PlayClip(AudioManager.Clip.玩家升级);
        AnalysisManager.Instance.Event ("Level", "Level", level);
    }

    void SetRewards()
    {
        var vo = GetConfig<LevelValueCfg>()[statemodel.Level.Value];
        var list = new List<RewardData>();
        if (vo.DiamondsReward > 0)
        {
            // The level id is queued here and paid out by GiveLvUpDiamond after the other rewards
            // are added.
            RewardComponent.levelDiamonds.Add(vo.id);
            AnalysisManager.Instance.Event("TaskGiftGet");
        }
        if (vo.GoldRewards > 0)
        {
            var reward = new RewardData(RewardSource.LevelUp)
            {
                type = RewardType.Glod,
                value = vo.GoldRewards,
            };
            list.Add(reward);
            items[0].gameObject.SetActive(true);
            var sp = BaseScriptConfig<RewardTypeConfig>.Instance.GetRewardSprite(reward);
            BaseScriptConfig<TextConfig>.Instance.SetRewardDes(items[0].des, reward);
            items[0].image.sprite = sp;
        }
        else
        {
            items[0].gameObject.SetActive(false);
        }
        if (vo.ShelfField > 0)
        {
            var reward = new RewardData(RewardSource.LevelUp)
            {
                type = RewardType.ShelfSlot,
                value = vo.ShelfField,
            };
            list.Add(reward);
            items[1].gameObject.SetActive(true);
            var sp = BaseScriptConfig<RewardTypeConfig>.Instance.GetRewardSprite(reward);
            BaseScriptConfig<TextConfig>.Instance.SetRewardDes(items[1].des, reward);
            items[1].image.sprite = sp;
        }
        else
        {
            items[1].gameObject.SetActive(false);
        }
        if (vo.SyntheticField > 0)
        {
            var reward = new RewardData(RewardSource.LevelUp)
            {
                type = RewardType.TableSlot,
                value = vo.SyntheticField,
            };
            list.Add(reward);

            var sp = BaseScriptConfig<RewardTypeConfig>.Instance.GetRewardSprite(reward);
            items[2].gameObject.SetActive(true);
            BaseScriptConfig<TextConfig>.Instance.SetRewardDes(items[2].des, reward);
            items[2].image.sprite = sp;
        }
        else
        {
            items[2].gameObject.SetActive(false);
        }
        if (vo.SkinID > 0)
        {
            items[3].gameObject.SetActive(true);
            // The skin is unlocked right away rather than going through the reward list.
            AvatarComponent.UnLockAvatar(vo.SkinID);
            TextConfig.SetTextTerm(items[3].des, "unlock_skin");
            items[3].image.sprite = SpriteConfig.Instance.GetAvatarSprite(vo.SkinID);
        }else{
            items[3].gameObject.SetActive(false);
        }

        RewardComponent.AddRewards(list);
        RewardComponent.GiveLvUpDiamond();
    }

    void SetSlider(int curLv)
    {
        var cfg = GetConfig<LevelValueCfg>();
        // At or beyond the config row count there is no next block, so the bar is hidden.
        if(curLv>=cfg.Count) {
            slider.gameObject.SetActive(false);
            return;
        }else{
            slider.gameObject.SetActive(true);
        }
        // Example with levelRange 8, level 11 and 30 config rows: group 1, start 8, end min(30,
        // 16) = 16, range 8, so the bar is 3/8 = 0.375 full. Near the end of the config, the row
        // count cuts the block short.
        int group = curLv / levelRange;
        int startLv = group * levelRange;
        int endLv = Mathf.Min(cfg.Count,(group+1)*levelRange);
        int range = endLv - startLv;
        float value = (float)(curLv - startLv) / range;
        slider.value = value;
        SetLevelText(startLevel, startLv);
        SetLevelText(endLevel, endLv);

        pointRoot.ClearChild();
        // For each level after start up to and including end that gives diamonds, places a
        // labelled point at the same fraction between startPos and endPos. In the example above,
        // level 12 sits 4/8 of the way along.
        for (int i = startLv+1; i <= endLv; i++)
        {
            var config = GetConfig<LevelValueCfg>()[i];
            if(config.DiamondsReward>0){
                float pointProgress = (float)(i-startLv)/range;
                Vector3 pos = Vector3.Lerp(startPos.position, endPos.position, pointProgress);
                GameObject go = Instantiate(rewardPoint,pointRoot);
                go.transform.position=pos;
                SetLevelText(go.GetComponentInChildren<Text>(),i);
                go.SetActive(true);
            }
        }
    }

    void SetLevelText(Text text, int level)
    {
        text.text = "Lv." + level;
    }

}
