/*
 * Drives the game through taps, drags and simulated time, then checks models and components for
 * the lottery, the DIY skin shop, skin photos, technology levels, the link mini-game and unlock
 * thresholds. Each test starts from NewGame and ends with TestGame.NoErrors. Helpers such as
 * TapOpen, BackToMain, Spin and Merge wrap multi-step UI sequences together with their own
 * assertions. Prizes wait in RewardComponent.rewards until the walk back to the Main window, so
 * tests read that queue before BackToMain and check balances after it.
 */
using System.Linq;
using GameConfig;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 21–26: lottery, skins, skin photos, technology, link mini-game, unlocks.</summary>
public class CollectionJobsTests
{
    /// <summary>
    /// Expression-bodied properties are evaluated on each access, so they always reach the
    /// components of the game that the latest NewGame built, not one cached from an earlier test.
    /// </summary>
    static StateModel State => TestGame.Module<StateModel>();
    static RewardComponent Rewards => TestGame.Shop<RewardComponent>();
    static AvatarComponent Avatars => TestGame.Shop<AvatarComponent>();
    static ShopComponent Shop => TestGame.Shop<ShopComponent>();
    /// <summary>
    /// Tests compare this text to keys such as "NoEnoughDiamond" right after a refused action. It
    /// reads only the first MessageEventView found.
    /// </summary>
    static string Message => EnginePlayer.Find<MessageEventView>().First().text.text;
    static GameObject Find(Component root, string path) => root.transform.Find(path).gameObject;
    /// <summary>
    /// Bottom-bar buttons live under "ButtomGroup/obj/". A wrong name makes Transform.Find return
    /// null, and .gameObject then throws a NullReferenceException rather than failing an assertion.
    /// </summary>
    static GameObject MainButton(string name) => Find(EnginePlayer.Find<MainView>().First(), "ButtomGroup/obj/" + name);

    static void NewGame()
    {
        // Playing the start guide first means every test begins from the same post-guide state.
        TestGame.NewGame();
        TestGame.PlayStartGuide();
    }

    /// <summary>Taps a button and lets the window's Start choose its first panel.</summary>
    static T TapOpen<T>(GameObject button) where T : UIWindow
    {
        // The tap must hit the button, or the test stops here. The single Step lets the new
        // window's Start run and choose its first panel before the window type is asserted.
        Assert.True(EventSystem.Tap(button));
        EnginePlayer.Step();
        return Assert.IsAssignableFrom<T>(UIManager.CurrentWindow);
    }

    static void BackToMain()
    {
        // Closes the top window and runs 0.6 s for it to finish, up to 10 times. The cap ends the
        // loop if closing keeps bringing up other windows, and the assert after the loop fails if
        // Main is never reached.
        for (int i = 0; i < 10 && UIManager.CurrentWindowType != WindowType.Main; i++)
        {
            UIManager.CurrentWindow.Close();
            EnginePlayer.Run(0.6f);
        }
        Assert.Equal(WindowType.Main, UIManager.CurrentWindowType);
    }

    // ---- 21. Lottery ----

    static LotteryView OpenLottery()
    {
        // Forcing the unlock keeps the tap from being refused with "NeedUnLock", which the unlock
        // test shows happens on a new game.
        TestGame.Shop<UnLockComponent>().GetInfo(UnlockType.Lottery).IsUnlock = true;
        var menu = TapOpen<MenuView>(MainButton("LotteryBtn"));
        var lottery = menu.GetPanel("LotteryView").GetComponent<LotteryView>();
        Assert.True(lottery.gameObject.activeInHierarchy);
        return lottery;
    }

    /// <summary>Spins with a tap and waits for the wheel; gives the prize row the wheel stopped at.</summary>
    static Lottery Spin(LotteryView lottery, GameObject button)
    {
        // The queue length before the tap lets the check after the spin demand exactly one new
        // reward.
        int queued = Rewards.rewards.Count;
        Assert.True(EventSystem.Tap(button));
        // First waits for the wheel to start turning, then runs its configured duration plus a 0.5
        // s margin so it has surely stopped.
        Assert.True(TestGame.WaitFor(() => lottery.isAnim, 5));
        EnginePlayer.Run(lottery.duration + 0.5f);
        Assert.False(lottery.isAnim);
        Assert.Equal(queued + 1, Rewards.rewards.Count);
        var reward = Rewards.rewards.Last();
        Assert.Equal(RewardSource.Lottery, reward.source);
        // RowAngle turns the wheel's final z angle into a row id. The queued reward must match
        // that row's kind, and only non-gold values are compared with row.value, because RewardOf
        // scales gold by earning speed.
        var row = ConfigManager.Instance.GetConfig<LotteryCfg>().Single(r => r.id == RowAngle(lottery));
        Assert.Equal(RewardOf(row).type, reward.type);
        if (reward.type != RewardType.Glod) Assert.Equal(row.value, reward.value);
        return row;
    }

