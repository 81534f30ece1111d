/*
 * Keeps a player's avatar collection: each avatar's lock, unlock or owned state, the selected
 * avatar of each type, and which collection tasks have paid out. Init merges config rows and level
 * progress into saved states, so a state only moves forward. Unlocking, acquiring and selecting
 * change state and dispatch AvatarEvent notifications. Task rewards count owned avatars of the
 * task's type and are granted once through the RewardComponent. Avatars are keyed by a uid that
 * packs type and per-type ID as type * 100 + ID.
 */
using GameConfig;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

[Serializable]
public class AvatarComponent : EntityComponent
{
    public AvatarComponent() { }
    public AvatarComponent(SerializationInfo info, StreamingContext context) : base(info, context) { }
    /// <summary>
    /// Keyed by uid and filled from the avatar config on every Init, so it holds every configured
    /// avatar whether or not it came from a save.
    /// </summary>
    [Serialize("avatarDatas", false)]
    public Dictionary<int, AvatarData> avatarDatas = new Dictionary<int, AvatarData>();
    /// <summary>
    /// Holds the per-type ID of the selected avatar, not the uid; GetUID turns it back into a key.
    /// </summary>
    [Serialize("currentAvatars", false)]
    public Dictionary<AvatarType, int> currentAvatars = new Dictionary<AvatarType, int>();
    /// <summary>
    /// Task ids whose reward has been claimed; GetReward checks this set, so each task pays at most
    /// once.
    /// </summary>
    [Serialize("finishedTask", false)]
    public HashSet<int> finishedTask = new HashSet<int>();
    ShopRoom shopRoom;


    public override void Init(IEntity parent)
    {
        base.Init(parent);
        // Runs for loaded data too, so new config rows are added and states raised. When
        // isLoadData is false, every AvatarType selects ID 1, which is the avatar InitAvatarData
        // always marks Owned (type 3 gives uid 301).
        InitAvatarData();
        if (!isLoadData)
        {
            var avatarTypes=Enum.GetValues(typeof(AvatarType));
            foreach (var item in avatarTypes)
            {
                currentAvatars[(AvatarType)item] = 1;
            }
        }
    }


    void InitAvatarData()
    {
        var avatarInfos = this.GetConfig<AvatarInfoCfg>();
        foreach (var item in avatarInfos)
        {
            if (!avatarDatas.ContainsKey(item.id))
                avatarDatas[item.id] = new AvatarData(item.id);
            AvatarData data = avatarDatas[item.id];
            // IDs ending in 01 are always Owned. Other rows only raise the state to the config
            // value and never lower a saved one: a saved Owned stays Owned when the config says
            // UnLock.
            if (item.id % 100 == 1)
            {
                data.state.Value = AvatarData.State.Owned;
            }
            else if (item.State > (int)data.state.Value)
            {
                data.state.Value = (AvatarData.State)item.State;
            }
        }
        // Each level row at or below the player's level that names a skin unlocks that skin. The
        // lookup expects every SkinID to be a key of avatarDatas. Only Lock is moved to UnLock, so
        // owned skins are kept.
        List<int> unlockList = new List<int>();
        var levelvalues = this.GetConfig<LevelValueCfg>();
        foreach (var item in levelvalues)
        {
            if (item.SkinID > 0 && item.id <= (int)this.GetModule<StateModel>().Level)
            {
                unlockList.Add(item.SkinID);
            }
        }
        foreach (var item in unlockList)
        {
            if (avatarDatas[item].state.Value == AvatarData.State.Lock)
            {
                avatarDatas[item].state.Value = AvatarData.State.UnLock;
            }
        }

    }

    #region 对外接口

