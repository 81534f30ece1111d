/*
 * Drives the snack shop through its own views and components, then checks money, diamonds, the
 * snacks on the table and the current window. The areas covered are buying, price and cap rules,
 * the store's ad offer, crit free upgrades, offline earnings, player level-ups and shop level-ups.
 * Each fact starts with Play, and the helpers Put, ClearTable and ShopLevelUp set state directly
 * rather than through taps. BackToMain pops windows so that later taps reach the Main view. The
 * offline facts set State.LastLeaveTime and then boot or unpause, and the earnings window that
 * follows shows the time away was read.
 */
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>Jobs 9–13: buying snacks, crit free upgrade, offline earnings, level up, shop level-up.</summary>
public class ShopJobsTests
{
    /// <summary>
    /// These properties are read again on every use rather than cached, so after NewGame or Boot
    /// they give whatever TestGame returns at that moment.
    /// </summary>
    static ShopComponent Shop => TestGame.Shop<ShopComponent>();
    static StoreComponent Store => TestGame.Shop<StoreComponent>();
    static StateModel State => TestGame.Module<StateModel>();
    static RewardComponent Rewards => TestGame.Shop<RewardComponent>();
    static List<Element> Snacks() => Shop.GetTableElements();
    /// <summary>
    /// Enumerable.First throws when nothing is found, so a missing view fails the test at the
    /// lookup.
    /// </summary>
    static T Find<T>() => EnginePlayer.Find<T>().First();
    /// <summary>
    /// Compared with a message key such as "NoTableSlot" right after a refused action.
    /// </summary>
    static string Message => Find<MessageEventView>().text.text;
    /// <summary>
    /// Picks the shop bar entry by its elemt.level; First throws if no entry has that level.
    /// </summary>
    static ShopBarItem BarItem(int level) => EnginePlayer.Find<ShopBarItem>().First(i => i.elemt.level == level);
    static T Window<T>(WindowType type) where T : UIWindow
    {
        // Asserting the window type before the cast makes a wrong window fail as an assertion
        // instead of an invalid cast.
        Assert.Equal(type, UIManager.CurrentWindowType);
        return (T)UIManager.CurrentWindow;
    }

    /// <summary>A new game past the guide, with no gift box coming, and the first autosave written.</summary>
    static void Play()
    {
        TestGame.NewGame();
        TestGame.PlayStartGuide();
        // A large box timer keeps gift boxes off the table, so Snacks() counts only what a test
        // buys or puts.
        Shop.boxTimer = 10000;
        // Waits up to 10 for the "GameData" key, so the first autosave exists before the test goes
        // on.
        Assert.True(TestGame.WaitFor(() => PlayerPrefs.HasKey("GameData"), 10));
    }

    /// <summary>
    /// Calls Back as many times as needed, so a stack of windows above Main is closed in one call.
    /// </summary>
    static void BackToMain()
    {
        while (UIManager.CurrentWindowType != WindowType.Main) UIManager.Instance.Back();
    }

    /// <summary>An opened snack put straight on table slot `pos`, as setup; a new max level's window is closed.</summary>
    static Element Put(int level, int pos)
    {
        // Created as Idle, so the snack is already opened rather than a boxed gift.
        var element = new Element { Level = level, state = Element.State.Idle };
        Shop.AddElementOnTable(element, Shop.GetTableSlot(pos));
        // Closes the new max level's window, which would otherwise sit above Main and take later
        // taps.
        BackToMain();
        return element;
    }

    static void ClearTable()
    {
        // Leaves every table slot empty, so each pass of a buy loop can assert a single snack.
        foreach (var e in Snacks()) Shop.RemoveElement(e);
    }

    /// <summary>Raises the shop a level through its own calls: allowed, paid, timer run out, finished.</summary>
    static void ShopLevelUp()
    {
        // StartLevelUp refuses while the best snack is below MaxSnackLv, so the best level is
        // raised to it and never lowered.
        Shop.MaxElementLevel.Value = System.Math.Max(Shop.MaxElementLevel.Value, Store.CurrentInfo.MaxSnackLv);
        // Adds exactly the level-up cost on top of the current money, so the payment cannot fail.
        State.CurrentMoney.Value += new BigInteger(Store.CurrentInfo.Cost);
        Assert.True(Store.StartLevelUp());
        // FinishLevelUp leaves the level unchanged while the timer still runs, so time is taken
        // off the timer first.
        Store.SpeedUpUpgrade(600);
        Store.FinishLevelUp();
    }

