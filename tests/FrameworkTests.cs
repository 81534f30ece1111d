/*
 * Tests three framework mechanisms in isolation: event listeners declared by attribute and
 * dispatched in priority order, [Inject] properties filled in when a behaviour component is added,
 * and a task queue that runs its work one item at a time. Each test first calls TestGame.Reset so
 * that singletons left by earlier tests do not leak in.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public enum TestEvent { Ping }

public class FrameworkTests
{
    /// <summary>
    /// Its handlers have priority 10, the default and LOW, and the test expects that order. Middle
    /// returns true only once the list already holds more than two calls.
    /// </summary>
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
        // Registering the same object twice must not add its handlers twice, because the first
        // dispatch expects exactly three calls.
        register.Register();

        Singleton<EventManager>.Instance.Dispatch(TestEvent.Ping, 7);
        Assert.Equal(new[] { "first 7", "middle", "last" }, listener.calls);

        // With no argument, First receives 0. Middle then sees five entries and returns true, so
        // Last is skipped.
        Singleton<EventManager>.Instance.Dispatch(TestEvent.Ping);
        Assert.Equal(new[] { "first 7", "middle", "last", "first 0", "middle" }, listener.calls);

        register.DeRegister();
        Singleton<EventManager>.Instance.Dispatch(TestEvent.Ping, 1);
        Assert.Equal(5, listener.calls.Count);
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
        // The properties are checked right after AddComponent, including the private one declared
        // on the base class.
        var view = new GameObject("view").AddComponent<InjectedView>();

        Assert.Same(TestGame.Module<StateModel>(), view.BaseState);
        Assert.Same(TestGame.Shop<ShopComponent>(), view.Shop);
        Assert.Same(TestGame.Module<GameModel>().world.CurShop, view.Room);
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

        // Two calls while a is still waiting on the gate must not start b.
        queue.Execute();
        queue.Execute();
        Assert.Equal(new[] { "a" }, order);
        gate.SetResult(true);
        queue.Execute();
        Assert.Equal(new[] { "a", "a done", "b" }, order);
    }
}