    /// <summary>The row whose idMap angle the wheel shows.</summary>
    static int RowAngle(LotteryView lottery) => System.Array.FindIndex(lottery.idMap,
        a => System.Math.Abs(System.Math.IEEERemainder(a - lottery.spin.localEulerAngles.z, 360)) < 0.5) + 1;

    /// <summary>
    /// Maps a row to the reward it should pay: type 0 or 1 gives a buff, 2 boxes, 3 gems, and
    /// anything else gold. Gold is row.value hours of offline earnings; for example, speed 2 per
    /// second and value 1 gives 2 × 1 × 3600 = 7200. Other kinds keep row.value.
    /// </summary>
    static RewardData RewardOf(Lottery row) => new RewardData(RewardSource.Lottery)
    {
        type = row.type <= 1 ? RewardType.Buff : row.type == 2 ? RewardType.Box : row.type == 3 ? RewardType.Dimond : RewardType.Glod,
        value = row.type == 4 ? Shop.GetOffLineEarningSpeed() * row.value * 3600 : row.value,
    };

    /// <summary>The row a spin seeded so must pick, by the rows' weights; the seed is set again for the spin.</summary>
    static int WeightedPick(int seed)
    {
        // WeightedPick draws r once from the total weight, then walks the rows, subtracting each
        // weight until r drops below zero. With weights 50, 30 and 20 and r = 65: 65 − 50 = 15,
        // then 15 − 30 = −15, so the second row is picked.
        var rows = ConfigManager.Instance.GetConfig<LotteryCfg>().ToList();
        Random.InitState(seed);
        float r = Random.Range(0, rows.Sum(x => x.probability));
        // Reseeding puts the generator back to the state the draw above started from, so the spin
        // that follows draws from the same point.
        Random.InitState(seed);
        return rows.First(x => (r -= x.probability) < 0).id;
    }

    [Fact]
    public void TheLotteryTabSpinsFreeThenForAnAdOrGemsAndGivesTheWeightedPrize()
    {
        NewGame();
        var lottery = OpenLottery();
        var price = ConfigManager.Instance.BasicConfig.SkipPrice;
        Assert.True(lottery.firstFreeBtn.gameObject.activeSelf);
        // A new game shows all three paid spins left, plus the separate first free spin.
        Assert.Equal("(3/3)", lottery.timesText.text);

        // The expected row is computed before the tap because WeightedPick also leaves the seed
        // set for that spin.
        int expected = WeightedPick(5);
        Assert.Equal(expected, Spin(lottery, lottery.firstFreeBtn.gameObject).id);
        Assert.False(Rewards.FirstFreeLottery);
        Assert.False(lottery.firstFreeBtn.gameObject.activeSelf);
        // The free spin does not use up one of the three counted spins.
        Assert.Equal(3, Rewards.LeftLotteryTimes);

        // The ad spin is the one that lowers the count.
        Spin(lottery, lottery.aDBtnState.buttons[ADBtnStateComponent.BtnState.Ready].gameObject);
        Assert.Equal(2, Rewards.LeftLotteryTimes);
        Assert.Equal("(2/3)", lottery.timesText.text);

        var diamonds = State.Diamond.Value;
        expected = WeightedPick(6);
        // A gem spin costs SkipPrice and leaves the spin count as it was.
        var row = Spin(lottery, lottery.drawBtn.gameObject);
        Assert.Equal(expected, row.id);
        Assert.Equal(diamonds - price, State.Diamond.Value);
        Assert.Equal(2, Rewards.LeftLotteryTimes);

        // The prizes are given on the way back to the Main window.
        diamonds = State.Diamond.Value;
        // The queue is copied first because BackToMain empties it while paying the prizes.
        var prizes = Rewards.rewards.ToList();
        BackToMain();
        Assert.Empty(Rewards.rewards);
        // Gem prizes are summed as long to match the diamond counter. Buff prizes are checked by
        // their value as a buff id.
        Assert.Equal(diamonds + prizes.Where(p => p.type == RewardType.Dimond).Sum(p => (long)p.value), State.Diamond.Value);
        foreach (var buff in prizes.Where(p => p.type == RewardType.Buff))
            Assert.True(TestGame.Shop<BuffComponent>().HasBuff((int)buff.value));
        TestGame.NoErrors();
    }

