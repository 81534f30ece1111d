/*
 * Drives the booted game the way a player would, tapping objects through EventSystem.Tap and
 * advancing frames with EnginePlayer, then checks the state model, shop components, analytics log
 * lines, opened URLs and scheduled notifications. Boot either starts a fresh game or reloads the
 * saved one. Restart quits and reloads, so persistence can be checked, and NewDay fakes a midnight
 * crossing by moving the last tick back. The static helpers look up State, the HUD and the toast
 * on every access, so they follow the objects that each reboot creates. Most tests end with
 * TestGame.NoErrors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Dorrimex.Analysis;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>
/// Jobs 3 and 28–37: the new calendar day, VIP and purchases, ads, sound, links and rating, the
/// lantern marquee, toasts, analytics, the debug view, the handbook and notifications.
/// </summary>
public class ServiceJobsTests
{
    static StateModel State => TestGame.Module<StateModel>();
    static Transform Hud => UIManager.Instance.FindWindowInStack(WindowType.Main).transform;
    static MessageEventView Toast => Hud.GetComponentInChildren<MessageEventView>();

    /// <summary>The table's add-slot button (it offers VIP), beside the table slots.</summary>
    static GameObject AddSlotButton => IdentityManager.Instance.Get("CustomIdentityTableSlot0").Result.transform.parent.Find("addButton").gameObject;

    /// <summary>
    /// Throws when the path is missing, because Transform.Find returns null and the gameObject
    /// access fails, so a renamed child breaks the test here.
    /// </summary>
    static GameObject Find(Transform root, string path) => root.Find(path).gameObject;

    /// <summary>The analytics events of that name that the game logged ("[Analysis] name key=value, key=value").</summary>
    static string[] Events(string name) => TestGame.Log.Split(Environment.NewLine).Where(l => l.StartsWith("[Analysis] " + name + " ")).ToArray();

    /// <summary>
    /// Appending a comma lets the last pair match, and requiring a leading space and a trailing
    /// comma matches whole pairs only. For example, Star=4 matches the line "[Analysis] Rate
    /// Star=4" but not a line holding Star=40.
    /// </summary>
    static int Count(string name, string key, string value) => Events(name).Count(l => (l + ",").Contains($" {key}={value},"));

    static bool Recorded(string name, string key, string value) => Count(name, key, value) > 0;

    /// <summary>A new game also comes with a store account that owns nothing.</summary>
    static void Boot(bool newGame)
    {
        // A new game first clears the private owned set of the purchase manager, so a purchase
        // made in an earlier test does not carry over into this one.
        if (newGame)
        {
            ((HashSet<string>)typeof(UnityIAPManager).GetField("owned", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(UnityIAPManager.Instance)).Clear();
            TestGame.NewGame();
            TestGame.PlayStartGuide();
        }
        else
        {
            // Without a new game, the saved data is loaded again.
            TestGame.Boot();
        }
    }

    static void Restart()
    {
        // Quitting and then booting with newGame false reloads what was saved; this is how the
        // tests check that a value survives a restart.
        EnginePlayer.Quit();
        Boot(false);
    }

    /// <summary>The device clock passes midnight: the last tick was yesterday.</summary>
    static void NewDay(DateTime lastTick)
    {
        // The tests expect the day change to be noticed within this one frame. A last tick in the
        // future, as in the second test, is not a new day.
        State.LastLeaveTime = lastTick;
        EnginePlayer.Step();
    }

    static CharmView OpenCharm()
    {
        // The cast throws if the tap opens any window other than the charm view.
        EventSystem.Tap(Hud.Find("IncomeBtn").gameObject);
        return (CharmView)UIManager.CurrentWindow;
    }

    static GameObject WatchButton(CharmView charm) => charm.aDBtnState.buttons[ADBtnStateComponent.BtnState.Ready].gameObject;

    // ---- 3. New calendar day ----

    [Fact]
    public void ANewCalendarDayReopensTheSignInAndRefillsTheSpins()
    {
        Boot(true);
        var signin = TestGame.Shop<SigninComponent>();
        var rewards = TestGame.Shop<RewardComponent>();
        signin.Signin();
        rewards.LeftLotteryTimes = 0;
        State.IsMarkShowed.Value = true;
        EnginePlayer.Run(1);
        // Running on the same day leaves the sign-in done.
        Assert.False(signin.NeedSignin);

        // After the day change the sign-in reopens, the spins refill to SkipLimit and the rating
        // flag is cleared. A new game is not VIP, so it gets no daily gems.
        NewDay(DateTime.Now.AddDays(-1));
        Assert.True(signin.NeedSignin);
        Assert.Equal(ConfigManager.Instance.BasicConfig.SkipLimit, rewards.LeftLotteryTimes);
        Assert.False(State.IsMarkShowed.Value);
        Assert.Equal(0, rewards.VipDiamondReward.Value);
        TestGame.NoErrors();
    }

    [Fact]
    public void OnlyALaterDayCountsAlsoAcrossTheYearAndOverARestart()
    {
        Boot(true);
        var signin = TestGame.Shop<SigninComponent>();
        signin.Signin();

        // A last tick tomorrow is not an earlier day, so nothing resets.
        NewDay(DateTime.Now.AddDays(1));
        Assert.False(signin.NeedSignin);

        // Last year's December 31 has a larger day of the year than today, so only a comparison
        // that includes the year treats it as earlier.
        NewDay(new DateTime(DateTime.Now.Year - 1, 12, 31, 23, 59, 0));
        Assert.True(signin.NeedSignin);

        signin.Signin();
        // Here the day change has to be detected while loading after a restart, not on a running
        // frame.
        State.LastLeaveTime = DateTime.Now.AddDays(-2);
        Restart();
        Assert.True(TestGame.Shop<SigninComponent>().NeedSignin);
        TestGame.NoErrors();
    }

    // ---- 28. VIP and purchases ----

    [Fact]
    public void TheMemberViewAsksBillingWhichAnswersUnpaid()
    {
        Boot(true);
        EventSystem.Tap(AddSlotButton);
        var member = UIManager.CurrentWindow.GetComponentInChildren<MemberView>();
        Assert.True(member.gameObject.activeInHierarchy);

        // Billing declines while Paid is false, so the purchase is logged as failed with its
        // reason. No VIP, gift or IAP reward appears, and the buy button stays visible.
        EventSystem.Tap(member.button.gameObject);
        EnginePlayer.Step();
        Assert.False(State.Vip.Value);
        Assert.False(State.IsVipGiftGived);
        Assert.True(member.button.gameObject.activeSelf);
        Assert.True(Recorded("Purchase", "State", "Failed ,reason:PaymentDeclined"));
        Assert.DoesNotContain(TestGame.Shop<RewardComponent>().rewards, r => r.source == RewardSource.IAP);
        TestGame.NoErrors();
    }

    [Fact]
    public void VipComesOnlyFromABillingSuccessItsGiftOnceAndItsDailyGemsOnANewDay()
    {
        Boot(true);
        // VIP set directly in the state does not survive a restart; only a billing success makes
        // it stick.
        State.Vip.Value = true;
        Restart();
        Assert.False(State.Vip.Value);

        var ui = UIManager.Instance;
        var slots = TestGame.Shop<ShopComponent>().tableSlots.Count;
        EventSystem.Tap(AddSlotButton);
        var member = UIManager.CurrentWindow.GetComponentInChildren<MemberView>();
        // The finally block resets Paid so that later tests see declined purchases again.
        UnityIAPManager.Instance.Paid = true;
        try
        {
            EventSystem.Tap(member.button.gameObject);
            EnginePlayer.Step();
            // Buying a second time must not repeat the gift, so the Member success event is
            // expected exactly once.
            TestGame.Shop<IAPComponent>().BuyVip();
            EnginePlayer.Step();
        }
        finally { UnityIAPManager.Instance.Paid = false; }
        Assert.True(State.Vip.Value);
        Assert.True(State.IsVipGiftGived);
        Assert.False(member.button.gameObject.activeSelf);
        Assert.Equal(1, Count("Member", "State", "Success"));
        ui.Back();
        // Leaving the window shows two more table slots and hides the add-slot button.
        Assert.Equal(slots + 2, TestGame.Shop<ShopComponent>().tableSlots.Count);
        Assert.False(AddSlotButton.activeSelf);

        Restart();
        Assert.True(State.Vip.Value);
        var gems = State.Diamond.Value;
        // On a new day a VIP player sees the gem gift on the HUD. Tapping it hides it, and the
        // gems grow by exactly MemberReward.
        NewDay(DateTime.Now.AddDays(-1));
        var gift = Hud.Find("VipDiamondRewardView").gameObject;
        Assert.True(gift.activeSelf);
        EventSystem.Tap(gift);
        Assert.False(gift.activeSelf);
        UIManager.Instance.ShowView(WindowType.Charm);
        UIManager.Instance.Back();
        Assert.Equal(gems + ConfigManager.Instance.BasicConfig.MemberReward, State.Diamond.Value);
        TestGame.NoErrors();
    }

    // ---- 29. Ads ----

    [Fact]
    public void AWatchButtonShowsAnAdAndTheRewardComesAfterIt()
    {
        Boot(true);
        var buffs = TestGame.Shop<BuffComponent>();
        EventSystem.Tap(WatchButton(OpenCharm()));
        // The Show event is logged at the tap, but the speed buff arrives only after the next
        // frame.
        Assert.True(Recorded("RewardVideo", "State", "Show"));
        Assert.True(buffs.GetBuffTimeByType(BuffType.SpeedMultiplied) <= 0);

        EnginePlayer.Step();
        Assert.True(buffs.GetBuffTimeByType(BuffType.SpeedMultiplied) > 0);
        Assert.True(Recorded("RewardVideo", "State", "Success"));
        TestGame.NoErrors();
    }

    [Fact]
    public void WithNoAdLoadedYetTheNoAdMessageShowsAndNothingIsGiven()
    {
        Boot(true);
        var buffs = TestGame.Shop<BuffComponent>();
        var charm = OpenCharm();
        // The ad system starts as the preloaded ADInterface does at boot (on the player loop, where its
        // loader keeps running); its first ad loads on its first frame.
        UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/Preload/ADInterface"), GameManager.Instance.transform);
        EventSystem.Tap(WatchButton(charm));
        // Before its first frame the new ad system has nothing loaded, so the tap only shows the
        // NoAd toast and logs no Show event.
        Assert.Equal("NoAd", Toast.text.text);
        EnginePlayer.Step();
        Assert.True(buffs.GetBuffTimeByType(BuffType.SpeedMultiplied) <= 0);
        Assert.False(Recorded("RewardVideo", "State", "Show"));

        // After one frame an ad is loaded, and the same button then gives the buff.
        EventSystem.Tap(WatchButton(charm));
        EnginePlayer.Step();
        Assert.True(buffs.GetBuffTimeByType(BuffType.SpeedMultiplied) > 0);

        // The ad client announces a loaded ad once it is ready to show.
        var client = new AD.ADMobClient();
        bool? readyWhenLoaded = null;
        // The ??= operator keeps only the readiness seen at the first load event. Assert.True on
        // the nullable fails if no load event arrives during the step.
        client.callBack += e => { if (e == ADEvent.OnRewardVideoLoadFinish) readyWhenLoaded ??= client.IsRewardVideoReady(); };
        client.Init();
        EnginePlayer.Step();
        Assert.True(readyWhenLoaded);
        TestGame.NoErrors();
    }

    // ---- 30. Sound ----

    [Fact]
    public void TheGamePicksItsMusicAndClipsAndTheSavedSettingsMuteThem()
    {
        Boot(true);
        var audio = AudioManager.Instance;
        // Normal music plays at boot, and it switches to the charm music after the ad in the charm
        // view has been watched.
        Assert.Equal(AudioConfig.Instance.bgmNames[AudioManager.BGM.Normal], audio.bgm_audio.clip.name);
        Assert.True(audio.bgm_audio.isPlaying);
        EventSystem.Tap(WatchButton(OpenCharm()));
        EnginePlayer.Step();
        Assert.Equal(AudioConfig.Instance.bgmNames[AudioManager.BGM.Charm], audio.bgm_audio.clip.name);

        EventSystem.Tap(Find(UIManager.Instance.ShowView(WindowType.Menu).transform, "toggleRoot/MemberTab"));
        // Switching tabs in the menu plays the 切页 clip, which is read from the last entry of the
        // played-clip list.
        Assert.Equal(AudioConfig.Instance.clipNames[AudioManager.Clip.切页], AudioSource.PlayedClips.Last().name);
        UIManager.Instance.Back();

        // Turning both settings off zeroes the volumes at once. They stay at zero after a restart
        // because the settings are saved.
        State.bgmState.Value = false;
        State.clipState.Value = false;
        Assert.Equal(0, audio.bgmVolume);
        Assert.Equal(0, audio.clipVolume);
        Restart();
        Assert.Equal(0, AudioManager.Instance.bgmVolume);
        Assert.Equal(0, AudioManager.Instance.clipVolume);
        TestGame.NoErrors();
    }

    [Fact]
    public void TheLinkGamePlaysTheHeartMusic()
    {
        Boot(true);
        LinkGameManager.Ins.OpenLinkGame();
        EventSystem.Tap(Find(Hud, "LinkGameTrigger/view/startBtn"));
        // WaitFor returns false if the game has not started within its limit, and that fails the
        // test before the music is checked.
        Assert.True(TestGame.WaitFor(() => LinkGameManager.Ins.IsPlaying, 10));
        Assert.Equal(AudioConfig.Instance.bgmNames[AudioManager.BGM.Heart], AudioManager.Instance.bgm_audio.clip.name);
        TestGame.NoErrors();
    }

    // ---- 31. Feedback, mail, links, rate ----

    [Fact]
    public void TheSettingButtonsOpenTheMailAndTheLink()
    {
        Boot(true);
        // Clearing the list first leaves exactly the two URLs opened by the mail and privacy
        // buttons, in tap order.
        Application.OpenedURLs.Clear();
        EventSystem.Tap(Hud.Find("SettingBtn").gameObject);
        var setting = UIManager.CurrentWindow.transform;
        EventSystem.Tap(setting.Find("mail").gameObject);
        EventSystem.Tap(setting.Find("privacy").gameObject);
        Assert.Equal(new[] { "mailto:support@example.com?subject=Snack%20shop%20feedback&body=Hi%2C%0A", "https://example.com/privacy" },
            Application.OpenedURLs);
        TestGame.NoErrors();
    }

    static MarkView ReachLevelTen()
    {
        // Adding an idle level-10 element is expected to bring up the rating prompt within the
        // wait limit.
        var mark = Hud.GetComponentInChildren<MarkView>();
        TestGame.Shop<ShopComponent>().AddElementToQueue(new Element { Level = 10, state = Element.State.Idle });
        Assert.True(TestGame.WaitFor(() => mark.mark_obj.activeSelf, 5));
        return mark;
    }

    static void Rate(MarkView mark, int stars)
    {
        // Stars are counted from one, so the third star sits at index 2.
        EventSystem.Tap(mark.groups.stars[stars - 1].gameObject);
        EventSystem.Tap(mark.mark_obj.transform.Find("submit").gameObject);
    }

    [Fact]
    public void HighRatingsGoToTheMarketLowOnesToFeedbackAndTheRatingIsAskedOnce()
    {
        Boot(true);
        Application.OpenedURLs.Clear();
        var mark = ReachLevelTen();
        // Cancelling hides the prompt without marking the game as rated, so the prompt can be
        // asked again.
        EventSystem.Tap(mark.mark_obj.transform.Find("cancel").gameObject);
        Assert.False(mark.mark_obj.activeSelf);
        Assert.False(State.IsMark.Value);
        // A new day, plus a maximum lowered to 9, lets the level-10 element raise the maximum
        // again and reopen the prompt.
        NewDay(DateTime.Now.AddDays(-1));
        TestGame.Shop<ShopComponent>().MaxElementLevel.Value = 9;
        ReachLevelTen();

        // Three stars show the feedback panel and open nothing until its mail button is tapped.
        // After that the game counts as rated.
        Rate(mark, 3);
        Assert.True(mark.feedBack.activeSelf);
        Assert.True(Recorded("UI_Interview", "Type", "ContactUs"));
        Assert.Empty(Application.OpenedURLs);
        EventSystem.Tap(mark.feedBack.transform.Find("mail").gameObject);
        Assert.StartsWith("mailto:support@example.com", Application.OpenedURLs.Single());
        Assert.True(State.IsMark.Value);

        Boot(true);
        Application.OpenedURLs.Clear();
        // In a fresh game, four stars go straight to the market page and log the star count.
        Rate(mark = ReachLevelTen(), 4);
        Assert.Equal("market://details?id=com.example.snackshop", Application.OpenedURLs.Single());
        Assert.True(Recorded("Rate", "Star", "4"));
        NewDay(DateTime.Now.AddDays(-1));
        TestGame.Shop<ShopComponent>().MaxElementLevel.Value = 9;
        TestGame.Shop<ShopComponent>().AddElementToQueue(new Element { Level = 10, state = Element.State.Idle });
        // Once a rating has been given, the same route to level 10 on a new day must not bring the
        // prompt back.
        Assert.False(TestGame.WaitFor(() => mark.mark_obj.activeSelf, 2));
        TestGame.NoErrors();
    }

    // ---- 32. Lantern marquee ----

    [Fact]
    public void TheLanternShowsTheGamesAndTheRivalsMessagesInTurn()
    {
        Boot(true);
        var lantern = Hud.GetComponentInChildren<LanternView>();
        string Term() => lantern.text.GetComponent<I2.Loc.Localize>().Term;
        Assert.Equal("UI/lanter_1", Term());
        // The built-in messages run through to term 13, and the queue empties before any new
        // message is added.
        Assert.True(EnginePlayer.RunUntil(() => Term() == "UI/lanter_13", 30));
        Assert.True(EnginePlayer.RunUntil(() => LanterData.instance.LanterMessage.Count == 0, 30));
        EnginePlayer.Run(1);

        var data = LanterData.instance;
        data.AddData(LanterEvent.RivalGetAutoMerge, false, false, Color.green, "");
        data.AddData(LanterEvent.IncomeBuffEnd, false, false, Color.red, "");
        data.AddData(LanterEvent.SuperSnake, false, true, Color.green, "12", "5");
        data.AddData(LanterEvent.SnackLevelUp, false, false, Color.red, "7");
        data.AddData(LanterEvent.SnackLevelUp, false, false, Color.red, "7");
        // The second SnackLevelUp with the same text must not be queued a second time.
        Assert.Single(data.LanterMessage, m => m.lanterEvent == LanterEvent.SnackLevelUp);
        var shown = new List<string>();
        EnginePlayer.RunUntil(() =>
        {
            // A term is recorded only when it changes. The first entry is the term showing before
            // the new messages, so the check skips it.
            if (shown.LastOrDefault() != Term()) shown.Add(Term());
            return data.LanterMessage.Count == 0;
        }, 60);
        // Four terms are expected, one for each of the four distinct messages queued above.
        Assert.Equal(new[] { "UI/lanter_14", "UI/lanter_16", "UI/lanter_5", "UI/lanter_10" }, shown.Skip(1));

        // Past the last rival the daily paper has nothing more to say.
        var shop = TestGame.Shop<ShopComponent>();
        foreach (var rival in ConfigManager.Instance.GetConfig<GameConfig.EarningRewardCfg>())
            shop.TotleEarning.Value = new System.Numerics.BigInteger(rival.TotleEarning) + 1;
        data.ClearAllData();
        // After clearing, one more unit of earnings must queue nothing.
        shop.TotleEarning.Value += 1;
        Assert.Empty(data.LanterMessage);

        // A shop that can level up says so; once it upgrades, the countdown is announced.
        var store = TestGame.Shop<StoreComponent>();
        // With the maximum at the shop's MaxSnackLv, the ShopCanLevelUP message is expected once
        // in the queue.
        shop.MaxElementLevel.Value = store.CurrentInfo.MaxSnackLv;
        data.AddData(LanterEvent.ShopCanLevelUP, true, false, Color.red, "");
        Assert.Single(data.LanterMessage, m => m.lanterEvent == LanterEvent.ShopCanLevelUP);
        var info = store.CurrentInfo.StoreLevelInfo;
        // Money equal to the cost lets the upgrade start.
        State.CurrentMoney.Value = new System.Numerics.BigInteger(info.Cost);
        Assert.True(store.StartLevelUp());
        // Skipping LevelUpTime - BroadcastTime - 1 leaves the upgrade one unit short of the
        // broadcast point. For example, with LevelUpTime 600 and BroadcastTime 60 it skips 539 and
        // leaves 61, so the ShopLevelUping message must appear within RunUntil's limit of 2.
        store.SpeedUpUpgrade(info.LevelUpTime - info.BroadcastTime - 1);
        Assert.True(EnginePlayer.RunUntil(() => data.LanterMessage.Any(m => m.lanterEvent == LanterEvent.ShopLevelUping), 2));
        TestGame.NoErrors();
    }

    // ---- 33. Toast messages ----

    [Fact]
    public void AGameMessageShowsAndNoEnoughMoneyOpensTheCoinShop()
    {
        Boot(true);
        EventSystem.Tap(Find(Hud, "ButtomGroup/obj/LotteryBtn"));
        // The locked lottery button shows the NeedUnLock toast. It is still up after Run(1) and
        // gone after a further Run(3).
        Assert.Equal("NeedUnLock", Toast.text.text);
        EnginePlayer.Run(1);
        Assert.True(Toast.item.gameObject.activeSelf);
        EnginePlayer.Run(3);
        Assert.False(Toast.item.gameObject.activeSelf);

        // With no money, the quick-buy button opens the menu on its CoinView panel instead of
        // showing a toast.
        State.CurrentMoney.Value = 0;
        EventSystem.Tap(Hud.Find("QuickBuyItem").gameObject);
        var menu = (MenuView)UIManager.CurrentWindow;
        EnginePlayer.Step();
        Assert.Equal(menu.GetIndexByName("CoinView"), menu.CurrentChildIndex);
        Assert.True(menu.GetPanel("CoinView").activeInHierarchy);
        Assert.False(Toast.item.gameObject.activeSelf);
        TestGame.NoErrors();
    }

    // ---- 34. Analytics ----

    [Fact]
    public void TheGamesEventsReachAnalyticsWithTheirValues()
    {
        Boot(true);
        var launch = Events("GameLaunch").First();
        // "LocalTime=" is 10 characters long, so the rest of the line is the logged launch time,
        // which must lie within five minutes of now.
        Assert.True(Math.Abs((DateTime.Parse(launch.Substring(launch.IndexOf("LocalTime=") + 10)) - DateTime.Now).TotalMinutes) < 5);
        Assert.True(Recorded("Guide", "Step", "1"));
        EventSystem.Tap(Hud.Find("SettingBtn").gameObject);
        // The window is logged by its object name, which carries Unity's (Clone) suffix for
        // instantiated prefabs.
        Assert.True(Recorded("UI_Interview", "Type", "SettingView(Clone)"));
        TestGame.NoErrors();
    }

    // ---- 35. Debug view ----

    static void Cheat(DebugView.ValueType type, string value)
    {
        var debug = DebugView.Instance;
        // The enum value is used directly as the dropdown index, so the enum order must match the
        // order of the dropdown's options.
        debug.dropdown.value = (int)type;
        debug.inputField.text = value;
        EventSystem.Tap(debug.button.gameObject);
    }

    [Fact]
    public void TheDebugViewAddsGoldSetsGemsLevelSnacksAndTimeScaleAndReloadsTheSavedGame()
    {
        Boot(true);
        // The finally block restores timeScale, which is global and would otherwise stay at 2 for
        // later tests.
        try
        {
            var money = State.CurrentMoney.Value;
            // Gold is added to the current amount while gems are set outright, so 77 is expected
            // whatever the game started with.
            Cheat(DebugView.ValueType.金币, "500");
            Assert.Equal(money + 500, State.CurrentMoney.Value);
            Cheat(DebugView.ValueType.钻石, "77");
            Assert.Equal(77, State.Diamond.Value);
            Cheat(DebugView.ValueType.等级, "4");
            Cheat(DebugView.ValueType.零食, "5");
            Cheat(DebugView.ValueType.时间倍数, "2");
            Assert.Equal(2, Time.timeScale);
            // The level and snack cheats are expected to show only after Run(1).
            EnginePlayer.Run(1);
            Assert.Equal(4, State.Level.Value);
            Assert.Contains(TestGame.Shop<ShopComponent>().tableSlots, t => t.element.Value?.Level == 5);

            TestGame.NoErrors();
            EnginePlayer.Pause(true);
            EnginePlayer.Pause(false);
            var game = GameManager.Instance;
            // Reloading replaces the GameManager. Waiting for a different, initialized instance
            // and then finding level 4 and the level-5 snack shows that the cheats came back from
            // the save.
            EventSystem.Tap(DebugView.Instance.transform.Find("reload").gameObject);
            Assert.True(TestGame.WaitFor(() => GameManager.Instance != game && GameManager.Instance.isInitialized));
            EnginePlayer.Run(1);
            Assert.Equal("Main", EnginePlayer.ActiveScene);
            Assert.Equal(4, State.Level.Value);
            Assert.Contains(TestGame.Shop<ShopComponent>().tableSlots, t => t.element.Value?.Level == 5);
        }
        finally { Time.timeScale = 1; }
    }

    // ---- 36. Handbook ----

    [Fact]
    public void TheHandbookListsTheUnlockedSnacksWithTheirValues()
    {
        Boot(true);
        var shop = TestGame.Shop<ShopComponent>();
        shop.AddElementToQueue(new Element { Level = 1, state = Element.State.Idle });
        shop.AddElementToQueue(new Element { Level = 4, state = Element.State.Idle });
        EnginePlayer.Run(1);
        EventSystem.Tap(Find(Hud, "ButtomGroup/obj/HandbookBtn"));
        var book = (HandBookView)UIManager.CurrentWindow;
        var items = book.GetComponentsInChildren<HandBookItemView>();
        var levels = shop.GetUnlockElements();
        // There is one item per unlocked level, labelled "LV." plus the level, in the order
        // GetUnlockElements returns them. The detail panel starts on the last of them.
        Assert.Equal(levels.Select(l => "LV." + l), items.Select(i => i.level.text));
        var snack = ConfigManager.Instance.GetConfig<GameConfig.ElemtValueCfg>()[levels.Last()];
        Assert.Equal("LV." + levels.Last(), book.levelLab.text);
        Assert.Equal(snack.CharmUp, book.charm.value);
        Assert.Equal(snack.EarningUp, book.earning.value);

        // Tapping the first item switches the panel to level 1 and its charm value.
        EventSystem.Tap(items[0].gameObject);
        Assert.Equal("LV.1", book.levelLab.text);
        Assert.Equal(0.1f, book.charm.value);
        TestGame.NoErrors();
    }

    // ---- 37. Notifications ----

    static DateTime Next(int hour) => DateTime.Today.AddHours(hour) > DateTime.Now ? DateTime.Today.AddHours(hour) : DateTime.Today.AddDays(1).AddHours(hour);

    static LocalNotify.Notification[] Reminders(string start) => LocalNotify.Instance.Scheduled.Where(n => n.Text.StartsWith(start)).ToArray();

    [Fact]
    public void OnPauseTheRemindersAreScheduledAndOnResumeCleared()
    {
        Boot(true);
        TestGame.Shop<ShopComponent>().AddElementToQueue(new Element { Level = 3, state = Element.State.Idle });
        EnginePlayer.Run(1);
        // Pausing schedules the reminders. The earning ones are expected at 12, 17 and 20 and the
        // others at 22 and 15, each at the next time that hour comes round: at 13:00 that is 12:00
        // tomorrow but 17:00 today.
        EnginePlayer.Pause(true);
        // Adding 2 seconds and cutting to the hour also accepts fire times up to 2 seconds before
        // the hour: 11:59:59 becomes 12:00:01 and counts as 12:00.
        Assert.Equal(new[] { 12, 17, 20 }.Select(Next).OrderBy(t => t),
            Reminders("Hey, boss, the store has earned").Select(n => n.FireTime.AddSeconds(2).Date.AddHours(n.FireTime.AddSeconds(2).Hour)).OrderBy(t => t));
        // Each single reminder must fire within 2 seconds of its hour.
        Assert.True(Math.Abs((Reminders("Daily rewards are ready").Single().FireTime - Next(22)).TotalSeconds) < 2);
        Assert.True(Math.Abs((Reminders("Hi Boss! You've got 3 free spins").Single().FireTime - Next(15)).TotalSeconds) < 2);

        // Resuming clears every scheduled notification.
        EnginePlayer.Pause(false);
        Assert.Empty(LocalNotify.Instance.Scheduled);
    }

    [Fact]
    public void NoRemindersForAnEmptyTableADoneSignInOrNoSpinsUntilTheirHour()
    {
        Boot(true);
        // Emptying every slot removes the earning reminders.
        foreach (var slot in TestGame.Shop<ShopComponent>().tableSlots) slot.element.Value = null;
        TestGame.Shop<SigninComponent>().Signin();
        TestGame.Shop<RewardComponent>().LeftLotteryTimes = 0;
        EnginePlayer.Pause(true);
        Assert.Empty(Reminders("Hey, boss"));
        // With the sign-in done and no spins left, a reminder is expected exactly when the current
        // hour is at or past its hour, that is, when the next such hour falls tomorrow.
        Assert.Equal(DateTime.Now.Hour >= 22, Reminders("Daily rewards").Length == 1);
        Assert.Equal(DateTime.Now.Hour >= 15, Reminders("Hi Boss! You've got 3 free spins").Length == 1);
        EnginePlayer.Pause(false);
    }
}