    /// <summary>
    /// Counts ShopEvent.OnCrit events once it is registered through EventRegister; Crits resets
    /// count before each batch.
    /// </summary>
    class CritCounter
    {
        public int count;
        [ListenEventType(ShopEvent.OnCrit)] void OnCrit(Element e) { count++; }
    }

    [Fact]
    public void TheShopBarTheStoreAndQuickBuyEachBoxASnackOnTheTable()
    {
        // 1000 gold covers all three buys.
        Play();
        State.CurrentMoney.Value = 1000;
        // The price is read before each buy because it grows with the goods' buyTimes.
        BigInteger Price() => new BigInteger(Store.GetGoodsPrice(Store.GetGoodsByLevel(1)));

        EventSystem.Tap(BarItem(1).gameObject);
        var snack = Assert.Single(Snacks());
        // A bought snack arrives boxed at level 1 with SourceType.Buy.
        Assert.Equal((1, Element.State.Boxing, Element.SourceType.Buy), (snack.Level, snack.state, snack.sourceType));
        // The first level-1 buy costs 20 with no earlier buys, so 1000 drops to 980.
        Assert.Equal(980, State.CurrentMoney.Value);

        EventSystem.Tap(Find<StoreFreeTag>().gameObject);
        // One engine step lets the store window finish opening before its views are searched.
        EnginePlayer.Step();
        var store = Window<UIPanel>(WindowType.Store).GetPanel("StoreView").GetComponent<StoreView>();
        Assert.True(store.gameObject.activeInHierarchy);
        // Selects the level-1 goods first; the coin button then buys the selected goods with gold.
        EventSystem.Tap(store.parent.GetComponentsInChildren<StoreItemView>().First(i => i.elemt.level == 1).gameObject);
        // The expected balance is worked out before the tap, since the buy raises the next price.
        var money = State.CurrentMoney.Value - Price();
        EventSystem.Tap(store.coinBtn.gameObject);
        Assert.Equal(2, Snacks().Count(e => e.Level == 1));
        Assert.Equal(money, State.CurrentMoney.Value);

        // Leaves the store before the quick-buy tap.
        UIManager.Instance.Back();
        money = State.CurrentMoney.Value - Price();
        EventSystem.Tap(Find<QuickBuyItem>().gameObject);
        Assert.Equal(3, Snacks().Count(e => e.Level == 1));
        Assert.Equal(money, State.CurrentMoney.Value);
        TestGame.NoErrors();
    }

