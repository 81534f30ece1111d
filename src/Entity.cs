using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

/// <summary>
/// Holds components, which are saved with it. Init creates every component before any component's
/// Init runs, so components can reach their siblings from Init; a sibling reached before its own
/// Init has run is initialised then (a loaded Reward reaches Buff and Store while it initialises).
/// </summary>
[Serializable]
public class Entity : SerializableObject, IEntity
{
    [Serialize("components")]
    readonly List<EntityComponent> components = new List<EntityComponent>();

    public Entity()
    {
    }

    public Entity(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    public void Init()
    {
        InitComponents();
        foreach (var component in components)
        {
            if (component.parent == null) component.Init(this);
        }
    }

    public virtual void InitComponents()
    {
    }

    /// <summary>
    /// Keeps a loaded component of type T, or adds a new one.
    /// </summary>
    public T AddComponent<T>() where T : EntityComponent, new()
    {
        T component = components.Find(c => c.GetType() == typeof(T)) as T;
        if (component == null)
        {
            component = new T();
            components.Add(component);
        }
        return component;
    }

    public T GetComponent<T>() where T : class, IComponent
    {
        return GetComponent(typeof(T)) as T;
    }

    public EntityComponent GetComponent(Type type)
    {
        var component = components.Find(c => c.GetType() == type);
        if (component != null && component.parent == null) component.Init(this);
        return component;
    }

    public virtual void Update(float deltaTime)
    {
        foreach (var component in components)
        {
            component.Update(deltaTime);
        }
    }
}
