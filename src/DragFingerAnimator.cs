/*
 * Shows a looping drag hint: the finger appears at start, waits 0.2s, moves to end over duration,
 * then fades out in 0.3s. Play needs both anchors and always rebuilds the sequence from their
 * current positions, because it calls Stop first, which kills and nulls the old one. IsPlaying is
 * true while a sequence exists.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class DragFingerAnimator : MonoBehaviour
{
    public Image fingerImage;
    public Transform start;
    public Transform end;
    public float duration = 1f;

    Sequence sequence;
    public bool IsPlaying => sequence != null;

    public void Play()
    {
        if (start && end)
        {
            Stop();
            PlayFingerAnim(start.position, end.position);
        }
    }

    public void Stop()
    {
        if(sequence != null)
        {
            sequence.Kill();
            sequence = null;
            // The fade may have left the finger transparent, so full opacity is restored before
            // hiding it.
            fingerImage.color = new Color(1, 1, 1, 1);
            fingerImage.gameObject.SetActive(false);
        }
    }

    void PlayFingerAnim(Vector3 startPos, Vector3 endPos)
    {
        fingerImage.transform.position = startPos;
        fingerImage.gameObject.SetActive(true);
        if(sequence == null)
        {
            sequence = DOTween.Sequence().SetLoops(-1);
            sequence.AppendCallback(()=>{
                // Each loop resets position and alpha, undoing the previous cycle's move and fade.
                fingerImage.transform.position = startPos;
                fingerImage.color = new Color(1,1,1,1);
            });
            sequence.AppendInterval(0.2f);
            sequence.Append(fingerImage.transform.DOMove(endPos, duration));
            sequence.Append(fingerImage.DOFade(0, 0.3f));
        }
        sequence.PlayForward();

    }
}
