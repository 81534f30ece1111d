/*
 * Each Add stores the item and then raises OnAddItem with it. Reads, Find and enumeration go
 * straight to the inner list. The event is non-serialized, so a saved copy carries no listeners.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Saved list that tells listeners about added items.
/// </summary>
[Serializable]
public class CollectionProperty<T> : IEnumerable<T>
{
    readonly List<T> list = new List<T>();

    [field: NonSerialized]
    public event Action<T> OnAddItem;

    public int Count => list.Count;

    public T this[int index] => list[index];

    public void Add(T item)
    {
        list.Add(item);
        // Raised after the add, so a listener already sees the item through Count and the indexer.
        OnAddItem?.Invoke(item);
    }

    public T Find(Predicate<T> match)
    {
        return list.Find(match);
    }

    public IEnumerator<T> GetEnumerator()
    {
        return list.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
}
