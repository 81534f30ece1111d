using System;

/// <summary>
/// Lazy global instance of T. The setter lets a loaded object (the saved ModuleManager) replace the
/// current one; SingletonManager updates whichever instance is current.
/// </summary>
[Serializable]
public class Singleton<T> where T : class, new()
{
    static T instance;

    static Singleton()
    {
        SingletonManager.Instance.Add(time => (instance as Singleton<T>)?.Update(time));
    }

    public static T Instance
    {
        get { return instance ?? (instance = new T()); }
        set { instance = value; }
    }

    public virtual void Update(float time)
    {
    }
}
