/*
 * Pools copies of a template object as inactive children of this object. Init stores the template
 * and pre-creates one idle copy. Spawn takes the first idle copy, or makes one, and removes it
 * from the idle list. DeSpawn calls OnDespawn on each IDespawnHandler on the copy and its active
 * children, then hides it and returns it to the pool. Init must run before Spawn, since a copy
 * cannot be made from a null template.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 对预制体对象池化的助手
/// </summary>
public class PoolPrefab : GameBehaviour
{


    public GameObject Prefab { get; set; }

    /// <summary>
    /// Holds idle copies only; spawned copies are not tracked.
    /// </summary>
    List<GameObject> idleCopies = new List<GameObject>();


    public void Init(GameObject prefab)
    {
        this.Prefab = prefab;
        CreateCopy();
    }

    public GameObject Spawn(Transform parent)
    {
        GameObject go;
        if (idleCopies.Count > 0)
        {
            go = idleCopies[0];
        }
        else
        {
            go = CreateCopy();
        }

        // CreateCopy has already added the new copy to the list, so it is removed here in both
        // branches.
        idleCopies.Remove(go);

        if (parent)
        {
            //重置层级
            Transform[] children = go.GetComponentsInChildren<Transform>();
            foreach (Transform child in children)
            {
                child.gameObject.layer = parent.gameObject.layer;
            }
            go.transform.SetParent(parent);
            go.transform.localScale = Vector3.one;
        }
        go.SetActive(true);

        return go;
    }

    public void DeSpawn(GameObject copy)
    {
        if (!copy)
            return;
        //执行对象池回收的代码 调用回收物体的OnDespawn
        IDespawnHandler[] handlers = copy.GetComponentsInChildren<IDespawnHandler>();
        if (handlers != null)
        {
            foreach (IDespawnHandler handler in handlers)
            {
                handler.OnDespawn();
            }
        }

        copy.SetActive(false);

        // Only position is reset here; scale is reset by Spawn when a parent is given.
        copy.transform.SetParent(transform);

        copy.transform.localPosition = Vector3.zero;
        idleCopies.Add(copy);
    }

    GameObject CreateCopy()
    {

        GameObject go = GameObject.Instantiate(Prefab, transform);

        go.transform.SetParent(this.transform);
        go.transform.localPosition = Vector3.zero;
        go.SetActive(false);


        idleCopies.Add(go);

        return go;
    }

}
