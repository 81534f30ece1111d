/*
 * Chooses the sprite that shows a reward. Element and avatar rewards are resolved through the
 * config tables and SpriteConfig, buff rewards go through the buff's kind to buff_icons, and every
 * other reward type is looked up in reward_icons.
 */
using System;
using UnityEngine;
using RotaryHeart.Lib.SerializableDictionary;
using Dorrimex;
using UnityEngine.UI;


public class RewardTypeConfig : BaseScriptConfig<RewardTypeConfig>
{
    public BuffIcon buff_icons;
    public RewardIcon reward_icons;


    public void SetRewardSprite(Image image, RewardData reward)
    {
        image.SetSprite(GetRewardSprite(reward));
    }

    /// <summary>
    /// reward.value is truncated to int as the table id, e.g. 3.0 selects row 3. For a Buff reward,
    /// the row's BuffKind is cast to BuffType to pick the icon.
    /// </summary>
    public Sprite GetRewardSprite(RewardData reward)
    {
        if (reward.type == RewardType.Element)
        {
            var elementVo = ConfigManager.Instance.GetConfig<GameConfig.ElemtValueCfg>()[(int)reward.value];
            return SpriteConfig.Instance.GetElementSprite(elementVo);
        }
        else if (reward.type == RewardType.Avatar)
        {
            int uid = (int)reward.value;
            return SpriteConfig.Instance.GetAvatarSprite(uid);
        }
        else if (reward.type == RewardType.Buff)
        {
            int id = (int)reward.value;
            var buffVo = ConfigManager.Instance.GetConfig<GameConfig.BuffVauleCfg>()[id];
            var type = (BuffType)buffVo.BuffKind;
            return buff_icons[type];
        }

        return reward_icons[reward.type];
    }

    [Serializable]
    public class BuffIcon : SerializableDictionaryBase<BuffType, Sprite> { }

    [Serializable]
    public class RewardIcon : SerializableDictionaryBase<RewardType, Sprite> { }

}
