// What the game's two scenes hold: their root objects with the game's components, and the children
// that their code looks up. Unset serialized references get the engine's blank fill.
using UnityEngine;
using UnityEngine.EventSystems;

public static class Scenes
{
    public static void Register()
    {
        EnginePlayer.RegisterScene("Start", BuildStart);
        EnginePlayer.RegisterScene("Main", BuildMain);
    }

    static void BuildStart()
    {
        new GameObject("DebugView", typeof(RectTransform)).AddComponent<DebugView>();
        var manager = new GameObject("GameManager").AddComponent<GameManager>();
        manager.preLoadObjs = new[]
        {
            Resources.Load<GameObject>("Prefabs/Preload/ADInterface"),
            Resources.Load<GameObject>("Prefabs/Preload/AudioManager"),
            Resources.Load<GameObject>("Prefabs/Preload/FireBaseSDKManager"),
        };
        var loading = new GameObject("LoadingView", typeof(RectTransform)).AddComponent<LoadingView>();
        loading.transform.SetParent(manager.transform);
        loading.story_obj = Resources.Load<GameObject>("Prefabs/Story/Story");
    }

    static void BuildMain()
    {
        var camera = new GameObject("Main Camera").AddComponent<Camera>();
        camera.tag = "MainCamera";
        new GameObject("EventSystem").AddComponent<EventSystem>();
        new GameObject("UIManager").AddComponent<UIManager>();
        new GameObject("LinkGameManager").AddComponent<LinkGameManager>();
        new GameObject("ActorFactory").AddComponent<ActorFactory>();
    }
}
