using System;
using GameConfig;

/// <summary>
/// 游戏层级结构，最先开始加载，第二先恒久存在的类，
/// 可用于全局事件。
/// </summary>
public class Base
{
    /// <summary>
    /// Initializes a new instance of the <see cref="Base"/> class.
    /// 构造函数注意不要提前调用其他类的构造函数，会导致类实例化死锁。
    /// 静态变量初始化一样。
    /// </summary>
    public Base() { }

    /// <summary>
    /// 当Manager还没初始化完成，就调用Base的方法会出错.
    /// Gets the config.
    /// </summary>
    /// <returns>The config.</returns>
    /// <typeparam name="T">The 1st type parameter.</typeparam>
    public T GetConfig<T>() where T : Config
    {
        return Singleton<ConfigManager>.Instance.GetConfig<T>();
    }

    /// <summary>
    /// Gets the module.
    /// </summary>
    /// <returns>The module.</returns>
    /// <typeparam name="T">The 1st type parameter.</typeparam>
    public T GetModule<T>() where T : Module
    {
        return Singleton<ModuleManager>.Instance.GetModule<T>();
    }

    /// <summary>
    /// Adds the listener.
    /// </summary>
    /// <param name="type">Type.</param>
    /// <param name="name">Name.</param>
    public void AddListener<T>(T type, string name)
    {
        Singleton<EventManager>.Instance.GetDispatcher<T>().AddListener(type, this, name, 0);
    }

    /// <summary>
    /// Removes the listener.
    /// </summary>
    /// <param name="type">Type.</param>
    /// <param name="name">Name.</param>
    public void RemoveListener<T>(T type, string name)
    {
        Singleton<EventManager>.Instance.GetDispatcher<T>().RemoveListener(type, this, name);
    }

    /// <summary>
    /// Dispatch the specified type and args.
    /// </summary>
    /// <param name="type">Type.</param>
    /// <param name="args">Arguments.</param>
    public void Dispatch<T>(T type, params object[] args)
    {
        Singleton<EventManager>.Instance.GetDispatcher<T>().Dispatch(type, args);
    }
}
