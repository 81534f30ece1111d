/*
 * Holds one avatar's saved state: its uid and an observable lock state. Type, per-type ID and the
 * config row are all derived from the uid, and the marked fields are written and read by name
 * through SerializeManager.
 */
using GameConfig;
using System;
using System.Runtime.Serialization;

[Serializable]
public class AvatarData : ISerializable
{
    [Serialize("uid",false)]
    /// <summary>
    /// 唯一识别码 = ID + type * 100
    /// 与表格数据关联
    /// </summary>
    public int uid;
    /// <summary>
    /// 解锁状态
    /// 0：未解锁
    /// 1：未拥有（任务解锁状态）
    /// 2：拥有
    /// </summary>
    [Serialize("state", false)]
    public Property<State> state;
    public bool isNew;

    /// <summary>
    /// Example: uid 205 gives type 2 and ID 5.
    /// </summary>
    public AvatarType Type { get { return (AvatarType)(uid / 100); } }
    public int ID { get { return uid % 100; } }
    public AvatarInfo Vo { get { return Singleton<ConfigManager>.Instance.GetConfig<AvatarInfoCfg>()[uid]; } }
    /// <summary>
    /// The uid must exist in the avatar config, because Vo is read to seed the initial state.
    /// </summary>
    public AvatarData(int uid)
    {
        this.uid = uid;
        state = new Property<State>((State)Vo.State);
    }
    public AvatarData(SerializationInfo info, StreamingContext context)
    {
        this.Deserialize(info);
    }

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        this.Serialize(info);
    }

    public enum State
    {
        Lock = 0,
        UnLock = 1,
        Owned = 2
    }
}
