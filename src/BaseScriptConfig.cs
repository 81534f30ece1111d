using UnityEngine;

/// <summary>
/// A config asset whose Instance is loaded from ScriptableConfigs/{type name} on first use and
/// cached, as SpriteConfig does by hand.
/// </summary>
public class BaseScriptConfig<T> : ScriptableObject where T : ScriptableObject
{
    private static T s_instance;

    public static T Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = ResourcesManager.Instance.LoadAsset<T>("ScriptableConfigs/" + typeof(T).Name);
            }
            return s_instance;
        }
    }
}
