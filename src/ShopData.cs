/*
 * Serializable holder for the same shop state that ShopComponent saves, under the same keys: max
 * element level, top-level count, table slots, shelves, pending queue and energy. It has no
 * behaviour, and its serialization constructor hands everything to the base class.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

[Serializable]
public class ShopData : SerializableObject
{
  [Serialize("MaxElementLevel", false)]
  public Property<int> MaxElementLevel = new Property<int>(1);
  [Serialize("maxLvElementCount", false)]
  public Property<int> maxLvElementCount = new Property<int>(0);
  [Serialize("tableSlots", false)]
  public CollectionProperty<TableSlot> tableSlots = new CollectionProperty<TableSlot>();
  [Serialize("shelfes", false)]
  public CollectionProperty<Shelf> shelfes = new CollectionProperty<Shelf>();
  [Serialize("queue", false)]
  private Queue<Element> queue = new Queue<Element>();
  [Serialize("EnergyCount", false)]
  public Property<int> EnergyCount = new Property<int>(0);

  public ShopData()
  {
  }

  public ShopData(SerializationInfo info, StreamingContext context)
    : base(info, context)
  {
  }
}
