using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game as the start does, in this process: the engine and the game's singletons are
/// cleared first, as at a new process start; the save is kept unless a new game is asked for.
/// </summary>
static class TestGame
{
    static TestGame()
    {
        var dir = Path.Combine(Path.GetTempPath(), "snackshop-tests-" + Environment.ProcessId);
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dir);
        Scenes.Register();
    }

    public static ModuleManager Modules => Singleton<ModuleManager>.Instance;
    public static T Module<T>() where T : Module => Modules.GetModule<T>();
    public static T Shop<T>() where T : EntityComponent => Module<GameModel>().world.CurShop.GetComponent<T>();

    static StringWriter log = new StringWriter();

    /// <summary>What the game has written to the console since the last reset.</summary>
    public static string Log { get { lock (Console.Out) return log.ToString(); } }

    /// <summary>What a process start clears: every object and every singleton of the game.</summary>
    public static void Reset()
    {
        EnginePlayer.Shutdown();
        Console.SetOut(log = new StringWriter());
        EnginePlayer.Exceptions.Clear();
        // The test's own calls into the game run on the game's main thread, as the loop's do.
        System.Threading.SynchronizationContext.SetSynchronizationContext(EnginePlayer.MainContext);
        foreach (var type in typeof(GameManager).Assembly.GetTypes())
        {
            for (var t = type.BaseType; t != null; t = t.BaseType)
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Singleton<>) && t.GetGenericArguments()[0] == type)
                    t.GetProperty("Instance").SetValue(null, null);
        }
        typeof(LanterData).GetField("Instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        Time.timeScale = 1;
        UnityEngine.Random.InitState(1);
    }

    public static void NewGame()
    {
        Reset();
        PlayerPrefs.DeleteAll();
        Boot();
    }

    /// <summary>Loads "Start" and runs frames until the game has reached Main.</summary>
    public static void Boot()
    {
        Reset();
        EnginePlayer.LoadScene("Start");
        Assert.True(WaitFor(() => GameManager.Instance && GameManager.Instance.isInitialized), "the game did not reach Main");
        EnginePlayer.Run(0.5f);
    }

    /// <summary>
    /// Runs frames until the condition holds, letting a little real time pass with each frame, as the
    /// game's background work (loading and saving) takes real time.
    /// </summary>
    public static bool WaitFor(Func<bool> condition, float maxSeconds = 30)
    {
        var clock = System.Diagnostics.Stopwatch.StartNew();
        while (!condition())
        {
            if (clock.Elapsed.TotalSeconds > maxSeconds) return false;
            EnginePlayer.Step();
            System.Threading.Thread.Sleep(1);
        }
        return true;
    }

    /// <summary>Plays the StartGuide through with taps: the story's lines, then the talk.</summary>
    public static void PlayStartGuide()
    {
        Assert.True(WaitFor(() =>
        {
            if (GuideView.currentGuide is StoryGuideItemView) EventSystem.Tap(GuideView.Instance.storyView.gameObject);
            else if (GuideView.currentGuide is TalkGuideItemView) EventSystem.Tap(GuideView.Instance.talkObj);
            EnginePlayer.Run(1);
            return Module<GuideModel>().IsFinished(GuideStep.StartGuide);
        }), "the StartGuide did not finish");
    }

    public static void NoErrors()
    {
        Assert.True(EnginePlayer.Exceptions.Count == 0, string.Join("\n\n", EnginePlayer.Exceptions.Select(e => e.ToString())));
    }
}
