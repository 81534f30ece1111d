// Stand-in for the Unity player: the part of the engine that the start (example/) and the tests call.
// Scenes are registered by name as code that creates their root objects; LoadScene builds one, and
// Step runs frames at a fixed 1/60 s: Start, FixedUpdate, Update, tweens, coroutines, invokes, the
// main-thread SynchronizationContext (so that `await` continues on the loop) and the deferred
// destroys, then a requested scene change. Pause and Quit raise OnApplicationPause/OnApplicationQuit.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class EnginePlayer
    {
        /// <summary>
        /// Each frame advances simulated time by exactly this step, whatever real time has passed;
        /// in Unity the frame time follows the actual frame rate.
        /// </summary>
        public const float FrameTime = 1f / 60f;

        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static MainThreadContext context = new MainThreadContext();
        static string requestedScene;
        static AsyncOperation requestedOperation;
        static float fixedTimer;

        internal static bool building, creatingAsset;

        /// <summary>Exceptions thrown by the game's messages, coroutines and callbacks (Unity logs and goes on).</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        /// <summary>Called once per frame after Update, with the scaled and unscaled frame time (tweens run here).</summary>
        internal static event Action<float, float> Ticked;

        /// <summary>Called by Shutdown: what the other stand-ins hold for the ended process goes with it.</summary>
        internal static event Action Ended;

        /// <summary>The main thread's context, where `await` continues (a test's own code runs in it too).</summary>
        internal static SynchronizationContext MainContext { get { return context; } }

        public static string ActiveScene { get; private set; }

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        /// <summary>Loads a registered scene at once: what is not DontDestroyOnLoad is destroyed first.</summary>
        public static void LoadScene(string name)
        {
            WithContext(() => PerformLoad(name));
        }

        /// <summary>Runs the given number of frames.</summary>
        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++) WithContext(Frame);
        }

        /// <summary>Runs frames for the given simulated seconds.</summary>
        public static void Run(float seconds)
        {
            Step(Mathf.CeilToInt(seconds / FrameTime));
        }

        /// <summary>Runs frames until the condition holds or the simulated seconds run out; true when it holds.</summary>
        public static bool RunUntil(Func<bool> condition, float maxSeconds)
        {
            int frames = Mathf.CeilToInt(maxSeconds / FrameTime);
            for (int i = 0; i < frames; i++)
            {
                if (condition()) return true;
                Step();
            }
            return condition();
        }

        public static void Pause(bool paused)
        {
            WithContext(() => SendToAll("OnApplicationPause", new object[] { paused }));
        }

        public static void Quit()
        {
            WithContext(() => SendToAll("OnApplicationQuit", new object[0]));
        }

        /// <summary>Destroys every object, DontDestroyOnLoad ones too, and clears the loop, as at a new process start.</summary>
        public static void Shutdown()
        {
            WithContext(() =>
            {
                foreach (var go in roots.ToArray()) DestroyNow(go);
                pendingStart.Clear();
                coroutines.Clear();
                invokes.Clear();
                destroyQueue.Clear();
                requestedScene = null;
                requestedOperation = null;
            });
            // Work still running from before (a save on another thread) ends with the old process.
            context = new MainThreadContext();
            Ended?.Invoke();
            Time.Reset();
        }

        internal static void WithContext(Action action)
        {
            var previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(context);
            try { action(); }
            finally { SynchronizationContext.SetSynchronizationContext(previous); }
        }

        static void Frame()
        {
            Time.Advance(FrameTime);

            RunStarts();

            fixedTimer += Time.deltaTime;
            while (fixedTimer >= Time.fixedDeltaTime)
            {
                fixedTimer -= Time.fixedDeltaTime;
                SendToLive("FixedUpdate");
            }

            // Only FixedUpdate and Update are sent each frame in this stub; Unity also calls
            // LateUpdate after Update every frame, which is never sent here.
            SendToLive("Update");

            try { Ticked?.Invoke(Time.deltaTime, Time.unscaledDeltaTime); }
            catch (Exception e) { Report(e); }

            RunCoroutines();
            RunInvokes();
            context.Drain();
            RunDestroys();

            if (requestedScene != null)
            {
                var name = requestedScene;
                var op = requestedOperation;
                requestedScene = null;
                requestedOperation = null;
                PerformLoad(name);
                if (op != null) op.isDone = true;
            }
            Input.EndFrame();
        }

        // ---- scenes ----

        internal static void RequestScene(string name, AsyncOperation op)
        {
            requestedScene = name;
            requestedOperation = op;
        }

        static void PerformLoad(string name)
        {
            // An unregistered name throws here; Unity's SceneManager instead logs an error and
            // leaves the current scene loaded.
            if (!scenes.TryGetValue(name, out var build))
                throw new ArgumentException("Scene '" + name + "' is not registered.");
            foreach (var go in roots.ToArray())
                if (!go.dontDestroyOnLoad) DestroyNow(go);
            ActiveScene = name;

            int before = roots.Count;
            building = true;
            try { build(); }
            finally { building = false; }
            var built = roots.Skip(before).ToList();
            foreach (var go in built) ClearBuild(go);
            foreach (var go in built) Serializer.BlankFill(go);
            foreach (var go in built) LivenessChanged(go, false);
        }

        static void ClearBuild(GameObject go)
        {
            go.inBuild = false;
            foreach (var c in go.m_Transform.children) ClearBuild(c.gameObject);
        }

        internal static void AddRoot(GameObject go)
        {
            if (!go.isAsset && !roots.Contains(go)) roots.Add(go);
        }

        /// <summary>Every component of type T on the scene's objects, active or not.</summary>
        internal static IEnumerable<T> Find<T>()
        {
            foreach (var root in roots.ToArray())
                foreach (var c in root.GetComponentsInChildren<T>(true))
                    yield return c;
        }

        internal static void RemoveRoot(GameObject go)
        {
            roots.Remove(go);
        }

        internal static bool NeedsRect(Type type)
        {
            return type.GetCustomAttributes(typeof(RequireComponent), true).Length > 0;
        }

        // ---- lifecycle ----

        internal static void Register(MonoBehaviour mb)
        {
            if (!mb.gameObject.isAsset) behaviours.Add(mb);
        }

        /// <summary>Runs Awake/OnEnable or OnDisable down the hierarchy after its liveness may have changed.</summary>
        internal static void LivenessChanged(GameObject go, bool wasLive)
        {
            bool live = go.IsLive;
            if (live && !wasLive) ActivateTree(go);
            else if (!live && wasLive) DeactivateTree(go);
        }

        static void ActivateTree(GameObject go)
        {
            if (!go.IsLive) return;
            foreach (var c in go.components.ToArray()) Activate(go, c);
            foreach (var child in go.m_Transform.children.ToArray()) ActivateTree(child.gameObject);
        }

        internal static void Activate(GameObject go, Component c)
        {
            if (!(c is MonoBehaviour mb) || mb.destroyed || !go.IsLive) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, Messages.Find(mb.GetType(), "Awake", 0), null);
                if (!mb.started) pendingStart.Add(mb);
            }
            if (mb.m_Enabled && !mb.enableCalled && go.IsLive && !mb.destroyed)
            {
                mb.enableCalled = true;
                Call(mb, Messages.Find(mb.GetType(), "OnEnable", 0), null);
            }
        }

        static void DeactivateTree(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb)) continue;
                StopCoroutines(mb);
                if (mb.enableCalled)
                {
                    mb.enableCalled = false;
                    Call(mb, Messages.Find(mb.GetType(), "OnDisable", 0), null);
                }
            }
            foreach (var child in go.m_Transform.children.ToArray())
                if (child.gameObject.m_Active) DeactivateTree(child.gameObject);
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (mb.m_Enabled) Activate(mb.gameObject, mb);
            else if (mb.enableCalled)
            {
                mb.enableCalled = false;
                Call(mb, Messages.Find(mb.GetType(), "OnDisable", 0), null);
            }
        }

        static void RunStarts()
        {
            for (int pass = 0; pass < 10 && pendingStart.Count > 0; pass++)
            {
                var ready = pendingStart.Where(mb => !mb.destroyed && mb.m_Enabled && mb.gameObject.IsLive).ToList();
                if (ready.Count == 0) break;
                foreach (var mb in ready)
                {
                    pendingStart.Remove(mb);
                    if (mb.started || mb.destroyed) continue;
                    mb.started = true;
                    Call(mb, Messages.Find(mb.GetType(), "Start", 0), null);
                }
            }
            pendingStart.RemoveAll(mb => mb.destroyed);
        }

        static void SendToLive(string message)
        {
            foreach (var mb in behaviours.ToArray())
            {
                if (mb.destroyed || !mb.started || !mb.m_Enabled || !mb.gameObject.IsLive) continue;
                var method = Messages.Find(mb.GetType(), message, 0);
                if (method != null) Call(mb, method, null);
            }
        }

        static void SendToAll(string message, object[] args)
        {
            foreach (var mb in behaviours.ToArray())
            {
                if (mb.destroyed || !mb.awoken) continue;
                var method = Messages.Find(mb.GetType(), message, args.Length);
                if (method != null) Call(mb, method, args);
            }
        }

        internal static void Call(object target, MethodInfo method, object[] args)
        {
            if (method == null) return;
            try { method.Invoke(target, args); }
            catch (TargetInvocationException e) { Report(e.InnerException); }
        }

        internal static void Report(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogError(e.ToString());
        }

        // ---- destroy ----

        internal static void QueueDestroy(Object obj)
        {
            if (!destroyQueue.Contains(obj)) destroyQueue.Add(obj);
        }

        static void RunDestroys()
        {
            while (destroyQueue.Count > 0)
            {
                var batch = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (var obj in batch)
                {
                    if (!obj) continue;
                    if (obj is GameObject go) DestroyNow(go);
                    else if (obj is Component c) DestroyComponent(c);
                    else obj.destroyed = true;
                }
            }
        }

        static void DestroyNow(GameObject go)
        {
            if (go.destroyed) return;
            if (go.IsLive) DeactivateTree(go);
            SendDestroy(go);
            var parent = go.m_Transform.m_Parent;
            if (parent != null) parent.children.Remove(go.m_Transform);
            roots.Remove(go);
            MarkDestroyed(go);
        }

        static void SendDestroy(GameObject go)
        {
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed)
                    Call(mb, Messages.Find(mb.GetType(), "OnDestroy", 0), null);
            foreach (var child in go.m_Transform.children.ToArray()) SendDestroy(child.gameObject);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (var c in go.components) Forget(c);
            foreach (var child in go.m_Transform.children) MarkDestroyed(child.gameObject);
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour mb)
            {
                behaviours.Remove(mb);
                pendingStart.Remove(mb);
                StopCoroutines(mb);
                CancelInvoke(mb, null);
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb.enableCalled)
                {
                    mb.enableCalled = false;
                    Call(mb, Messages.Find(mb.GetType(), "OnDisable", 0), null);
                }
                if (mb.awoken) Call(mb, Messages.Find(mb.GetType(), "OnDestroy", 0), null);
            }
            c.gameObject.components.Remove(c);
            Forget(c);
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var co in coroutines)
                if (co.owner == owner) co.stopped = true;
        }

        static void RunCoroutines()
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.stopped || co.done) continue;
                if (co.IsWaiting()) continue;
                Advance(co);
            }
            coroutines.RemoveAll(co => co.stopped || co.done);
        }

        /// <summary>Moves the routine on to its next wait; nested routines run first.</summary>
        static void Advance(Coroutine co)
        {
            co.waitUntil = -1;
            co.waitFor = null;
            while (co.stack.Count > 0 && !co.stopped)
            {
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Report(e); co.done = true; return; }
                if (co.stopped) return;
                if (!more)
                {
                    co.stack.Pop();
                    continue;
                }
                var current = top.Current;
                switch (current)
                {
                    case null:
                        return;
                    case WaitForSeconds wait:
                        co.waitUntil = Time.time + wait.seconds;
                        return;
                    case AsyncOperation op:
                        co.waitFor = op;
                        return;
                    case Coroutine other:
                        co.waitFor = other;
                        return;
                    case IEnumerator nested:
                        co.stack.Push(nested);
                        continue;
                    default:
                        return;
                }
            }
            if (co.stack.Count == 0) co.done = true;
        }

        // ---- invokes ----

        class InvokeEntry
        {
            public MonoBehaviour owner;
            public string method;
            public float time;
            public float repeat;
            public bool cancelled;
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float repeat)
        {
            invokes.Add(new InvokeEntry { owner = owner, method = method, time = Time.time + delay, repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            foreach (var e in invokes)
                if (e.owner == owner && (method == null || e.method == method)) e.cancelled = true;
            invokes.RemoveAll(e => e.cancelled);
        }

        static void RunInvokes()
        {
            foreach (var e in invokes.ToArray())
            {
                if (e.cancelled || e.owner.destroyed || Time.time < e.time) continue;
                if (e.repeat > 0) e.time += e.repeat;
                else e.cancelled = true;
                Call(e.owner, Messages.Find(e.owner.GetType(), e.method, 0), null);
            }
            invokes.RemoveAll(e => e.cancelled || e.owner.destroyed);
        }

        /// <summary>Unity's main-thread context: continuations posted here run in the frame loop.</summary>
        sealed class MainThreadContext : SynchronizationContext
        {
            readonly ConcurrentQueue<(SendOrPostCallback, object)> queue = new ConcurrentQueue<(SendOrPostCallback, object)>();

            public override void Post(SendOrPostCallback d, object state)
            {
                queue.Enqueue((d, state));
            }

            public override void Send(SendOrPostCallback d, object state)
            {
                // Send runs the callback at once on whichever thread calls it; Unity's main-thread
                // context does that only when called from the main thread, and from another thread
                // it queues the callback and blocks until the main thread has run it.
                d(state);
            }

            public override SynchronizationContext CreateCopy()
            {
                return this;
            }

            public void Drain()
            {
                for (int n = queue.Count + 1000; n > 0 && queue.TryDequeue(out var item); n--)
                {
                    try { item.Item1(item.Item2); }
                    catch (Exception e) { Report(e); }
                }
            }
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool stopped, done;
        internal float waitUntil = -1;
        internal object waitFor;

        internal bool IsWaiting()
        {
            if (waitUntil >= 0) return Time.time < waitUntil;
            if (waitFor is AsyncOperation op) return !op.isDone;
            if (waitFor is Coroutine co) return !(co.done || co.stopped);
            return false;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }
}
