// Stand-in for the Unity engine's Resources.Load over the game's data in src/Resources/ (copied to
// the build output). The same path gives the same instance; nothing there gives null.
//  - A ScriptableObject asset is a JSON file whose name is the class's name; its keys are the
//    serialized field names; a reference to another asset is its Resources path.
//  - A prefab is a JSON object: {"name", "active", "rect", "layer", "position", "scale", "size",
//    "components": [{"type": "ClassName", field: value, ...}], "children": [ ...same... ]} ("$type"
//    names the class instead where the component has a field named "type"; a child written as
//    {"prefab": "path", "name", "active", "position"} is a copy of another prefab); a
//    reference to an object inside the prefab is a path from its root ("/", "/Child/Grandchild"),
//    any other string is a Resources path. Prefabs get the blank fill (Serializer.cs).
//  - The art is missing: any path asked for as a Sprite, AudioClip, texture, material, atlas or
//    animator controller gives a blank placeholder of that name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine.U2D;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type type)
        {
            if (!cache.TryGetValue(path, out var asset))
            {
                asset = Create(path, type);
                if (asset == null) return null;
                cache[path] = asset;
            }
            return As(asset, type);
        }

        static Object As(Object asset, Type type)
        {
            if (type.IsInstanceOfType(asset)) return asset;
            if (asset is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            return null;
        }

        static Object Create(string path, Type type)
        {
            string name = path.Split('/').Last();
            string file = Path.Combine(Root, path + ".json");
            bool wantsObject = type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
            if (File.Exists(file))
            {
                var data = JObject.Parse(File.ReadAllText(file));
                var assetType = Serializer.FindType(name);
                if (!wantsObject && assetType != null && typeof(ScriptableObject).IsAssignableFrom(assetType))
                {
                    var so = (ScriptableObject)Activator.CreateInstance(assetType, true);
                    so.name = name;
                    cache[path] = so;
                    Serializer.Populate(so, data, (reference, t) => Load(reference, t));
                    return so;
                }
                return BuildPrefab(path, data);
            }
            return IsArt(type) ? Placeholder(name, type) : null;
        }

        internal static bool IsArt(Type type)
        {
            return type == typeof(Sprite) || type == typeof(AudioClip) || typeof(Texture).IsAssignableFrom(type)
                || type == typeof(Material) || type == typeof(SpriteAtlas) || type == typeof(RuntimeAnimatorController);
        }

        internal static Object Placeholder(string name, Type type)
        {
            Object art;
            if (type == typeof(Sprite)) art = new Sprite();
            else if (type == typeof(AudioClip)) art = new AudioClip();
            else if (type == typeof(Material)) art = new Material();
            else if (type == typeof(SpriteAtlas)) art = new SpriteAtlas();
            else if (type == typeof(RuntimeAnimatorController)) art = new RuntimeAnimatorController();
            else art = new Texture2D(1, 1, TextureFormat.RGBA32, false);
            art.name = name;
            return art;
        }

        static GameObject BuildPrefab(string path, JObject data)
        {
            var pending = new List<(Component, JObject)>();
            GameObject root;
            bool outer = EnginePlayer.creatingAsset;
            EnginePlayer.creatingAsset = true;
            try { root = BuildObject(data, null, path.Split('/').Last(), pending); }
            finally { EnginePlayer.creatingAsset = outer; }
            cache[path] = root;
            Serializer.Resolver resolve = (reference, type) =>
            {
                if (!reference.StartsWith("/")) return Load(reference, type);
                var go = root;
                foreach (var part in reference.Split('/', StringSplitOptions.RemoveEmptyEntries))
                {
                    var child = go.transform.Find(part);
                    if (child == null) throw new InvalidDataException(path + ": no object at " + reference);
                    go = child.gameObject;
                }
                if (type == typeof(GameObject)) return go;
                if (typeof(Transform).IsAssignableFrom(type)) return go.transform;
                return go.GetComponent(type) ?? go.AddComponent(type);
            };
            EnginePlayer.creatingAsset = true;
            try
            {
                foreach (var (component, fields) in pending) Serializer.Populate(component, fields, resolve);
                Serializer.BlankFill(root);
            }
            finally { EnginePlayer.creatingAsset = outer; }
            return root;
        }

        static GameObject BuildObject(JObject data, Transform parent, string defaultName, List<(Component, JObject)> pending)
        {
            if (data["prefab"] != null)
            {
                var nested = (GameObject)Serializer.Instantiate(Load<GameObject>((string)data["prefab"]), parent);
                nested.name = (string)data["name"] ?? ((string)data["prefab"]).Split('/').Last();
                nested.m_Active = (bool?)data["active"] ?? nested.m_Active;
                if (data["position"] != null) nested.transform.localPosition = (Vector3)Serializer.Convert(data["position"], typeof(Vector3), null);
                return nested;
            }
            bool rect = (bool?)data["rect"] ?? parent is RectTransform;
            string name = (string)data["name"] ?? defaultName;
            var go = rect ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
            go.m_Active = (bool?)data["active"] ?? true;
            go.layer = (int?)data["layer"] ?? 0;
            if (data["position"] != null) go.transform.localPosition = (Vector3)Serializer.Convert(data["position"], typeof(Vector3), null);
            if (data["scale"] != null) go.transform.localScale = (Vector3)Serializer.Convert(data["scale"], typeof(Vector3), null);
            if (data["size"] != null && go.transform is RectTransform rt) rt.sizeDelta = (Vector2)Serializer.Convert(data["size"], typeof(Vector2), null);
            if (parent != null)
            {
                go.transform.m_Parent = parent;
                parent.children.Add(go.transform);
            }
            foreach (JObject c in (JArray)data["components"] ?? new JArray())
            {
                var fields = (JObject)c.DeepClone();
                var typeName = fields["$type"] ?? fields["type"];
                fields.Remove(fields["$type"] != null ? "$type" : "type");
                var type = Serializer.FindType((string)typeName) ?? throw new InvalidDataException("Unknown component type " + typeName);
                var component = typeof(Transform).IsAssignableFrom(type) ? go.transform : go.GetComponent(type) ?? go.AddComponent(type);
                pending.Add((component, fields));
            }
            foreach (JObject child in (JArray)data["children"] ?? new JArray())
                BuildObject(child, go.transform, "GameObject", pending);
            return go;
        }
    }
}
