using System;
using System.Runtime.Serialization;

/// <summary>
/// Saves and restores its [Serialize] members. A loaded object sets isLoadData and is handed to
/// SerializeManager, which calls OnDeSerialized once the whole save has been read.
/// </summary>
[Serializable]
public class SerializableObject : Base, ISerializable
{
    protected bool isLoadData;

    public SerializableObject()
    {
    }

    public SerializableObject(SerializationInfo info, StreamingContext context)
    {
        SerializeManager.Deserialize(this, info);
        isLoadData = true;
        Singleton<SerializeManager>.Instance.AddObject(this);
    }

    public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        SerializeManager.Serialize(this, info);
    }

    public virtual void OnDeSerialized()
    {
    }
}
