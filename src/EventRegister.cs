/*
 * Finds the owner's listening methods by reflection, walking up its base types. It adds or removes
 * them on EventManager's dispatcher for each event value's runtime type, with the value itself as
 * the key. A [ListenAllEvent] method listens to every value of its enum at priority 0. The
 * registered flag stops double adds and double removes.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// Adds the owner's [ListenEventType] and [ListenAllEvent] methods, including private ones of its
/// base classes, to the global EventManager, keyed by the runtime type of each event value.
/// Register does nothing while already registered.
/// </summary>
public class EventRegister
{
    readonly object owner;
    bool registered;

    public EventRegister(object owner)
    {
        this.owner = owner;
    }

    public void Register()
    {
        if (registered)
        {
            return;
        }
        registered = true;
        foreach (var (type, method, priority) in Listens())
        {
            // GameEvent and UIEvent values land in separate dispatchers, chosen by the value's
            // type.
            EventManager.Instance.GetDispatcher(type.GetType()).AddListener(type, owner, method, priority);
        }
    }

    public void DeRegister()
    {
        if (!registered)
        {
            return;
        }
        registered = false;
        foreach (var (type, method, priority) in Listens())
        {
            // Removal matches only the owner and the method name, so every same-named method of
            // the owner on that key goes too.
            EventManager.Instance.GetDispatcher(type.GetType()).RemoveListener(type, owner, method.Name);
        }
    }

    IEnumerable<(object type, MethodInfo method, int priority)> Listens()
    {
        for (Type t = owner.GetType(); t != null; t = t.BaseType)
        {
            foreach (var method in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                foreach (ListenEventTypeAttribute attr in method.GetCustomAttributes(typeof(ListenEventTypeAttribute), false))
                {
                    yield return (attr.Type, method, attr.Priority);
                }
                foreach (ListenAllEventAttribute attr in method.GetCustomAttributes(typeof(ListenAllEventAttribute), false))
                {
                    foreach (var value in Enum.GetValues(attr.EnumType))
                    {
                        yield return (value, method, 0);
                    }
                }
            }
        }
    }
}
