/*
 * Serializable record of one active buff: its config id and remaining seconds, with the config row
 * looked up lazily through Vo and cached.
 */
using UnityEngine;
using System;
using Dorrimex.Framework;

[System.Serializable]
public class BuffData : Base, System.Runtime.Serialization.ISerializable
{

    [Serialize(Key = "id", IsProperty = false)]
    public int id;

    [Serialize(Key = "timer", IsProperty = false)]
    public float timer;

    private GameConfig.BuffVaule vo;


    public BuffData() { }

    public BuffData(System.Runtime.Serialization.SerializationInfo info,
    System.Runtime.Serialization.StreamingContext context)
    {
        this.Deserialize(info);
    }


    public BuffType BuffType
    {
        get { return (BuffType)Vo.BuffKind; }
    }

    public GameConfig.BuffVaule Vo {
        get 
        { 
            // Re-fetches when the cached row belongs to a different id, so an id assigned after
            // construction still resolves to its own config row.
            if(vo == null || vo.id != id)
            {
                vo = GetConfig<GameConfig.BuffVauleCfg>()[id];
            }
            return vo;
        } 
    }

    public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, 
    System.Runtime.Serialization.StreamingContext context)
    {
        this.Serialize(info);
    }
}
