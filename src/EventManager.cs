/*
 * Typed event dispatch. Each EventListener and the global EventManager singleton keep their own
 * table of EventDispatcher objects, keyed by the generic type T of the event value and created on
 * first use. Every constructed listener joins a static list until Dispose, and DispatchAllListener
 * sends the event to each one in turn. Listener tables and the EventManager table are separate, so
 * a dispatch on one never reaches handlers added to the other.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 事件监听器基类
/// </summary>
public class EventListener : IDisposable
{
    /// <summary>
    /// A listener stays listed, and keeps receiving DispatchAllListener events, until Dispose is
    /// called.
    /// </summary>
    static List<EventListener> allListener = new List<EventListener>();

    public EventListener()
    {
        allListener.Add(this);
    }

    Dictionary<Type, EventDispatcher> dispatchers = new Dictionary<Type, EventDispatcher>();

    public void Dispose()
    {
        allListener.Remove(this);
    }

    public static void DispatchAllListener<T>(T type , params object[] args)
    {
        // The list is enumerated directly, so handlers must not construct or dispose listeners
        // during this loop.
        foreach (EventListener listener in allListener)
        {
            listener.Dispatch(type,args);
        }
    }

    public void Dispatch<T>(T type, params object[] args)
    {
        GetDispatcher<T>().Dispatch(type, args);
    }

    public void AddListener<T>(T type, object target, string methodName, int priority = 0)
    {
        GetDispatcher<T>().AddListener(type, target, methodName, priority);
    }

    public void AddListener<T>(T type, Delegate handler, int priority = 0)
    {
        // The delegate is split into Target and Method; Target is null for a static method.
        GetDispatcher<T>().AddListener(type, handler.Target, handler.Method, priority);
    }


    public void RemoveListener<T>(T type, object target, string  name)
    {
        GetDispatcher<T>().RemoveListener(type, target, name);
    }

    EventDispatcher GetDispatcher<T>()
    {
        // The key is the compile-time T, so an enum value passed as object goes to the object
        // dispatcher, not the enum's.
        return GetDispatcher(typeof(T));
    }

    EventDispatcher GetDispatcher(Type type)
    {
        if (dispatchers.ContainsKey(type))
        {
            return dispatchers[type];
        }
        return dispatchers[type] = (Activator.CreateInstance(typeof(EventDispatcher))) as EventDispatcher;
    }

}

/// <summary>
/// 全局事件管理器
/// </summary>
public class EventManager : Singleton<EventManager>
{
    Dictionary<Type,EventDispatcher> dispatchers = new Dictionary<Type,EventDispatcher>();

    public EventManager()
    {

    }


    public void Dispatch<T>(T type,params object[] args)
    {
        GetDispatcher<T>().Dispatch(type,args);
    }


    public EventDispatcher GetDispatcher<T>()
    {
        return GetDispatcher(typeof(T));
    }

    public EventDispatcher GetDispatcher(Type type)
    {
        if (dispatchers.ContainsKey(type))
        {
            return dispatchers[type];
        }
        return dispatchers[type] = (Activator.CreateInstance(typeof(EventDispatcher))) as EventDispatcher;
    }



}