    [Fact]
    public void TheLotteryRefusesWithoutSpinsOrGemsAndEachPrizeKindPaysItsReward()
    {
        NewGame();
        // With the free spin used and no ad loaded yet, the ad button waits for an ad.
        Rewards.FirstFreeLottery = false;
        // An ADInterface instance under GameManager puts the ad button into its NoAD state, which
        // is asserted on the first opening.
        Object.Instantiate(Resources.Load<GameObject>("Prefabs/Preload/ADInterface"), GameManager.Instance.transform);
        Assert.Equal(ADBtnStateComponent.BtnState.NoAD, OpenLottery().aDBtnState.State);
        BackToMain();
        var lottery = OpenLottery();
        var adButton = lottery.aDBtnState.buttons[ADBtnStateComponent.BtnState.Ready].gameObject;
        var redPoint = Find(MainButton("LotteryBtn").transform, "LotteryRedPoint");
        // With one spin left, the ad spin uses the last one, and the Main button's red point must
        // go dark.
        Rewards.LeftLotteryTimes = 1;
        Spin(lottery, adButton);
        Assert.False(redPoint.activeSelf);

        // Out of spins, then out of gems: refused with a message, the wheel stays.
        EventSystem.Tap(adButton);
        Assert.False(lottery.isAnim);
        Assert.Equal("NoEnoughDrawTimes", Message);
        // Exactly one gem short of the price, so the gem spin is refused as well.
        State.Diamond.Value = ConfigManager.Instance.BasicConfig.SkipPrice - 1;
        EventSystem.Tap(lottery.drawBtn.gameObject);
        Assert.False(lottery.isAnim);
        Assert.Equal("NoEnoughDiamond", Message);
        Assert.Equal(0, Rewards.LeftLotteryTimes);

        // Each kind of prize: a buff, boxes, gems or hours of offline earnings, paid for with gems.
        State.Diamond.Value = 1000;
        foreach (var row in ConfigManager.Instance.GetConfig<LotteryCfg>())
        {
            var diamonds = State.Diamond.Value;
            // DrawLottery is called with each row directly, skipping the wheel. Every call must
            // queue that row's reward and charge SkipPrice.
            lottery.DrawLottery(row, false);
            var reward = Rewards.rewards.Last();
            Assert.Equal(RewardOf(row).type, reward.type);
            Assert.Equal(RewardOf(row).value, reward.value);
            Assert.Equal(diamonds - ConfigManager.Instance.BasicConfig.SkipPrice, State.Diamond.Value);
        }
        TestGame.NoErrors();
    }

    // ---- 22. Skins ----

    static DIY_ShopItemView Item(UIPanel diy, AvatarType type, int id)
    {
        // Switches to the type's child panel first, then takes grid child id − 1, so ids are
        // 1-based slot positions.
        diy.SetChildPanel(type.ToString());
        return diy.GetPanel(type.ToString()).GetComponent<DIY_ShopView>().grid.GetChild(id - 1).GetComponent<DIY_ShopItemView>();
    }

    /// <summary>
    /// Reads the name of the first child under the AvatarItem of the AvatarCtr for that type. The
    /// test matches only its start, so the name may carry a suffix.
    /// </summary>
    static string AvatarModel(AvatarType type) =>
        EnginePlayer.Find<AvatarCtr>().First(a => a.type == type).GetComponentInChildren<AvatarItem>().transform.GetChild(0).name;

