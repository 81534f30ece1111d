// Stand-in for RotaryHeart's Serializable Dictionary (RotaryHeart.Lib.SerializableDictionary): a
// plain Dictionary whose entries come from the Inspector data (a JSON object, one key per entry).
// A missing key throws KeyNotFoundException; entries are enumerated in the order they were added.
using System;
using System.Collections.Generic;

namespace RotaryHeart.Lib.SerializableDictionary
{
    [Serializable]
    public class SerializableDictionaryBase<TKey, TValue> : Dictionary<TKey, TValue>
    {
    }
}
