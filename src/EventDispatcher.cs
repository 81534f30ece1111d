using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// Calls the methods listening to an event key, highest priority first. A handler that returns true
/// stops the dispatch. The arguments are fitted to each handler's parameters.
/// </summary>
public class EventDispatcher
{
    class Listener
    {
        public object target;
        public MethodInfo method;
        public int priority;
    }

    readonly Dictionary<object, List<Listener>> listeners = new Dictionary<object, List<Listener>>();

    public void AddListener(object type, object target, string methodName, int priority = 0)
    {
        AddListener(type, target, FindMethod(target.GetType(), methodName), priority);
    }

    public void AddListener(object type, object target, MethodInfo method, int priority = 0)
    {
        if (!listeners.TryGetValue(type, out var list))
        {
            listeners[type] = list = new List<Listener>();
        }
        // After the listeners of the same priority, so equal priorities run in the order added.
        int index = list.FindIndex(l => l.priority < priority);
        list.Insert(index < 0 ? list.Count : index, new Listener { target = target, method = method, priority = priority });
    }

    public void RemoveListener(object type, object target, string methodName)
    {
        if (listeners.TryGetValue(type, out var list))
        {
            list.RemoveAll(l => l.target == target && l.method.Name == methodName);
        }
    }

    public void RemoveAllListener(object target)
    {
        foreach (var list in listeners.Values)
        {
            list.RemoveAll(l => l.target == target);
        }
    }

    public void Dispatch(object type, params object[] args)
    {
        if (!listeners.TryGetValue(type, out var list))
        {
            return;
        }
        // A copy, because handlers add and remove listeners while the dispatch runs.
        foreach (var listener in list.ToArray())
        {
            if (listener.method.Invoke(listener.target, FitArgs(listener.method, args)) is true)
            {
                return;
            }
        }
    }

    /// <summary>
    /// Also finds private methods declared in base classes.
    /// </summary>
    static MethodInfo FindMethod(Type type, string name)
    {
        for (; type != null; type = type.BaseType)
        {
            foreach (var method in type.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (method.Name == name)
                {
                    return method;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// A lone params object[] gets the whole array; otherwise missing arguments take the parameter's
    /// default and extra ones are dropped.
    /// </summary>
    static object[] FitArgs(MethodInfo method, object[] args)
    {
        ParameterInfo[] parameters = method.GetParameters();
        if (parameters.Length == 1 && parameters[0].IsDefined(typeof(ParamArrayAttribute), false) && parameters[0].ParameterType == typeof(object[]))
        {
            return new object[] { args };
        }

        object[] fitted = new object[parameters.Length];
        for (int i = 0; i < parameters.Length; i++)
        {
            ParameterInfo parameter = parameters[i];
            if (i < args.Length)
            {
                fitted[i] = args[i];
            }
            else if (parameter.HasDefaultValue)
            {
                fitted[i] = parameter.DefaultValue;
            }
            else if (parameter.ParameterType.IsValueType)
            {
                fitted[i] = Activator.CreateInstance(parameter.ParameterType);
            }
        }
        return fitted;
    }
}
