// Stand-in for the Unity engine: GameObject, Component, Behaviour and MonoBehaviour. Components are
// found by assignability (interfaces too); AddComponent on a live object runs Awake and OnEnable at
// once; SetActive runs OnEnable/OnDisable down the hierarchy. The engine's player loop is in
// EnginePlayer.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal Transform m_Transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool m_Active = true;
        internal bool isAsset;          // a prefab or other asset template, outside every scene
        internal bool inBuild;          // created while a scene is being built; wakes when it is done
        internal bool dontDestroyOnLoad;
        /// <summary>
        /// Any int is kept here; Unity's layer setter accepts only 0 to 31 and logs an error for
        /// other values.
        /// </summary>
        public int layer;
        /// <summary>
        /// Any string can be stored here or through Component.tag; Unity throws when a tag that is
        /// not defined in the project is assigned.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            bool rect = components.Any(t => t == typeof(RectTransform) || EnginePlayer.NeedsRect(t));
            m_Transform = rect ? new RectTransform() : new Transform();
            m_Transform.m_GameObject = this;
            this.components.Add(m_Transform);
            isAsset = EnginePlayer.creatingAsset;
            inBuild = EnginePlayer.building;
            EnginePlayer.AddRoot(this);
            foreach (var t in components)
                if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_Active; } }

        public bool activeInHierarchy
        {
            get { return m_Active && (m_Transform.m_Parent == null || m_Transform.m_Parent.gameObject.activeInHierarchy); }
        }

        /// <summary>In a scene, not destroyed and active: its behaviours get messages.</summary>
        internal bool IsLive
        {
            get { return !destroyed && !isAsset && !inBuild && activeInHierarchy; }
        }

        public void SetActive(bool value)
        {
            if (value == m_Active) return;
            bool wasLive = IsLive;
            m_Active = value;
            EnginePlayer.LivenessChanged(this, wasLive);
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
                if (c is T t && !c.destroyed) return t;
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>(false).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        /// <summary>Pre-order, sibling order, self first; inactive objects only when asked.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (var c in go.components)
                if (c is T t && !c.destroyed) list.Add(t);
            foreach (var child in go.m_Transform.children.ToArray())
                Collect(child.gameObject, includeInactive, list);
        }

        public T GetComponentInParent<T>()
        {
            for (var t = m_Transform; t != null; t = t.m_Parent)
            {
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (EnginePlayer.NeedsRect(type)) EnsureRectTransform();
            // RequireComponent attributes on the new type are not read here, so the components
            // they name are not added, unlike Unity, which adds any that are missing.
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = this;
            Serializer.ApplyDefaults(c);
            components.Add(c);
            if (c is MonoBehaviour mb) EnginePlayer.Register(mb);
            if (IsLive) EnginePlayer.Activate(this, c);
            return c;
        }

        /// <summary>UI objects carry a RectTransform; a plain Transform is swapped for one in place.</summary>
        internal void EnsureRectTransform()
        {
            if (m_Transform is RectTransform) return;
            var old = m_Transform;
            var rect = new RectTransform { m_GameObject = this };
            rect.CopyFrom(old);
            rect.m_Parent = old.m_Parent;
            if (old.m_Parent != null) old.m_Parent.children[old.m_Parent.children.IndexOf(old)] = rect;
            rect.children.AddRange(old.children);
            foreach (var child in rect.children) child.m_Parent = rect;
            components[components.IndexOf(old)] = rect;
            m_Transform = rect;
            old.destroyed = true;
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        /// <summary>Calls the method of that name, picked by the argument's type, on every MonoBehaviour here.</summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (var mb in components.OfType<MonoBehaviour>().ToArray())
            {
                if (mb.destroyed) continue;
                var method = Messages.FindForArgument(mb.GetType(), methodName, value);
                if (method == null) continue;
                received = true;
                var args = method.GetParameters().Length == 0 ? new object[0] : new[] { value };
                EnginePlayer.Call(mb, method, args);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject.m_Transform; } }

        public override string name
        {
            get { return m_GameObject != null ? m_GameObject.name : base.name; }
            set { if (m_GameObject != null) m_GameObject.name = value; else base.name = value; }
        }

        public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }

        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return m_GameObject.GetComponentInParent<T>(); }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            m_GameObject.SendMessage(methodName, value, options);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            m_GameObject.SendMessage(methodName, null, options);
        }
    }

    public class Behaviour : Component
    {
        [SerializeField] internal bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (this is MonoBehaviour mb && m_GameObject != null && m_GameObject.IsLive)
                    EnginePlayer.EnabledChanged(mb);
            }
        }

        public bool isActiveAndEnabled { get { return m_Enabled && m_GameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, enableCalled, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!m_GameObject.IsLive)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return EnginePlayer.StartCoroutine(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine.stopped = true;
        }

        public void StopAllCoroutines()
        {
            EnginePlayer.StopCoroutines(this);
        }

        public void Invoke(string methodName, float time)
        {
            EnginePlayer.AddInvoke(this, methodName, time, -1);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            EnginePlayer.AddInvoke(this, methodName, time, repeatRate);
        }

        public void CancelInvoke()
        {
            EnginePlayer.CancelInvoke(this, null);
        }

        public void CancelInvoke(string methodName)
        {
            EnginePlayer.CancelInvoke(this, methodName);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    /// <summary>Finds Unity messages by name on the most derived class that declares them.</summary>
    internal static class Messages
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();

        public static MethodInfo Find(Type type, string name, int paramCount)
        {
            var key = (type, name, paramCount);
            if (cache.TryGetValue(key, out var found)) return found;
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(Flags).FirstOrDefault(m => m.Name == name && m.GetParameters().Length == paramCount);
                if (found != null) break;
            }
            cache[key] = found;
            return found;
        }

        public static MethodInfo FindForArgument(Type type, string name, object value)
        {
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                var methods = t.GetMethods(Flags).Where(m => m.Name == name).ToArray();
                foreach (var m in methods)
                {
                    var ps = m.GetParameters();
                    if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))) return m;
                }
                foreach (var m in methods)
                    if (m.GetParameters().Length == 0) return m;
            }
            return null;
        }
    }
}
