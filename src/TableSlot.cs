/*
 * A table slot at a saved position, holding an observable item reference. It is saved by key
 * through Extend.
 */
using System.Runtime.Serialization;
using UnityEngine;

[System.Serializable]
public class TableSlot : Base, ISerializable
{
    [Serialize("element")]
    public readonly Property<Element> element = new Property<Element>();
    [Serialize("pos")]
    public int pos { get; set; }

    public TableSlot() { }
    public TableSlot(SerializationInfo info, StreamingContext context)
    {
        this.Deserialize(info);
    }
    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        this.Serialize(info);
    }
}
