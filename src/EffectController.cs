/*
 * Sets the sorting of every child renderer and plays child particle systems, then after Duration
 * runs the chosen end action. Under a Canvas it copies the canvas layer and draws sortingOrder
 * steps above the canvas; elsewhere it uses the sortingLayer and sortingOrder fields. OnEnable
 * reapplies the sorting and starts playback when isAutoPlay is set. Finished despawns, deactivates
 * or destroys the object, then raises OnFinish once.
 */
using System;
using UnityEngine;
using Dorrimex.Util;

/// <summary>
/// 特效控制类：播放静态特效,动态特效控制, ParticleSystem
/// </summary>
public class EffectController : MonoBehaviour
{
    /// <summary>
    /// 持续时间
    /// </summary>
    public float Duration = 1;
    
    /// <summary>
    /// SortingLayer
    /// </summary>
    public int sortingLayer;

    /// <summary>
    /// 在sortingLayer上的图层序号
    /// </summary>
    public int sortingOrder = 1;

    /// <summary>
    /// 自动开始播放
    /// </summary>
    public bool isAutoPlay;

    public enum FinishAction
    {
        DeSpawn,
        DeActive,
        Destory,
    }

    /// <summary>
    /// Defaults to DeSpawn, the first enum value, which returns the object to the pool manager.
    /// </summary>
    public FinishAction finishAction;

    public System.Action OnFinish;

    void OnEnable()
    {
        SortOrder();
        if (isAutoPlay)
            Play();
    }

    public void SortOrder()
    {
        var order = sortingOrder;
        var parent = transform.parent;
        // Only an object parented under a RectTransform is treated as UI; a Canvas on the object
        // itself also counts because GetComponentInParent starts there.
        if (parent && parent is RectTransform)
        {
            var canvas = GetComponentInParent<Canvas>();
            if (canvas)
            {
                gameObject.SetLayerRecursion(canvas.gameObject.layer);
                // Example: canvas sortingOrder 10 and sortingOrder 1 put every renderer at order
                // 11, just above the canvas.
                SetLayer(canvas.sortingLayerID, canvas.sortingOrder + order);
                return;
            }
        }
        SetLayer(sortingLayer, order);
    }

    void SetLayer(int layer, int order)
    {
        // Passing true includes inactive children, so renderers switched on later already carry
        // the right sorting.
        var renderers = gameObject.GetComponentsInChildren<Renderer>(true);
        foreach (var r in renderers)
        {
            r.sortingLayerID = layer;
            r.sortingOrder = order;
        }
    }

    /// <summary>
    /// 播放特效
    /// </summary>
    public void Play()
    {
        if (Duration > 0)
        {
            // Invoke finds the method by its name, so renaming Finished breaks the timer; Duration
            // of 0 or less means the object only ends when Finished is called.
            Invoke("Finished", Duration);
        }

        // Each system is played on its own with withChildren false, since all of them are already
        // in the list; inactive ones are not found.
        var particleSystems = gameObject.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem p in particleSystems)
        {
            p.Play(false);
        }
    }

    public void Finished()
    {
        switch (finishAction)
        {
            case FinishAction.DeActive:
                gameObject.SetActive(false);
                break;
            case FinishAction.DeSpawn:
                PoolSpawnManager.Instance.DeSpawn(gameObject);
                break;
            case FinishAction.Destory:
                UnityEngine.Object.Destroy(gameObject);
                break;
        }
        if (OnFinish != null)
            OnFinish.Invoke();
        // Clearing the callback keeps a reused object from calling an earlier owner's handler.
        OnFinish = null;
    }
}