    [Fact]
    public void TheDiyShopSellsSkinsForGemsGoldOrAnAdSelectsOwnedOnesAndPaysFinishedTasks()
    {
        NewGame();
        // Gold is added so the 200-gold carpet can be bought. Gems and gold are noted to check
        // each price exactly.
        State.AddMoney(1000);
        var diamonds = State.Diamond.Value;
        var money = State.CurrentMoney.Value;
        var diy = TapOpen<UIPanel>(MainButton("DIYBtn"));
        Assert.Equal(0, diy.CurrentChildIndex);

        // The third shelf costs 20 gems, the third carpet 200 gold, and the third item has only an
        // ad button.
        var shelf = Item(diy, AvatarType.Shelf, 3);
        Assert.True(shelf.buttons.activeSelf);
        EventSystem.Tap(shelf.normalBtn.gameObject);
        Assert.Equal(diamonds - 20, State.Diamond.Value);
        var carpet = Item(diy, AvatarType.Carpet, 3);
        EventSystem.Tap(carpet.normalBtn.gameObject);
        Assert.Equal(money - 200, State.CurrentMoney.Value);
        var item = Item(diy, AvatarType.Item, 3);
        Assert.True(item.aDBtnState.gameObject.activeSelf);
        Assert.False(item.normalBtn.gameObject.activeSelf);
        EventSystem.Tap(item.aDBtnState.buttons[ADBtnStateComponent.BtnState.Ready].gameObject);
        // The three purchases are expected as three queued rewards. Ownership is checked only
        // after BackToMain pays them.
        Assert.True(TestGame.WaitFor(() => Rewards.rewards.Count == 3, 5));
        BackToMain();
        Assert.All(new[] { 3, 303, 403 }, uid => Assert.Equal(AvatarData.State.Owned, Avatars.GetAvatarData(uid).state.Value));

        // Selecting an owned skin puts it in the shop on the way back.
        diy = TapOpen<UIPanel>(MainButton("DIYBtn"));
        carpet = Item(diy, AvatarType.Carpet, 3);
        Assert.False(carpet.buttons.activeSelf);
        // Tapping an owned item, not a buy button, selects it. The tag image then moves from slot
        // 1 to slot 3.
        EventSystem.Tap(carpet.gameObject);
        Assert.Equal(3, Avatars.GetCurrentAvatarID(AvatarType.Carpet));
        Assert.True(carpet.tag_image.gameObject.activeSelf);
        Assert.False(Item(diy, AvatarType.Carpet, 1).tag_image.gameObject.activeSelf);

        // Two carpets owned finish the first carpet task: its gems, then the next task.
        var task = diy.GetPanel("Carpet").GetComponentInChildren<AvatarTaskView>();
        // "2/2" shows the first carpet task complete. Tapping it finishes task 7 and shows the
        // next task's "2/3".
        Assert.Equal("2/2", task.completed_Text.text);
        diamonds = State.Diamond.Value;
        EventSystem.Tap(task.gameObject);
        Assert.True(Avatars.IsTaskFinished(7));
        Assert.Equal("2/3", task.completed_Text.text);
        BackToMain();
        // The task's 10 gems arrive only on the way back to Main.
        Assert.Equal(diamonds + 10, State.Diamond.Value);
        // One second lets the scene swap in the selected carpet's model.
        EnginePlayer.Run(1);
        Assert.StartsWith("carpet_3", AvatarModel(AvatarType.Carpet));
        TestGame.NoErrors();
    }

    [Fact]
    public void SkinsAndTasksRefuseWhatIsNotAffordableOwnedOrDone()
    {
        NewGame();
        var diy = TapOpen<UIPanel>(MainButton("DIYBtn"));
        var money = State.CurrentMoney.Value;
        // 19 gems is one short of the third shelf's 20-gem price.
        State.Diamond.Value = 19;

        // Too few gems or gold: kept; a locked skin has no buy button and is not sold.
        EventSystem.Tap(Item(diy, AvatarType.Shelf, 3).normalBtn.gameObject);
        Assert.Equal("NoEnoughDiamond", Message);
        var locked = Item(diy, AvatarType.Shelf, 2);
        Assert.True(locked.lock_image.gameObject.activeSelf);
        Assert.False(locked.unLock_obj.activeSelf);
        // The locked skin has no visible buy button, so its click handler is called directly;
        // nothing must be sold.
        locked.OnClickBtn();
        // A carpet buy without enough gold moves to the Menu window instead of charging.
        EventSystem.Tap(Item(diy, AvatarType.Carpet, 3).normalBtn.gameObject);
        Assert.Equal(WindowType.Menu, UIManager.CurrentWindowType);
        Assert.Equal(money, State.CurrentMoney.Value);
        BackToMain();
        Assert.Equal(19, State.Diamond.Value);
        Assert.Empty(Rewards.rewards);
        Assert.All(new[] { 2, 3, 303 }, uid => Assert.NotEqual(AvatarData.State.Owned, Avatars.GetAvatarData(uid).state.Value));

        // A skin not owned is not selected; a task short of skins pays nothing; a done task pays once.
        Assert.False(Avatars.SelectAvatar(3));
        Assert.False(Avatars.SelectAvatar(1));
        // Task 1 pays nothing while short of skins. After GetAvatar(3) it pays, and the second
        // GetReward adds nothing, leaving one reward in the queue.
        Avatars.GetReward(1);
        Assert.False(Avatars.IsTaskFinished(1));
        Avatars.GetAvatar(3);
        Avatars.GetReward(1);
        Avatars.GetReward(1);
        Assert.Single(Rewards.rewards);
        TestGame.NoErrors();
    }

    // ---- 23. Skin photos ----

