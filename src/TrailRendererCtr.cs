/*
 * Clears all trail points when the object is disabled, so the trail starts fresh when it is
 * enabled again.
 */
using UnityEngine;

public class TrailRendererCtr : MonoBehaviour {

    TrailRenderer trail;
    void Awake()
    {
        trail = GetComponent<TrailRenderer>();
    }

	void OnDisable () {

        trail.Clear();
    }
}
