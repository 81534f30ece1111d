/*
 * Drives the window that shows one target shop level and walks through levels with left and right
 * arrows. `level` holds the viewed level, clamped to the valid range, and UpdateView redraws from
 * it. If the viewed level is the one being upgraded, the window switches to a countdown panel. A
 * once-per-second coroutine refreshes that countdown and calls CheckUpgradeFinish. Paid or
 * ad-rewarded speed-ups shorten the timer through StoreComponent and check for completion right
 * away.
 */
using Dorrimex.MVC;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShopLevelUpView : UIWindow
{
    public Text level_lab;

    public Text old_snack_lab;
    public Text old_dis_lab;
    public Text old_ear_lab;

    public Text new_snack_lab;
    public Text new_dis_lab;
    public Text new_ear_lab;
    public Text cost_lab;
    public Text unlock_lab;
    public Text level_lab2;
    public Text lab_timer;

    public Transform state0;
    public Transform state1;

    public Button lvup_btn;
    public Button lock_btn;

    public Button use_btn;
    public Button ad_btn;
    public GameObject effect;

    /// <summary>
    /// Backing field for `level`. Write through the property so the clamp applies.
    /// </summary>
    int _level;
    bool is_lock;

    [Inject]
    StoreComponent StoreComponent { get; set; }
    [Inject]
    StateModel StateModel { get; set; }

    int level
    {
        get
        {
            return _level;
        }
        set
        {
             // Keeps arrow clicks inside the level range. With MaxShopLevel 10, pressing right at
             // 10 stays at 10, and left at 1 stays at 1. If the shop is already at max, Cur+1 from
             // OnShow clamps to the max level.
             _level = Mathf.Clamp(value, 1, StoreComponent.MaxShopLevel);
        }
    }

    protected override void Awake()
    {
        base.Awake();

        lvup_btn.onClick.AddListener(() => {
            // The view refreshes and the event is logged only when StartLevelUp reports that a
            // level-up began.
            if(StoreComponent.StartLevelUp())
            {
                UpdateView();
                Dorrimex.Analysis.AnalysisManager.Instance.Event("StoreLevel", "State", "Show", "Level",StoreComponent.CurShopLevel);
            }
        });

        use_btn.onClick.AddListener(() =>
        {
            // Applies the viewed level's skins and closes. The button only shows for levels
            // already reached.
            StoreComponent.SetSkinsByStoreLevel(level);
            Close();
        });
    }

    public override void OnShow()
    {
        base.OnShow();

        // Hides any completion effect left over from the last finished upgrade before the window
        // shows again.
        effect.gameObject.SetActive(false);
        // The window opens on the next level to reach.
        level = StoreComponent.CurShopLevel + 1;
        UpdateView();
    }

    #region 按键事件
    public void OnClickLeft()
    {
        level --;
        UpdateView();
    }

    public void OnClickRight()
    {
        level ++;
        UpdateView();
    }


    public void FreeSpeedUp()
    {
        // When the rewarded video completes, the callback applies the same 600 speed-up as the
        // diamond path. It then redraws the timer at once and may finish the upgrade without
        // waiting for the next coroutine tick.
        ADInterface.Instance.ShowRewardedVideo("StoreSpeedUp", () =>
        {
            StoreComponent.SpeedUpUpgrade(600);
            lab_timer.text = (StoreComponent.LevelUpTime - TimeManager.Now).ToString("h'h 'm'm 's's'");
            CheckUpgradeFinish();
        });
    }

    public void SpeedUp()
    {
        // MinusDiamond(5) doubles as the affordability check. Nothing is sped up if it returns
        // false.
        if (StateModel.MinusDiamond(5))
        {
            StoreComponent.SpeedUpUpgrade(600);
            lab_timer.text = (StoreComponent.LevelUpTime - TimeManager.Now).ToString("h'h 'm'm 's's'");
            CheckUpgradeFinish();
        }
    }

    #endregion

    void UpdateView()
    {

        ShopLevelData old = null;
        ShopLevelData new_info = StoreComponent.GetShopLevelData(level);

        // Level 1 has no level below it, so level 1's data fills both the old and new sides.
        if(level == 1)
        {
            old = StoreComponent.GetShopLevelData(1);
            BaseScriptConfig<TextConfig>.Instance.SetLevelText(new_snack_lab, old.MaxSnackLv);
            new_dis_lab.text = "-" +old.DiscountRate.RateToString();
            new_ear_lab.text = "+" +old.EarningRate.RateToString();
        }
        else
        {
            old = StoreComponent.GetShopLevelData(level - 1);
            BaseScriptConfig<TextConfig>.Instance.SetLevelText(new_snack_lab, new_info.MaxSnackLv);
            new_dis_lab.text = "-" + new_info.DiscountRate.RateToString();
            new_ear_lab.text = "+" + new_info.EarningRate.RateToString();
        }

        BaseScriptConfig<TextConfig>.Instance.SetLevelText(old_snack_lab, old.MaxSnackLv);
        old_dis_lab.text =  "-" + old.DiscountRate.RateToString();
        old_ear_lab.text =  "+" + old.EarningRate.RateToString();

        // Stops the running countdown so that repeated redraws never stack a second timer. The
        // branch below starts a new one only when it is needed.
        StopAllCoroutines();

        // The countdown panel appears only while viewing the next level and an upgrade is running.
        // The ad speed-up is hidden when that next level is 2.
        if (level == StoreComponent.CurShopLevel + 1 && StoreComponent.IsUpgrading)
        {
            state0.gameObject.SetActive(false);
            state1.gameObject.SetActive(true);
            ad_btn.gameObject.SetActive(level != 2);
            BaseScriptConfig<TextConfig>.Instance.SetLevelText(level_lab2, new_info.Level);
            StartCoroutine(UpdateTime());
        }
        else
        {
            state0.gameObject.SetActive(true);
            state1.gameObject.SetActive(false);

            BaseScriptConfig<TextConfig>.Instance.SetLevelText(level_lab, new_info.Level);

            var avatars = StoreComponent.GetStoreLevelAvatars(level);
            var icons = state0.GetComponentsInChildren<ShopLevelAvatarIcon>();

            // Each avatar fills the child icon at the same index, so state0 must hold at least as
            // many ShopLevelAvatarIcon children as the level has avatars.
            for (int i = 0; i < avatars.Count; i++)
            {
                var icon = icons[i];
                icon.SetData(avatars[i]);
            }

            // Three cases: a level already reached offers "use"; the next level, when the store
            // allows it, offers level-up at the cost stored on the level below; any other level is
            // locked and shows the previous level's MaxSnackLv.
            if(level < StoreComponent.CurShopLevel + 1)
            {
                lvup_btn.gameObject.SetActive(false);
                lock_btn.gameObject.SetActive(false);
                use_btn.gameObject.SetActive(true);
            }
            else if (level == StoreComponent.CurShopLevel + 1 && StoreComponent.CanLevelUp)
            {
                cost_lab.text =old.Cost.NumberToString().ToString();
                lvup_btn.gameObject.SetActive(true);
                lock_btn.gameObject.SetActive(false);
                use_btn.gameObject.SetActive(false);
            }
            else
            {
                lvup_btn.gameObject.SetActive(false);
                lock_btn.gameObject.SetActive(true);
                use_btn.gameObject.SetActive(false);
                TextConfig.SetParam(unlock_lab , "level" , old.MaxSnackLv.ToString());
            }
        }
    }

    private IEnumerator  UpdateTime()
    {
        while (true)
        {
            // The custom TimeSpan format prints only the hours component, so 1:05:03 reads "1h 5m
            // 3s".
            lab_timer.text = (StoreComponent.LevelUpTime - TimeManager.Now).ToString("h'h 'm'm 's's'");
            yield return new WaitForSeconds(1);
            // The completion check runs after each one-second wait, so the label is drawn before
            // the upgrade can finish.
            CheckUpgradeFinish();
        }

    }

    private void CheckUpgradeFinish()
    {
        if(StoreComponent.CanFinishLevelUp)
        {
            // Finishing commits the level, then plays the effect and sound. It also redraws, which
            // stops this timer and shows the new level's state, and logs the new current level.
            StoreComponent.FinishLevelUp();
            effect.gameObject.SetActive(true);
            AudioManager.PlayClip("引导结束");
            UpdateView();
            Dorrimex.Analysis.AnalysisManager.Instance.Event("StoreLevel", "State", "Success", "Level", StoreComponent.CurShopLevel);
        }
    }

}