    [Fact]
    public void PricesRiseWithBuysCapsFollowTheBestSnackAndRefusedBuysTakeNothing()
    {
        Play();
        // Price: sanckGold × (1 + increase)^buys, increase1 for level 1 and increase2 above.
        var basic = ConfigManager.Instance.BasicConfig;
        // Setting buyTimes directly lets the price formula be checked without buying.
        var one = Store.GetGoodsByLevel(1);
        var two = Store.GetGoodsByLevel(2);
        one.buyTimes = 2;
        two.buyTimes = 3;
        // With 2 earlier buys the level-1 price is 20 × (1 + increase1)², compared to 6 decimals.
        Assert.Equal(20 * System.Math.Pow(1 + basic.increase1, 2), Store.GetGoodsPrice(one), 6);
        Assert.Equal(50 * System.Math.Pow(1 + basic.increase2, 3), Store.GetGoodsPrice(two), 6);

        // Caps: diamonds up to the best level less 0, 1 or 2 by its count (9+, 5+, fewer), gold 2 below; at least 2.
        Shop.MaxElementLevel.Value = 8;
        // Each triple is (count of best-level snacks, diamond cap, gold cap) with the best level
        // at 8.
        foreach (var (count, dimond, glod) in new[] { (9, 8, 6), (5, 7, 5), (4, 6, 4) })
        {
            Shop.maxLvElementCount.Value = count;
            Assert.Equal((dimond, glod), (Store.MaxDimondCanBuyLevel, Store.MaxGlodCanBuyLevel));
        }
        Shop.MaxElementLevel.Value = 1;
        // With the best level 1 the rule would give 1 and -1, but both caps are raised to the
        // floor of 2.
        Assert.Equal((2, 2), (Store.MaxDimondCanBuyLevel, Store.MaxGlodCanBuyLevel));

        // Not enough money: nothing bought, and the coin shop opens.
        State.CurrentMoney.Value = 10;
        // 10 gold is below the level-1 price of 20.
        EventSystem.Tap(BarItem(1).gameObject);
        Assert.Empty(Snacks());
        Assert.Equal(10, State.CurrentMoney.Value);
        // A refused gold buy leaves the money as it was and opens the Menu window.
        Assert.Equal(WindowType.Menu, UIManager.CurrentWindowType);
        BackToMain();

        // Above the gold cap gold is refused; diamonds buy it.
        State.CurrentMoney.Value = 100000;
        State.Diamond.Value = 10;
        // Best level 4 with a count of 9 gives a diamond cap of 4 and a gold cap of 2, so level 3
        // is above the gold cap only.
        Shop.MaxElementLevel.Value = 4;
        Shop.maxLvElementCount.Value = 9;
        Store.BuyElement(3, BuyType.Glod);
        Assert.Empty(Snacks());
        Store.BuyElement(3, BuyType.Dimond);
        Assert.Equal(3, Assert.Single(Snacks()).Level);
        // The level-3 diamond buy costs 3 diamonds.
        Assert.Equal(10 - 3, State.Diamond.Value);

        // Above the shop level's snack limit.
        Store.BuyElement(Store.CurrentInfo.MaxSnackLv + 1, BuyType.Dimond);
        // The buy above the shop level's MaxSnackLv is refused with this key and adds no snack.
        Assert.Equal("ShopLevelLimt", Message);
        Assert.Single(Snacks());

        // No free table slot.
        foreach (var slot in Shop.tableSlots.Where(t => t.element.Value == null).ToList()) Put(1, slot.pos);
        // The balance is taken before the tap, so the check shows the refused buy kept it
        // unchanged.
        var money = State.CurrentMoney.Value;
        EventSystem.Tap(BarItem(1).gameObject);
        Assert.Equal("NoTableSlot", Message);
        Assert.Equal(money, State.CurrentMoney.Value);
        // Only the snacks put as filler remain, one on each slot.
        Assert.Equal(Shop.tableSlots.Count, Snacks().Count);
        TestGame.NoErrors();
    }

    [Fact]
    public void TheStoresFreeOfferIsBoughtForAnAdAndThenWaitsItsSpacing()
    {
        Play();
        // ShopLevelUp keeps this best level because it only raises MaxElementLevel.
        Shop.MaxElementLevel.Value = 8;
        Shop.maxLvElementCount.Value = 9;
        ShopLevelUp();
        var money = State.CurrentMoney.Value;
        EventSystem.Tap(Find<StoreFreeTag>().gameObject);
        EnginePlayer.Step();
        var offer = Find<StoreRewardItem>();
        Assert.True(offer.gameObject.activeInHierarchy);
        EventSystem.Tap(offer.transform.Find("buyBtn").gameObject);
        // The ad buy ends in the ElementConfirm window, and the snack only lands after that window
        // is closed.
        Assert.True(TestGame.WaitFor(() => UIManager.CurrentWindowType == WindowType.ElementConfirm, 5));
        BackToMain();
        Assert.True(TestGame.WaitFor(() => Snacks().Count == 1, 5));
        // The free offer gives a snack of VideoRewardLevel with SourceType.Reward and takes no
        // gold.
        Assert.Equal((Store.VideoRewardLevel, Element.SourceType.Reward), (Snacks()[0].Level, Snacks()[0].sourceType));
        Assert.Equal(money, State.CurrentMoney.Value);

        // Right after the free buy the offer is closed, and a second ad buy adds nothing even
        // after a second of play.
        Assert.False(Store.CanBuyElementByFree());
        Store.BuyElement(Store.VideoRewardLevel, BuyType.AdReward);
        EnginePlayer.Run(1);
        Assert.Single(Snacks());
        TestGame.NoErrors();
    }

