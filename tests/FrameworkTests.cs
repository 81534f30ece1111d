using System.Collections.Generic;
using LinkGame;
using UnityEngine;
using Xunit;

public enum TestEvent { Ping }

public class FrameworkTests
{
    class Listener
    {
        public readonly List<string> calls = new List<string>();

        [ListenEventType(TestEvent.Ping, EventType.EventPriority.LOW)]
        void Last() { calls.Add("last"); }

        [ListenEventType(TestEvent.Ping, 10)]
        void First(int value) { calls.Add("first " + value); }

        [ListenEventType(TestEvent.Ping)]
        bool Middle() { calls.Add("middle"); return calls.Count > 2; }
    }

    [Fact]
    public void EventsReachHandlersByPriorityUntilOneReturnsTrue()
    {
        TestGame.Reset();
        var listener = new Listener();
        var register = new EventRegister(listener);
        register.Register();
        register.Register();

        Singleton<EventManager>.Instance.Dispatch(TestEvent.Ping, 7);
        Assert.Equal(new[] { "first 7", "middle", "last" }, listener.calls);

        Singleton<EventManager>.Instance.Dispatch(TestEvent.Ping);
        Assert.Equal(new[] { "first 7", "middle", "last", "first 0", "middle" }, listener.calls);

        register.DeRegister();
        Singleton<EventManager>.Instance.Dispatch(TestEvent.Ping, 1);
        Assert.Equal(5, listener.calls.Count);
    }

    [Fact]
    public void AModuleGraphIsSavedAndReadBackWhole()
    {
        TestGame.Reset();
        var manager = TestGame.Modules;
        manager.Init();
        TestGame.Module<StateModel>().Exp.Value = 2.5;
        TestGame.Module<StateModel>().Level.Value = 4;
        var shop = TestGame.Shop<ShopComponent>();
        var slot = shop.tableSlots[0];
        shop.AddElementOnTable(new Element { Level = 3 }, slot);

        var bytes = Singleton<SerializeManager>.Instance.SerializeToBytes(manager);
        var loaded = (ModuleManager)Singleton<SerializeManager>.Instance.DeSerializeFromBytes(bytes);

        Singleton<ModuleManager>.Instance = loaded;
        Singleton<SerializeManager>.Instance.OnDeSerialized();
        loaded.Init();
        Assert.Equal(2.5, loaded.GetModule<StateModel>().Exp.Value);
        Assert.Equal(4, loaded.GetModule<StateModel>().Level.Value);
        var loadedShop = loaded.GetModule<GameModel>().world.CurShop.GetComponent<ShopComponent>();
        Assert.Equal(3, loadedShop.tableSlots.Find(t => t.pos == slot.pos).element.Value.Level);
    }

    class InjectedBase : GameBehaviour
    {
        [Inject] StateModel State { get; set; }
        public StateModel BaseState => State;
    }

    class InjectedView : InjectedBase
    {
        [Inject] public ShopComponent Shop { get; private set; }
        [Inject] public ShopRoom Room { get; private set; }
    }

    [Fact]
    public void InjectFillsABehavioursPropertiesFromTheCurrentModulesAndShop()
    {
        TestGame.Reset();
        TestGame.Modules.Init();
        var view = new GameObject("view").AddComponent<InjectedView>();

        Assert.Same(TestGame.Module<StateModel>(), view.BaseState);
        Assert.Same(TestGame.Shop<ShopComponent>(), view.Shop);
        Assert.Same(TestGame.Module<GameModel>().world.CurShop, view.Room);
    }

    static LinkHelper Board(params (int x, int y, int value)[] tiles)
    {
        var helper = new LinkHelper { Row = 6, Col = 6, LinkBoard = new int[6, 6] };
        foreach (var (x, y, value) in tiles) helper.LinkBoard[x, y] = value;
        return helper;
    }

    [Fact]
    public void LinkPathsTurnAtMostTwiceThroughEmptyCells()
    {
        var helper = Board((1, 1, 7), (1, 4, 7), (1, 2, 5), (2, 1, 5), (2, 4, 5), (1, 3, 9));
        var lines = helper.LinkLine(new Point(1, 1), new Point(1, 4));
        Assert.NotNull(lines);
        Assert.Equal(3, lines.Count);
        Assert.Equal(new Point(1, 1), lines[0].a);
        Assert.Equal(new Point(1, 4), lines[lines.Count - 1].b);

        Assert.Null(helper.LinkLine(new Point(1, 2), new Point(1, 1)));
        var walled = Board((2, 2, 3), (2, 4, 3), (2, 3, 1), (1, 2, 1), (3, 2, 1), (1, 3, 1), (3, 3, 1), (1, 4, 1), (3, 4, 1), (2, 1, 1), (2, 5, 1));
        Assert.Null(walled.LinkLine(new Point(2, 2), new Point(2, 4)));
        Assert.Equal(11, walled.GetLeftCount());
    }

    [Fact]
    public void QueuedTasksRunOneAtATimeInOrder()
    {
        TestGame.Reset();
        var queue = Singleton<TaskQueueManager>.Instance;
        var order = new List<string>();
        var gate = new System.Threading.Tasks.TaskCompletionSource<bool>();
        queue.Enqueue("a", async () => { order.Add("a"); await gate.Task; order.Add("a done"); });
        queue.Enqueue("b", () => order.Add("b"), 0);

        queue.Execute();
        queue.Execute();
        Assert.Equal(new[] { "a" }, order);
        gate.SetResult(true);
        queue.Execute();
        Assert.Equal(new[] { "a", "a done", "b" }, order);
    }
}