    [Fact]
    public void ThePhotoEntryAddsTheNextPhotoListsItsSkinsAndLinksToTheDiyShop()
    {
        NewGame();
        // Owning skin 102 makes the photo entry appear, but only once delayAction.delay has
        // passed.
        Avatars.GetAvatar(102);
        var entry = UIManager.CurrentWindow.GetComponentInChildren<SkinPhotoEntry>();
        Assert.False(entry.obj.activeSelf);
        EnginePlayer.Run(entry.delayAction.delay + 0.5f);
        Assert.True(entry.obj.activeSelf);

        EventSystem.Tap(entry.obj);
        Assert.False(entry.obj.activeSelf);
        var photo = Assert.IsType<SkinPhotoView>(UIManager.CurrentWindow);
        var taken = Assert.Single(TestGame.Shop<SkinPhotoComponent>().GetPhotos());
        Assert.Equal(1, taken.ID);
        // A new photo is stamped with today's short date.
        Assert.Equal(TimeManager.Now.ToShortDateString(), photo.time_lab.text);
        var names = photo.name_root.GetChilds<Text>();
        // Photo 1 lists three skins, and their colours differ by skin, here red, green, red.
        Assert.Equal(new[] { "shelf_2", "table_2", "floor_2" }, names.Select(t => t.text));
        Assert.Equal(new[] { Color.red, Color.green, Color.red }, names.Select(t => t.color));

        // Tapping a skin name opens the DIY shop on that skin's panel, here Floor.
        EventSystem.Tap(names[2].gameObject);
        EnginePlayer.Step();
        var diy = Assert.IsType<UIPanel>(UIManager.CurrentWindow);
        Assert.Equal(WindowType.DIY_Shop, diy.Type);
        Assert.True(diy.GetPanel("Floor").activeSelf);
        diy.Close();
        // The link button passes the photo's skin ids as ViewData, so only the listed floor (slot
        // 2) shows its effect.
        EventSystem.Tap(Find(photo, "linkBtn"));
        Assert.Equal(taken.Vo.skins, (int[])diy.ViewData);
        Assert.True(Item(diy, AvatarType.Floor, 2).effect_obj.activeSelf);
        Assert.False(Item(diy, AvatarType.Floor, 3).effect_obj.activeSelf);
        BackToMain();

        // Each opening adds the next photo; once all are taken the entry stays hidden and the last is shown.
        var count = ConfigManager.Instance.GetConfig<SkinPhotoInfoCfg>().Count;
        // Photo 1 is already taken, so the loop adds photos 2 to count, one per opening.
        for (int i = 2; i <= count; i++)
        {
            entry.OpenEntry();
            EventSystem.Tap(entry.obj);
            Assert.Equal(i, TestGame.Shop<SkinPhotoComponent>().GetPhotos().Length);
            BackToMain();
        }
        // With every photo taken, OpenEntry keeps the entry hidden, and OpenPhoto shows the last
        // photo without adding one.
        entry.OpenEntry();
        Assert.False(entry.obj.activeSelf);
        entry.OpenPhoto();
        Assert.Equal(count, TestGame.Shop<SkinPhotoComponent>().GetPhotos().Length);
        Assert.Equal("photo_" + count, photo.name_lab.text);

        // A repeating delay counts its repeats afresh each time it starts.
        int calls = 0;
        entry.delayAction.action.AddListener(() => calls++);
        entry.delayAction.delay = 1;
        // With delay 1 and one repeat, each DoAction fires twice within 2.5 s, at 1 s and 2 s. Two
        // starts therefore give 4 calls only if the repeat count starts over each time.
        entry.delayAction.repeat_time = 1;
        entry.delayAction.DoAction();
        EnginePlayer.Run(2.5f);
        entry.delayAction.DoAction();
        EnginePlayer.Run(2.5f);
        Assert.Equal(4, calls);
        TestGame.NoErrors();
    }

    // ---- 24. Technology ----