    [Fact]
    public void AGoldBuyThatCritsOpensFreeUpgradeAndTheAdGivesTheSnackTwoLevels()
    {
        Play();
        // The best level is kept at 8 so that level 5 stays within the gold cap.
        Shop.MaxElementLevel.Value = 8;  // gold up to 6; 6 is the free ad offer, 5 a gold buy
        Shop.maxLvElementCount.Value = 9;
        ShopLevelUp();
        State.CurrentMoney.Value = 1000000;
        Element bought = null;
        // Buys a level-5 snack on a cleared table until the FreeUpgrade window shows, at most 40
        // times; Window fails below if it never did.
        for (int i = 0; i < 40 && UIManager.CurrentWindowType != WindowType.FreeUpgrade; i++)
        {
            ClearTable();
            EventSystem.Tap(BarItem(5).gameObject);
            bought = Assert.Single(Snacks());
        }
        var view = Window<FreeUpgradeView>(WindowType.FreeUpgrade);
        // The window holds the very Element that was bought last.
        Assert.Same(bought, view.ViewData);
        // Shows the bought level 5 raised by two.
        Assert.Equal("LV.7", view.lv1.text);

        EventSystem.Tap(view.freeBtn.gameObject);
        Assert.True(TestGame.WaitFor(() => UIManager.CurrentWindowType == WindowType.ElementConfirm, 10));
        // Once the ad has run, the snack is off the table until the confirm window's ok button is
        // tapped.
        Assert.Empty(Snacks());
        EventSystem.Tap(UIManager.CurrentWindow.transform.Find("okBtn").gameObject);
        Assert.True(TestGame.WaitFor(() => Snacks().Count == 1, 5));
        // The snack comes back two levels higher, 5 + 2.
        Assert.Equal(5 + 2, Snacks()[0].Level);
        TestGame.NoErrors();
    }

    [Fact]
    public void ACritNeedsAGoldBuyOfLevelFiveWithRoomForTwoLevelsAndTheSpacingSinceTheLast()
    {
        Play();
        Shop.MaxElementLevel.Value = 8;
        Shop.maxLvElementCount.Value = 9;
        ShopLevelUp();
        // Large balances keep every buy in Crits from being refused for want of money or diamonds.
        State.CurrentMoney.Value = 100000000;
        State.Diamond.Value = 1000;
        var counter = new CritCounter();
        new EventRegister(counter).Register();
        // Makes 30 buys of one level and type, each on a cleared table, and returns how many
        // OnCrit events they raised.
        int Crits(int level, BuyType type)
        {
            counter.count = 0;
            for (int i = 0; i < 30; i++)
            {
                ClearTable();
                Store.BuyElement(level, type);
                Assert.Single(Snacks());
            }
            return counter.count;
        }

        // Level 4 gives no crit.
        Assert.Equal(0, Crits(4, BuyType.Glod));
        Assert.Equal(0, Crits(6, BuyType.Glod));  // 6 + 2 is above the shop's limit of 7
        // A diamond buy of the right level gives no crit.
        Assert.Equal(0, Crits(5, BuyType.Dimond));
        Assert.Equal(1, Crits(5, BuyType.Glod));  // the first crit starts the spacing
        // Thirty more gold buys right after still fall inside the spacing, so none crits.
        Assert.Equal(0, Crits(5, BuyType.Glod));
    }

