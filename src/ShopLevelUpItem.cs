/*
 * Builds one row of the shop-level list for a single level, comparing that level's bonuses with
 * the level below it. SetLevel fetches both levels' data from StoreComponent and then calls
 * UpdateView, which also runs on the shop level-up event. A row at or below the current shop level
 * shows only its own bonuses. A higher row shows the previous and next values, plus either a
 * level-up button or a lock. The button always starts the store's next level-up, whichever row it
 * sits on.
 */
using GameConfig;

using Dorrimex.Binding;
using Dorrimex.Util.Timer;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Dorrimex.MVC;

public class ShopLevelUpItem : GameBehaviour
{
    public Text level_lab;

    public Text old_cha_lab;
    public Text old_dis_lab;
    public Text old_ear_lab;

    public Text new_cha_lab;
    public Text new_dis_lab;
    public Text new_ear_lab;
    public Text cost_lab;
    public Text unlock_lab;

    public Text des_lab;

    public Image image;
    public Image mask;

    public Button lvup_btn;
    public Button lock_btn;
    [Inject]
    StoreComponent StoreComponent { get; set; }
    [Inject]
    ShopComponent ShopComponent { get; set; }
    ShopLevelData info;
    ShopLevelData pre_info;
    protected override void Awake()
    {
        base.Awake();
      
        lvup_btn.onClick.AddListener(() => {
            StoreComponent.StartLevelUp();
        });

    }

    public void SetLevel(int lv)
    {
        // Both lookups happen here so that UpdateView can read them later, including when a
        // level-up event calls it with no new argument.
        this.info = StoreComponent.GetShopLevelData(lv);

        // The data for the level below is the "old" side of the comparison. It also holds the cost
        // and the snack-level requirement for reaching lv.
        pre_info = this.StoreComponent.GetShopLevelData(lv - 1);

        UpdateView();
    }

    protected override bool ListenEventOnlyActive
    {
        get
        {
            return true;
        }
    }

    [ListenEventType(ShopEvent.OnShopLevelUp)]
    private void UpdateView()
    {
        // Returns early when SetLevel has not run yet, or when it was given a level with no data.
        if (info == null)
            return;


        BaseScriptConfig<TextConfig>.Instance.SetLevelText(level_lab, info.Level);

        // Only rows two or more levels above the current level are masked. For example, with
        // current level 3, row 4 stays clear and row 5 is covered.
        mask.enabled = info.Level > StoreComponent.CurShopLevel + 1;

        image.sprite =  Singleton<ResourcesManager>.Instance.LoadAsset<Sprite>(info.StoreLevelInfo.Preview);
        TextConfig.SetTextTerm(des_lab, info.StoreLevelInfo.DesKey);

        // Levels already reached show their own bonuses in the old labels and offer no action.
        if (info.Level <= this.StoreComponent.CurShopLevel)
        {
            new_cha_lab.gameObject.SetActive(false);
            new_dis_lab.gameObject.SetActive(false);
            new_ear_lab.gameObject.SetActive(false);
            old_cha_lab.text =  "+" + info.StoreLevelInfo.CharmRate.RateToString();
            old_dis_lab.text =  "-" + info.DiscountRate.RateToString();
            old_ear_lab.text =  "+" + info.EarningRate.RateToString();
            lvup_btn.gameObject.SetActive(false);
            lock_btn.gameObject.SetActive(false);

        }
        else
        {
            new_cha_lab.gameObject.SetActive(true);
            new_dis_lab.gameObject.SetActive(true);
            new_ear_lab.gameObject.SetActive(true);
            new_cha_lab.text = "+" +  info.StoreLevelInfo.CharmRate.RateToString();
            new_dis_lab.text =  "-" + info.DiscountRate.RateToString();
            new_ear_lab.text =  "+" + info.EarningRate.RateToString();
            old_cha_lab.text =  "+" + pre_info.StoreLevelInfo.CharmRate.RateToString();
            old_dis_lab.text =  "-" + pre_info.DiscountRate.RateToString();
            old_ear_lab.text =  "+" + pre_info.EarningRate.RateToString();
            // The upgrade is offered only once the ShopComponent's highest element level reaches
            // the previous level's MaxSnackLv. Otherwise the lock button and an unlock hint
            // showing that required level appear instead.
            if (ShopComponent.MaxElementLevel >=pre_info.MaxSnackLv)
            {
                // The price comes from pre_info, so the cost of moving to a level is stored on the
                // level below it.
                cost_lab.text = pre_info.Cost.NumberToString().ToString();
                lvup_btn.gameObject.SetActive(true);
                lock_btn.gameObject.SetActive(false);
            }
            else
            {
                lvup_btn.gameObject.SetActive(false);
                lock_btn.gameObject.SetActive(true);
                TextConfig.SetTextTerm(unlock_lab, "unlcok_shop_lab", "level", pre_info.MaxSnackLv.ToString());

            }
        }
    }
}
