/*
 * Boots the game in order: the loading screen, the preloaded objects, the save loaded from
 * PlayerPrefs into the ModuleManager singleton, the "Main" scene, and then the intro story or the
 * music. Setting isInitialized, and only that, opens Update, autosave and the pause and quit
 * handlers. After that, an asynchronous save runs about every five seconds, and a synchronous save
 * runs on pause and on quit. Every save is skipped until the StartGuide step is finished, so
 * nothing is written before then.
 */
using System;
using System.Threading.Tasks;
using UnityEngine;
using System.Collections;
using System.Diagnostics;
using Dorrimex.Analysis;
using UnityEngine.SceneManagement;
using Debug = UnityEngine.Debug;

/// <summary>
/// openStory decides at startup whether an unfinished StartGuide plays the story instead of the
/// music.
/// </summary>
public static class GameSetting
{
    public static bool openGuide = true;
    public static bool openStory = true;
}

public class GameManager : GameBehaviour
{
    /// <summary>
    /// Set in Awake, so it is usable from other scripts' Start onward.
    /// </summary>
    public static GameManager Instance;
    public GameObject[] preLoadObjs;
    
    public bool isInitialized { get; private set; }
    
    private string savePath;
    protected override void Awake()
    {
        base.Awake();
        Instance = this;
        savePath = Application.persistentDataPath + "/SaveData";
    }

    protected override void Start()
    {
        base.Start();
        StartCoroutine(StartGame());
    }

    /// <summary>
    /// The loading bar moves through 0.3, 0.9 and 1. isInitialized is set only once the Main scene
    /// has loaded, so Update and the save paths do nothing while the loading screen is up.
    /// </summary>
    private IEnumerator StartGame()
    {
        LoadingView.Instance.StartLoading();
        Initialize();
        LoadingView.Instance.SetProgress(0.3f);
        // The scene load starts only after loading the save data yields back, so modules are
        // initialized before Main's objects start.
        yield return LoadData().AsIEnumerator();
        var ops = SceneManager.LoadSceneAsync("Main");
        LoadingView.Instance.SetProgress(0.9f);
        yield return ops;
        LoadingView.Instance.SetProgress(1);
        isInitialized = true;
        LoadingView.Instance.StopLoading();
        yield return new WaitForSeconds(0.1f);
        // A player who has not finished StartGuide gets the story when openStory is on. Everyone
        // else goes straight to the music.
        if (GameSetting.openStory && !Singleton<ModuleManager>.Instance.GetModule<GuideModel>().IsFinished(GuideStep.StartGuide))
        {
            LoadingView.Instance.StartStory();
        }
        else
        {
            LoadingView.Instance.PlayBGM();
        }
    }

    /// <summary>
    /// Logging is switched off unless a DebugView instance exists.
    /// </summary>
    private void Initialize()
    {
        if (!DebugView.Instance)
        {
            Debug.unityLogger.logEnabled = false;
        }
            
        Singleton<TimeManager>.Instance.StartWatch();
        Application.runInBackground = false;
        Application.targetFrameRate = 60;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // Keeps this object, and the preloaded objects parented under it below, alive when the
        // Main scene replaces the current one.
        DontDestroyOnLoad(gameObject);
        
        Singleton<TimeManager>.Instance.StopWatch("assembly");
        
        // Each preload is timed on its own under the prefab's name.
        foreach (var prefab in preLoadObjs)
        {
            Singleton<TimeManager>.Instance.StartWatch();
            Instantiate(prefab, transform);
            Singleton<TimeManager>.Instance.StopWatch(prefab.name);
        }
        
    }


