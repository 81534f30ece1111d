/*
 * Runs a UnityEvent after a delay, started on Start, OnEnable or OnDisable as chosen by type, or
 * by calling DoAction. The event repeats every delay seconds; repeat_time sets how many extra runs
 * follow the first, and a negative value repeats until StopAction or the component stops its
 * coroutines.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;

public class DelayAction : MonoBehaviour {

    public enum StartType {
        OnStart,
        OnEnable,
        OnDisable,
    }

    public StartType type;

    public float delay = 1;

    public int repeat_time = 0;

    public UnityEvent action;

    private int repeatCount = 0;

    void Start()
    {
        if (type == StartType.OnStart)
            DoAction();
    }

    void OnEnable()
    {
        if(type == StartType.OnEnable)
            DoAction();
    }

    void OnDisable()
    {
        if (type == StartType.OnDisable)
            DoAction();
    }

    public void DoAction()
    {
        // Restarting cancels any pending run, so calling DoAction twice does not double the
        // events.
        StopAllCoroutines();
        repeatCount = 0;
        StartCoroutine(Action());
    }

    public void StopAction()
    {
        StopAllCoroutines();
    }

    IEnumerator Action()
    {
        while (true)
        {
            yield return new WaitForSeconds(delay);
            if (action != null)
                action.Invoke();

            // Example: repeat_time 2 runs the event at counts 0, 1 and 2, three times in all.
            if (repeat_time >= 0 && repeatCount >= repeat_time)
                break;

            repeatCount++;
        }
    }
}
