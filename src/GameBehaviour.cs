/*
 * A MonoBehaviour base class that ties a component's lifetime to a lazily built event registration
 * object and a view context, and wraps pooled spawning, asset and config lookup, event dispatch
 * and coroutine helpers. With ListenEventOnlyActive false, Awake registers events and only
 * OnDestroy or OnDespawn deregister them; with it true, registration follows OnEnable and
 * OnDisable.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;

public class GameBehaviour : MonoBehaviour, IDespawnHandler
{
    protected virtual bool ListenEventOnlyActive => false;

    private EventRegister _eventRegister;
    /// <summary>
    /// Created on first access, so Awake, OnEnable, OnDisable and OnDespawn all work on the same
    /// EventRegister instance.
    /// </summary>
    protected EventRegister eventRegister => _eventRegister ?? (_eventRegister = new EventRegister(this));

    protected virtual void Awake()
    {
        RegisterEvent();

        ViewContext.Inject(this);
    }

    protected virtual void OnEnable()
    {
        // Runs in both modes, so with ListenEventOnlyActive false Register is called from Awake
        // and again on each enable.
        eventRegister.Register();
    }

    protected virtual void Start()
    {
    }

    protected virtual void OnDisable()
    {
        if (ListenEventOnlyActive)
        {
            DeRegisterEvent();
        }
    }

    protected virtual void OnDestroy()
    {
        DeRegisterEvent();

        ViewContext.DeInject(this);
    }

    public virtual void OnDespawn()
    {
        DeRegisterEvent();
    }

    public void RegisterEvent()
    {
        if (!ListenEventOnlyActive)
        {
            eventRegister.Register();
        }
    }

    public void DeRegisterEvent()
    {
        eventRegister.DeRegister();
    }

    public GameObject Spawn(string path, Transform parent = null)
    {
        return Spawn(LoadAsset<GameObject>(path), parent);
    }

    public GameObject Spawn(GameObject prefab, Transform parent = null)
    {
        return PoolSpawnManager.Instance.Spawn(prefab, parent);
    }

    public T LoadAsset<T>(string path) where T : UnityEngine.Object
    {
        return ResourcesManager.Instance.LoadAsset<T>(path);
    }

    public T GetConfig<T>() where T : GameConfig.Config
    {
        return ConfigManager.Instance.GetConfig<T>();
    }

    public void DeSpawn(GameObject spawned)
    {
        PoolSpawnManager.Instance.DeSpawn(spawned);
    }

    public void Dispatch<T>(T type, params object[] args)
    {
        EventManager.Instance.GetDispatcher<T>().Dispatch(type, args);
    }

    public void Log(object message)
    {
        Debug.Log(message);
    }

    public void LogError(object message)
    {
        Debug.LogError(message);
    }

    public Coroutine DoAction(Action action, float delay)
    {
        return StartCoroutine(RunAfterDelay(action, delay));
    }

    IEnumerator RunAfterDelay(Action action, float delay)
    {

        // A delay of 0 still waits one frame, so the action never runs inside the DoAction call
        // itself.
        if (delay == 0)
            yield return null;
        else
            yield return new WaitForSeconds(delay);
        
        
        action();
    }

    /// <summary>
    /// Keyed by the enumerator's runtime type, so any two enumerators of the same type share one
    /// slot.
    /// </summary>
    Dictionary<Type, Coroutine> singleCoroutines = new Dictionary<Type, Coroutine>();
    
    public void StartSingleCoroutine(IEnumerator enumerator)
    {
        var type = enumerator.GetType();
        if (singleCoroutines.ContainsKey(type))
        {
            // Calling this twice with the same iterator method stops the first run, leaving only
            // the second.
            StopCoroutine(singleCoroutines[type]);
        }

        singleCoroutines[type] = StartCoroutine(SingleCoroutine(enumerator));
    }

    IEnumerator SingleCoroutine(IEnumerator enumerator)
    {
        yield return enumerator;
        
        // Reached only on normal completion; a stopped wrapper never gets here, and its key
        // already holds the replacing coroutine.
        singleCoroutines.Remove(enumerator.GetType());
    }

}
