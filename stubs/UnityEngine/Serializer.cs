// Stand-in for the Unity engine's serialization: which fields are serialized (public or
// [SerializeField], of a serializable type), filling them from the JSON data of assets and prefabs,
// Instantiate's deep copy of a hierarchy (references inside it remapped to the copies), Unity's
// defaults (arrays, lists, strings and [Serializable] classes are never null) and the blank fill of
// unset references in prefabs and scene objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    internal static class Serializer
    {
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();

        // ---- Unity's rules ----

        public static FieldInfo[] SerializedFields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var fields)) return fields;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component); t = t.BaseType)
            {
                foreach (var f in t.GetFields(Declared))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    if (!IsSerializableType(f.FieldType)) continue;
                    list.Add(f);
                }
            }
            fields = list.ToArray();
            fieldCache[type] = fields;
            return fields;
        }

        static bool IsSerializableType(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableElement(t.GetElementType());
            if (IsList(t)) return IsSerializableElement(t.GetGenericArguments()[0]);
            return IsSerializableElement(t);
        }

        static bool IsSerializableElement(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract) return false;
            if (t.IsArray || IsList(t)) return false;
            // Any class marked [Serializable] passes, including .NET's Dictionary, so dictionary
            // fields are serialized, filled from JSON and copied by Instantiate here, unlike
            // Unity, which skips them.
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsPrimitive;
        }

        static bool IsList(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        /// <summary>Finds a type by its full or simple name among the game's and the engine's types, the game's first.</summary>
        public static Type FindType(string name)
        {
            if (typeCache.TryGetValue(name, out var found)) return found;
            var assemblies = AppDomain.CurrentDomain.GetAssemblies()
                .OrderBy(a => a == typeof(Object).Assembly ? 1 : 0).ToArray();
            var stubs = typeof(Object).Assembly;
            assemblies = assemblies.Where(a => a == stubs || a.GetReferencedAssemblies().Any(n => n.Name == stubs.GetName().Name)).ToArray();
            found = assemblies.Select(a => a.GetType(name, false)).FirstOrDefault(t => t != null);
            if (found == null)
                foreach (var a in assemblies)
                {
                    Type[] types;
                    try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                    found = types.FirstOrDefault(t => t.Name == name && !t.IsGenericTypeDefinition)
                        ?? types.FirstOrDefault(t => string.Equals(t.Name, name, StringComparison.OrdinalIgnoreCase) && !t.IsGenericTypeDefinition);
                    if (found != null) break;
                }
            typeCache[name] = found;
            return found;
        }

        // ---- defaults ----

        /// <summary>Serialized arrays, lists, strings and [Serializable] classes start empty, never null.</summary>
        public static void ApplyDefaults(object target)
        {
            foreach (var f in SerializedFields(target.GetType()))
            {
                if (f.FieldType.IsValueType || f.GetValue(target) != null) continue;
                if (f.FieldType == typeof(string)) f.SetValue(target, "");
                else if (f.FieldType.IsArray) f.SetValue(target, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                else if (!typeof(Object).IsAssignableFrom(f.FieldType)) f.SetValue(target, New(f.FieldType));
            }
        }

        static object New(Type t)
        {
            try { return Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t); }
        }

        // ---- JSON data ----

        /// <summary>Resolves a string in the data to an object of the field's type.</summary>
        public delegate Object Resolver(string reference, Type type);

        public static void Populate(object target, JObject data, Resolver resolve)
        {
            foreach (var f in SerializedFields(target.GetType()))
            {
                if (data.TryGetValue(f.Name, out var token))
                    f.SetValue(target, Convert(token, f.FieldType, resolve));
            }
            ApplyDefaults(target);
        }

        public static object Convert(JToken token, Type type, Resolver resolve)
        {
            if (token == null || token.Type == JTokenType.Null)
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (typeof(Object).IsAssignableFrom(type))
                return resolve((string)token, type);
            if (type.IsEnum)
                return token.Type == JTokenType.String ? Enum.Parse(type, (string)token, true) : Enum.ToObject(type, (long)token);
            if (type.IsPrimitive || type == typeof(string) || type == typeof(decimal))
                return token.ToObject(type);
            if (type.IsArray)
            {
                var items = ((JArray)token).Select(t => Convert(t, type.GetElementType(), resolve)).ToArray();
                var array = Array.CreateInstance(type.GetElementType(), items.Length);
                Array.Copy(items, array, items.Length);
                return array;
            }
            if (typeof(IDictionary).IsAssignableFrom(type))
            {
                var dict = (IDictionary)New(type);
                var args = DictionaryArgs(type);
                foreach (var p in (JObject)token)
                    dict[Convert(new JValue(p.Key), args[0], resolve)] = Convert(p.Value, args[1], resolve);
                return dict;
            }
            if (typeof(IList).IsAssignableFrom(type))
            {
                var list = (IList)New(type);
                foreach (var t in (JArray)token) list.Add(Convert(t, type.GetGenericArguments()[0], resolve));
                return list;
            }
            var obj = New(type);
            if (token is JArray values)
            {
                var fields = type.GetFields(BindingFlags.Instance | BindingFlags.Public);
                for (int i = 0; i < values.Count && i < fields.Length; i++)
                    fields[i].SetValue(obj, Convert(values[i], fields[i].FieldType, resolve));
                return obj;
            }
            Populate(obj, (JObject)token, resolve);
            return obj;
        }

        static Type[] DictionaryArgs(Type type)
        {
            for (var t = type; t != null; t = t.BaseType)
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>)) return t.GetGenericArguments();
            return new[] { typeof(string), typeof(object) };
        }

        // ---- Instantiate ----

        public static Object Instantiate(Object original, Transform parent)
        {
            var source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            bool wasBuilding = EnginePlayer.building;
            EnginePlayer.building = true;   // nothing wakes until the whole copy is made
            var clone = CloneTree(source, map, parent is RectTransform);
            EnginePlayer.building = wasBuilding;
            clone.name = source.name + "(Clone)";
            foreach (var pair in map.ToArray())
                if (pair.Key is Component c && !(c is Transform))
                    CopyFields(c, pair.Value, map);
            clone.m_Transform.SetParent(parent, false);
            if (!wasBuilding)
            {
                SetBuilding(clone, false);
                EnginePlayer.LivenessChanged(clone, false);
            }
            return original is GameObject ? clone : map[original];
        }

        static void SetBuilding(GameObject go, bool value)
        {
            go.inBuild = value;
            foreach (var child in go.m_Transform.children) SetBuilding(child.gameObject, value);
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map, bool rect)
        {
            rect |= source.m_Transform is RectTransform;
            var go = rect ? new GameObject(source.name, typeof(RectTransform)) : new GameObject(source.name);
            go.m_Active = source.m_Active;
            go.layer = source.layer;
            go.tag = source.tag;
            go.m_Transform.CopyFrom(source.m_Transform);
            map[source] = go;
            map[source.m_Transform] = go.m_Transform;
            foreach (var c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = (Component)New(c.GetType());
                copy.m_GameObject = go;
                go.components.Add(copy);
                if (copy is MonoBehaviour mb) EnginePlayer.Register(mb);
                map[c] = copy;
            }
            foreach (var child in source.m_Transform.children)
            {
                if (child.gameObject.destroyed) continue;
                var childCopy = CloneTree(child.gameObject, map, rect);
                EnginePlayer.RemoveRoot(childCopy);
                childCopy.m_Transform.m_Parent = go.m_Transform;
                go.m_Transform.children.Add(childCopy.m_Transform);
            }
            return go;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (var f in SerializedFields(from.GetType()))
                f.SetValue(to, CloneValue(f.GetValue(from), map));
        }

        static object CloneValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out var mapped) ? mapped : o;
                case string _:
                    return value;
                case Array array:
                    var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++) copy.SetValue(CloneValue(array.GetValue(i), map), i);
                    return copy;
                case IDictionary dict:
                    var dictCopy = (IDictionary)New(dict.GetType());
                    foreach (DictionaryEntry e in dict) dictCopy[e.Key] = CloneValue(e.Value, map);
                    return dictCopy;
                case IList list:
                    var listCopy = (IList)New(list.GetType());
                    foreach (var item in list) listCopy.Add(CloneValue(item, map));
                    return listCopy;
            }
            var type = value.GetType();
            if (type.IsValueType) return value;
            var obj = New(type);
            CopyFields(value, obj, map);
            return obj;
        }

        // ---- blank fill ----

        /// <summary>
        /// An unset reference of the game's own components is bound to the descendant named like the
        /// field, else to a new blank child of that name carrying the needed component; unset art is a
        /// blank placeholder of that name.
        /// </summary>
        public static void BlankFill(GameObject root)
        {
            // Unity leaves unset references null; here each unset serialized reference of the
            // game's components to art, a GameObject, a Transform or a concrete component is
            // filled, so code reading such a field finds an object. A field named "icon" binds
            // first to the nearest descendant named "icon", searched breadth first with an exact
            // name winning over a case-insensitive one; failing that a new child "icon" carrying
            // the field's type is made and filled in turn.
            FillTree(root, new List<Type>());
        }

        static void FillTree(GameObject go, List<Type> chain)
        {
            foreach (var c in go.components.ToArray())
                if (c.GetType().Assembly != typeof(Object).Assembly) Fill(c, chain);
            foreach (var child in go.m_Transform.children.ToArray()) FillTree(child.gameObject, chain);
        }

        static void Fill(Component c, List<Type> chain)
        {
            foreach (var f in SerializedFields(c.GetType()))
            {
                var type = f.FieldType;
                if (!typeof(Object).IsAssignableFrom(type) || (Object)f.GetValue(c)) continue;
                if (Resources.IsArt(type))
                {
                    f.SetValue(c, Resources.Placeholder(f.Name, type));
                    continue;
                }
                if (type != typeof(GameObject) && (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract)) continue;
                var target = FindDescendant(c.gameObject, f.Name);
                // When a blank child is already being made for this field's type further up, the
                // nearest object from here upward carrying that component is used, or the field
                // stays null, so a component referring to its own type does not nest new children
                // without end. Example: an unset field "next" of type A on an A gets a new child
                // "next" with A; that child's own "next" field finds no descendant, A is in the
                // chain, and the walk starts at the child itself, so it binds to itself.
                if (target == null && chain.Contains(type))
                {
                    for (var t = c.transform; t != null && target == null; t = t.m_Parent)
                        if (t.gameObject.GetComponent(type)) target = t.gameObject;
                    if (target == null) continue;
                }
                bool created = false;
                if (target == null)
                {
                    bool rect = c.transform is RectTransform || EnginePlayer.NeedsRect(type);
                    target = rect ? new GameObject(f.Name, typeof(RectTransform)) : new GameObject(f.Name);
                    target.isAsset = c.gameObject.isAsset;
                    target.inBuild = true;
                    EnginePlayer.RemoveRoot(target);
                    target.m_Transform.m_Parent = c.transform;
                    c.transform.children.Add(target.m_Transform);
                    created = true;
                }
                Object value = target;
                if (type == typeof(Transform) || type == typeof(RectTransform))
                {
                    if (type == typeof(RectTransform)) target.EnsureRectTransform();
                    value = target.m_Transform;
                }
                else if (type != typeof(GameObject))
                    value = target.GetComponent(type) ?? target.AddComponent(type);
                f.SetValue(c, value);
                if (created)
                {
                    chain.Add(type);
                    FillTree(target, chain);
                    chain.RemoveAt(chain.Count - 1);
                    target.inBuild = false;
                }
            }
        }

        static GameObject FindDescendant(GameObject go, string name)
        {
            var queue = new Queue<Transform>(go.m_Transform.children);
            GameObject loose = null;
            while (queue.Count > 0)
            {
                var t = queue.Dequeue();
                if (t.gameObject.name == name) return t.gameObject;
                if (loose == null && string.Equals(t.gameObject.name, name, StringComparison.OrdinalIgnoreCase)) loose = t.gameObject;
                foreach (var child in t.children) queue.Enqueue(child);
            }
            return loose;
        }
    }
}
