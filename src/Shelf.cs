/*
 * A shelf at a numbered position holding a saved collection of slots. It is written and read by
 * the attributed keys through Extend.
 */
using System.Runtime.Serialization;
using System;

[Serializable]
public class Shelf : ISerializable
{
    [Serialize("pos")]
    public int pos { get; set; }

    [Serialize("shelfSlots")]
    public readonly CollectionProperty<ShelfSlot> shelfSlots = new CollectionProperty<ShelfSlot>();
    public QualityType quality
    {
        get
        {
            // Only position 5 gives an advanced-quality shelf; every other position is normal.
            if(pos== 5)
            {
                return QualityType.Advance;
            }
            return QualityType.Normal;
        }
    }
    public Shelf()
    {
        // A new shelf starts with two slots, locked by default. The loading constructor skips
        // this, so a loaded shelf has only its saved slots.
        shelfSlots.Add(new ShelfSlot());
        shelfSlots.Add(new ShelfSlot());
    }
    public Shelf(SerializationInfo info, StreamingContext context)
    {
        this.Deserialize(info);
    }
    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        this.Serialize(info);
    }


}
