/*
 * Plays an entry animation: it activates the object and hides the icon, then after 0.1 seconds
 * shows the icon, puts it at the world origin and tweens it to its local origin over half a
 * second.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Dorrimex.Event;

public class UnlockEntryTrigger : GameBehaviour
{
    public UnlockType m_type;

    public Image icon;

    private void PlayAnim()
    {
        gameObject.SetActive(true);
        icon.enabled = false;
        DoAction(() =>
        {
            icon.enabled = true;
            icon.transform.position = Vector3.zero;
            icon.transform.DOLocalMove(Vector3.zero,0.5f).OnComplete(()=> {
            });
        }, 0.1f);
    }
}