    [Fact]
    public void AStartAfterTimeAwayShowsOfflineEarningsAndTheAdClaimPaysThemTwice()
    {
        Play();
        // Two opened snacks on the table give a positive offline earning speed.
        Put(2, 0);
        Put(1, 1);
        var speed = Shop.GetOffLineEarningSpeed();
        Assert.True(speed > 0);
        // Leaving time one hour back, then quitting, makes the next boot see an hour away.
        State.LastLeaveTime = TimeManager.Now.AddHours(-1);
        EnginePlayer.Quit();

        TestGame.Boot();
        // The boot opens the offline earnings window at once.
        var view = Window<OffLineRewardView>(WindowType.OffLineReward);
        var reward = Rewards.OffLineReward.Value;
        // One hour is 3600 seconds of earnings; the top of the range allows up to a minute of play
        // between setting the time and booting.
        Assert.InRange(reward, speed * 3600, speed * 3660);
        // The label is "+" and two spaces before the formatted reward.
        Assert.Equal("+  " + reward.NumberToString(), view.reward.text);
        var money = State.CurrentMoney.Value;

        // The ad button is tapped in its Ready state.
        EventSystem.Tap(view.aDBtnState.buttons[ADBtnStateComponent.BtnState.Ready].gameObject);
        Assert.True(TestGame.WaitFor(() => UIManager.CurrentWindowType == WindowType.Main, 5));
        // The ad claim pays the reward twice and sets the waiting reward to 0.
        Assert.Equal(money + new BigInteger(reward * 2), State.CurrentMoney.Value);
        Assert.Equal(0, Rewards.OffLineReward.Value);
        TestGame.NoErrors();
    }

    [Fact]
    public void OfflineTimeIsCappedAMinuteIsTooShortAndEachClaimPaysOnce()
    {
        Play();
        Put(3, 0);
        var speed = Shop.GetOffLineEarningSpeed();
        // Pauses, moves the leave time back, and resumes, so the resume counts the time away.
        void Away(double seconds)
        {
            EnginePlayer.Pause(true);
            State.LastLeaveTime = TimeManager.Now.AddSeconds(-seconds);
            EnginePlayer.Pause(false);
        }

        Away(50);
        // Fifty seconds away gives no earnings and opens no window.
        Assert.Equal(0, Rewards.OffLineReward.Value);
        Assert.Equal(WindowType.Main, UIManager.CurrentWindowType);

        Away(5 * 3600);  // capped at OfflineMax hours
        var reward = Rewards.OffLineReward.Value;
        // Five hours away pays only OfflineMax hours: speed × OfflineMax × 3600, compared to 3
        // decimals.
        Assert.Equal(speed * ConfigManager.Instance.BasicConfig.OfflineMax * 3600, reward, 3);
        var view = Window<OffLineRewardView>(WindowType.OffLineReward);
        var money = State.CurrentMoney.Value;

        // x3 for 5 gems: refused without them; the window closes and the earnings wait.
        State.Diamond.Value = 4;
        // Four diamonds are one short of the 5 the triple claim costs.
        EventSystem.Tap(view.transform.Find("diamondBtn").gameObject);
        // The diamonds and the waiting reward are both left as they were.
        Assert.Equal((4L, reward), (State.Diamond.Value, Rewards.OffLineReward.Value));
        Assert.Equal("NoEnoughDiamond", Message);
        Assert.Equal(money, State.CurrentMoney.Value);

        State.Diamond.Value = 5;
        // The Main view's offline tip reopens the earnings window.
        EventSystem.Tap(Find<MainViewTips>().offLine_obj);
        EventSystem.Tap(Window<OffLineRewardView>(WindowType.OffLineReward).transform.Find("diamondBtn").gameObject);
        Assert.Equal(0, State.Diamond.Value);
        // The triple claim spends all 5 diamonds and pays the reward three times.
        Assert.Equal(money + new BigInteger(reward * 3), State.CurrentMoney.Value);

        // A claim with nothing waiting pays nothing; x1 pays the earnings once.
        Rewards.GetOfflineReward(OffLineRewardType.FreeVideo);
        // Ten minutes away is past the one-minute minimum, so earnings wait again.
        Away(600);
        reward = Rewards.OffLineReward.Value;
        money = State.CurrentMoney.Value;
        Rewards.GetOfflineReward(OffLineRewardType.Normal);
        // A second Normal claim right after the first finds nothing left, so the total grows by
        // the reward once.
        Rewards.GetOfflineReward(OffLineRewardType.Normal);
        // Closes the earnings window before the waiting rewards are confirmed.
        BackToMain();
        Rewards.ConfirmAllRewards();
        Assert.Equal(money + new BigInteger(reward), State.CurrentMoney.Value);
        TestGame.NoErrors();
    }

