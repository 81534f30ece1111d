using UnityEngine;

/// <summary>
/// Registers its object with IdentityManager under Identity, so guides can find it. Registration
/// waits for Start, because callers set Identity right after AddComponent (which has run Awake).
/// </summary>
public class ViewIdentity : MonoBehaviour
{
    public Identity Identity;

    void Start()
    {
        Singleton<IdentityManager>.Instance.RegisterIdentity(Identity, gameObject);
    }

    void OnDestroy()
    {
        Singleton<IdentityManager>.Instance.DeregisterIdentity(Identity);
    }
}