    [Fact]
    public void TechnologyBuysTheNextLevelForMoneyAndRefusesWithoutIt()
    {
        NewGame();
        var tech = TestGame.Shop<TechnologyComponent>();
        var store = (UIPanel)UIManager.Instance.ShowView(WindowType.Store);
        // Toggle 1 of the store is the technology tab.
        EventSystem.Tap(store.toggleRoot.GetChild(1).gameObject);
        var view = store.GetPanel("TechnologyView").GetComponent<TechnologyView>();
        Assert.True(view.gameObject.activeInHierarchy);
        // Finds the active row for a technology type and level. BuffName1 holds the type as an
        // int.
        TechnologyItemView Row(TechnologyType type, int level) => view.parent.GetChilds<TechnologyItemView>()
            .First(r => r.gameObject.activeSelf && r.data.BuffName1 == (int)type && r.data.Level == level);
        Assert.Equal("LV.1", view.level.text);
        Assert.Equal("200", view.cost.text);

        // Not enough money: no level, no money taken, the coin shop opens.
        var money = State.CurrentMoney.Value;
        // With too little money, the buy leaves the level at 0, takes nothing, and opens the Menu
        // window.
        EventSystem.Tap(view.buyBtn.gameObject);
        Assert.Equal(0, tech.curLevels[TechnologyType.Earnings]);
        Assert.Equal(money, State.CurrentMoney.Value);
        Assert.Equal(WindowType.Menu, UIManager.CurrentWindowType);
        BackToMain();

        // The test keeps using store and view from the first opening, so it depends on ShowView
        // returning the same objects.
        UIManager.Instance.ShowView(WindowType.Store);
        EventSystem.Tap(store.toggleRoot.GetChild(1).gameObject);
        State.AddMoney(1000);
        money = State.CurrentMoney.Value;
        EventSystem.Tap(view.buyBtn.gameObject);
        Assert.Equal(1, tech.curLevels[TechnologyType.Earnings]);
        Assert.Equal(money - 200, State.CurrentMoney.Value);
        // After Earnings level 1 is bought, the buy button hides and that row shows as owned.
        Assert.False(view.buyBtn.gameObject.activeSelf);
        Assert.True(Row(TechnologyType.Earnings, 1).ownedLab.gameObject.activeSelf);
        Assert.Equal(tech.GetTechnologyVo(TechnologyType.Earnings, 1), tech.GetCurTechnologyVo(TechnologyType.Earnings));

        // A level beyond the next is locked and can't be chosen; the next one can.
        Assert.True(Row(TechnologyType.Discount, 3).obj0.activeSelf);
        EventSystem.Tap(Row(TechnologyType.Discount, 3).gameObject);
        Assert.Equal("earning 1", view.des.text);
        Assert.False(Row(TechnologyType.Discount, 3).selectImage.enabled);
        // Buying it directly is refused too; the level stays 0.
        tech.BuyTechnology(tech.GetTechnologyVo(TechnologyType.Discount, 3));
        Assert.Equal(0, tech.curLevels[TechnologyType.Discount]);
        EventSystem.Tap(Row(TechnologyType.Discount, 1).gameObject);
        Assert.Equal("discount 1", view.des.text);
        Assert.True(view.buyBtn.gameObject.activeSelf);
        EventSystem.Tap(view.buyBtn.gameObject);
        Assert.Equal(1, tech.curLevels[TechnologyType.Discount]);
        // Discount level 1 also costs 200, so the money is 400 below the earlier total.
        Assert.Equal(money - 400, State.CurrentMoney.Value);
        TestGame.NoErrors();
    }

    // ---- 25. Link mini-game ----

    static LinkGameTrigger Trigger => EnginePlayer.Find<LinkGameTrigger>().First();

    static LinkGameController StartLinkGame()
    {
        // Taps the trigger's start button, then waits up to 10 for the controller to report
        // IsPlaying.
        EventSystem.Tap(Trigger.view.transform.Find("startBtn").gameObject);
        var game = LinkGameManager.Ins.controller;
        Assert.True(game.gameObject.activeSelf);
        Assert.True(TestGame.WaitFor(() => LinkGameManager.Ins.IsPlaying, 10));
        return game;
    }

    /// <summary>
    /// Only active tiles count, because merged tiles are hidden rather than removed.
    /// </summary>
    static LinkItem[] Tiles(LinkGameController game) =>
        game.linkBoard.root.GetChilds<LinkItem>().Where(i => i.gameObject.activeSelf).ToArray();