    [Fact]
    public void MergesRaiseTheLevelAndLevelUpGivesItsRewards()
    {
        Play();
        // Six level-1 snacks fill slots 0 to 5.
        for (int pos = 0; pos < 6; pos++) Put(1, pos);
        State.Exp.Value = 0;
        var slots = EnginePlayer.Find<TableSlotItem>().ToArray();
        // Drags slot 0 onto 1, 2 onto 3 and 4 onto 5, giving three merges.
        for (int pos = 0; pos < 6; pos += 2)
        {
            Assert.True(EventSystem.Drag(slots[pos].curElement.drag.gameObject, slots[pos + 1].gameObject));
            EnginePlayer.Run(0.2f);
        }
        // The rewards wait until the Main window is back.
        var (money, gems, tables, shelves) = (State.CurrentMoney.Value, State.Diamond.Value, Shop.tableSlots.Count, Shop.shelfes.Sum(s => s.shelfSlots.Count(x => !x.isLock.Value)));
        // Three level-1 merges from 0 exp reach level 2 with exp back at 0.
        Assert.Equal(2, State.Level.Value);
        Assert.Equal(0, State.Exp.Value);
        // Looked up in the window stack rather than as the current window.
        var view = Assert.IsType<LevelUpView>(UIManager.Instance.FindWindowInStack(WindowType.LevelUp));
        Assert.Equal("Lv.2", view.levelLab.text);
        Assert.All(view.items, i => Assert.True(i.gameObject.activeSelf));

        // Returning to Main pays out the level-up rewards.
        BackToMain();
        // The level-2 row gives the expected gold, diamonds, table slots, shelf slots and skin.
        var row = ConfigManager.Instance.GetConfig<GameConfig.LevelValueCfg>()[2];
        Assert.Equal(money + new BigInteger(row.GoldRewards), State.CurrentMoney.Value);
        Assert.Equal(gems + row.DiamondsReward, State.Diamond.Value);
        Assert.Equal(tables + row.SyntheticField, Shop.tableSlots.Count);
        Assert.Equal(shelves + row.ShelfField, Shop.shelfes.Sum(s => s.shelfSlots.Count(x => !x.isLock.Value)));
        // The row's skin is unlocked.
        Assert.Equal(AvatarData.State.UnLock, TestGame.Shop<AvatarComponent>().GetAvatarData(row.SkinID).state.Value);
        TestGame.NoErrors();
    }

    [Fact]
    public void ExpCarriesOverAndTheLastLevelOfTheTableTakesNoMore()
    {
        Play();
        var table = ConfigManager.Instance.GetConfig<GameConfig.LevelValueCfg>();
        void Merge(int level)
        {
            // Puts two equal snacks on slots 0 and 1 and drops the second onto the first.
            var target = Put(level, 0);
            Shop.DropElementToTableSlot(Put(level, 1), Shop.GetTableSlot(0));
            // Removes the merged snack so both slots are free for the next Merge.
            Shop.RemoveElement(target);
            BackToMain();
        }

        // One exp short of level 1's threshold.
        State.Exp.Value = table[1].exp - 1;
        Merge(2);  // ExpGet 2
        // A level-2 merge adds 2, so threshold − 1 + 2 reaches level 2 with 1 exp carried over.
        Assert.Equal((2, 1.0), (State.Level.Value, State.Exp.Value));

        // The level and exp are set to one exp short of reaching the last level.
        State.Level.Value = table.Count - 1;
        State.Exp.Value = table[table.Count - 1].exp - 1;
        Merge(1);
        // After reaching the last level, exp sits at that level's own threshold.
        Assert.Equal((table.Count, table[table.Count].exp), (State.Level.Value, State.Exp.Value));
        Merge(3);
        // A further merge changes neither value.
        Assert.Equal((table.Count, table[table.Count].exp), (State.Level.Value, State.Exp.Value));
        TestGame.NoErrors();
    }

