// Stand-in for the Unity engine: Time (follows the player loop's fixed 1/60 s frames and timeScale),
// Debug (to the console while unityLogger.logEnabled), Application, Screen, PlayerPrefs (kept in a
// JSON file under Application.persistentDataPath, so the save survives a restart), Input (driven by
// the touch device in EventSystem.cs), Random (seedable) and Handheld.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// Fixed at 0.02 s and not settable, unlike Unity, where scripts may change it.
        /// </summary>
        public static float fixedDeltaTime { get; } = 0.02f;
        public static float timeScale { get; set; } = 1;
        public static int frameCount { get; private set; }
        /// <summary>
        /// Moves only when the player loop advances a frame, unlike Unity, where it reads the real
        /// clock and changes within a frame.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledTime; } }

        internal static void Advance(float frame)
        {
            frameCount++;
            unscaledDeltaTime = frame;
            unscaledTime += frame;
            deltaTime = frame * timeScale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = 0;
            timeScale = 1;
            frameCount = 0;
        }
    }

    public interface ILogger
    {
        bool logEnabled { get; set; }
    }

    public static class Debug
    {
        sealed class Logger : ILogger
        {
            public bool logEnabled { get; set; } = true;
        }

        public static ILogger unityLogger { get; } = new Logger();

        public static void Log(object message)
        {
            if (unityLogger.logEnabled) Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            if (unityLogger.logEnabled) Console.WriteLine("Error: " + message);
        }
    }

    public enum RuntimePlatform { OSXEditor, WindowsEditor, LinuxPlayer, Android, IPhonePlayer }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        /// <summary>The save folder: PersistentData beside the program, unless UNITY_PERSISTENT_DATA_PATH names another.</summary>
        public static string persistentDataPath
        {
            get { return Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH") ?? Path.Combine(AppContext.BaseDirectory, "PersistentData"); }
        }

        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
        /// <summary>
        /// Version, platform and reachability are fixed values here, unlike Unity, which reports
        /// the build's version, the running platform and the current network state.
        /// </summary>
        public static string version { get { return "1.0"; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        public static bool runInBackground { get; set; }
        public static int targetFrameRate { get; set; }

        /// <summary>The URLs the game asked to open, in order (a device would hand them to its browser).</summary>
        public static readonly List<string> OpenedURLs = new List<string>();

        public static void OpenURL(string url)
        {
            OpenedURLs.Add(url);
            Debug.Log("OpenURL " + url);
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 1080 by 1920 portrait screen, unlike Unity, which reports the current
        /// resolution.
        /// </summary>
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
        public static int sleepTimeout { get; set; }
    }

    public static class Handheld
    {
        /// <summary>There is no motor here to run.</summary>
        public static void Vibrate() { }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string loadedFrom;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null || loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    values = File.Exists(loadedFrom)
                        ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(loadedFrom))
                        : new Dictionary<string, string>();
                }
                return values;
            }
        }

        /// <summary>
        /// Each set rewrites the whole file at once, unlike Unity, which keeps changes in memory
        /// until PlayerPrefs.Save is called or the application quits.
        /// </summary>
        public static void SetString(string key, string value)
        {
            Values[key] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(values));
        }

        public static string GetString(string key, string defaultValue)
        {
            return Values.TryGetValue(key, out var v) ? v : defaultValue;
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteAll()
        {
            Values.Clear();
            if (File.Exists(FilePath)) File.Delete(FilePath);
        }
    }

    public static class Input
    {
        static bool down, held, up;

        public static Vector3 mousePosition { get; private set; }

        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }

        /// <summary>The touch device presses, moves and lifts the finger; the flags last one frame.</summary>
        internal static void Press(Vector2 position) { mousePosition = position; down = held = true; }
        internal static void Move(Vector2 position) { mousePosition = position; }
        internal static void Release(Vector2 position) { mousePosition = position; held = false; up = true; }
        internal static void EndFrame() { down = up = false; }
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static void InitState(int seed) { random = new System.Random(seed); }

        public static float value { get { return (float)random.NextDouble(); } }

        /// <summary>The maximum is exclusive.</summary>
        public static int Range(int min, int max)
        {
            return max <= min ? min : random.Next(min, max);
        }

        /// <summary>The maximum is inclusive.</summary>
        public static float Range(float min, float max)
        {
            return min + (float)random.NextDouble() * (max - min);
        }
    }
}
