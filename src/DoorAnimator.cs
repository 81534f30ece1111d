/*
 * Opens the door for every added customer and closes it closeTime seconds after the latest one;
 * arrivals while it is open only restart the timer.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class DoorAnimator : GameBehaviour
{
    public DOTweenAnimation tween;

    private Coroutine coroutine;
    public float closeTime = 1;

    [ListenEventType(GameEvent.OnAddCustomer)]
    void AddActor(Customer customer)
    {
        tween.DOPlayForward();
        // A null coroutine means no close is pending, so the opening sound plays only when the
        // door was not already held open.
        if (coroutine == null)
        {
            AudioManager.PlayClip(AudioManager.Clip.开门, 0.5f);
        }
        else
        {
            StopCoroutine(coroutine);
        }
        coroutine = StartCoroutine(Close());
    }

    IEnumerator Close()
    {
        yield return new WaitForSeconds(closeTime);
        tween.DOPlayBackwards();
        coroutine = null;
    }
}
