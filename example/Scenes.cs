// What the game's two scenes hold: their root objects with the game's components, and the children
// that their code looks up. Unset serialized references get the engine's blank fill.
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Scenes
{
    public static void Register()
    {
        EnginePlayer.RegisterScene("Start", BuildStart);
        EnginePlayer.RegisterScene("Main", BuildMain);
    }

    static void BuildStart()
    {
        // The debug panel lives with GameManager, so it stays on in Main, and starts before it, so the
        // log stays on; its reload keeps the save, guide and story.
        var root = new GameObject("GameManager");
        var debug = root.AddComponent<DebugView>();
        var manager = root.AddComponent<GameManager>();
        debug.loadData = Child("loadData", debug.transform, 0, 0).AddComponent<Toggle>();
        debug.storyToggle = Child("storyToggle", debug.transform, 0, 0).AddComponent<Toggle>();
        debug.guideToggle = Child("guideToggle", debug.transform, 0, 0).AddComponent<Toggle>();
        debug.loadData.isOn = debug.storyToggle.isOn = debug.guideToggle.isOn = true;
        Child("reload", debug.transform, 0, 0).AddComponent<Button>().onClick.AddListener(debug.LoadScene);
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
        // The camera shows 10 units from bottom to top: UI canvases use 1920 pixels over them.
        var camera = new GameObject("Main Camera").AddComponent<Camera>();
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 0, -10);
        var fitter = camera.gameObject.AddComponent<CameraSizeFitter>();
        fitter._camera = camera;
        fitter.width = 1080;
        fitter.height = 1920;
        fitter.size = 5;
        new GameObject("EventSystem").AddComponent<EventSystem>();
        new GameObject("InputEffectController").AddComponent<InputEffectController>();

        var ui = new GameObject("UIManager").AddComponent<UIManager>();
        ui.UIRoot = UICanvas("UIRoot", ui.transform, 0, 0, 0);
        ui.GuideRoot = UICanvas("GuideRoot", ui.transform, 0, 0, 1000);
        var mask = Child("mask", ui.UIRoot.transform, 0, 0);
        ((RectTransform)mask.transform).sizeDelta = new Vector2(1080, 1920);
        mask.AddComponent<Canvas>().overrideSorting = true;
        ui.mask = mask.AddComponent<Image>();
        mask.SetActive(false);

        new GameObject("LinkGameManager").AddComponent<LinkGameManager>();
        new GameObject("SceneEffectCtrl").AddComponent<SceneEffectCtrl>();
        new GameObject("FloorActor").AddComponent<FloorActor>().transform.position = new Vector3(0, 0.2f, 0);
        new GameObject("DoorAnimator").AddComponent<DoorAnimator>().transform.position = new Vector3(-2.7f, 2, 0);

        // Shelves 0..2 in the back row, 3..5 in the front row; customers walk past the back row left
        // to right, then the front row right to left, and check out after shelf 5.
        var shelves = new GameObject("Shelves");
        var shelfController = shelves.AddComponent<ShelItemController>();
        shelves.AddComponent<ShelfAvatarCtr>().type = AvatarType.Shelf;
        for (int i = 0; i < 6; i++)
        {
            var item = Child("AvatarItem" + i, shelves.transform, i < 3 ? -1.8f + 1.8f * i : 1.8f - 1.8f * (i - 3), i < 3 ? 2.6f : 1.4f).AddComponent<AvatarItem>();
            item.id = i;
            var view = Child("ShelfItemView", item.transform, 0, 0).AddComponent<ShelfItemView>();
            view.obstacle = Child("obstacle", view.transform, 0, 0);
            view.obstacle.AddComponent<SpriteRenderer>();
            view.unlockLab = Child("unlockLab", view.obstacle.transform, 0, 0).AddComponent<TextMeshPro>();
            view.board = Child("board", view.transform, 0, 0);
            for (int j = 0; j < 2; j++)
            {
                var slot = Child("ShelfSlotItem" + j, view.board.transform, -0.4f + 0.8f * j, 0).AddComponent<ShelfSlotItem>();
                slot.gameObject.AddComponent<ViewIdentity>().Identity = new Identity { type = nameof(CustomIdentity), value = nameof(CustomIdentity.ShelfSlot), localID = (i * 2 + j).ToString() };
                slot.curElement = Child("curElement", slot.transform, 0, 0).AddComponent<ShelElementItem>();
                slot.curElement.spriteRoot = Child("spriteRoot", slot.curElement.transform, 0, 0).transform;
                Child("sprite", slot.curElement.spriteRoot, 0, 0).AddComponent<SpriteRenderer>();
            }
        }
        foreach (var type in new[] { AvatarType.Table, AvatarType.Floor, AvatarType.Carpet, AvatarType.Item })
        {
            var avatar = new GameObject(type + "Avatar").AddComponent<AvatarCtr>();
            avatar.type = type;
            Child("AvatarItem", avatar.transform, 0, 0).AddComponent<AvatarItem>();
        }

        var actors = new GameObject("ActorFactory").AddComponent<ActorFactory>();
        actors.spwnPos = Child("spwnPos", actors.transform, -2.7f, 2).transform;
        actors.posTrans = new List<Transform>();
        float[] path = { -2.3f, 2, -1.8f, 2, 0, 2, 1.8f, 2, 2.5f, 1.4f, 1.8f, 0.8f, 0, 0.8f, -1.8f, 0.8f, -2.7f, 0.8f };
        for (int i = 0; i < path.Length; i += 2)
            actors.posTrans.Add(Child("pos" + i / 2, actors.transform, path[i], path[i + 1]).transform);

        // The table: a world canvas with 15 slots in rows of 5, the trash and the gift-box timer.
        var table = UICanvas("Table", null, 0, -2, 0).gameObject;
        var tableController = table.AddComponent<TableSlotItemController>();
        tableController.identity = new Identity { type = nameof(CustomIdentity), value = nameof(CustomIdentity.TableSlot) };
        var element = Resources.Load<GameObject>("Prefabs/Scene/ElementItemView");
        for (int i = 0; i < 15; i++)
            Child("TableSlotItem" + i, table.transform, -360 + 180 * (i % 5), 100 - 200 * (i / 5)).AddComponent<TableSlotItem>().prefab = element;
        // The add-slot button offers VIP, which gives slots (the button is hidden for VIP players).
        tableController.addButton = Child("addButton", table.transform, 0, 0);
        var member = tableController.addButton.AddComponent<OpenUIComponten>();
        member.type = WindowType.Menu;
        member.child = "MemberView";
        Child("DeleteSlotItem", table.transform, 0, 260).AddComponent<DeleteSlotItem>();
        Child("BoxTimeSlider", table.transform, -360, 260).AddComponent<BoxTimeSlider>();
        var finger = Child("FingerReminder", table.transform, 0, 0).AddComponent<FingerReminder>();
        finger.shelItemController = shelfController;
        finger.tableSlotItemController = tableController;

        // The random-event entrance, shown now and then, opens the BoxEvent window.
        var special = UICanvas("SpecialEventController", null, 0, 0, 0).gameObject.AddComponent<SpecialEventController>();
        special.entrance = Child("entrance", special.transform, -480, 100);
        special.entrance.AddComponent<Image>();
        special.entrance.AddComponent<Button>().onClick.AddListener(special.ShowRewardView);
    }

    /// <summary>A canvas whose pixels match the screen's (1920 over the camera's 10 units).</summary>
    static Canvas UICanvas(string name, Transform parent, float x, float y, int order)
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        go.transform.localScale = Vector3.one * (10f / 1920);
        var canvas = go.AddComponent<Canvas>();
        canvas.sortingOrder = order;
        return canvas;
    }

    /// <summary>A child at a local position, a UI object under a UI parent.</summary>
    static GameObject Child(string name, Transform parent, float x, float y)
    {
        var go = parent is RectTransform ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }
}
