using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pools spawned copies: one PoolPrefab per prefab, each on a child of this object, which lives
/// across scenes. DeSpawn returns a copy to the pool it came from; an object that did not come
/// from a pool is destroyed.
/// </summary>
public class PoolSpawnManager : MonoBehaviour
{
    static PoolSpawnManager instance;

    public static PoolSpawnManager Instance
    {
        get
        {
            if (!instance)
            {
                var go = new GameObject("PoolSpawnManager");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<PoolSpawnManager>();
            }
            return instance;
        }
    }

    readonly Dictionary<GameObject, PoolPrefab> pools = new Dictionary<GameObject, PoolPrefab>();
    readonly Dictionary<GameObject, PoolPrefab> spawned = new Dictionary<GameObject, PoolPrefab>();

    /// <summary>
    /// A null prefab gives null (GameBehaviour.Spawn(path) may pass one).
    /// </summary>
    public GameObject Spawn(GameObject prefab, Transform parent = null)
    {
        if (!prefab)
        {
            return null;
        }
        if (!pools.TryGetValue(prefab, out var pool))
        {
            var go = new GameObject(prefab.name);
            go.transform.SetParent(transform);
            pool = go.AddComponent<PoolPrefab>();
            pool.Init(prefab);
            pools.Add(prefab, pool);
        }
        var copy = pool.Spawn(parent);
        spawned[copy] = pool;
        return copy;
    }

    public void DeSpawn(GameObject copy)
    {
        if (spawned.TryGetValue(copy, out var pool))
        {
            spawned.Remove(copy);
            pool.DeSpawn(copy);
        }
        else
        {
            Destroy(copy);
        }
    }
}
