/*
 * Animation event target telling the loading view, if present, that its story finished.
 */
using UnityEngine;

public class AnimEventHandler : MonoBehaviour
{
    public void OnAnimFinished()
    {
        LoadingView.Instance?.OnStoryFinished();
    }
}
