/*
 * Moves the object toward a target over a given time, shaped by curve, then raises onFinish once
 * and stops. Update lerps from the current position to the target's current position, so a moving
 * target is still reached.
 */
using UnityEngine;

public class FollowTarget : MonoBehaviour {

    public Transform _target;

    public AnimationCurve curve;

    public System.Action onFinish;

    private float startTime;
    private float time;

    void Update()
    {
        if (_target)
        {
            // Example: time 2 and 1 second elapsed give 0.5 before the curve is applied.
            var factor = (Time.time - startTime) / time;
            factor = curve.Evaluate(factor);
            var pos = Vector3.Lerp(transform.position, _target.position, factor);
            transform.position = pos;

            // The move ends only once the curve output reaches 0.95; a curve that stays below that
            // keeps following the target.
            if (factor >= 0.95f)
            {
                if (onFinish != null)
                    onFinish.Invoke();
                _target = null;
            }

        }
    }

    public void MoveToTarget(Transform target, float time)
    {
        _target = target;
        startTime = Time.time;
        this.time = time;
    }
}
