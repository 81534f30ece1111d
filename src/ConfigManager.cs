/*
 * Caches one Config asset per type and loads it on first request from the Resources path Configs/
 * plus the type name, for example "Configs/BasicDateCfg".
 */
using Dorrimex;
using Dorrimex.AD;
using Dorrimex.Extension;
using GameConfig;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;

public class ConfigManager : Singleton<ConfigManager>, IConfigData
{

    BasicDate basicConfig;

    public BasicDate BasicConfig
    {
        get
        {
            if(basicConfig == null)
            {
                // Takes element [1] of the BasicDateCfg table once and keeps it for later reads.
                basicConfig = GetConfig<BasicDateCfg>()[1];
            }
            return basicConfig;
        }
    }

    Dictionary<Type, Config> configs = new Dictionary<Type, Config>();

    public T GetConfig<T>() where T:Config
    {
        return GetConfig(typeof(T)) as T;
    }

    Config GetConfig(Type type)
    {
        if(!configs.ContainsKey(type))
        {
            Config config = Singleton<ResourcesManager>.Instance.LoadAsset<Config>($"Configs/{type.Name}");
            // A missing asset is not cached, so each later request tries to load it again.
            if(config == null) return null;
            configs.Add(type, config);
            // Init runs once, right after the config enters the cache.
            config.Init();
        }
        return configs[type];
    }
}
