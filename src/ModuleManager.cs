/*
 * Serializable registry that holds one Module instance per type. Saved modules come back through
 * modulelList; Init merges them with a fresh instance of each Module subtype that was not restored
 * and initializes them all, and Update forwards the frame time to each one. GetObjectData rebuilds
 * modulelList from the registry before serializing, so a save matches the current set.
 */
using Badge;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Runtime.Serialization;
[Serializable]
public class ModuleManager : Singleton<ModuleManager>, IContext, ISerializable
{
    [Serialize("Version")]
    public string Version = string.Empty;

    [Serialize("modulelList")]
    List<Module> modulelList = new List<Module>();

    Dictionary<Type, Module> dic = new Dictionary<Type, Module>();


    public ModuleManager()
    {
    }

    public ModuleManager(SerializationInfo info, StreamingContext context)
    {
        this.Deserialize(info);
    }

    public T GetModule<T>() where T : Module
    {
        return GetModule(typeof(T)) as T;
    }
    public Module GetModule(Type type)
    {
        if(!dic.ContainsKey(type))
        {
            // A module created here on demand is not passed to Init.
            Module module = Activator.CreateInstance(type) as Module;
            dic.Add(type, module);
        }
        return dic[type];
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        Version = Application.version;
        foreach(var module in modulelList)
        {
            // Keyed by runtime type, so a restored module takes the place of any default, and a
            // later duplicate of the same type overwrites the earlier one.
            dic[module.GetType()] = module;
        }
        // Runs after the restored modules are in place, so it only fills in types that are still
        // missing.
        CreateModels();
        foreach(var module in dic.Values)
        {
            module.Init();
        }
    }

    public override void Update(float time)
    {
        base.Update(time);
        foreach(var module in dic.Values)
        {
            module.Update(time);
        }
    }
    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        modulelList.Clear();
        foreach(var module in dic.Values)
        {
            modulelList.Add(module);
        }
        this.Serialize(info);
    }

    public void AddModel<T>(T model) where T : Module
    {
        Type type = typeof(T);
        if(!dic.ContainsKey(type))
        {
            // Keyed by the static type T; if a module of that type already exists, it is kept and
            // the new one is ignored.
            dic.Add(typeof(T), model);
        }
    }

    void CreateModels()
    {
        var types = TypeExtend.GetSubTypes(typeof(Module));
        foreach(var moduleType in types)
        {
            if(!dic.ContainsKey(moduleType))
            {
                Module module = Activator.CreateInstance(moduleType) as Module;
                dic.Add(moduleType, module);
            }
        }
    }

    public void ClearAllModel()
    {
        // modulelList stays as it was until the next GetObjectData.
        dic = new Dictionary<Type, Module>();
    }
}
