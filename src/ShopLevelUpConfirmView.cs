/*
 * Fills a level-up comparison window from StoreComponent's previous and current shop info when it
 * is shown, putting each old value beside its new one. It logs a level-up record with the current
 * level when closed. OnShow reads the injected StoreComponent, so that property and its
 * PreviousInfo and CurrentInfo must be set first.
 */
using ScriptConfig;
using UnityEngine;
using UnityEngine.UI;

public class ShopLevelUpConfirmView : UIWindow
{
    public Image old_img;
    public Image new_img;

    public Text old_level_lab;
    public Text new_level_lab;

    public Text old_snack_lab;
    public Text old_dis_lab;
    public Text old_ear_lab;

    public Text new_snack_lab;
    public Text new_dis_lab;
    public Text new_ear_lab;

    /// <summary>
    /// Assigned by injection, never inside this class.
    /// </summary>
    [Inject]
    StoreComponent StoreComponent { get; set; }


    public override void OnShow()
    {
        base.OnShow();

        old_img.sprite = Singleton<ResourcesManager>.Instance.LoadAsset<Sprite>(StoreComponent.PreviousInfo.StoreLevelInfo.Preview);
        new_img.sprite = Singleton<ResourcesManager>.Instance.LoadAsset<Sprite>(StoreComponent.CurrentInfo.StoreLevelInfo.Preview);

        // The old level comes from CurShopLevel - 1, not from PreviousInfo, so it is right only
        // for a one-step level-up: level 5 shows 4 and 5.
        BaseScriptConfig<TextConfig>.Instance.SetLevelText(old_level_lab, StoreComponent.CurShopLevel - 1);
        BaseScriptConfig<TextConfig>.Instance.SetLevelText(new_level_lab, StoreComponent.CurShopLevel);

        BaseScriptConfig<TextConfig>.Instance.SetLevelText(old_snack_lab, StoreComponent.PreviousInfo.MaxSnackLv);
        BaseScriptConfig<TextConfig>.Instance.SetLevelText(new_snack_lab, StoreComponent.CurrentInfo.MaxSnackLv);

        // The signs are fixed here, a minus for discounts and a plus for earnings, placed before
        // the RateToString text.
        old_dis_lab.text = "-" + StoreComponent.PreviousInfo.DiscountRate.RateToString();
        new_dis_lab.text = "-" + StoreComponent.CurrentInfo.DiscountRate.RateToString();

        old_ear_lab.text = "+" + StoreComponent.PreviousInfo.EarningRate.RateToString();
        new_ear_lab.text = "+" + StoreComponent.CurrentInfo.EarningRate.RateToString();

        AudioManager.PlayClip(AudioManager.Clip.引导结束);
    }

    public override void Close()
    {
        base.Close();
        // Runs after base.Close and tags the record with the level as text, such as "5".
        LanterData.instance.AddData(LanterEvent.ShopLevelUpReady, false, false, Color.red, StoreComponent.CurShopLevel.ToString());
    }
}
