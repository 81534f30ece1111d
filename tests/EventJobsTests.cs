/*
 * Tests the in-game day cycle and what the world does at its end: the daily paper with its rewards
 * and rival progress, sign-in, special and random reward events, the charm, super shelf and
 * auto-merge buffs, buff timers, and the time machine. Tests set state through components, drive
 * the UI with Tap, Put and simulated time, and then assert on models and windows. SetQuietly
 * writes a property's private field so setup sends no change events. Handed records rewards as the
 * game hands them out, apart from the Rewards.rewards queue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>
/// Jobs 4 and 14–20: the in-game day, daily sign-in, daily paper and rivals, random events, charm,
/// super shelf, auto-merge, buffs and the time machine.
/// </summary>
public class EventJobsTests
{
    static ShopComponent Shop => TestGame.Shop<ShopComponent>();
    static StateModel State => TestGame.Module<StateModel>();
    static GameModel Game => TestGame.Module<GameModel>();
    static BuffComponent Buffs => TestGame.Shop<BuffComponent>();
    static RewardComponent Rewards => TestGame.Shop<RewardComponent>();
    static UIWindow Current => UIManager.CurrentWindow;
    static string Message => EnginePlayer.Find<MessageEventView>().First().text.text;
    static GameObject Child(Component c, string path) => c.transform.Find(path).gameObject;
    /// <summary>
    /// Sorted levels of the snacks on the table, compared with literal arrays such as 1, 1, 2, 3.
    /// </summary>
    static int[] Table => Shop.tableSlots.Select(t => t.element.Value).Where(e => e != null).Select(e => e.Level).OrderBy(l => l).ToArray();
    /// <summary>
    /// Counts only table snacks whose source is a reward, such as boxes from events.
    /// </summary>
    static int RewardSnacks => Shop.tableSlots.Count(t => t.element.Value != null && t.element.Value.sourceType == Element.SourceType.Reward);

    /// <summary>A new game past the guide, with no gift boxes coming to the table.</summary>
    static void NewGame()
    {
        TestGame.NewGame();
        TestGame.PlayStartGuide();
        // Table and RewardSnacks counts rely on no boxes arriving during a test.
        Shop.boxTimer = 1000;
    }

    /// <summary>A tap, then a few frames for the ad network's answer.</summary>
    static void Tap(GameObject go)
    {
        EventSystem.Tap(go);
        // Three frames let an answer that comes a frame or two after the tap arrive before the
        // test checks it.
        EnginePlayer.Step(3);
    }

    /// <summary>A value set as setup without the events a change sends (a level without its LevelUp window).</summary>
    static void SetQuietly<T>(Property<T> property, T value)
    {
        // Reflection writes the private "value" field of Property<T>, so the setter is bypassed
        // and listeners are not told of the change. If the field were renamed, GetField would
        // return null and SetValue would throw.
        typeof(Property<T>).GetField("value", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(property, value);
    }

    /// <summary>An opened snack put on a table slot as setup.</summary>
    static Element Put(int level, int pos)
    {
        var element = new Element { Level = level, state = Element.State.Idle };
        Shop.AddElementOnTable(element, Shop.GetTableSlot(pos));
        // Adding a snack may bring up the UnLockElement window, which is closed so tests stay on
        // Main.
        UIManager.Instance.CloseView(WindowType.UnLockElement);
        return element;
    }

    /// <summary>Runs the world fast to the day's end.</summary>
    static void EndDay()
    {
        // A day lasts up to about 120 s (the first test waits 121), so at 20 times speed it ends
        // within the 10 s allowed. The speed is restored to 1 afterwards.
        Game.TimeScale = 20;
        Assert.True(EnginePlayer.RunUntil(() => Game.dayState == GameModel.DayState.Ending, 10));
        Game.TimeScale = 1;
    }

    /// <summary>The state each reward item of the paper shows: 0 taken, 1 can be taken, 2 not earned.</summary>
    static int[] States(DailyPaperView paper) => Items(paper).Select(i => Array.FindIndex(i.stateObjs, o => o.activeSelf)).ToArray();
    static DailyPaperRewardItem[] Items(DailyPaperView paper) => paper.itemRoot.GetComponentsInChildren<DailyPaperRewardItem>();

    /// <summary>Rewards as the game hands them out.</summary>
    class Handed
    {
        /// <summary>
        /// Registering on construction subscribes On to OnHandleReward, so each handed reward's
        /// type and value is appended.
        /// </summary>
        public readonly List<(RewardType, double)> list = new List<(RewardType, double)>();
        public Handed() { new EventRegister(this).Register(); }
        [ListenEventType(RewardEvent.OnHandleReward)]
        void On(RewardData reward) { list.Add((reward.type, reward.value)); }
    }

    [Fact]
    public void TheDayEndsAfterItsSecondsThenThePaperAndARandomRewardShowAndTheNextDayStartsWhenTheyAreClosed()
    {
        NewGame();
        // The daily earning must be zeroed when the next day starts.
        Shop.DailyEarning.Value = 500;
        // Reaching Ending within 121 s advances the day counter to 2 and stops the clock at 0.
        Assert.True(EnginePlayer.RunUntil(() => Game.dayState == GameModel.DayState.Ending, 121));
        Assert.Equal(2, Game.Day.Value);
        EnginePlayer.Run(1);
        var paper = Assert.IsType<DailyPaperView>(Current);
        Assert.Equal(0, Game.Time);

        Tap(paper.okBtn.gameObject);
        var offer = Assert.IsType<RandomRewardView>(Current);
        // The day stays in Ending while the random reward offer is open. It runs again only after
        // the offer is closed, and time then advances.
        Assert.Equal(GameModel.DayState.Ending, Game.dayState);
        // Two seconds pass before the no button is tapped.
        EnginePlayer.Run(2);
        Tap(offer.noBtn.gameObject);
        Assert.Equal(WindowType.Main, UIManager.CurrentWindowType);
        Assert.Equal(GameModel.DayState.Runing, Game.dayState);
        Assert.Equal(0, Shop.DailyEarning.Value);
        EnginePlayer.Run(1);
        Assert.True(Game.Time > 0.9f);
        TestGame.NoErrors();
    }

    [Fact]
    public void TheDayEndWaitsForTheMainWindowShowsAnOpenPaperAgainAndItsDoublingAdPays()
    {
        NewGame();
        Shop.DailyEarning.Value = 1000;
        // With the Charm window open, the day's end neither shows the paper nor lets time run. The
        // paper appears once Back returns to Main.
        UIManager.Instance.ShowView(WindowType.Charm);
        EndDay();
        EnginePlayer.Run(1);
        Assert.Equal(WindowType.Charm, UIManager.CurrentWindowType);
        Assert.Equal(0, Game.Time);
        UIManager.Instance.Back();
        EnginePlayer.Step(2);
        var paper = Assert.IsType<DailyPaperView>(Current);
        Tap(paper.okBtn.gameObject);
        EnginePlayer.Run(2);
        Tap(((RandomRewardView)Current).noBtn.gameObject);

        // Opened with no data, as its Main button does, the paper has no doubling; at the day's end it is shown again with it.
        Shop.DailyEarning.Value = 1000;
        UIManager.Instance.ShowView(WindowType.DailyPaper);
        EnginePlayer.Run(3);
        Assert.True(paper.okBtn.gameObject.activeSelf);
        Assert.False(paper.doubleBtn.gameObject.activeSelf);
        EndDay();
        // At the day's end the same paper window is reused and, after 3 s, offers doubling.
        Assert.Same(paper, Current);
        EnginePlayer.Run(3);
        Assert.True(paper.doubleBtn.gameObject.activeSelf);
        Tap(paper.doubleBtn.gameObject);
        var earned = (double)Shop.TotleEarning.Value;
        Assert.InRange(earned, 99, 500);
        // The doubling ad queues one gold reward equal, after flooring, to the total earning.
        Assert.Equal((RewardType.Glod, earned), Rewards.rewards.Select(r => (r.type, Math.Floor(r.value))).Single());
        Assert.False(paper.doubleBtn.gameObject.activeSelf);
        TestGame.NoErrors();
    }

    [Fact]
    public void ThePapersRewardsAreTakenWhenEarnedAndRefusedWithAMessageBefore()
    {
        NewGame();
        // A total earning of 700 and max snack level 3 make the first two rewards takeable and
        // leave the third not earned.
        Shop.TotleEarning.Value = 700;
        Shop.MaxElementLevel.Value = 3;
        EndDay();
        EnginePlayer.Run(3);
        var paper = Assert.IsType<DailyPaperView>(Current);
        Assert.Equal(new[] { 1, 1, 2 }, States(paper));
        Assert.False(paper.okBtn.gameObject.activeSelf);

        // The unearned item is refused with "CantGiveReward" and queues nothing.
        Tap(Items(paper)[2].gameObject);
        Assert.Equal("CantGiveReward", Message);
        Assert.Empty(Rewards.rewards);
        foreach (var item in Items(paper).Take(2))
        {
            Tap(item.gameObject);
            // Each taken reward opens ElementConfirmView, and the queue holds elements of level 2
            // and 3.
            Assert.IsType<ElementConfirmView>(Current);
            UIManager.Instance.Back();
        }
        Assert.Equal(new[] { 0, 0, 2 }, States(paper));
        Assert.Equal(new[] { (RewardType.Element, 2.0), (RewardType.Element, 3.0) }, Rewards.rewards.Select(r => (r.type, r.value)));
        Assert.True(paper.okBtn.gameObject.activeSelf);
        Assert.False(paper.coinSpawner.gameObject.activeSelf);

        // The element rewards reach the table after OK and closing the confirm window.
        Tap(paper.okBtn.gameObject);
        UIManager.Instance.Back();
        EnginePlayer.Run(1);
        Assert.Contains(2, Table);
        Assert.Contains(3, Table);
        TestGame.NoErrors();
    }

    [Fact]
    public void WithAllThreeRewardsTakenAndEarningsPastTheThresholdCoinsLeadToTheNextRival()
    {
        NewGame();
        var rivals = TestGame.Shop<CompetitorComponent>();
        // An earning of 1500 with max level 4 makes all three rewards takeable, but the coin
        // spawner stays hidden.
        Shop.TotleEarning.Value = 1500;
        Shop.MaxElementLevel.Value = 4;
        var paper = (DailyPaperView)UIManager.Instance.ShowView(WindowType.DailyPaper);
        EnginePlayer.Run(3);
        foreach (var item in Items(paper))
        {
            Tap(item.gameObject);
            UIManager.Instance.Back();
        }
        Assert.Equal(new[] { 0, 0, 0 }, States(paper));
        Assert.False(paper.coinSpawner.gameObject.activeSelf);
        Assert.True(paper.okBtn.gameObject.activeSelf);
        Tap(paper.okBtn.gameObject);

        // At 2500 the coin spawner appears and OK hides until its coins are tapped.
        Shop.TotleEarning.Value = 2500;
        UIManager.Instance.ShowView(WindowType.DailyPaper);
        EnginePlayer.Run(3);
        Assert.True(paper.coinSpawner.gameObject.activeSelf);
        Assert.False(paper.okBtn.gameObject.activeSelf);
        // After SpawnTimes taps and 4 s, rival 2 is current and the total earning has risen by
        // 1000, to 3500.
        for (int i = 0; i < paper.coinSpawner.SpawnTimes; i++) Tap(paper.coinSpawner.gameObject);
        EnginePlayer.Run(4);
        Assert.Equal(2, rivals.CurCompetitor.Value.id);
        Assert.Equal(3500, (int)Shop.TotleEarning.Value);
        Assert.True(paper.otherShopIcon2.gameObject.activeSelf);
        Assert.True(paper.okBtn.gameObject.activeSelf);

        var arrows = paper.arrow_obj.transform;
        // The right arrow shows a page where nothing is earned. Two left taps bring back a page
        // with all three taken.
        Tap(arrows.Find("right").gameObject);
        EnginePlayer.Run(3);
        Assert.Equal(new[] { 2, 2, 2 }, States(paper));
        Assert.False(paper.otherShopIcon2.gameObject.activeSelf);
        Tap(arrows.Find("left").gameObject);
        Tap(arrows.Find("left").gameObject);
        Assert.Equal(new[] { 0, 0, 0 }, States(paper));
        Assert.True(paper.otherShopIcon2.gameObject.activeSelf);
        TestGame.NoErrors();
    }

    [Fact]
    public void AtLevelThreeTheSigninWindowOpensAndClosesOnlyOnceTheDaysRewardIsTaken()
    {
        NewGame();
        // Setting level 3 without events skips the LevelUp window. The sign-in window still opens
        // about a second later.
        SetQuietly(State.Level, 3);
        EnginePlayer.Run(1.1f);
        var window = Assert.IsType<SigninView>(Current);
        // Until the day's reward is taken, the close button is hidden and a mask tap does not
        // close the window.
        Assert.False(window.close_btn.gameObject.activeSelf);
        Tap(UIManager.Instance.mask.gameObject);
        Assert.Same(window, Current);

        var gems = State.Diamond.Value;
        Tap(window.signin_btn.gameObject);
        Assert.False(window.signin_btn.gameObject.activeSelf);
        Assert.True(window.items_root.GetChild(0).GetComponent<SigninItemView>().mark_image.gameObject.activeSelf);
        Tap(window.close_btn.gameObject);
        Assert.Equal(WindowType.Main, UIManager.CurrentWindowType);
        // The 10 gems are paid when the window closes to Main, and it does not reopen in the next
        // 2 s.
        Assert.Equal(gems + 10, State.Diamond.Value);
        EnginePlayer.Run(2);
        Assert.Equal(WindowType.Main, UIManager.CurrentWindowType);
        TestGame.NoErrors();
    }

    [Fact]
    public void EachCalendarDayTheSigninGivesThatDaysRewardForSevenDaysAtMost()
    {
        NewGame();
        Put(3, 0);
        SetQuietly(State.Level, 3);
        var signin = TestGame.Shop<SigninComponent>();
        var days = ConfigManager.Instance.GetConfig<GameConfig.SigninCfg>();
        (RewardType, double) Expected(int type, int value)
        {
            // Boots pay value hours of offline earnings as gold, for example speed 5 per second
            // and value 2 give 36000. Diamond pays gems, Box pays boxes, and any other type pays
            // the avatar whose id is value.
            switch ((SigninRewardType)type)
            {
                case SigninRewardType.Boots: return (RewardType.Glod, Shop.GetOffLineEarningSpeed() * value * 3600);
                case SigninRewardType.Diamond: return (RewardType.Dimond, value);
                case SigninRewardType.Box: return (RewardType.Box, value);
                default: return (RewardType.Avatar, value);
            }
        }
        for (int day = 1; day <= 8; day++)
        {
            // Moving the last leave time back a day makes each pass a new calendar day.
            if (day > 1) State.LastLeaveTime = DateTime.Now.AddDays(-1);
            EnginePlayer.Run(1.1f);
            // On the eighth day no window is expected; the loop stops to check that the test is on
            // Main and needs no sign-in.
            if (day == 8) break;
            var window = Assert.IsType<SigninView>(Current);
            var expected = new List<(RewardType, double)> { Expected(days[day].type, days[day].value) };
            // Day 7 pays a second reward from type2 and value2.
            if (day == 7) expected.Add(Expected(days[day].type2, days[day].value2));
            Tap(window.signin_btn.gameObject);
            Assert.Equal(expected, Rewards.rewards.Select(r => (r.type, r.value)));
            signin.Signin();
            Assert.Equal(day, signin.SignedInCount.Value);
            Tap(window.close_btn.gameObject);
        }
        Assert.Equal(WindowType.Main, UIManager.CurrentWindowType);
        Assert.False(signin.NeedSignin);
        // Day 7's second reward is the avatar with id value2, now owned.
        Assert.Equal(AvatarData.State.Owned, TestGame.Shop<AvatarComponent>().GetAvatarData(days[7].value2).state.Value);
        TestGame.NoErrors();
    }

    [Fact]
    public void TheSpecialEntranceOpensBoxEventWhoseGemsOrAdGiveFourBoxesAndWhoseCloseOffersARandomReward()
    {
        NewGame();
        var handed = new Handed();
        var special = SpecialEventController.Instance;
        // Setting the timer to intervalTime makes the event due. The entrance stays hidden until
        // the random event guide is finished.
        special.timer = special.intervalTime;
        EnginePlayer.Run(1);
        Assert.False(special.entrance.activeSelf);
        TestGame.Module<GuideModel>().FinishGuide(GuideStep.RandowEventGuide);
        EnginePlayer.Step();
        Assert.True(special.entrance.activeSelf);

        Tap(special.entrance);
        var box = Assert.IsType<BoxEventView>(Current);
        Tap(UIManager.Instance.mask.gameObject);
        Assert.Same(box, Current);
        var gems = State.Diamond.Value;
        // Three gems buy 4 boxes, which become 4 reward snacks on the table a second later.
        Tap(Child(box, "diamondBtn"));
        Assert.Equal(gems - 3, State.Diamond.Value);
        Assert.Equal(WindowType.Main, UIManager.CurrentWindowType);
        Assert.Equal((RewardType.Box, 4.0), handed.list.Single());
        EnginePlayer.Run(1);
        Assert.Equal(4, RewardSnacks);

        UIManager.Instance.ShowView(WindowType.BoxEvent);
        Tap(Child(box, "stateComponent/freeBtn"));
        Assert.Equal((RewardType.Box, 4.0), handed.list.Last());
        UIManager.Instance.ShowView(WindowType.BoxEvent);
        // Closing the box event offers a random reward and removes the box event from the window
        // stack.
        Tap(box.close.gameObject);
        Assert.IsType<RandomRewardView>(Current);
        Assert.Null(UIManager.Instance.FindWindowInStack(WindowType.BoxEvent));

        // Setting the timer to lifespan hides the entrance on the next frame.
        special.timer = special.lifespan;
        EnginePlayer.Step();
        Assert.False(special.entrance.activeSelf);
        TestGame.NoErrors();
    }

    [Fact]
    public void ARandomRewardGivesABuffOrABoxOnDismissFourTimesMoreForAnAdOrGemsAndNothingWithoutGems()
    {
        NewGame();
        var handed = new Handed();
        var view = (RandomRewardView)UIManager.Instance.ShowView(WindowType.RandomReward);
        Action dismiss = () => Tap(UIManager.Instance.mask.gameObject);
        Action ad = () => Tap(view.adBtn.gameObject);
        Action gems = () => Tap(Child(view, "buyBtn"));
        // Dismissing gives a 10 s buff or 1 box; the ad and gems give 40 s or 4 boxes. Since the
        // offer kind is random, each action is retried, up to 10 times, until both kinds have been
        // seen.
        foreach (var (act, seconds, boxes) in new[] { (dismiss, 10, 1), (ad, 40, 4), (gems, 40, 4) })
        {
            var offers = new HashSet<bool>();
            for (int i = 0; i < 10 && offers.Count < 2; i++)
            {
                UIManager.Instance.ShowView(WindowType.RandomReward);
                EnginePlayer.Run(1.1f);
                bool buff = view.buffGroup.activeSelf;
                Assert.NotEqual(buff, view.boxGroup.activeSelf);
                offers.Add(buff);
                // Removing buff 1 and refilling 50 gems makes each round start fresh. The gem
                // offer takes all 50, so 0 remain.
                Buffs.RemoveBuff(1);
                handed.list.Clear();
                State.Diamond.Value = 50;
                act();
                Assert.Equal(WindowType.Main, UIManager.CurrentWindowType);
                // The timer may have ticked up to 0.1 s below the full duration.
                if (buff) Assert.InRange(Buffs.GetBuff(1).timer, seconds - 0.1f, seconds);
                else Assert.Equal((RewardType.Box, (double)boxes), handed.list.Single());
            }
            Assert.Equal(2, offers.Count);
        }
        Assert.Equal(0, State.Diamond.Value);

        UIManager.Instance.ShowView(WindowType.RandomReward);
        // With 49 gems the gem offer is refused and the window stays.
        State.Diamond.Value = 49;
        gems();
        Assert.Equal("NoEnoughDiamond", Message);
        Assert.Same(view, Current);
        TestGame.NoErrors();
    }

    [Fact]
    public void EarningEventGivesTheEarningsBuffForAnAdOrGems()
    {
        NewGame();
        var window = UIManager.Instance.ShowView(WindowType.EarningEvent);
        Tap(Child(window, "freeBtn"));
        Assert.Equal(WindowType.Main, UIManager.CurrentWindowType);
        // The ad grants buff 1 for 60 s.
        Assert.Equal(60, Buffs.GetBuff(1).timer, 1);

        UIManager.Instance.ShowView(WindowType.EarningEvent);
        // Two gems are refused and three are accepted, adding 60 s to 120.
        State.Diamond.Value = 2;
        Tap(Child(window, "diamondBtn"));
        Assert.Same(window, Current);
        State.Diamond.Value = 3;
        Tap(Child(window, "diamondBtn"));
        Assert.Equal(0, State.Diamond.Value);
        Assert.Equal(120, Buffs.GetBuff(1).timer, 0);
        // The earnings multiplier equals the buff's configured value plus the store's EarningRate.
        Assert.Equal(1f + ConfigManager.Instance.GetConfig<GameConfig.BuffVauleCfg>()[1].Vaule,
            1f + Buffs.GetValueByType(BuffType.EarningsMultiplied) - TestGame.Shop<StoreComponent>().CurrentInfo.EarningRate);
        TestGame.NoErrors();
    }

    [Fact]
    public void TheCharmGivesTheSpeedBuffForAnAdOrGemsAndRefusesAtItsCapOrWithoutGems()
    {
        NewGame();
        Tap(Child(Current, "IncomeBtn"));
        var charm = Assert.IsType<CharmView>(Current);
        // The charm's ad gives buff 2 for 60 s with speed multiplier 1.
        Tap(Child(charm, "aDBtnState/freeBtn"));
        Assert.Equal(60, Buffs.GetBuff(2).timer, 0);
        Assert.Equal(1, Buffs.GetValueByType(BuffType.SpeedMultiplied));

        State.Diamond.Value = 100;
        var gems = Child(charm, "diamondBtn");
        // Five gem taps spend 50 gems and cap the timer at 300 s. A sixth tap at the cap spends
        // nothing.
        for (int i = 0; i < 5; i++) EventSystem.Tap(gems);
        Assert.Equal(300, Buffs.GetBuff(2).timer);
        Assert.Equal(50, State.Diamond.Value);
        EventSystem.Tap(gems);
        Assert.Equal(50, State.Diamond.Value);

        // One second takes the timer below the cap, so the refusal that follows comes from having
        // only 5 gems.
        EnginePlayer.Run(1);
        State.Diamond.Value = 5;
        var timer = Buffs.GetBuff(2).timer;
        EventSystem.Tap(gems);
        Assert.Equal("NoEnoughDiamond", Message);
        Assert.Equal(timer, Buffs.GetBuff(2).timer);
        TestGame.NoErrors();
    }

    [Fact]
    public void AnAdvanceSnackDroppedWithoutTheBuffOpensSuperShelfAndGoesOnOnceAnAdOrGemsBuyIt()
    {
        NewGame();
        var snack = Put(13, 0);
        // Shelf position 5, slot 0, is the super shelf the snack goes to.
        var super = Shop.shelfes.First(s => s.pos == 5).shelfSlots[0];
        void Drop()
        {
            // Drags the first table slot's snack onto the floor actor, which triggers the super
            // shelf offer.
            Assert.True(EventSystem.Drag(EnginePlayer.Find<TableSlotItem>().First().curElement.drag.gameObject, EnginePlayer.Find<FloorActor>().First().gameObject));
            EnginePlayer.Step(3);
        }
        Drop();
        var offer = Assert.IsType<SuperShelfView>(Current);
        Assert.True(offer.state1.activeSelf);
        Assert.Null(super.element.Value);
        // 19 gems is one short of the 20-gem price paid later.
        State.Diamond.Value = 19;
        Tap(Child(offer, "state1/buyBtn"));
        Assert.Equal("NoEnoughDiamond", Message);
        Tap(Child(offer, "state1/freeBtn"));
        EnginePlayer.Step(2);
        Assert.True(Buffs.HasBuff(BuffType.AdvanceShelf));
        Assert.Same(snack, super.element.Value);
        Assert.Equal(Element.State.Selling, snack.state);

        // The buff's end takes the snack off; the continue offer's ad brings it back with the buff twice.
        Buffs.GetBuff(6).timer = 0.01f;
        EnginePlayer.Step(2);
        Assert.True(offer.state2.activeSelf);
        Assert.Null(super.element.Value);
        Tap(Child(offer, "state2/continueBtn"));
        EnginePlayer.Step(2);
        // Continuing by ad brings the snack back with 240 s on the buff.
        Assert.Equal(240, Buffs.GetBuff(6).timer, 0);
        Assert.Same(snack, super.element.Value);

        // Declined, it stays off until gems buy the buff.
        Buffs.GetBuff(6).timer = 0.01f;
        EnginePlayer.Step(2);
        // Declining with Back leaves the snack off until a new drop and a 20-gem buy.
        UIManager.Instance.Back();
        EnginePlayer.Step(2);
        Assert.Null(super.element.Value);
        Drop();
        Assert.True(offer.state1.activeSelf);
        State.Diamond.Value = 20;
        Tap(Child(offer, "state1/buyBtn"));
        EnginePlayer.Step(2);
        Assert.Equal(0, State.Diamond.Value);
        Assert.Same(snack, super.element.Value);
        TestGame.NoErrors();
    }

    [Fact]
    public void TheAutoMergeButtonOpensItsWindowWhoseAdGivesTheBuffThatMergesAPairAtATapAndEveryOneAndAHalfSecondsOnMain()
    {
        NewGame();
        Put(3, 0);
        // Table: one level-3 snack and four level-1 snacks.
        for (int i = 1; i <= 4; i++) Put(1, i);
        var button = Child(Current, "AutoMergeBtn");
        // Without the buff, the button opens the window; with it, the button merges a pair at
        // once.
        Tap(button);
        var window = Assert.IsType<AutoMergeView>(Current);
        Tap(Child(window, "aDBtnState/freeBtn"));
        Assert.Equal(WindowType.Main, UIManager.CurrentWindowType);
        Assert.True(Buffs.HasBuff(BuffType.AutoMerge));
        // A buff holder's tap merges a pair at once.
        Tap(button);
        Assert.Equal(WindowType.Main, UIManager.CurrentWindowType);
        // One tapped merge turns 1, 1, 1, 1, 3 into 1, 1, 2, 3.
        Assert.Equal(new[] { 1, 1, 2, 3 }, Table);

        // Nothing merges at 1.3 s; at 1.5 s the next pair merges, giving 2, 2, 3.
        EnginePlayer.Run(1.3f);
        Assert.Equal(new[] { 1, 1, 2, 3 }, Table);
        EnginePlayer.Run(0.2f);
        Assert.Equal(new[] { 2, 2, 3 }, Table);
        // With the Charm window open nothing merges, since automatic merges run only on Main.
        UIManager.Instance.ShowView(WindowType.Charm);
        EnginePlayer.Run(2);
        Assert.Equal(new[] { 2, 2, 3 }, Table);
        UIManager.Instance.Back();
        EnginePlayer.Run(1.6f);
        Assert.Equal(new[] { 3, 3 }, Table);
        // Merging up to level 3 may bring up LevelUp, which is closed here.
        UIManager.Instance.CloseView(WindowType.LevelUp);

        // Gems buy it too, refused without them.
        Buffs.RemoveBuff(3);
        Tap(button);
        State.Diamond.Value = 9;
        Tap(Child(Current, "diamondBtn"));
        Assert.Equal("NoEnoughDiamond", Message);
        State.Diamond.Value = 10;
        Tap(Child(Current, "diamondBtn"));
        Assert.Equal(WindowType.Main, UIManager.CurrentWindowType);
        Assert.True(Buffs.HasBuff(BuffType.AutoMerge));
        TestGame.NoErrors();
    }

    [Fact]
    public void BuffTimersStackToTheirCapTickWithTheWorldAndExpire()
    {
        NewGame();
        var vo = ConfigManager.Instance.GetConfig<GameConfig.BuffVauleCfg>()[1];
        Buffs.AddBuff(1);
        Buffs.AddBuff(1);
        // Each AddBuff adds BuffTime, and twenty more stop at BuffMaxTime.
        Assert.Equal(2 * vo.BuffTime, Buffs.GetBuff(1).timer);
        for (int i = 0; i < 20; i++) Buffs.AddBuff(1);
        Assert.Equal(vo.BuffMaxTime, Buffs.GetBuff(1).timer);

        // A 1 s buff expires after 1.1 s, while buff 1 remains.
        Buffs.AddBuff(new BuffData { id = 2, timer = 1 });
        EnginePlayer.Run(1.1f);
        Assert.False(Buffs.HasBuff(2));
        Assert.True(Buffs.HasBuff(1));

        // While the day is ending, buff timers do not tick.
        EndDay();
        var left = Buffs.GetBuff(1).timer;
        EnginePlayer.Run(1);
        Assert.Equal(left, Buffs.GetBuff(1).timer);
        TestGame.NoErrors();
    }

    [Fact]
    public void TheTimeMachineSellsHoursOfEarningsForGemsAndRefusesWithoutThem()
    {
        NewGame();
        // Two snacks on the table give a non-zero offline earning speed, which the gold check
        // needs.
        Put(3, 0);
        Put(2, 1);
        TestGame.Shop<UnLockComponent>().GetInfo(UnlockType.TimeMachine).IsUnlock = true;
        Tap(Child(Current, "ButtomGroup/obj/BoostsBtn"));
        var menu = Assert.IsType<MenuView>(Current);
        var boosts = menu.GetComponentInChildren<BoostsView>();
        Assert.True(boosts.gameObject.activeInHierarchy);
        var items = boosts.grid.GetComponentsInChildren<BoostsItemView>();
        Assert.Equal(3, items.Length);

        State.Diamond.Value = 15;
        // The second boost costs more than 15 gems and is refused. The first costs 10 and queues
        // one hour of offline earnings as gold.
        Tap(Child(items[1], "buyBtn"));
        Assert.Equal("NoEnoughDiamond", Message);
        Assert.Equal(15, State.Diamond.Value);
        var gold = Shop.GetOffLineEarningSpeed() * 3600;
        Assert.True(gold > 0);
        Tap(Child(items[0], "buyBtn"));
        EnginePlayer.Run(1.1f);
        Assert.Equal(5, State.Diamond.Value);
        Assert.Equal((RewardType.Glod, gold), Rewards.rewards.Select(r => (r.type, r.value)).Single());
        var money = State.CurrentMoney.Value;
        // The gold is paid into current money on leaving the menu.
        UIManager.Instance.Back();
        Assert.Equal(money + new System.Numerics.BigInteger(gold), State.CurrentMoney.Value);
        TestGame.NoErrors();
    }
}
