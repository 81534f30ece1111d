using System;
using System.Collections.Generic;

/// <summary>
/// Updates every live singleton once per frame (GameManager.Update).
/// </summary>
public class SingletonManager
{
    public static SingletonManager Instance { get; } = new SingletonManager();

    readonly List<Action<float>> updates = new List<Action<float>>();

    public void Add(Action<float> update)
    {
        updates.Add(update);
    }

    public void Update(float deltaTime)
    {
        // A copy, because an update may create another singleton.
        foreach (var update in updates.ToArray())
        {
            update(deltaTime);
        }
    }
}
