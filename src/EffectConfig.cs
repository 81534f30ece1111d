/*
 * Holds effect prefabs and spawns them from PoolSpawnManager. Each named helper plays one prefab
 * field, while PlayEffect can also look up a prefab by EffectAsset key. Every path goes through
 * the GameObject overload, which spawns the prefab, centers it on the parent and starts its
 * EffectController. Callers return the instance to the pool with DeSpawn.
 */
using System;
using UnityEngine;
using RotaryHeart.Lib.SerializableDictionary;
using Dorrimex;


public class EffectConfig : BaseScriptConfig<EffectConfig>
{
    public EffectAssetDic effectAssets;
    public GameObject boxBorn;
    public GameObject merge;
    public GameObject expPar;
    public GameObject expUp;
    public GameObject putOn;
    public GameObject dragElement;
    public GameObject click;
    public GameObject drag;
    public GameObject Lottery;

    public GameObject DragElementEffect(Transform parent)
    {
        return PlayEffect(dragElement, parent);
    }

    public GameObject BoxBornEffect(Transform parent)
    {
        return PlayEffect(boxBorn, parent);
    }

    public GameObject MergeEffect(Transform parent)
    {
        return PlayEffect(merge, parent);
    }
    public GameObject ExpEffect(Transform parent)
    {
        return PlayEffect(expPar, parent);
    }
    public GameObject ExpUpEffect(Transform parent)
    {
        return PlayEffect(expUp, parent);
    }

    public GameObject PutOnEffect(Transform parent)
    {
        return PlayEffect(putOn, parent);
    }

    /// <summary>
    /// Returns null for a key that has no entry in effectAssets, and otherwise forwards the mapped
    /// prefab.
    /// </summary>
    public GameObject PlayEffect(EffectAsset type, Transform parent = null)
    {
        if (effectAssets.ContainsKey(type))
        {
            return PlayEffect(effectAssets[type], parent);
        }

        return null;
    }
    /// <summary>
    /// Returns null without spawning when the prefab is unassigned, so the named helpers return
    /// null when their field is left empty.
    /// </summary>
    public GameObject PlayEffect(GameObject prefab, Transform parent = null)
    {
        if (!prefab)
        {
            return null;
        }
        GameObject go = PoolSpawnManager.Instance.Spawn(prefab, parent);

        // The position is reset only when a parent is given, which places the effect at the
        // parent's origin; an unparented instance keeps the position the pool gave it.
        if (parent)
        {
            go.transform.localPosition = Vector3.zero;
        }
        EffectController controller = go.GetComponent<EffectController>();
        if (controller)
        {
            controller.Play();
        }
        return go;
    }

    /// <summary>
    /// Hands a spawned effect back to the pool instead of destroying it.
    /// </summary>
    public void DeSpawn(GameObject effect)
    {
        PoolSpawnManager.Instance.DeSpawn(effect);
    }

    [Serializable]
    public class EffectAssetDic : SerializableDictionaryBase<EffectAsset, GameObject> { }
    public enum EffectAsset
    {
        PointClick,
        RewardIcon,
        Boots,
        DeleteElement,
        Coins,
        SigninEffect,
        CustomerTime,
        BigAvatarEffect,
        SmaleAvatarEffect,
        SuperShelf,
        StoreLvUp

    }
}
