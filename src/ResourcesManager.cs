/*
 * Wraps Resources.Load, which returns null when no T exists at the path.
 */
using UnityEngine;

public class ResourcesManager : Singleton<ResourcesManager>
{
    public T LoadAsset<T>(string path) where T : Object
    {
        return Resources.Load<T>(path);
    }

}
