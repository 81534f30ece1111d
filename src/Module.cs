using System;
using System.Runtime.Serialization;

/// <summary>
/// Game data module, kept and updated by ModuleManager.
/// </summary>
[Serializable]
public class Module : SerializableObject
{
    public Module()
    {
    }

    public Module(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    public virtual void Init()
    {
    }

    public virtual void Update(float time)
    {
    }
}
