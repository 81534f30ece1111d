/*
 * Draws a single day cell of the sign-in calendar from the sign-in config and the player's
 * signed-in count. Days already claimed get a mask and a mark, and the next day to claim gets the
 * highlight effect. Avatar rewards show the avatar sprite with "x1". Other reward types pull their
 * sprite from an inspector-set dictionary and format the amount. Only day 7 also fills a second
 * reward slot.
 */
using Dorrimex.MVC;

using GameConfig;
using RotaryHeart.Lib.SerializableDictionary;

using System;
using UnityEngine;
using UnityEngine.UI;

public class SigninItemView : GameBehaviour
{
    public Text title_text;
    public Text value_text;
    public Text value_text2;
    public Image icon_image;
    public Image icon_image2;
    public Image mark_image;
    public Image mask_image;
    public EffectAssetDic icon_dic;
    public GameObject effect;//签到特效

    /// <summary>
    /// id is the 1-based day number. It is also the key into SigninCfg.
    /// </summary>
    public void SetData(int id ,SigninComponent SigninComponent)
    {
        TextConfig.SetTextTerm(title_text, "UI/Day", "day", id.ToString());

        if (effect)
        {
            // Highlights only the next unclaimed day. With 2 days signed, day 3 glows.
            effect.SetActive(id == SigninComponent.SignedInCount + 1);
        }

        // Days up to the signed-in count count as claimed.
        if (id <= SigninComponent.SignedInCount)
        {
            mask_image.gameObject.SetActive(true);
            mark_image.gameObject.SetActive(true);
        }
        else
        {
            mask_image.gameObject.SetActive(false);
            mark_image.gameObject.SetActive(false);
        }

        GameConfig.Signin data = Singleton<ConfigManager>.Instance.GetConfig<GameConfig.SigninCfg>()[id];

        SigninRewardType type = (SigninRewardType)data.type;

        if (type == SigninRewardType.Avatar)
        {
            SpriteConfig.Instance.SetAvatarSprite(icon_image, data.value);
            GameConfig.AvatarInfo avatarInfo = Singleton<ConfigManager>.Instance.GetConfig<GameConfig.AvatarInfoCfg>()[data.value];
            value_text.text = "x1";
        }
        else
        {
            icon_image.sprite = icon_dic[type];

            value_text.text =  GetValueText(type, data.value);
        }

        // Only the day-7 cell reads type2 and value2 and fills the second icon and label.
        if (id == 7)
        {

            SigninRewardType type2 = (SigninRewardType)data.type2;

            if (type2 == SigninRewardType.Avatar)
            {
                SpriteConfig.Instance.SetAvatarSprite(icon_image2, data.value2);
                GameConfig.AvatarInfo avatarInfo = Singleton<ConfigManager>.Instance.GetConfig<GameConfig.AvatarInfoCfg>()[data.value2];
                value_text2.text = "x1";
            }
            else
            {
                icon_image2.sprite = icon_dic[type2];

                value_text2.text = GetValueText(type2, data.value2);

            }
        }

    }

    /// <summary>
    /// Boots format as hours, for example 3 becomes "x3h". Diamonds and boxes show just the count,
    /// as in "x50". Any other type gets a bare "x".
    /// </summary>
    string GetValueText(SigninRewardType type, int value )
    {
        string text = "x";
        switch (type)
        {
            case SigninRewardType.Boots:
                text = text  + value + "h";
                break;

            case SigninRewardType.Diamond:
            case SigninRewardType.Box:
                text = text + value;
                break;
        }

        return text;
    }

    /// <summary>
    /// Serializable dictionary from reward type to sprite, so the icons can be assigned in the
    /// inspector.
    /// </summary>
    [Serializable]
    public class EffectAssetDic : SerializableDictionaryBase<SigninRewardType, Sprite> { }
}
