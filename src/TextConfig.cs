/*
 * Helpers that fill UI Text. Level and version strings are written directly, while localized text
 * goes through an I2 Localize component added on demand and set to the term. Named parameters are
 * placed in a LocalizationParamsManager before the term is applied. SetRewardDes uses the avatar
 * or buff name term, or the rewardDesDic entry for the reward type with its amount passed as the
 * "value" parameter.
 */
using System;
using UnityEngine;
using RotaryHeart.Lib.SerializableDictionary;
using Dorrimex;
using Dorrimex.Util;
using UnityEngine.UI;

[CreateAssetMenu(fileName = "TextConfig.asset", menuName = "ScriptConfig/TextConfig")]
public class TextConfig : BaseScriptConfig<TextConfig>
{
    public RewardDesDic rewardDesDic;
    [Serializable]
    public class RewardDesDic : SerializableDictionaryBase<RewardType, string> { }

    public void SetLevelText(Text text, int level)
    {
        if (text)
        {
            text.text = GetLevelString(level);
        }
    }

    public string GetLevelString(int level)
    {
        return "Lv." + level;
    }

    public void SetVersionText(Text text)
    {
        text.text = "Version:" + Application.version;
    }

    /// <summary>
    /// Returns the I2 translation of the term for the current language.
    /// </summary>
    public static string GetTranslation(string name)
    {
        return I2.Loc.LocalizationManager.GetTranslation(name);
    }

    /// <summary>
    /// Does nothing when ElemtValueCfg has no row for the id; otherwise it shows the row's name
    /// term.
    /// </summary>
    public static void SetSnacksTerm(Text text, int id)
    {
        var snack = ConfigManager.Instance.GetConfig<GameConfig.ElemtValueCfg>()[id];
        if (snack == null)
        {
            return;
        }
        SetTextTerm(text, snack.name_keys);
    }

    public static void SetTextTerm(Text text, string name, string defaultText)
    {
        text.SetTerm(name, defaultText);
    }

    /// <summary>
    /// Sets name as the primary term and "Font" as the secondary term of the Localize component,
    /// creating that component if the Text lacks one.
    /// </summary>
    public static void SetTextTerm(Text text, string name)
    {
        var localize = text.transform.GetOrAddComponent<I2.Loc.Localize>();
        localize.SetTerm(name, "Font");
    }
    /// <summary>
    /// Parameters are stored before the term is set. A call with exactly one extra string binds to
    /// the defaultText overload instead, so parameters must come as key-value pairs, e.g.
    /// SetRewardDes passes "value" and the amount.
    /// </summary>
    public static void SetTextTerm(Text text, string name, params string[] param)
    {
        SetParam(text, param);
        var localize = text.transform.GetOrAddComponent<I2.Loc.Localize>();
        localize.SetTerm(name, "Font");
    }

    /// <summary>
    /// Gold amounts are formatted with NumberToString(false); any other non-avatar, non-buff reward
    /// shows value.ToString().
    /// </summary>
    public void SetRewardDes(Text text, RewardData reward)
    {
        if (reward.type == RewardType.Avatar)
        {
            var avatarInfo = ConfigManager.Instance.GetConfig<GameConfig.AvatarInfoCfg>()[(int)reward.value];
            SetTextTerm(text, avatarInfo.name_Keys);
        }
        else if (reward.type == RewardType.Buff)
        {
            var buff = ConfigManager.Instance.GetConfig<GameConfig.BuffVauleCfg>()[(int)reward.value];
            SetTextTerm(text, buff.name_keys);
        }
        else
        {
            string value = string.Empty;
            switch (reward.type)
            {
                case RewardType.Glod:
                    value = reward.value.NumberToString(false);
                    break;
                default:
                    value = reward.value.ToString();
                    break;
            }
            SetTextTerm(text, rewardDesDic[reward.type], "value", value);
        }

    }

    /// <summary>
    /// Arguments are read as key-value pairs, e.g. ("value", "12") sets parameter value to 12; an
    /// empty or odd-length list is ignored entirely and adds no component.
    /// </summary>
    public static void SetParam(Text text, params string[] param)
    {
        if (param.Length > 0 && param.Length % 2 == 0)
        {
            var keyManager = text.transform.GetOrAddComponent<I2.Loc.LocalizationParamsManager>();
            for (int i = 0; i < param.Length; i += 2)
            {
                keyManager.SetParameterValue(param[i], param[i + 1]);
            }
        }

    }

}
