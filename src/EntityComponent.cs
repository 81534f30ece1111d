using System;
using System.Runtime.Serialization;

/// <summary>
/// Part of an entity. Init listens to its own [ListenEventType] methods; Dispose stops that.
/// </summary>
[Serializable]
public class EntityComponent : SerializableObject, IComponent
{
    EventRegister eventRegister;

    public bool IsDisposed { get; private set; }

    public IEntity parent { get; private set; }

    public EntityComponent()
    {
    }

    public EntityComponent(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    public virtual void Init(IEntity parent)
    {
        this.parent = parent;
        eventRegister = new EventRegister(this);
        eventRegister.Register();
    }

    public virtual void Update(float time)
    {
    }

    public virtual void Dispose()
    {
        eventRegister?.DeRegister();
        IsDisposed = true;
    }

    /// <summary>
    /// A sibling component on the same entity.
    /// </summary>
    public T GetCom<T>() where T : EntityComponent
    {
        return parent.GetComponent<T>();
    }
}