    /// <summary>
    /// Missing save data means a new game: a NewGameStart entry is recorded and the existing
    /// ModuleManager is kept. Otherwise the loaded object replaces the singleton. Either way,
    /// OnDeSerialized, Init and the "OnGameInitFinshed" event then run in that order.
    /// </summary>
    async Task LoadData()
    {
        object managerData = null;
        System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();

        stopwatch.Start();
        int loadWay = 0;
        managerData = await Singleton<SerializeManager>.Instance.LoadFromPlayerPrefs("GameData");
        
        if (managerData == null)
        {
            LanterData.instance.AddData(LanterEvent.NewGameStart, false, false, Color.red,null);
        }

        if (managerData != null)
        {
            var loadWayStr = loadWay == 0 ? "Prefs" : "File";
            print($"读取存档用时：{stopwatch.ElapsedMilliseconds},读取方式：{loadWayStr}");

            Singleton<ModuleManager>.Instance = managerData as ModuleManager;
        }

        Singleton<SerializeManager>.Instance.OnDeSerialized();

        Singleton<ModuleManager>.Instance.Init();
        Singleton<EventManager>.Instance.Dispatch("OnGameInitFinshed");
        
        AnalysisManager.Instance.Event("GameLaunch",new object[]{"LocalTime",TimeManager.Now});
    }
    
    /// <summary>
    /// async void, so callers do not wait for it. A null result from serialization writes nothing
    /// and keeps the previous save. The bytes are stored as Base64 under the same "GameData" key
    /// that LoadData reads.
    /// </summary>
    public async void SaveDataAsync()
    {
        if (!isInitialized){
            return;
        }

        if (!Singleton<ModuleManager>.Instance.GetModule<GuideModel>().IsFinished(GuideStep.StartGuide)){
            return;
        }

        Stopwatch stopwatch = new Stopwatch();
        stopwatch.Restart();

        byte[] data = await Singleton<SerializeManager>.Instance.SerializeToBytesAsync(Singleton<ModuleManager>.Instance);
        
        if (data == null)
        {
            return;
        }

        PlayerPrefs.SetString("GameData", Convert.ToBase64String(data));

        Log($"异步保存用时：{stopwatch.ElapsedMilliseconds}");
    }

    /// <summary>
    /// Runs synchronously so the write finishes before the app is suspended or closes. It has no
    /// isInitialized check of its own, and both of its callers check first.
    /// </summary>
    public void SaveData()
    {
        if (!Singleton<ModuleManager>.Instance.GetModule<GuideModel>().IsFinished(GuideStep.StartGuide)){
            return;
        }
        Stopwatch stopwatch = new Stopwatch();
        stopwatch.Restart();
        Singleton<SerializeManager>.Instance.SaveToPlayerPrefs(Singleton<ModuleManager>.Instance, "GameData");
        Log($"同步保存用时：{stopwatch.ElapsedMilliseconds}");
    }
   
    /// <summary>
    /// Holds the seconds since the last autosave. It resets to 0 rather than subtracting 5, so any
    /// overshoot of a frame is dropped.
    /// </summary>
    float timer = 0;
    private void Update()
    {
        if (!isInitialized)
            return;
        // Drives per-frame updates of the registered singletons, but only after initialization.
        SingletonManager.Instance.Update(Time.deltaTime);
        
        timer += Time.deltaTime;
        if (timer > 5)
        {
            SaveDataAsync();
            timer = 0;
        }
    }

    void OnApplicationQuit()
    {
        Log("OnApplicationQuit");
        if (!isInitialized)
        {
            return;
        }
        // The StateModel is told about the quit before saving, so whatever it records goes into
        // the save.
        Singleton<ModuleManager>.Instance.GetModule<StateModel>().OnApplicationQuit();
        SaveData();
    }

    void OnApplicationPause(bool isPause)
    {
        Log("OnApplicationPause , isPause = " + isPause);
        if (!isInitialized)
        {
            return;
        }
        
        Singleton<ModuleManager>.Instance.GetModule<StateModel>().OnApplicationPause(isPause);
        // Only going into the background saves. Resuming just notifies the StateModel.
        if (isPause)
        {
            SaveData();
        }
    }
}