    [Fact]
    public void AtSnackLevelSixTheLinkGameIsOfferedAndLinkingEveryPairWinsMoneyAndHeartEnergy()
    {
        NewGame();
        // A snack on sale pays its earnings for a win; the shop's clock is stopped, so no customer buys it.
        TestGame.Module<GameModel>().TimeScale = 0;
        // Max snack level 6 is the condition for the offer.
        Shop.MaxElementLevel.Value = 6;
        var snack = new Element { Level = 5, state = Element.State.Idle };
        // The level-5 snack goes on table slot 5, then onto shelf 0's slot 1, which puts it on
        // sale.
        Shop.AddElementOnTable(snack, Shop.GetTableSlot(5));
        Shop.DropElementToShelf(snack, Shop.shelfes.First(s => s.pos == 0).shelfSlots[1]);
        // The offer must still be hidden one second before GameCustomerTime and shown half a
        // second after it.
        EnginePlayer.Run(ConfigManager.Instance.BasicConfig.GameCustomerTime - 1);
        Assert.False(Trigger.view.activeSelf);
        EnginePlayer.Run(1.5f);
        Assert.True(Trigger.view.activeSelf);

        var game = StartLinkGame();
        Assert.Equal(16, Tiles(game).Length);
        Assert.NotNull(LinkGameManager.Ins.customer);
        // Two energy before the win and none after shows the win uses it up.
        Shop.EnergyCount.Value = 2;
        var money = State.CurrentMoney.Value;
        var buyer = LinkGameManager.Ins.customer;
        var bought = buyer.customer.goods;
        while (Tiles(game).Length > 1)
        {
            // CheckIsAnyLink returns a path of segments. The tiles to tap are the first segment's
            // start and the last segment's end.
            var path = game.linkBoard.CheckIsAnyLink();
            var a = game.linkBoard.GetItemByPoint(path[0].a);
            var b = game.linkBoard.GetItemByPoint(path[path.Count - 1].b);
            // The expected board drops one tile of a's level and raises one tile of b's level by
            // one. For example, levels 1, 1, 2 linked at two 1s give 2, 2.
            var levels = Tiles(game).Select(t => t.Level).ToList();
            levels.Remove(a.Level);
            levels[levels.IndexOf(b.Level)]++;
            EventSystem.Tap(a.gameObject);
            EventSystem.Tap(b.gameObject);
            EnginePlayer.Run(0.4f);
            // The final merge, which leaves one tile, is not compared.
            if (levels.Count > 1) Assert.Equal(levels.OrderBy(l => l), Tiles(game).Select(t => t.Level).OrderBy(l => l));
        }
        // The win pays the earnings of the snacks on sale, and the game's customer pays for what it took on its way.
        Assert.True(TestGame.WaitFor(() => !game.gameObject.activeSelf && !buyer.gameObject.activeSelf, 20));
        // The win pays each snack on sale its sanckEarning times LinkGameRewardTimes. The game's
        // customer also pays sanckEarning for each good it took.
        var income = snack.Vo.sanckEarning * ConfigManager.Instance.BasicConfig.LinkGameRewardTimes;
        Assert.Equal(money + new System.Numerics.BigInteger(income + bought.Sum(e => e.Vo.sanckEarning)), State.CurrentMoney.Value);
        Assert.Equal(0, Shop.EnergyCount.Value);
        Assert.True(TestGame.Shop<BuffComponent>().HasBuff(4));
        // After the win the manager returns to Prepare and grants buff 4.
        Assert.Equal(LinkGameManager.State.Prepare, LinkGameManager.Ins.linkGameState);
        TestGame.NoErrors();
    }

    [Fact]
    public void TheLinkGameIsNotOfferedBelowLevelSixOrWithTheHeartBuffAndIsLostByTimeOrClosing()
    {
        NewGame();
        var wait = ConfigManager.Instance.BasicConfig.GameCustomerTime + 1;
        // Waiting past GameCustomerTime below level 6 brings no offer, and neither does level 6
        // with buff 4 held.
        EnginePlayer.Run(wait);
        Assert.False(Trigger.view.activeSelf);
        Shop.MaxElementLevel.Value = 6;
        TestGame.Shop<BuffComponent>().AddBuff(4);
        EnginePlayer.Run(1);
        Assert.False(Trigger.view.activeSelf);

        // The offer lapses after 15 s; a pair of unequal tiles doesn't link.
        LinkGameManager.Ins.OpenLinkGame();
        Assert.True(Trigger.view.activeSelf);
        EnginePlayer.Run(16);
        Assert.False(Trigger.view.activeSelf);
        Assert.Equal(LinkGameManager.State.Prepare, LinkGameManager.Ins.linkGameState);
        LinkGameManager.Ins.OpenLinkGame();
        var game = StartLinkGame();
        var tiles = Tiles(game);
        // Tapping a tile of another level and then tiles[0] must not link, so all 16 tiles remain.
        EventSystem.Tap(tiles.First(t => t.Level != tiles[0].Level).gameObject);
        EventSystem.Tap(tiles[0].gameObject);
        EnginePlayer.Run(0.4f);
        Assert.Equal(16, Tiles(game).Length);

        // Lost when the game customer reaches the till, or at once by closing.
        EnginePlayer.Run(ConfigManager.Instance.BasicConfig.LinkGameDuration + 2);
        Assert.False(LinkGameManager.Ins.IsPlaying);
        Assert.True(game.over_img.gameObject.activeSelf);
        Assert.True(TestGame.WaitFor(() => !game.gameObject.activeSelf, 10));
        LinkGameManager.Ins.OpenLinkGame();
        game = StartLinkGame();
        // The close button ends play and hides the controller at once.
        EventSystem.Tap(Find(game, "closeBtn"));
        Assert.False(LinkGameManager.Ins.IsPlaying);
        Assert.False(game.gameObject.activeSelf);
        TestGame.NoErrors();
    }

