/*
 * Checks the table slots, the shelves, drags between them, gift boxes and customers by driving
 * views through EventSystem and EnginePlayer. Put places an opened snack directly and closes the
 * new max level's window. Drag moves a table slot's snack with the finger and then runs 0.2
 * seconds so the views follow the model. Tests use Slots[i] as the view of table slot i and
 * Elem(i) as its model. Layout writes each shelf as its position and one letter per slot, U for
 * unlocked and L for locked, so "5:UU 0:UU" is shelf 5 then shelf 0, each with two open slots.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>Jobs 6, 7 and 8: table slots and shelves, snacks on the table, customers buying.</summary>
public class TableJobsTests
{
    /// <summary>
    /// These are read again on every use, so they follow a new game or a boot.
    /// </summary>
    static ShopComponent Shop => TestGame.Shop<ShopComponent>();
    static StateModel State => TestGame.Module<StateModel>();
    static GameConfig.BasicDate Basic => ConfigManager.Instance.BasicConfig;
    static TableSlotItem[] Slots => EnginePlayer.Find<TableSlotItem>().ToArray();
    static T Find<T>() => EnginePlayer.Find<T>().First();
    static ShelfItemView ShelfView(int pos) => EnginePlayer.Find<ShelfItemView>().First(v => v.Pos == pos);
    /// <summary>
    /// Null when table slot pos is empty.
    /// </summary>
    static Element Elem(int pos) => Shop.GetTableSlot(pos).element.Value;
    static string Message => Find<MessageEventView>().text.text;

    /// <summary>Each shelf by position with its slots: U unlocked, L locked.</summary>
    static string Layout() => string.Join(" ", Shop.shelfes.Select(s => s.pos + ":" + string.Join("", s.shelfSlots.Select(x => x.isLock.Value ? "L" : "U"))));

    /// <summary>An opened snack put straight on a table slot, as setup; a new max level's window is closed.</summary>
    static Element Put(int level, int pos)
    {
        var element = new Element { Level = level, state = Element.State.Idle };
        Shop.AddElementOnTable(element, Shop.GetTableSlot(pos));
        // Closes only the UnLockElement window, which placing a new max level opens.
        UIManager.Instance.CloseView(WindowType.UnLockElement);
        return element;
    }

    /// <summary>Drags the snack on table slot `from` onto an object with the finger, then lets the views follow.</summary>
    static void Drag(int from, GameObject to)
    {
        // Fails the test when the drag could not be made.
        Assert.True(EventSystem.Drag(Slots[from].curElement.drag.gameObject, to));
        // The 0.2 seconds let views such as curElement and the shelf items update before the
        // asserts.
        EnginePlayer.Run(0.2f);
    }

    /// <summary>A new game past the guide whose next gift box is far off, so none lands in the slots a test uses.</summary>
    static void NewGameWithoutGiftBoxes()
    {
        TestGame.NewGame();
        TestGame.PlayStartGuide();
        // A box timer of 1000 keeps gift boxes from landing in slots the test uses.
        Shop.boxTimer = 1000;
    }

    [Fact]
    public void ANewGameLaysOutTheTableAndShelvesAndSlotRewardsAddMore()
    {
        TestGame.NewGame();
        TestGame.PlayStartGuide();
        // A new game starts with Basic.DefaultField table slots, and that many slot views are
        // active.
        int table = Basic.DefaultField;
        Assert.Equal(table, Shop.tableSlots.Count);
        Assert.Equal(table, Slots.Count(s => s.gameObject.activeSelf));
        var add = Find<TableSlotItemController>().addButton;
        Assert.True(add.activeSelf);
        // The add button sits on the first unused slot view.
        Assert.Equal(Slots[table].transform.position, add.transform.position);
        // Shelves 5 and 0 start open, each with two unlocked slots.
        Assert.Equal("5:UU 0:UU", Layout());
        Assert.True(ShelfView(0).board.activeSelf);
        Assert.True(ShelfView(1).obstacle.activeSelf);
        // Shelf 1 is blocked by an obstacle labelled as opening at level 2.
        Assert.Equal("Lv.2", ShelfView(1).unlockLab.text);
        Assert.True(ShelfView(5).obstacle.activeSelf);
        // Shelf 5 shows the "obstacle_vip" sprite.
        Assert.Equal("obstacle_vip", ShelfView(5).obstacle.GetComponent<SpriteRenderer>().sprite.name);

        // Slot rewards (a level-up's) wait for the Main window, then add a table slot and open a shelf.
        var ui = UIManager.Instance;
        var rewards = TestGame.Shop<RewardComponent>();
        // With this window open, level-up slot rewards wait rather than applying at once.
        ui.ShowView(WindowType.UnLockElement);
        rewards.AddReward(new RewardData(RewardSource.LevelUp) { type = RewardType.TableSlot, value = 1 });
        rewards.AddReward(new RewardData(RewardSource.LevelUp) { type = RewardType.ShelfSlot, value = 1 });
        // The table is unchanged while the rewards wait.
        Assert.Equal(table, Shop.tableSlots.Count);
        // The mask tap closes the window and lets the rewards apply.
        EventSystem.Tap(ui.mask.gameObject);
        Assert.Equal(table + 1, Shop.tableSlots.Count);
        Assert.True(Slots[table].gameObject.activeSelf);
        // The add button moves on to the next unused slot.
        Assert.Equal(Slots[table + 1].transform.position, add.transform.position);
        // Shelf 1 opens with only its first slot unlocked.
        Assert.Equal("5:UU 0:UU 1:UL", Layout());
        Assert.True(ShelfView(1).board.activeSelf);
        Assert.False(ShelfView(1).slotItems[0].lockObj.activeSelf);
        Assert.True(ShelfView(1).slotItems[1].lockObj.activeSelf);

        // At most 15 table slots (the add button goes) and 6 shelves.
        ui.ShowView(WindowType.UnLockElement);
        // Twenty of each is more than the limits allow.
        rewards.AddReward(new RewardData(RewardSource.LevelUp) { type = RewardType.TableSlot, value = 20 });
        rewards.AddReward(new RewardData(RewardSource.LevelUp) { type = RewardType.ShelfSlot, value = 20 });
        EventSystem.Tap(ui.mask.gameObject);
        Assert.Equal(15, Shop.tableSlots.Count);
        Assert.All(Slots, s => Assert.True(s.gameObject.activeSelf));
        // With all 15 slots in use, the add button is hidden.
        Assert.False(add.activeSelf);
        Assert.Equal("5:UU 0:UU 1:UU 2:UU 3:UU 4:UU", Layout());
        // Shelves 0 to 4 show their boards.
        Assert.All(Enumerable.Range(0, 5), pos => Assert.True(ShelfView(pos).board.activeSelf));
        TestGame.NoErrors();
    }

    [Fact]
    public void AContinuedGameGetsTheSlotsItsLevelGrants()
    {
        TestGame.NewGame();
        TestGame.PlayStartGuide();
        // A save at level 2 whose slots were never added: the level is set without its level-up.
        typeof(Property<int>).GetField("value", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(State.Level, 2);
        // Quits and boots again so the table and shelves are rebuilt from the saved level.
        EnginePlayer.Quit();

        TestGame.Boot();
        // Level rows with id up to 2 give the slots a level-2 save is owed.
        var levels = ConfigManager.Instance.GetConfig<GameConfig.LevelValueCfg>().Where(l => l.id <= 2).ToList();
        // The table holds the defaults plus each row's SyntheticField.
        Assert.Equal(Basic.DefaultField + levels.Sum(l => l.SyntheticField), Shop.tableSlots.Count);
        // Shelf 5 is left out of the count of unlocked shelf slots.
        Assert.Equal(Basic.DefaultShelf + levels.Sum(l => l.ShelfField), Shop.shelfes.Where(s => s.pos != 5).Sum(s => s.shelfSlots.Count(x => !x.isLock.Value)));
        // Shelf 1 appears with one of its slots unlocked.
        Assert.Equal("5:UU 0:UU 1:UL", Layout());
        Assert.Equal(Shop.tableSlots.Count, Slots.Count(s => s.gameObject.activeSelf));
        TestGame.NoErrors();
    }

    [Fact]
    public void GiftBoxesArriveATapOpensOneAndADragMergesTwoIntoANewMaxLevel()
    {
        TestGame.NewGame();
        TestGame.PlayStartGuide();
        // Waits for the first gift box to land in slot 0.
        Assert.True(TestGame.WaitFor(() => Elem(0) != null));
        var view = Slots[0].curElement;
        Assert.Equal(Element.State.Boxing, Elem(0).state);
        Assert.True(view.boxingObj.activeSelf);
        // A boxed snack shows its box and has no drag item.
        Assert.False(view.dragItem.activeSelf);
        Assert.True(EventSystem.Tap(view.gameObject));
        // A tap opens the box, and the snack becomes Idle.
        Assert.Equal(Element.State.Idle, Elem(0).state);
        EnginePlayer.Run(0.5f);
        // Half a second later the view has swapped the box for the drag item.
        Assert.True(view.dragItem.activeSelf);
        Assert.False(view.boxingObj.activeSelf);

        // The next box opens by itself; dragging one onto the other merges them.
        Assert.True(TestGame.WaitFor(() => Elem(1)?.state == Element.State.Idle));
        // Money and exp are taken before the merge.
        var money = State.CurrentMoney.Value;
        var exp = State.Exp.Value;
        Drag(0, Slots[1].gameObject);
        Assert.Null(Elem(0));
        Assert.Equal(2, Elem(1).Level);
        // The merge adds the ExpGet of the level-1 snacks merged.
        Assert.Equal(exp + new Element { Level = 1 }.Vo.ExpGet, State.Exp.Value);
        Assert.Equal(2, Shop.MaxElementLevel.Value);
        var reward = Elem(1).Vo.SanckReward;
        // The first level-2 snack also pays the merged snack's SanckReward.
        Assert.Equal(money + reward, State.CurrentMoney.Value);

        // The new max level shows its window, closed by a tap on the mask.
        var window = Assert.IsType<UnlockElementView>(UIManager.CurrentWindow);
        Assert.Equal("Lv.2", window.eleLv.text);
        // The window shows that same reward, formatted.
        Assert.Equal(((double)reward).NumberToString(), window.rewardLab.text);
        Assert.True(window.nextIcon.gameObject.activeSelf);
        Assert.True(EventSystem.Tap(UIManager.Instance.mask.gameObject));
        // The mask tap closes it and returns to Main.
        Assert.Equal(WindowType.Main, UIManager.CurrentWindowType);
        Assert.False(window.gameObject.activeSelf);
        TestGame.NoErrors();
    }

    [Fact]
    public void GiftBoxesFollowTheMaxLevelOpenOnlyOnMainAndWaitForAFreeSlot()
    {
        TestGame.NewGame();
        TestGame.PlayStartGuide();
        // A level-5 snack makes the best level 5.
        Put(5, 0);
        // With this window open, Main is not the current window.
        UIManager.Instance.ShowView(WindowType.UnLockElement);
        Assert.True(TestGame.WaitFor(() => Elem(1) != null));
        // The box level is BoxValueCfg row 5's PaperBoxReward.
        Assert.Equal(ConfigManager.Instance.GetConfig<GameConfig.BoxValueCfg>()[5].PaperBoxReward, Elem(1).Level);
        // Past BoxOpenTime the box is still Boxing, because Main is not showing.
        EnginePlayer.Run(Basic.BoxOpenTime + 1);
        Assert.Equal(Element.State.Boxing, Elem(1).state);
        UIManager.Instance.Back();
        // Back on Main, the box opens within BoxOpenTime.
        EnginePlayer.Run(Basic.BoxOpenTime + 0.5f);
        Assert.Equal(Element.State.Idle, Elem(1).state);

        // A full table gets no box and shows so; a freed slot gets the overdue box at once.
        var full = Find<BoxTimeSlider>().fullImage.gameObject;
        // Fills every slot from 2 up to the last one.
        int last = Shop.tableSlots.Count - 1;
        for (int pos = 2; pos <= last; pos++) Put(1, pos);
        Assert.True(full.activeSelf);
        // Runs past the box spacing while the table is full, so a box is overdue.
        EnginePlayer.Run(Basic.GetBoxSpacng + 1);
        Drag(last, Find<DeleteSlotItem>().gameObject);
        // Trashing the last snack lets the overdue box land at once in that freed slot, which
        // fills the table again.
        Assert.Equal(Element.State.Boxing, Elem(last).state);
        Assert.True(full.activeSelf);
        Drag(last - 1, Find<DeleteSlotItem>().gameObject);
        // A second freed slot stays empty, so the full mark goes.
        Assert.False(full.activeSelf);
        TestGame.NoErrors();
    }

    [Fact]
    public void DragsMoveSwapShelveAndTrashSnacksAndATapTakesOneOffTheShelf()
    {
        NewGameWithoutGiftBoxes();
        var one = Put(1, 0);
        var two = Put(2, 1);
        Put(1, 2);
        // A drag onto an empty slot moves the snack there.
        Drag(1, Slots[3].gameObject);
        Assert.Null(Elem(1));
        Assert.Same(two, Elem(3));
        // A drag onto an occupied slot with a different level swaps the two.
        Drag(0, Slots[3].gameObject);
        Assert.Same(two, Elem(0));
        Assert.Same(one, Elem(3));
        Assert.Same(two, Slots[0].curElement.element);

        // Onto the floor: the first free shelf slot; onto a shelf slot: that one.
        var shelf = ShelfView(0).slotItems;
        // The floor sends the snack to the first free shelf slot, shelf 0's slot 0, and marks it
        // Selling.
        Drag(0, Find<FloorActor>().gameObject);
        Assert.Equal(Element.State.Selling, two.state);
        Assert.Same(two, shelf[0].shelfSlot.element.Value);
        Assert.True(shelf[0].curElement.gameObject.activeSelf);
        Drag(3, shelf[1].gameObject);
        Assert.Same(one, shelf[1].shelfSlot.element.Value);
        // A shelved snack stays on its table slot as well.
        Assert.Same(two, Elem(0));

        // Tapping the table view of a shelved snack takes it off the shelf and makes it Idle.
        Assert.True(EventSystem.Tap(Slots[0].curElement.gameObject));
        Assert.Equal(Element.State.Idle, two.state);
        Assert.Null(shelf[0].shelfSlot.element.Value);
        EnginePlayer.Run(0.2f);
        Assert.False(shelf[0].curElement.gameObject.activeSelf);

        // The trash drop empties the slot and hides its view.
        Drag(2, Find<DeleteSlotItem>().gameObject);
        Assert.Null(Elem(2));
        Assert.False(Slots[2].curElement.gameObject.activeSelf);
        TestGame.NoErrors();
    }

    [Fact]
    public void MergesAndShelvesRefuseWhatTheRulesForbidWithTheirMessage()
    {
        NewGameWithoutGiftBoxes();
        // Three pairs of equal levels: 4, 12 and 13.
        Put(4, 0); Put(4, 1); Put(12, 2); Put(12, 3); Put(13, 4); Put(13, 5);
        var exp = State.Exp.Value;
        Drag(0, Slots[1].gameObject);
        // Merging 4 with 4 is above the current shop level's limit and is refused with this key.
        Assert.Equal("ShopLevelLimt", Message);
        Assert.True(Find<MessageEventView>().item.gameObject.activeSelf);
        Assert.Equal(4, Elem(0).Level);
        Assert.Equal(4, Elem(1).Level);
        Drag(2, Slots[3].gameObject);
        // Merging two level-12 snacks is refused as past the top level.
        Assert.Equal("ElementMaxLevelLimit", Message);
        Assert.Equal(12, Elem(3).Level);

        // Advance snacks pass the shop level limit, give no exp and no new max level, and stay out of the trash.
        Drag(4, Slots[5].gameObject);
        // The 13s merge into a 14 despite the shop limit.
        Assert.Null(Elem(4));
        Assert.Equal(14, Elem(5).Level);
        Assert.Equal(exp, State.Exp.Value);
        // The best level stays 12, set by the Put of level 12.
        Assert.Equal(12, Shop.MaxElementLevel.Value);
        Drag(5, Find<DeleteSlotItem>().gameObject);
        // The trash refuses the level-14 snack with this key.
        Assert.Equal("CantDeleteSuperElement", Message);
        Assert.Equal(14, Elem(5).Level);

        // The super shelf, shut without its buff, says so on a tap; with it, each shelf takes only its quality.
        EventSystem.Tap(ShelfView(5).gameObject);
        // Tapping the shut super shelf gives this key.
        Assert.Equal("NeedSuperSnack", Message);
        TestGame.Shop<BuffComponent>().AddBuff(6);
        EnginePlayer.Run(0.2f);
        // After buff 6 is added, the super shelf shows its board.
        Assert.True(ShelfView(5).board.activeSelf);
        Drag(0, ShelfView(5).slotItems[0].gameObject);
        Drag(5, ShelfView(0).slotItems[0].gameObject);
        Assert.Equal(Element.State.Idle, Elem(0).state);
        // A level-4 snack on the super shelf and the level-14 snack on shelf 0 are both refused
        // and stay Idle.
        Assert.Equal(Element.State.Idle, Elem(5).state);
        Drag(5, Find<FloorActor>().gameObject);
        // The floor drop puts the level-14 snack on shelf 5's first slot.
        Assert.Same(Elem(5), Shop.GetShelfByPos(5).shelfSlots[0].element.Value);

        // A shelved snack merged onto an idle one leaves the merged snack on its shelf slot.
        Drag(2, Find<DeleteSlotItem>().gameObject);
        // Both level-12 snacks go to the trash, which accepts them.
        Drag(3, Find<DeleteSlotItem>().gameObject);
        Put(1, 2);
        var target = Put(1, 3);
        Drag(2, Find<FloorActor>().gameObject);
        var slot = Shop.GetShelfByPos(0).shelfSlots[0];
        // The shelved level-1 snack takes shelf 0's first slot.
        Assert.Same(Elem(2), slot.element.Value);
        Drag(2, Slots[3].gameObject);
        Assert.Null(Elem(2));
        Assert.Equal(2, target.Level);
        Assert.Equal(Element.State.Selling, target.state);
        Assert.Same(target, slot.element.Value);
        // The merged snack stays Selling on that shelf slot, and the merge adds 1 exp.
        Assert.Equal(exp + 1, State.Exp.Value);
        TestGame.NoErrors();
    }

    [Fact]
    public void AShelvedSnackDrawsCustomersWhoWalkThePathTakeItAndPay()
    {
        TestGame.NewGame();
        TestGame.PlayStartGuide();
        Assert.True(TestGame.WaitFor(() => Elem(0) != null));
        EventSystem.Tap(Slots[0].curElement.gameObject);
        // An opened snack left only on the table brings no customer, even after twice
        // DefaultCustomerSpeed seconds.
        EnginePlayer.Run(Basic.DefaultCustomerSpeed * 2);
        Assert.Empty(ActorFactory.Instance.Actors);

        var snack = Elem(0);
        Drag(0, Find<FloorActor>().gameObject);
        // Once the snack is shelved, a customer is made.
        Assert.True(TestGame.WaitFor(() => ActorFactory.Instance.Actors.Count > 0));
        var customer = ActorFactory.Instance.Actors[0];
        Assert.NotNull(customer.model);
        var start = customer.transform.position;
        Assert.True(TestGame.WaitFor(() => customer.customer.goods.Contains(snack)));
        // The customer has picked up this snack and has moved right from where it started.
        Assert.True(customer.transform.position.x > start.x);

        var money = State.CurrentMoney.Value;
        Assert.True(TestGame.WaitFor(() => Shop.TotleEarning.Value > 0));
        // Money and TotleEarning both grow by the snack's sanckEarning exactly once.
        Assert.Equal(snack.Vo.sanckEarning, (double)(State.CurrentMoney.Value - money));
        Assert.Equal(snack.Vo.sanckEarning, (double)Shop.TotleEarning.Value);
        Assert.True(TestGame.WaitFor(() => !ActorFactory.Instance.Actors.Contains(customer)));
        // The customer then leaves the actors list and is deactivated.
        Assert.False(customer.gameObject.activeInHierarchy);
        // The sold snack stays Selling.
        Assert.Equal(Element.State.Selling, snack.state);
        TestGame.NoErrors();
    }

    [Fact]
    public void CustomersTakeTheSuperShelfsSnackWithItsBuffAndPayMoreWithTheEarningsBuff()
    {
        NewGameWithoutGiftBoxes();
        var buffs = TestGame.Shop<BuffComponent>();
        var normal = Put(2, 0);
        var advance = Put(13, 1);
        // Buff 6 opens the super shelf so the level-13 snack can be shelved.
        buffs.AddBuff(6);
        buffs.AddBuff(1);
        Drag(0, Find<FloorActor>().gameObject);
        Drag(1, Find<FloorActor>().gameObject);
        Assert.Equal(Element.State.Selling, advance.state);

        // Goods are taken as a customer passes each shelf and paid for at the checkout, twice
        // now and then for an advance snack.
        Assert.True(TestGame.WaitFor(() => Shop.TotleEarning.Value > 0));
        // One sale of each snack, raised by the EarningsMultiplied buff value.
        var sum = (normal.Vo.sanckEarning + advance.Vo.sanckEarning) * (1 + buffs.GetValueByType(BuffType.EarningsMultiplied));
        // The total is accepted as either that sum or twice it.
        Assert.Contains((double)Shop.TotleEarning.Value, new[] { sum, sum * 2 });
        TestGame.NoErrors();
    }
}
