/*
 * Celebrates a new highest snack level. On show it plays the level-up clip and fills the icons,
 * sliders, name, level and reward from the ElemtValueCfg row at ShopComponent.MaxElementLevel. It
 * also previews the next level.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnlockElementView : UIWindow
{
    public Image curIcon;
    public Image iconLeft;
    public Image iconRight;
    public Image nextIcon;
    public Text eleName;
    public Text eleLv;
    public Text rewardLab;
    public SliderGroup earningSlider;
    public SliderGroup charmSlider;
    [Inject]
    ShopComponent ShopComponent { get; set; }

    public override void OnShow()
    {
        base.OnShow();

        AudioManager.PlayClip(AudioManager.Clip.玩家升级);
        UpdateView();
    }
    public void UpdateView()
    {
        var level = ShopComponent.MaxElementLevel;
        var cfg = GetConfig<GameConfig.ElemtValueCfg>()[level];

        // With no config row for this level it returns, and the window keeps its earlier content.
        if (cfg == null) return;

        SpriteConfig.Instance.SetElementSprite(level, curIcon);
        // Both side icons use the previous level; at level 4 they show level 3.
        SpriteConfig.Instance.SetElementSprite(level - 1, iconLeft);
        SpriteConfig.Instance.SetElementSprite(level - 1, iconRight);

        earningSlider.value = cfg.EarningUp;
        charmSlider.value = cfg.CharmUp;

        BaseScriptConfig<TextConfig>.Instance.SetLevelText(eleLv, cfg.id);
        TextConfig.SetSnacksTerm(eleName, cfg.id);

        // The reward label shows only for a positive SanckReward.
        if (cfg.SanckReward>0)
        {
            rewardLab.gameObject.SetActive(true);
            rewardLab.text = ((double)cfg.SanckReward).NumberToString();
        }
        else
        {
            rewardLab.gameObject.SetActive(false);
        }

        var nextCfg = GetConfig<GameConfig.ElemtValueCfg>()[level + 1];
        // At the last configured level there is no next row, so the preview icon is hidden.
        if (nextCfg != null)
        {
            nextIcon.gameObject.SetActive(true);
            SpriteConfig.Instance.SetSprite(nextCfg, nextIcon);
        }
        else
        {
            nextIcon.gameObject.SetActive(false);
        }
    }

}
