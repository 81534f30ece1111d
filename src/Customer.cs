/*
 * Holds one customer's saved position, next route point, actor id and basket id. It looks up the
 * customer's guest config row lazily from actorId. Speed values and the goods set are not saved.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Runtime.Serialization;

[System.Serializable]
public class Customer : SerializableObject
{
    public Customer() : base() { }
    public Customer(SerializationInfo info, StreamingContext context) : base(info, context) { }

    [Serialize("posX")] public float x;
    [Serialize("posY")] public float y;
    [Serialize("posZ")] public float z;
    [Serialize("posIndex")] public int nextIndex;        //走向的下一个路线点
    [Serialize("actorId")] public int actorId = 1;       //角色id 
    [Serialize("blasketId")] public int blasketId;
    public float moveSpeed = 1f;
    public float animSpeed = 1f;

    public System.Collections.Generic.HashSet<Element> goods = new System.Collections.Generic.HashSet<Element>();

    private GameConfig.GuestVaule vo = null;
    public GameConfig.GuestVaule Vo
    {
        get
        {
            // The cached row is reloaded whenever actorId no longer matches its id, so a changed
            // actorId takes effect on the next read.
            if (vo == null || vo.id != actorId)
            {
                vo = this.GetConfig<GameConfig.GuestVauleCfg>()[actorId];
            }
            return vo;
        }
    }

    public Vector3 Pos
    {
        get
        {
            // Each read builds a new Vector3 from the three saved floats, so editing the returned
            // vector does not move the customer; assign Pos to change it.
            return new Vector3(x, y, z);
        }
        set
        { 
            x = value.x;
            y = value.y;
            z = value.z;
        }
    }

}
