/*
 * A serializable identifier whose ID is localID alone when isGlobalID is set, otherwise type,
 * value and localID joined: "Item", "Sword", "01" gives "ItemSword01".
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public struct Identity
{
    public bool isGlobalID;

    /// <summary>
    /// 类型标识
    /// </summary>
    public string type;

    /// <summary>
    /// 类型文件标识
    /// </summary>
    public string value;

    /// <summary>
    /// id标识
    /// </summary>
    public string localID;


   public string ID { get { return isGlobalID? localID: type + value + localID; } }
}