    // ---- 26. Unlocks ----

    static bool Greyed(GameObject button) => !button.GetComponent<Image>().raycastTarget;

    /// <summary>Two snacks of a level put on the table and merged with a drag.</summary>
    static void Merge(int level)
    {
        // A large box timer keeps gift boxes off the table while the two snacks are placed.
        Shop.boxTimer = 1000;
        var pos = new int[2];
        for (int i = 0; i < 2; i++)
        {
            // FindEmptyTableSlot runs after the first snack is placed, so the second one gets a
            // different slot.
            pos[i] = Shop.FindEmptyTableSlot().pos;
            Shop.AddElementOnTable(new Element { Level = level, state = Element.State.Idle }, Shop.GetTableSlot(pos[i]));
        }
        // Returning to Main first makes the table slot items on screen the ones to drag between.
        BackToMain();
        var slots = EnginePlayer.Find<TableSlotItem>().Where(s => s.tableSlot != null).ToList();
        Assert.True(EventSystem.Drag(slots.First(s => s.tableSlot.pos == pos[0]).curElement.drag.gameObject,
            slots.First(s => s.tableSlot.pos == pos[1]).gameObject));
        // 0.2 s lets the merge and its exp land before the unlock checks.
        EnginePlayer.Run(0.2f);
        BackToMain();
    }

    [Fact]
    public void LevelAndSnackLevelUnlockTheLotteryTimeMachineAndShopLevelUpAndTheirButtonsFollow()
    {
        NewGame();
        var unlocks = TestGame.Shop<UnLockComponent>();
        string[] buttons = { "LotteryBtn", "BoostsBtn", "ShopLevelUpBtn" };
        // On a new game all three buttons are greyed out and show their unlock text. Tapping one
        // stays on Main with "NeedUnLock".
        Assert.All(buttons, b => Assert.True(Greyed(MainButton(b))));
        Assert.All(buttons, b => Assert.True(MainButton(b).GetComponentInChildren<UnlockText>().GetComponent<Text>().enabled));
        EventSystem.Tap(MainButton("LotteryBtn"));
        Assert.Equal(WindowType.Main, UIManager.CurrentWindowType);
        Assert.Equal("NeedUnLock", Message);

        // Level 2 (exp from a merge) opens the lottery, level 3 the time machine; snack level 4 the shop level-up.
        State.Exp.Value = ConfigManager.Instance.GetConfig<LevelValueCfg>()[1].exp - 0.5;
        Merge(1);
        Assert.Equal(2, State.Level.Value);
        Assert.True(TestGame.WaitFor(() => !Greyed(MainButton("LotteryBtn")), 10));
        Assert.False(unlocks.IsUnlock(UnlockType.TimeMachine));
        Assert.True(Greyed(MainButton("BoostsBtn")));
        Assert.False(MainButton("LotteryBtn").GetComponentInChildren<UnlockText>().GetComponent<Text>().enabled);
        var menu = TapOpen<MenuView>(MainButton("LotteryBtn"));
        Assert.True(menu.GetPanel("LotteryView").activeSelf);
        // The second menu toggle, the time machine, stays disabled at level 2.
        Assert.False(menu.toggleRoot.GetChild(1).GetComponent<Toggle>().interactable);
        BackToMain();

        // Index 2 holds the threshold for level 3.
        State.Exp.Value = ConfigManager.Instance.GetConfig<LevelValueCfg>()[2].exp - 0.5;
        TestGame.Shop<SigninComponent>().Signin(); // so that level 3 asks for no sign-in
        Merge(1);
        Assert.True(TestGame.WaitFor(() => !Greyed(MainButton("BoostsBtn")), 10));
        Assert.False(unlocks.IsUnlock(UnlockType.ShopLevelUp));
        // Merging two level-3 snacks raises MaxElementLevel to 4, which unlocks the shop level-up.
        Merge(3);
        Assert.Equal(4, Shop.MaxElementLevel.Value);
        Assert.True(TestGame.WaitFor(() => !Greyed(MainButton("ShopLevelUpBtn")), 10));
        menu = TapOpen<MenuView>(MainButton("BoostsBtn"));
        Assert.True(menu.GetPanel("BoostsView").activeSelf);
        // At level 3 the Boosts tab is now interactable.
        Assert.True(menu.toggleRoot.GetChild(1).GetComponent<Toggle>().interactable);
        TestGame.NoErrors();
    }
}
