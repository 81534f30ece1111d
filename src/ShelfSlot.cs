/*
 * One shelf slot, holding an observable item reference and an observable lock flag. Both are saved
 * by key through Extend.
 */
using System.Runtime.Serialization;

[System.Serializable]
public class ShelfSlot : Base , ISerializable
{
    [Serialize("element")]
    public readonly Property<Element> element = new Property<Element>();
    [Serialize("isLock")]
    public readonly Property<bool> isLock = new Property<bool>(true);
    public ShelfSlot() { }
    public ShelfSlot(SerializationInfo info, StreamingContext context) {
        this.Deserialize(info);
    }
    public void GetObjectData(SerializationInfo info, StreamingContext context) {
        this.Serialize(info);
    }
}
