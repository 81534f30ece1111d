// Stand-in for the Unity engine's UnityEvent: listeners added at run time, plus persistent calls
// from the data (a target object and the name of a method on it, called with no argument).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string method;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] internal List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        protected void InvokePersistent()
        {
            foreach (var call in m_PersistentCalls)
            {
                if (!call.target) continue;
                var go = call.target as GameObject ?? (call.target as Component)?.gameObject;
                // Calls go out by SendMessage on the target's GameObject, reaching every
                // MonoBehaviour there with that method name and never passing arg0; Unity calls
                // the method on the target alone.
                if (call.target is Component) go.SendMessage(call.method, SendMessageOptions.DontRequireReceiver);
                else go?.SendMessage(call.method, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        [NonSerialized] readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }

        public void Invoke()
        {
            InvokePersistent();
            foreach (var l in listeners.ToArray()) l();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        [NonSerialized] readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }

        public void Invoke(T0 arg0)
        {
            InvokePersistent();
            foreach (var l in listeners.ToArray()) l(arg0);
        }
    }
}
