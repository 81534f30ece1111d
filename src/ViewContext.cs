using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// Fills the [Inject] properties of an object, including private ones of its base
/// classes. Modules come from the current ModuleManager; components and the shop from the current
/// shop, which is null until the world exists.
/// </summary>
public static class ViewContext
{
    public static void Inject(object target)
    {
        foreach (var property in InjectProperties(target.GetType()))
        {
            property.SetValue(target, Resolve(property.PropertyType));
        }
    }

    /// <summary>
    /// Keeps the values: the callers' OnDestroy still unhooks from them after base.OnDestroy().
    /// </summary>
    public static void DeInject(object target)
    {
    }

    static IEnumerable<PropertyInfo> InjectProperties(Type type)
    {
        for (; type != null; type = type.BaseType)
        {
            foreach (var property in type.GetProperties(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (property.IsDefined(typeof(InjectAttribute), false))
                {
                    yield return property;
                }
            }
        }
    }

    static object Resolve(Type type)
    {
        var modules = Singleton<ModuleManager>.Instance;
        if (typeof(Module).IsAssignableFrom(type))
        {
            return modules.GetModule(type);
        }

        World world = modules.GetModule<GameModel>().world;
        if (world == null)
        {
            return null;
        }
        if (typeof(Entity).IsAssignableFrom(type))
        {
            return world.CurShop;
        }
        return world.CurShop.GetComponent(type);
    }
}
