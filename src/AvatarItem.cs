/*
 * Spawns the model prefab for an avatar under this transform, replacing any previous model, and
 * plays a big effect for floor and table avatars and a small one for every other type.
 */
using UnityEngine;

public class AvatarItem : MonoBehaviour
{
    public int id;

    private GameObject item;
    private int m_id;

    public void SetAvatar(AvatarData info)
    {
        int id = info.ID;
        // Data with the last applied ID is ignored; m_id starts at 0, so an avatar with ID 0 is
        // skipped until another ID has been applied.
        if (m_id == id)
        {
            return;
        }
        m_id = id;
        string res = "Prefabs/Scene/Avatar/" + info.Vo.Model;
        GameObject resItem = Singleton<ResourcesManager>.Instance.LoadAsset<GameObject>(res);
        // m_id is already updated at this point, so a missing prefab keeps the old model and the
        // same ID is not tried again.
        if (!resItem)
        {
            return;
        }

        if (item)
        {
            Destroy(item);
            item = null;
        }
        item = Instantiate(resItem, transform);
        
        if(info.Type == AvatarType.Floor || info.Type == AvatarType.Table)
        {
            BaseScriptConfig<EffectConfig>.Instance.PlayEffect(EffectConfig.EffectAsset.BigAvatarEffect, item.transform);
        }
        else
        {
            BaseScriptConfig<EffectConfig>.Instance.PlayEffect(EffectConfig.EffectAsset.SmaleAvatarEffect, item.transform);
        }
    }
}
