/*
 * Plays the named audio clip at full volume each time this object is enabled.
 */
using UnityEngine;

public class AudioPlayComponent : MonoBehaviour
{
    public string clipName;

    void OnEnable()
    {
        AudioManager.PlayClip(clipName, 1f);
    }
}