    public void GetAvatar(int uid)
    {
        // Unknown uids are ignored, and the event fires only when the state actually changes.
        if (avatarDatas.ContainsKey(uid))
        {
            if ((AvatarData.State)avatarDatas[uid].state != AvatarData.State.Owned)
            {
                avatarDatas[uid].state.Value = AvatarData.State.Owned;
                Dispatch(AvatarEvent.OnAddAvatar, avatarDatas[uid]);
            }
        }
    }
    public bool IsTaskFinished(int id)
    {
        return finishedTask.Contains(id);
    }
    public bool CanFinishTask(int id)
    {
        // Does not look at finishedTask, so this stays true after the reward is claimed;
        // IsTaskFinished tells the two apart.
        var task = this.GetConfig<AvatarTaskInfoCfg>()[id];
        if (task == null) return false;
        var count = GetOwnedCount((AvatarType)task.Type);
        return task.Count <= count;
    }
    /// <summary>
    /// Counts by scanning every avatar, so the cost grows with the size of the collection.
    /// </summary>
    public int GetOwnedCount(AvatarType type)
    {
        int count = 0;
        foreach (var item in avatarDatas.Values)
        {
            if ((AvatarData.State)item.state == AvatarData.State.Owned && item.Type == type)
            {
                count++;
            }
        }
        return count;
    }
    public void UnLockAvatar(int uid)
    {
        // Throws KeyNotFoundException for an unknown uid. Only a locked avatar changes, and it is
        // flagged with isNew.
        AvatarData avatar = GetAvatarData(uid);
        if (avatar.state.Value == AvatarData.State.Lock)
        {
            avatar.state.Value = AvatarData.State.UnLock;
            avatar.isNew = true;
            Dispatch(AvatarEvent.OnAvatarUnlock, avatar);
        }


    }
    public List<AvatarData> GetAvatarListByState(AvatarData.State state)
    {
        List<AvatarData> list = new List<AvatarData>();
        foreach (var item in avatarDatas.Values)
        {
            if (item.state.Value == state)
            {
                list.Add(item);
            }
        }
        return list;
    }

    /// <summary>
    /// Example: type 2 and ID 5 give 205. Type and ID in AvatarData split it back, which holds only
    /// while ID stays below 100.
    /// </summary>
    public int GetUID(AvatarType type, int id)
    {
        return id + (int)type * 100;
    }
    public void GetReward(int id)
    {
        if (finishedTask.Contains(id))
        {
            return;
        }
        var task = this.GetConfig<AvatarTaskInfoCfg>()[id];
        if (task == null) return;
        var count = GetOwnedCount((AvatarType)task.Type);
        if (task.Count > count)
        {
            //不可以领取
            return;
        }
        // RewardType 0 pays gold, and any other value pays diamonds and also logs a diamond-output
        // analytics event. The task is marked finished only after the reward is added.
        if (task.RewardType == 0)
        {
            this.GetCom<RewardComponent>().AddReward(new RewardData(RewardSource.AvatarTask)
            {
                type = RewardType.Glod,
                value = task.Num
            });
        }
        else
        {
            this.GetCom<RewardComponent>().AddReward(new RewardData(RewardSource.AvatarTask)
            {
                type = RewardType.Dimond,
                value = task.Num
            });
            Dorrimex.Analysis.AnalysisManager.Instance.Event("DiamondOutPut", "Type", "SkinsTask", "Count", task.Num);
        }
        finishedTask.Add(id);
        Dorrimex.Analysis.AnalysisManager.Instance.Event("SkinsTask", "Type", task.Type.ToString(), "Level", task.Count, "State", "Get");
        Dispatch(AvatarEvent.OnGetReward, (AvatarType)task.Type);
    }
    public bool SelectAvatar(int uid)
    {
        // Returns false for an unknown uid, an avatar that is not Owned, or one already selected,
        // so the change event and analytics fire only on a real switch.
        if (avatarDatas.ContainsKey(uid))
        {
            AvatarData avatar = avatarDatas[uid];
            if (avatar.state.Value != AvatarData.State.Owned)
            {
                return false;
            }

            if (currentAvatars[avatar.Type] == avatar.ID)
            {
                return false;
            }
            currentAvatars[avatar.Type] = avatar.ID;

            Dispatch(AvatarEvent.OnAvatarChanage, avatar);
            Dorrimex.Analysis.AnalysisManager.Instance.Event("SkinsUesd", "Type", avatar.Type.ToString() + avatar.ID);
            return true;
        }
        return false;

    }
    public int GetCurrentAvatarID(AvatarType type)
    {
        return currentAvatars[type];
    }
    public AvatarData GetCurrentAvatar(AvatarType type)
    {
        // Returns null when the selected ID has no data. Both this method and GetCurrentAvatarID
        // throw if the type has no entry in currentAvatars.
        return GetAvatarData(type, currentAvatars[type]);
    }
    public List<AvatarData> GetListAvatar(AvatarType type)
    {
        // Ordered by per-type ID, so the list does not depend on dictionary order.
        var avatars = from avatar in avatarDatas.Values
                      where avatar.Type == type
                      orderby avatar.ID
                      select avatar;
        return avatars.ToList();
    }
    #endregion

    #region 数据获取
    public AvatarData GetAvatarData(AvatarType type, int id)
    {
        int uid = GetUID(type, id);
        // Returns null for an unknown pair, while the uid overload below throws instead.
        if (avatarDatas.ContainsKey(uid))
            return avatarDatas[uid];
        return null;
    }
    public AvatarData GetAvatarData(int uid)
    {
        return avatarDatas[uid];
    }


    #endregion
}