    [Fact]
    public void ShopLevelUpIsPaidTimedCutBySpeedUpsAndBringsTheNewLevelAndItsSkins()
    {
        Play();
        Put(4, 0);  // unlocks the shop level-up
        // 600 gold covers the 500 cost; 5 diamonds cover one speed-up.
        State.CurrentMoney.Value = 600;
        State.Diamond.Value = 5;
        var open = EnginePlayer.Find<WindowOpenBtn>().First(b => b.type == WindowType.ShopLevelUp).gameObject;
        EventSystem.Tap(open);
        var view = Window<ShopLevelUpView>(WindowType.ShopLevelUp);
        Assert.True(view.lvup_btn.gameObject.activeInHierarchy);

        EventSystem.Tap(view.lvup_btn.gameObject);
        // The level-up takes 500, leaving 100.
        Assert.Equal(100, State.CurrentMoney.Value);
        Assert.True(Store.IsUpgrading);
        // The first level-up's timer ends 9 to 10 seconds from now.
        Assert.InRange((Store.LevelUpTime - TimeManager.Now).TotalSeconds, 9, 10);
        Assert.True(view.state1.gameObject.activeSelf);
        Assert.False(view.ad_btn.gameObject.activeSelf);  // no ad for the first level-up
        // A second and a half of play is not enough to finish it.
        EnginePlayer.Run(1.5f);
        Assert.Equal(1, Store.CurShopLevel);

        EventSystem.Tap(view.transform.Find("state1").Find("gem_btn").gameObject);
        // The gem speed-up spends the 5 diamonds and finishes the level-up at once.
        Assert.Equal(0, State.Diamond.Value);
        Assert.Equal(2, Store.CurShopLevel);
        var avatars = TestGame.Shop<AvatarComponent>();
        var skins = Store.GetStoreLevelAvatars(2);
        // Level 2 brings five skins.
        Assert.Equal(5, skins.Count);
        Assert.All(skins, s => Assert.Equal(AvatarData.State.Owned, avatars.GetAvatarData(s.id).state.Value));
        // Each skin is owned and is the current avatar of its type.
        Assert.All(skins, s => Assert.Same(avatars.GetAvatarData(s.id), avatars.GetCurrentAvatar((AvatarType)s.Type)));
        // The new level's discount lowers prices.
        Assert.Equal(20 * (1 - Store.CurrentInfo.DiscountRate), Store.GetGoodsPrice(new Goods { level = 1 }), 4);
        Assert.True(Store.CurrentInfo.DiscountRate > 0);

        // A level-7 snack raises the best snack level so the next level-up is allowed.
        Put(7, 1);
        // Money is set to exactly the cost, so the payment leaves 0.
        State.CurrentMoney.Value = new BigInteger(Store.CurrentInfo.Cost);
        EventSystem.Tap(open);
        EventSystem.Tap(view.lvup_btn.gameObject);
        // This time the ad speed-up button shows while the timer runs.
        Assert.True(view.ad_btn.gameObject.activeSelf);
        EventSystem.Tap(view.ad_btn.gameObject);
        // The ad speed-up finishes the level-up to level 3.
        Assert.True(TestGame.WaitFor(() => Store.CurShopLevel == 3, 5));
        TestGame.NoErrors();
    }

    [Fact]
    public void ShopLevelUpIsRefusedUntilTheBestSnackReachesTheLimitUnpaidTwiceOrAtTheTop()
    {
        Play();
        // 499 is one short of the first level-up's 500.
        State.CurrentMoney.Value = 499;
        Assert.False(Store.StartLevelUp());  // best snack below the limit
        Shop.MaxElementLevel.Value = Store.CurrentInfo.MaxSnackLv;
        Assert.False(Store.StartLevelUp());  // 500 to pay
        // Refusals take nothing.
        Assert.Equal(499, State.CurrentMoney.Value);
        State.CurrentMoney.Value = 1000;
        Assert.True(Store.StartLevelUp());
        Assert.False(Store.StartLevelUp());  // already upgrading
        // The second start was refused, so only 500 was paid.
        Assert.Equal(500, State.CurrentMoney.Value);
        Store.FinishLevelUp();  // the timer has not run out
        // FinishLevelUp before the timer ends leaves the level at 1.
        Assert.Equal(1, Store.CurShopLevel);
        Store.SpeedUpUpgrade(600);
        Store.FinishLevelUp();
        while (Store.CurShopLevel < Store.MaxShopLevel) ShopLevelUp();
        // At MaxShopLevel the start is refused even with the best snack at the limit.
        Shop.MaxElementLevel.Value = Store.CurrentInfo.MaxSnackLv;
        Assert.False(Store.StartLevelUp());
        TestGame.NoErrors();
    }
}
