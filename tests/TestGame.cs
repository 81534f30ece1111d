using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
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

    /// <summary>What a process start clears: every object and every singleton of the game.</summary>
    public static void Reset()
    {
        EnginePlayer.Shutdown();
        EnginePlayer.Exceptions.Clear();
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
        Assert.True(EnginePlayer.RunUntil(() => GameManager.Instance && GameManager.Instance.isInitialized, 30), "the game did not reach Main");
        EnginePlayer.Run(0.5f);
    }

    public static void NoErrors()
    {
        Assert.True(EnginePlayer.Exceptions.Count == 0, string.Join("\n\n", EnginePlayer.Exceptions.Select(e => e.ToString())));
    }
}
