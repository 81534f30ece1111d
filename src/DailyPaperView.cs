/*
 * End-of-day report that compares the player's total earnings with a competitor shop. OnShow picks
 * the competitor component's current rival and runs StartAnim, which rolls both earnings, splits
 * 40 customer heads by earning share and marks the winner; the arrows browse other competitors and
 * replay it. For the current rival, a coin spawner lets the player take over the shop, and its
 * callbacks animate the earning and finally advance CompetitorComponent, while reward items and an
 * optional rewarded-video bonus are shown. UpdateBtns keeps the OK button hidden until pending
 * rewards and the takeover are dealt with.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BigInteger = System.Numerics.BigInteger;

public class DailyPaperView : UIWindow
{
    public Text day_lab;
    public Text my_earning;
    public Text other_earning;
    public Transform itemRoot;
    public Image myShopIcon;
    public Image otherShopIcon;
    public Image otherShopIcon2;
    public Transform myCustomersRoot;
    public Transform otherCustomersRoot;
    public Image[] myHeads;
    public Image[] otherHeads;
    public Button okBtn;
    public Button doubleBtn;
    public Text double_lab;
    public GameObject effect;
    public GameObject finger_obj;
    public GameObject arrow_obj;
    public CoinSpawner coinSpawner;

    /// <summary>
    /// The competitor being displayed; the arrows can move it away from
    /// CompetitorComponent.CurCompetitor, and several checks compare the two by ShopLevel.
    /// </summary>
    private GameConfig.CompetitorDef CurCompetitor;
    private float investmentRate;
    /// <summary>
    /// True when the window was opened with view data; cleared once the video bonus has been paid.
    /// </summary>
    private bool canGetInvestment;
    /// <summary>
    /// Bonus paid by the rewarded video; set in UpdateBtns before ShowAdBtn.
    /// </summary>
    private double reward;

    [Inject]
    private ShopComponent shopComponent { get; set; }
    [Inject]
    private StoreComponent StoreComponent { get; set; }
    [Inject]
    private RewardComponent RewardComponent { get; set; }
    [Inject]
    private StateModel StateModel { get; set; }
    [Inject]
    private GameModel GameModel { get; set; }
    [Inject]
    private CompetitorComponent CompetitorComponent { get; set; }


    protected override void Awake()
    {
        base.Awake();

        doubleBtn.onClick.AddListener(() =>
        {
            ADInterface.Instance.ShowRewardedVideo("DailyPaper", () =>
            {
                canGetInvestment = false;
                doubleBtn.gameObject.SetActive(false);
                var pos = okBtn.transform.localPosition;
                pos.x = 0;
                okBtn.transform.localPosition = pos;

                // The double bonus is truncated to a whole number when added to total earnings,
                // while the reward record gets the full double.
                shopComponent.TotleEarning.Value += (BigInteger)reward;
                RewardComponent.AddReward(new RewardData(RewardSource.DailyPaper) { type = RewardType.Glod, value = reward });
            });
        });

        coinSpawner.OnSpawnStart = count =>
        {
            if(count == coinSpawner.SpawnTimes)
            {
                finger_obj.gameObject.SetActive(false);
            }
            // Killing the running tween and resetting the scale first stops repeated punches from
            // stacking into a growing icon.
            otherShopIcon.DOKill();
            otherShopIcon.transform.localScale = Vector3.one;
            otherShopIcon.transform.DOPunchScale(Vector3.one * 0.2f, duration: 0.2f, vibrato: 2, elasticity: 1);
            AudioManager.PlayClip("赚钱");
        };

        coinSpawner.OnFirstCoinDestroy = count =>
        {
            // Shows the player's total plus the share of the competitor's earnings collected so
            // far; for example, 4 of 10 coins against 1000 shows total + 400. Only the label
            // changes, not TotleEarning.
            float progress = count * 1.0f / coinSpawner.SpawnTimes;
            var earningShare = (BigInteger)(CurCompetitor.TotleEarning * progress);
            var value = shopComponent.TotleEarning.Value + earningShare;
           
            StartSingleCoroutine(my_earning.GetRollAnimEnumerator(value.NumberToString()));
        };

        coinSpawner.OnLastCoinDestroy = count =>
        {
            // Only the final coin advances CompetitorComponent; CurCompetitor keeps the beaten
            // rival for display.
            if (count == coinSpawner.SpawnTimes)
            {
                CompetitorComponent.NextCompetitor();
                OnWinOtherShop();
                UpdateBtns();
            }
        };
    }

    public override void OnShow()
    {
        base.OnShow();
        
        canGetInvestment = ViewData != null;
        // A new bonus rate between 0.1 and 0.5 is drawn each time the window is shown.
        investmentRate = UnityEngine.Random.Range(0.1f, 0.5f);
        CurCompetitor = CompetitorComponent.CurCompetitor.Value;
        UpdateView();
    }

    public override void RefreshView()
    {
        // Refreshes rewards and buttons without replaying the animation.
        base.RefreshView();

        UpdateReward();
        UpdateBtns();
    }

    public void OnClickLeftArrow()
    {
        // Browsing is bounded by competitor ids from 1 up to the config count.
        if (CurCompetitor.id == 1)
        {
            return;
        }

        CurCompetitor = this.GetConfig<GameConfig.CompetitorDefCfg>()[CurCompetitor.id - 1];
        UpdateView();
    }

    public void OnClickRigthArrow()
    {
        if (CurCompetitor.id == this.GetConfig<GameConfig.CompetitorDefCfg>().Count)
        {
            return;
        }

        CurCompetitor = this.GetConfig<GameConfig.CompetitorDefCfg>()[CurCompetitor.id + 1];
        UpdateView();
    }

    private bool IsGetReward()
    {
        // Checks the component's current competitor, not the displayed one; returns false while
        // any reward can be taken but has not yet been given.
        var Rewards = CompetitorComponent.GetRewards(CompetitorComponent.CurCompetitor.Value.ShopLevel);
        foreach (var reward in Rewards)
        {
            if (CompetitorComponent.CanTakeReward(reward.id) && !CompetitorComponent.DidRewardGive(reward.id))
            {
                return false;
            }
        }

        return true;
    }

    private void ShowAdBtn()
    {
        // A zero or negative bonus leaves the OK button centred and the bonus button hidden.
        if (reward <= 0)
        {
            return;
        }
        var pos = okBtn.transform.localPosition;
        pos.x = -150;
        okBtn.transform.localPosition = pos;

        pos.x = 150;
        doubleBtn.transform.localPosition = pos;
        doubleBtn.gameObject.SetActive(true);
        double_lab.text = "+" + reward.NumberToString();
    }

    private void UpdateView()
    {
        coinSpawner.gameObject.SetActive(false);
        finger_obj.gameObject.SetActive(false);
        arrow_obj.gameObject.SetActive(false);
        otherShopIcon2.gameObject.SetActive(false);
        UpdateReward();
        // Stopping coroutines first keeps a replay from running alongside an unfinished animation
        // when the arrows are pressed.
        StopAllCoroutines();
        StartCoroutine(StartAnim());
    }

    private void UpdateReward()
    {
        my_earning.text = shopComponent.TotleEarning.Value.NumberToString();

        var rewards = CompetitorComponent.GetRewards(CurCompetitor.ShopLevel);
        // Always fills three reward items from indices 0 to 2, so each shop level needs at least
        // three rewards. Claiming one gives it and then rechecks whether the takeover can start.
        itemRoot.UpdateChild(3, (i, t) =>
        {
            var info = rewards[i];
            var view = t.GetComponent<DailyPaperRewardItem>();
            view.SetData(info, CompetitorComponent.DidRewardGive(info.id), () =>
            {
                CompetitorComponent.GiveReward(info.id);
                CheckChangeCompetitor();
            });
        });
    }

    private IEnumerator StartAnim()
    {
        doubleBtn.gameObject.SetActive(false);
        okBtn.gameObject.SetActive(false);
        var pos = okBtn.transform.localPosition;
        okBtn.transform.localPosition = new Vector3(0, pos.y, 0);

        TextConfig.SetParam(day_lab, "day", GameModel.Day.Value.ToString());
        var competitorEarning = (BigInteger)CurCompetitor.TotleEarning;
        myCustomersRoot.gameObject.SetActive(false);
        otherCustomersRoot.gameObject.SetActive(false);

        my_earning.text = "????";
        other_earning.text = "????";

        myShopIcon.SetSprite(this.LoadAsset<Sprite>("Sprites/DailyPaper/ShopIcons/" + StoreComponent.CurShopLevel));
        otherShopIcon.SetSprite(this.LoadAsset<Sprite>("Sprites/DailyPaper/OtherShopIcons/" + CurCompetitor.ShopLevel));
        otherShopIcon.gameObject.SetActive(true);

        var total = shopComponent.TotleEarning.Value + competitorEarning;
        // BigInteger division truncates. For example, 300 against 100 gives 400 / 40 = 10 per
        // customer, so the player gets 30 heads and the competitor 10; Mathf.Max keeps at least
        // one head for the player.
        var earningPerCustomer = total / 40;
        // A tie counts as a win.
        bool isWin = shopComponent.TotleEarning.Value >= competitorEarning;
        var myShare = shopComponent.TotleEarning.Value / earningPerCustomer;
        int myCustomerCount = Mathf.Max(1, (int)myShare);
        int otherCustomerCount = 40 - myCustomerCount;
        myHeads[0].gameObject.SetActive(isWin);
        myHeads[1].gameObject.SetActive(!isWin);
        otherHeads[0].gameObject.SetActive(!isWin);
        otherHeads[1].gameObject.SetActive(isWin);
        effect.gameObject.SetActive(false);

        // A competitor below the current one has already been taken over, so its result is shown
        // at once without the roll or the customer animation.
        if (CurCompetitor.ShopLevel < CompetitorComponent.CurCompetitor.Value.ShopLevel)
        {
            OnWinOtherShop();

            my_earning.text = shopComponent.TotleEarning.Value.NumberToString();
            other_earning.text = CurCompetitor.TotleEarning.NumberToString();
        }
        else
        {
            my_earning.PlayRollAnim(shopComponent.TotleEarning.Value.NumberToString());
            other_earning.PlayRollAnim(CurCompetitor.TotleEarning.NumberToString());

            // Heads appear one per frame, the player's side first.
            yield return SetCustomerAnim(myCustomersRoot, myCustomerCount);
            yield return SetCustomerAnim(otherCustomersRoot, otherCustomerCount);

            effect.transform.position = isWin ? myShopIcon.transform.position : otherShopIcon.transform.position;
            effect.gameObject.SetActive(true);
            AudioManager.PlayClip(isWin ? "哇哦1" : "VO_Uhoh");
        }

        CheckChangeCompetitor();
        UpdateBtns();
    }

    private void CheckChangeCompetitor()
    {
        // The coin spawner and finger only appear for the current rival, and only when the
        // component allows a takeover.
        if(CurCompetitor.ShopLevel == CompetitorComponent.CurCompetitor.Value.ShopLevel && CompetitorComponent.CanChangeCompetitor())
        {
            finger_obj.gameObject.SetActive(true);
            coinSpawner.gameObject.SetActive(true);
        }
    }

    private void OnWinOtherShop()
    {
        otherShopIcon2.gameObject.SetActive(true);
        otherShopIcon.gameObject.SetActive(false);
        // Copies the competitor icon onto the second image so the won state keeps the same
        // picture.
        otherShopIcon2.SetSprite(otherShopIcon.sprite);
        otherCustomersRoot.gameObject.SetActive(false);
    }

    private void UpdateBtns()
    {
        // While the current rival still has an unclaimed reward or can be taken over, OK and the
        // arrows stay hidden.
        if (CurCompetitor.ShopLevel == CompetitorComponent.CurCompetitor.Value.ShopLevel && (IsGetReward() == false || CompetitorComponent.CanChangeCompetitor()))
        {
            okBtn.gameObject.SetActive(false);
            arrow_obj.gameObject.SetActive(false);
            return;
        }

        okBtn.gameObject.SetActive(true);
        arrow_obj.gameObject.SetActive(true);

        if (GuideView.IsGuiding)
        {
            reward = 40000;
            ShowAdBtn();
        }
        else if (canGetInvestment && CurCompetitor.ShopLevel == CompetitorComponent.CurCompetitor.Value.ShopLevel)
        {
            // For example, a daily earning of 2000 at rate 0.3 offers a bonus of 600.
            reward = shopComponent.DailyEarning.Value * investmentRate;
            ShowAdBtn();
        }
    }

    private IEnumerator SetCustomerAnim(Transform transform, int count)
    {
        transform.gameObject.SetActive(true);
        // Resizes the child list to count and hides every child before revealing them, so a rerun
        // starts empty.
        transform.UpdateChild(count);
        transform.ForeachChild(t =>
        {
            t.gameObject.SetActive(false);
        });

        AudioManager.PlayClip("pacman_coins");
        for (int i = 0; i < count; i++)
        {
            transform.GetChild(i).gameObject.SetActive(true);
            yield return null;
        }
    }
}
